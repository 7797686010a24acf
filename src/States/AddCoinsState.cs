/*
 * Popup state that offers coins for watching ads and shows each ad path's reward and a title from
 * the start parameter. A finished ad of either kind and the return button all pop this state off
 * the state machine.
 */
namespace States
{
    using UnityEngine;
    using Common.Managers;
    using Gameplay;
    using Common.Managers.States;

    public class AddCoinsState : WatchAdsPopupState<AddCoinsStateConnector>
    {
        private AddCoinsStateStartParameter startParameter;

        protected override GameObject waitingOverlayGameObject { get { return connector.waitingOverlayGameObject; } }
        /// <summary>
        /// Both ad paths end the same way; this state grants nothing itself.
        /// </summary>
        protected override OnAdWatched onRewardedAdWatched { get { return OnReturn; } }
        protected override OnAdWatched onFakeRewardedAdWatched { get { return OnReturn; } }
        protected override OnReturnClicked onReturnClicked { get { return OnReturn; } }
        protected override string rewardedAdTag { get { return "add.coins"; } }

        public override void StartState(Common.Managers.States.StartParameter parameter)
        {
            base.StartState(parameter);

            // The parameter must be an AddCoinsStateStartParameter, because the title line reads
            // noCoinsHeader from it.
            this.startParameter = parameter as AddCoinsStateStartParameter;
            // The watch button starts the fake rewarded ad and the install button starts the
            // rewarded one.
            connector.onWatchButtonClicked = OnWatchFakeRewardedAd;
            connector.onInstallButtonClicked = OnWatchRewardedAd;
            // Both reward amounts come from ModelManager and are shown before any ad is watched.
            connector.SetWatchReward(Manager.Get<ModelManager>().adCoinsValues.GetFakeRewardedAdCoinsValue());
            connector.SetInstallReward(Manager.Get<ModelManager>().adCoinsValues.GetRewardedAdCoinsValue());
            connector.SetTitleText(startParameter.noCoinsHeader);
        }

        private void OnReturn()
        {
            Manager.Get<StateMachineManager>().PopState();
        }
    }
}
