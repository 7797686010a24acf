/*
 * Exposes the popup's waiting overlay and get-coins button. Awake registers one listener that
 * forwards clicks to whatever onGetCoinsButtonClicked holds at click time, and ignores clicks
 * while it is null.
 */
using Common.Managers.States.UI;
using UnityEngine;
using UnityEngine.UI;

namespace States
{
    public class DidYouKnowPopupStateConnector : UIConnector
    {
        public delegate void OnClick();
        
        public GameObject waitingOverlayGameObject;
        public Button getCoinsButton;
        
        public OnClick onGetCoinsButtonClicked;
        
        private void Awake()
        {
            getCoinsButton.onClick.AddListener(() =>
            {
                if(onGetCoinsButtonClicked != null)
                {
                    onGetCoinsButtonClicked();
                }
            });
        }
    }
}
