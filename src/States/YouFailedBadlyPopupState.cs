using Common.Managers;
using Common.Managers.States;
using Gameplay;
using UnityEngine;

namespace States
{
	/// <summary>
	/// Coin offer popup shown after a bad failure. Watching the rewarded ad or returning just pops
	/// back to the state underneath.
	/// </summary>
	public class YouFailedBadlyPopupState : WatchAdsPopupState<YouFailedBadlyPopupStateConnector>
	{
		protected override GameObject waitingOverlayGameObject { get { return connector.waitingOverlayGameObject; } }
		protected override OnAdWatched onRewardedAdWatched { get { return OnReturn; } }
		protected override OnReturnClicked onReturnClicked { get { return OnReturn; } }
		protected override string rewardedAdTag { get { return "popup.you.failed.badly"; } }

		public override void StartState(StartParameter parameter)
		{
			base.StartState(parameter);

			// The label shows the coin value of the rewarded ad the button plays.
			connector.onWatchButtonClicked = OnWatchRewardedAd;
			connector.SetWatchReward(Manager.Get<ModelManager>().adCoinsValues.GetRewardedAdCoinsValue());
		}

		private void OnReturn()
		{
			Manager.Get<StateMachineManager>().PopState();
		}
	}
}
