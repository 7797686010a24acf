/*
 * Tab for the tests window whose content is a single full-height button that opens the Heyzap
 * mediation test suite.
 */
using UnityEngine;

namespace Common.Utils.TestsSuite
{
    public class HeyzapTestsTab : TestsWindow.TestsTab
    {
        public override string name
        {
            get { return "Heyzap Ads"; }
        }

        public override void OnContentGUI()
        {
            if (GUILayout.Button("Open Heyzap Tests Panel", GUILayout.ExpandHeight(true)))
            {
               Heyzap.HeyzapAds.ShowMediationTestSuite();
            }
        }
    }
}
