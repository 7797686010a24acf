/*
 * Runs the screen shown after a tutorial level is won. On start it pays the current quest's reward
 * in coins, marks the quest finished and schedules a single ad attempt about one second later,
 * which UpdateState fires. The next-level button leads to GoToGarage. GoToGarage destroys the
 * player's whole object tree and moves to the garage-loading state, first passing through a
 * rate-us state when a reminder is due. Once the garage has loaded, at most one of three popups is
 * pushed, chosen from the count of finished quests.
 */
using Common.Managers;
using Common.Managers.States;
using Gameplay;
using UnityEngine;
using GameUI;

namespace States
{
	public class TutorialSuccessState : ParkingsonUIState<TutorialSuccessStateConnector>
	{
		// Fields and properties
		//////////////////////////////
		private TutorialSuccessStateStartParameter startParameter;
		/// <summary>
		/// Real-time moment after which UpdateState tries to show an ad; after the attempt it is
		/// set to float.MaxValue so the attempt happens only once per start.
		/// </summary>
		private float showAdOn;

		// Public methods
		//////////////////////////////
		protected override GameUI.TopBarController.TopBarMode topBarMode
		{
			get { return TopBarController.TopBarMode.Hidden; }
		}

		/// <summary>
		/// Returns false; the ad attempt on this screen is timed by showAdOn in UpdateState
		/// instead.
		/// </summary>
		protected override bool autoShowAds
		{
			get { return false; }
		}

		public override void StartState(StartParameter parameter)
		{
			base.StartState(parameter);

			startParameter = parameter as TutorialSuccessStateStartParameter;

			// Connector interactions
			connector.onNextLevelButtonClicked = OnNextLevel;

			// Reward for finished quest
			QuestsManager questsManager = Manager.Get<QuestsManager>();
			// The reward is read and paid before QuestFinished is called below; the int cast drops
			// any fractional part.
			int reward = (int)questsManager.currentQuest.GetReward ();
			PlayerData.coins += reward;

			questsManager.QuestFinished ();

			// Ads
			showAdOn = Time.realtimeSinceStartup + 1f;
		}

		public override void UpdateState ()
		{
			base.UpdateState ();
			// Uses unscaled real time, so the delay is unaffected by Time.timeScale; e.g. started
			// at 10.0s, the ad is tried on the first update after 11.0s.
			if (Time.realtimeSinceStartup > showAdOn) 
			{
				TryToShowAd();
				showAdOn = float.MaxValue;
			}
		}

		// Private methods
		//////////////////////////////
		private void DestroyPlayer()
		{
			// Destroys the player animal's root object, and with it everything under that root,
			// before leaving for the garage.
			GameObject.Destroy(startParameter.playerAnimal.transform.root.gameObject);
		}

		private void OnNextLevel()
		{
			GoToGarage ();
		}

		private void GoToGarage()
		{
			DestroyPlayer();

			StateMachineManager stateMachineManager = Manager.Get<StateMachineManager>();
			ModelManager modelManager = Manager.Get<ModelManager>();
			// Finished-quest count, captured once and used both for the popup checks and for the
			// rate reminder.
			int questsFinished = Manager.Get<QuestsManager> ().stats.QuestHistory ().Count;

			LoadGarageStateStartParameter loadGarageParameter = new LoadGarageStateStartParameter ();
			// Runs once the garage has loaded; the else-if chain pushes at most one popup, checked
			// in the order didyouknow, isyourcarslow, youfailedbadly.
			loadGarageParameter.onGarageLoaded = delegate {
				if (modelManager.popupConfig.NeedsToShowPopupAfterLevelSuccess ("didyouknow", questsFinished)) {
					stateMachineManager.PushState<DidYouKnowPopupState> ();
				} else if (modelManager.popupConfig.NeedsToShowPopupAfterLevelSuccess ("isyourcarslow", questsFinished)) {
					stateMachineManager.PushState<IsYourCarSlowPopupState> ();
				} else if (modelManager.popupConfig.NeedsToShowPopupAfterLevelSuccess ("youfailedbadly", questsFinished)) {
					stateMachineManager.PushState<YouFailedBadlyPopupState> ();
				}
			};

			// When a rate reminder is due, the rate-us state is pushed first and the garage load
			// waits for its onDone callback, so the same loadGarageParameter and its popup logic
			// apply on both paths.
			if (modelManager.levelBasedRateUs.HasToShowRateReminderForLevel(questsFinished))
			{
				RateUsStateStartParameter rateUsParameter = new RateUsStateStartParameter ();
				rateUsParameter.onDone = delegate {
					Manager.Get<StateMachineManager> ().SetState<LoadGarageState> (loadGarageParameter);
				};
				stateMachineManager.PushState<RateUsState>(rateUsParameter);
				return;
			}

			stateMachineManager.SetState<LoadGarageState>(loadGarageParameter);
		}
	}
}
