/*
 * Shows a popup that offers coins for ads. Its watch button starts the base class's fake-rewarded
 * flow and its install button starts the rewarded flow, each labelled with a coin value read from
 * the model. Finishing either ad or pressing return pops the popup.
 */
using Common.Managers;
using Gameplay;
using UnityEngine;

using States;
using Common.Managers.States;

namespace States
{
    public class IsYourCarSlowPopupState : WatchAdsPopupState<IsYourCarSlowPopupStateConnector>
    {
        protected override GameObject waitingOverlayGameObject { get { return connector.waitingOverlayGameObject; } }
        protected override OnAdWatched onRewardedAdWatched { get { return OnReturn; } }
        protected override OnAdWatched onFakeRewardedAdWatched { get { return OnReturn; } }
        protected override OnReturnClicked onReturnClicked { get { return OnReturn; } }
        protected override string rewardedAdTag { get { return "popup.is.your.car.slow"; } }


        public override void StartState(StartParameter parameter)
        {
            base.StartState(parameter);

            // The watch button maps to the fake-rewarded flow and the install button to the
            // rewarded one, matching the reward values set below.
            connector.onWatchButtonClicked = OnWatchFakeRewardedAd;
            connector.onInstallButtonClicked = OnWatchRewardedAd;

            connector.SetWatchReward(Manager.Get<ModelManager>().adCoinsValues.GetFakeRewardedAdCoinsValue());
            connector.SetInstallReward(Manager.Get<ModelManager>().adCoinsValues.GetRewardedAdCoinsValue());

        }


        void OnReturn()
        {
            Manager.Get<StateMachineManager>().PopState();
        }


    }
}
