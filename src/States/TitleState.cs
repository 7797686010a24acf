/*
 * Runs the title screen. It sets the time scale helper to zero, starts the music, refreshes the
 * top-bar coins at once and wires the start, see-other-games and ad-test buttons. Start replaces
 * this state with the garage loader.
 */
using UnityEngine;
using Common.Managers;
using Common.Managers.States;
using Common.Managers.States.UI;
using Common.Utils;
using Common.Behaviours;
using GameUI;
using Gameplay.Audio;

namespace States
{
	public class TitleState : ParkingsonUIState<TitleStateConnector>
	{
		public string seeOtherGamesAndroid;
		public string seeOtherGamesIOS;

		protected override bool hasBackground {
			get { return true; }
		}

		public override void StartState (StartParameter parameter)
		{
			TimeScaleHelper.value = 0f;
			
			base.StartState (parameter);
			connector.onStartButtonClicked = OnStart;
			connector.onSeeOtherGamesButtonClicked = OnSeeOtherGames;

			Manager.Get<MusicManager>().Play();
			// Opens the ad mediation test suite, and the button is shown only in developer mode.
			connector.onAdTestsButtonClicked = delegate {
				Heyzap.HeyzapAds.ShowMediationTestSuite();
			};
			
			Manager.Get<CommonUIManager>().RefreshTopBarCoins(true);
		}

		private void OnStart() {
			Manager.Get<StateMachineManager>().SetState<LoadGarageState>();
		}

		// =====================================================
		
		public override void UpdateState ()
		{
			base.UpdateState ();
			
			// Checked every frame, so a change of developer mode shows or hides the button while
			// the title is up.
			connector.adTestsButton.gameObject.SetActive(MonoBehaviourSingleton<DeveloperModeBehaviour>.get.isDeveloper);
		}
		
		private void OnSeeOtherGames() {
			Application.OpenURL(seeOtherGamesAndroid);
			Manager.Get<StatsManager>().SeeOtherGamesClicked();
		}
	}
}
