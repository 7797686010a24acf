/*
 * Base for popup states that let the player watch an ad for coins. OnWatchRewardedAd pays at once
 * in developer mode. Otherwise it shows a waiting overlay, hides the top bar and asks the ad
 * manager for a rewarded ad. RewardedAdCallback pays coins on success and clears the overlay on
 * failure, and OnGUI clears it if five seconds pass with no answer. OnWatchFakeRewardedAd requests
 * an interstitial and pays a separate coin amount straight away. Subclasses supply the overlay,
 * the reward and return callbacks, and the ad tag.
 */
using Common.Behaviours;
using Common.Managers;
using Common.Managers.States;
using Common.Managers.States.UI;
using Gameplay;
using UnityEngine;
using Animals;
using GameUI;

namespace States
{
	public abstract class WatchAdsPopupState<T> : ParkingsonUIState<T> where T : UIConnector
    {
		// Private constants
		///////////////////////
		private const float CALLBACK_TIME_OUT = 5.0f;

        // Private fields
        ///////////////////////
        private bool waitingForAdCallback;
		/// <summary>
		/// Real-time deadline, checked only while waitingForAdCallback is true.
		/// </summary>
		private float callbackTimeoutTime;

        protected abstract GameObject waitingOverlayGameObject { get; }
        protected abstract OnAdWatched onRewardedAdWatched { get; }
        protected abstract OnReturnClicked onReturnClicked { get; }
        protected abstract string rewardedAdTag { get; }

        // Regular methods
        //////////////////////////////
        public override void StartState(StartParameter parameter)
        {
            base.StartState(parameter);

            // Both are reset on every start, so a wait left over from an earlier run of this state
            // does not carry over.
            waitingForAdCallback = false;
            callbackTimeoutTime = 0f;
        }

		protected override TopBarController.TopBarMode topBarMode { get { return TopBarController.TopBarMode.Back; } }
        protected override TopBarController.OnReturnTransition topBarOnReturnTransition
        {
            get
            {
                return delegate 
                {
                    // Back in the top bar delegates to the subclass's onReturnClicked.
                    onReturnClicked();
                };
            }
        }

        /// <summary>
        /// Defaults to an empty delegate, so subclasses override it only when they need a reaction
        /// to the fake reward.
        /// </summary>
        protected virtual OnAdWatched onFakeRewardedAdWatched { get { return delegate { }; } }

        protected void OnWatchRewardedAd()
        {
			// In developer mode the reward is granted at once, with no overlay and no ad request.
			if (MonoBehaviourSingleton<DeveloperModeBehaviour>.get.isDeveloper)
            {
                RewardedAdCallback(true);
                return;
            }

			ShowOverlayAndStartWaiting();
			Manager.Get<HeyzapManagerV2>().ShowRewardedAd(rewardedAdTag, RewardedAdCallback);
        }

        private void ShowOverlayAndStartWaiting()
        {
            waitingOverlayGameObject.SetActive(true);
            waitingForAdCallback = true;
            // E.g. requested at 20.0s, the overlay is hidden by OnGUI after 25.0s if no callback
            // has arrived.
            callbackTimeoutTime = Time.realtimeSinceStartup + CALLBACK_TIME_OUT;
            Manager.Get<CommonUIManager>().SetTopBarMode(TopBarController.TopBarMode.Hidden);
        }

        private void HideOverlayAndEndWaiting()
        {
            waitingOverlayGameObject.SetActive(false);
            waitingForAdCallback = false;
            Manager.Get<CommonUIManager>().SetTopBarMode(TopBarController.TopBarMode.Back);
        }

        private void OnGUI()
        {
            // The timeout only hides the overlay and grants nothing; a later success callback
            // still pays while this state type is current.
            if (waitingForAdCallback && Time.realtimeSinceStartup > callbackTimeoutTime)
            {
                HideOverlayAndEndWaiting();
            }
        }

        private void RewardedAdCallback(bool ok)
        {
            // Drops answers arriving after the state machine has switched to a different state
            // type; since exact runtime types are compared, another instance of the same class
            // still passes.
            if (Manager.Get<StateMachineManager>().currentState.GetType() != GetType())
            {
                return;
            }

            // On success the view is recorded in stats and the configured rewarded coin amount is
            // added before the subclass callback runs.
            if (ok)
            {
                Manager.Get<StatsManager>().RewardedAdShown();

                PlayerData.coins += Manager.Get<ModelManager>().adCoinsValues.GetRewardedAdCoinsValue();

                if (onRewardedAdWatched != null)
                {
                    onRewardedAdWatched();
                }

                return;
            }

            // A failure hides the overlay only while the wait is still running, so a failure
            // reported after the timeout changes nothing.
            if (waitingForAdCallback)
                HideOverlayAndEndWaiting();
        }

        protected delegate void OnAdWatched();

        /* === Fake Rewarded === */

        protected void OnWatchFakeRewardedAd()
        {
            if (MonoBehaviourSingleton<DeveloperModeBehaviour>.get.isDeveloper)
            {
                FakeRewardedAdCallback();
                return;
            }

            // The interstitial's completion callback is empty, and the reward is granted right
            // after the request without waiting for the ad to close.
            Manager.Get<HeyzapManagerV2>().ShowInterstitialAd(rewardedAdTag, delegate { }); 
            FakeRewardedAdCallback();
        }

        private void FakeRewardedAdCallback()
        {
            if(Manager.Get<StateMachineManager>().currentState.GetType() != GetType())
            {
                return;
            }

            // Uses the fake-rewarded coin amount, which is configured separately from the rewarded
            // amount.
            PlayerData.coins += Manager.Get<ModelManager>().adCoinsValues.GetFakeRewardedAdCoinsValue();

            if(onFakeRewardedAdWatched != null)
            {
                onFakeRewardedAdWatched();
            }
        }

        protected delegate void OnReturnClicked();

		public override void FinishState ()
		{
			base.FinishState ();

			// Clearing the flag stops OnGUI from checking the timeout once the state has ended.
			waitingForAdCallback = false;
		}
	}

}
