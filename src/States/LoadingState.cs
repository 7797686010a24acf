/*
 * Stays on the loading screen until the ad manager reports an available ad or
 * tooMuchTimeOnAdsDownload seconds of real time have passed, then switches to TitleState.
 */
using Common.Managers;
using Common.Utils;
using GameUI;
using UnityEngine;

namespace States
{
	public class LoadingState : ParkingsonUIState<LoadingStateConnector>
	{
		/// <summary>
		/// In seconds; with the default of 8 and no ad available, the title appears about 8 seconds
		/// after start.
		/// </summary>
		public float tooMuchTimeOnAdsDownload = 8f;

        float endTime;

		HeyzapManagerV2 heyzapManager;

        protected override GameUI.TopBarController.TopBarMode topBarMode { get { return GameUI.TopBarController.TopBarMode.Hidden; } }
        protected override bool hasBackground { get { return false; } }


        public override void StartState(Common.Managers.States.StartParameter parameter)
		{
			base.StartState(parameter);

			heyzapManager = Manager.Get<HeyzapManagerV2>();
            endTime = Time.realtimeSinceStartup + tooMuchTimeOnAdsDownload;
		}

		public override void UpdateState()
		{
			base.UpdateState();

			bool isComplete = false;
            bool timeHasPasses = Time.realtimeSinceStartup > endTime;

            if (timeHasPasses || isComplete || heyzapManager.AreAnyAdsAvaible())
			{
				Manager.Get<StateMachineManager>().SetState<TitleState>();
			}
		}



    }
}
