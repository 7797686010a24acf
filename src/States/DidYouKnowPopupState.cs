/*
 * A popup state built on WatchAdsPopupState whose rewarded-ad, fake-rewarded-ad and return
 * callbacks all resolve to OnReturn, which pops this state off the state machine. StartState runs
 * the base setup first, then points the connector's get-coins button at the fake rewarded ad flow.
 */
using Common.Managers;
using UnityEngine;

namespace States
{
    public class DidYouKnowPopupState : WatchAdsPopupState<DidYouKnowPopupStateConnector>
    {
        protected override GameObject waitingOverlayGameObject
        {
            get { return connector.waitingOverlayGameObject; }
        }

        protected override OnAdWatched onFakeRewardedAdWatched
        {
            get { return OnReturn; }
        }

        protected override OnAdWatched onRewardedAdWatched
        {
            get { return OnReturn; }
        }
        protected override OnReturnClicked onReturnClicked
        {
            get { return OnReturn; }
        }

        protected override string rewardedAdTag
        {
            get { return "popup.did.you.know"; }
        }

        public override void StartState(Common.Managers.States.StartParameter parameter)
        {
            base.StartState(parameter);
            
            // This is a plain assignment, so each start replaces the previous handler instead of
            // adding a second one.
            connector.onGetCoinsButtonClicked = OnWatchFakeRewardedAd;
        }

        private void OnReturn()
        {
            Manager.Get<StateMachineManager>().PopState();
        }
    }
}
