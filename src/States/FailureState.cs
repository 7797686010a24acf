/*
 * Runs the out-of-time screen after a failed level. On start it reports the failure to the quests
 * manager, wires the restart, buy and skip callbacks, and shows the renew-time price when it is
 * not negative. It may also push one of three popups, checked in a fixed order. One real second
 * later, UpdateState makes a single ad attempt. Restart destroys the player and reloads the level;
 * buying resumes play from the last checkpoint with the same player; skipping buys a level skip
 * and returns to the garage. Buying or skipping without enough coins pushes the coin screen
 * instead.
 */
using UnityEngine;
using GameUI;
using Gameplay;
using Common.Utils;
using Animals;

namespace States
{
	public class FailureState: ParkingsonUIState<FailureStateConnector>
	{
		private FailureStateStartParameter startParameter;
		/// <summary>
		/// Stays -1 until StartState reads the shop price. A negative price leaves the buy group
		/// hidden.
		/// </summary>
		private int buyHelpPrice = -1;

		/// <summary>
		/// Real time, in seconds since startup, after which UpdateState makes its single ad
		/// attempt.
		/// </summary>
		private float showAdOn;

		protected override bool autoShowAds {
			get {
				return false;
			}
		}

		override protected TopBarController.TopBarMode topBarMode {
			get {
				return TopBarController.TopBarMode.BackAndSettings;
			}
		}

		protected override TopBarController.OnReturnTransition topBarOnReturnTransition {
			get {
				return () => { 
					Common.Managers.Manager.Get<Common.Managers.StateMachineManager>().SetState<LoadGarageState>();
				};
			}
		}

		
		public override void StartState(Common.Managers.States.StartParameter parameter)
		{
			base.StartState(parameter);
			startParameter = parameter as FailureStateStartParameter;
			connector.onRestartButtonClicked = OnRestart;
			connector.onBuyButtonClicked = OnBuy;
			Common.Managers.Manager.Get<Gameplay.QuestsManager>().QuestFailed();
			bool isChosenQuestSkippable = Common.Managers.Manager.Get<Gameplay.QuestsManager>().IsChosenQuestSkippable();
			// The skip callback is assigned only for a skippable quest; otherwise the skip group
			// is hidden.
			if (isChosenQuestSkippable) {
				connector.onSkipButtonClicked = OnSkip;
			}
			connector.SetSkipEnabled(isChosenQuestSkippable);
			connector.SetFailureType();

			buyHelpPrice = Common.Managers.Manager.Get<Gameplay.ShopManager>().GetPrice(ShopItems.GetIdForRenewTime());
			if (buyHelpPrice >= 0) {
				connector.SetPrice(buyHelpPrice);
			}
			// Real time is used rather than scaled time, so the one-second delay still passes when
			// the time scale is 0, which is how GameplayState leaves it on finish.
			showAdOn = Time.realtimeSinceStartup + 1f;

			Common.Managers.StateMachineManager stateMachineManager = Common.Managers.Manager.Get<Common.Managers.StateMachineManager>();
			int completedQuestsCount = Common.Managers.Manager.Get<Gameplay.QuestsManager>().GetQuestsCompletedCount();
			// At most one popup is pushed, because the checks run in this order and stop at the
			// first match. Each check is given the number of completed quests.
			if (Common.Managers.Manager.Get<Gameplay.ModelManager>().popupConfig.NeedsToShowPopupAfterLevelFailure("didyouknow", completedQuestsCount)) {
				stateMachineManager.PushState<DidYouKnowPopupState>();
			} else if (Common.Managers.Manager.Get<Gameplay.ModelManager>().popupConfig.NeedsToShowPopupAfterLevelFailure("isyourcarslow", completedQuestsCount)) {
				stateMachineManager.PushState<IsYourCarSlowPopupState>();
			} else if (Common.Managers.Manager.Get<Gameplay.ModelManager>().popupConfig.NeedsToShowPopupAfterLevelFailure("youfailedbadly", completedQuestsCount)) {
				stateMachineManager.PushState<YouFailedBadlyPopupState>();
			}
		}

		public override void UpdateState()
		{
			base.UpdateState();
			if (Time.realtimeSinceStartup > showAdOn) {
				TryToShowAd();
				showAdOn = float.MaxValue; // be sure it does not happen again
			}
		}
			
		private void DestroyPlayer()
		{
			// Destroys the whole root hierarchy of the player, not only the animal object.
			Object.Destroy(startParameter.playerAnimal.transform.root.gameObject);
		}
	
		private void OnRestart()
		{
			DestroyPlayer();
			Common.Managers.Manager.Get<Common.Managers.StateMachineManager>().SetState<LoadLevelState>();
		}
		
		private void OnBuy()
		{
			// Compares the coins against the price read at start. For example, with 40 coins and a
			// price of 50, the coin screen opens and nothing is bought.
			if (PlayerData.coins < buyHelpPrice) {
				GoToGetCoins();
			} else {
				Common.Managers.Manager.Get<Gameplay.ShopManager>().TryToBuy(ShopItems.GetIdForRenewTime());
				OnBuffOutOfTime();
			}
		}
		
		private void GoToGetCoins()
		{
			Common.Managers.StateMachineManager stateMachineManager = Common.Managers.Manager.Get<Common.Managers.StateMachineManager>();
			AddCoinsStateStartParameter parameter = new AddCoinsStateStartParameter();
			parameter.noCoinsHeader = true;
			stateMachineManager.PushState<AddCoinsState>(parameter);
		}

		private void OnBuffOutOfTime()
		{
			// Resuming hands the existing player to GameplayState, so the player is not destroyed
			// here, unlike in OnRestart.
			GameplayStateStartParameter goToGameplayParameter = new GameplayStateStartParameter();
			goToGameplayParameter.resuming = true;
			goToGameplayParameter.previousPlayerAnimal = startParameter.playerAnimal;
			goToGameplayParameter.goToLastCheckpoint = true;
			Common.Managers.Manager.Get<Common.Managers.StateMachineManager>().SetState<GameplayState>(goToGameplayParameter); 
		}
		
		private void OnSkip()
		{
			// The result of TryToBuy decides the branch. False sends the player to get coins; true
			// marks the quest finished before leaving for the garage.
			bool boughtAndWon = Common.Managers.Manager.Get<Gameplay.ShopManager>().TryToBuy(ShopItems.GetIdForSkipLevel());
			if (!boughtAndWon) {
				GoToGetCoins();
			} else {
				Common.Managers.Manager.Get<Gameplay.QuestsManager>().QuestFinished();
				GotoGarage();
			}
		}
		
		private void GotoGarage()
		{
			Common.Managers.Manager.Get<Common.Managers.StateMachineManager>().SetState<LoadGarageState>();
		}
	}
}
