/*
 * Runs the level-complete screen. On start it fills the connector with ranking, time and coin
 * info, credits the quest reward to the player, marks the quest finished and shows an ad once a
 * second later. Next level destroys the player's object and moves to the garage, possibly through
 * the rate-us prompt, and the top-bar back goes straight to the garage.
 */
using UnityEngine;

using Common.Managers;
using Common.Managers.States;
using Common.Utils;
using GameUI;
using Gameplay;
using Maps;
using Animals;

namespace States
{
	public class SuccessState : ParkingsonUIState<SuccessStateConnector>
	{
		protected override TopBarController.TopBarMode topBarMode {
			get { 
				return TopBarController.TopBarMode.BackAndSettings; 
			}
		}
		
		protected override TopBarController.OnReturnTransition topBarOnReturnTransition {
			get { 
				return delegate {
					Manager.Get<StateMachineManager>().SetState<LoadGarageState>();
				}; 
			}
		}
		
		// =====================================================
		
		protected override bool autoShowAds {
			get {
				return false;
			}
		}

		private SuccessStateStartParameter startParameter;
		
		public override void StartState (StartParameter parameter)
		{
			base.StartState (parameter);
			
			startParameter = parameter as SuccessStateStartParameter;
			
			connector.onLeaderboardButtonClicked = OnRanking;
			connector.onNextLevelButtonClicked = OnNextLevel;
			
			if(startParameter.rankingPlay) {
				connector.rankingMode = true;
			}
			else {
				connector.rankingMode = false;
			}
			
			LevelConfig levelConfig = Manager.Get<LevelConfigManager>().levelConfig;
			QuestsManager questsManager = Manager.Get<QuestsManager>();
			if(levelConfig.hasLimitedTime) {
				connector.timedMode = true;
				// Seconds left are rounded up, so 12.3 shows as 13.
				connector.SetTime(Mathf.CeilToInt(questsManager.secondsLeft));
			}
			else {
				connector.timedMode = false;
			}
			
			connector.coinsMode = true;
			// The reward is read and credited before QuestFinished is called.
			int amountOfCoins = (int)questsManager.currentQuest.GetReward();
			connector.SetCoins(amountOfCoins);
			PlayerData.coins += amountOfCoins;

			questsManager.QuestFinished();
			// Real time since startup is used, so the one-second delay does not depend on the
			// game's time scale.
			showAdOn = Time.realtimeSinceStartup + 1f;
		}
		
		public override void UpdateState ()
		{
			base.UpdateState ();
			if(Time.realtimeSinceStartup > showAdOn) {
				TryToShowAd();
				// Pushing the deadline to float.MaxValue makes the ad attempt happen once per
				// start.
				showAdOn = float.MaxValue;
			}
		}
		
		private float showAdOn;
		
		private void DestroyPlayer() {
			UnityEngine.Object.Destroy(startParameter.playerAnimal.transform.root.gameObject);
		}

		private void OnNextLevel() {
			GoToGarage();
		}
		
		private void GoToGarage() {
			DestroyPlayer();
			
			StateMachineManager stateMachine = Manager.Get<StateMachineManager>();
			ModelManager modelManager = Manager.Get<ModelManager>();
			QuestsManager questsManager = Manager.Get<QuestsManager>();

			int questsFinished = questsManager.GetQuestsCompletedCount();

			// questsFinished is read once and captured, so the popup check after the garage loads
			// uses the same count as the rate-us check.
			LoadGarageStateStartParameter loadGarageStartParameter = new LoadGarageStateStartParameter {
				onGarageLoaded = delegate {
					if(modelManager.popupConfig.NeedsToShowPopupAfterLevelSuccess("didyouknow", questsFinished)) {
						stateMachine.PushState<DidYouKnowPopupState>();
					}
				}
			};

			if(modelManager.levelBasedRateUs.HasToShowRateReminderForLevel(questsFinished)) {
				
				// Rate-us is shown on top of this state, and the garage loads only when its onDone
				// runs.
				stateMachine.PushState<RateUsState>(new RateUsStateStartParameter {
					onDone = delegate {
						Manager.Get<StateMachineManager>().SetState<LoadGarageState>(loadGarageStartParameter);
					}
				});
			}
			else {
				stateMachine.SetState<LoadGarageState>(loadGarageStartParameter);
			}
		}
		
		private void OnRanking() {
			// The level number is the count of entries in the quest history.
			int currentLevel = Manager.Get<QuestsManager>().stats.QuestHistory().Count;
			string rankingId = RankingsIdentifiers.RankingIdForLevelNo(currentLevel);
			Manager.Get<SocialPlatformManager>().social.ShowRanking(rankingId);
		}
	}
}
