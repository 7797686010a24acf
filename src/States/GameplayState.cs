/*
 * Drives a level in play. StartState resets the time scale to 1, starts an achievements session,
 * spawns or reuses the player, restarts the quests and wires the HUD connector. Each UpdateState
 * pushes the tutorial once when needed, updates the quests and checks the outcome. A win waits 1.5
 * real seconds before moving to the success or tutorial success state. A loss either ends play at
 * once or is checked again after one second, and a late win still counts. Freezing and finishing
 * set the time scale to 0; unfreezing restores it and prepares steering again.
 */
using System.Collections;
using UnityEngine;
using Common.Managers.States;
using Common.Utils;
using GameUI;
using Gameplay;
using Maps;
using Maps.Elements;
using Animals;

namespace States
{
	public class GameplayState: ParkingsonUIState<GameplayStateConnector>
	{
		/// <summary>
		/// Set while a success or failure coroutine is pending, so CheckWin does not start another
		/// one.
		/// </summary>
		private bool waitingToFinish = false;
		private GameplayStateStartParameter gameplayParameters;
		public QuestsManager quests{ get; private set; }
		public Animal playerAnimal{ get; private set; }

		private LevelConfig levelConfig;
		
		private bool hasShownTutorial;

		private AchievementsManager achievementsManager;
		
		override protected bool hasBackground {
			get {
				return false;
			}
		}

		override protected bool hasBackgroundOverlay {
			get {
				return false;
			}
		}

		override protected TopBarController.TopBarMode topBarMode {
			get {
				return TopBarController.TopBarMode.Hidden;
			}
		}

		public void UpdateDashBar(float progress)
		{
			connector.SetDashBarProgress(progress);
		}
		public override void StartState(Common.Managers.States.StartParameter parameter)
		{
			base.StartState(parameter);
			gameplayParameters = parameter as GameplayStateStartParameter;
			TimeScaleHelper.value = 1f;

			achievementsManager = Common.Managers.Manager.Get<Gameplay.AchievementsManager>();
			achievementsManager.NotifyNewSession();

			hasShownTutorial = false;
			levelConfig = Common.Managers.Manager.Get<LevelConfigManager>().levelConfig;
			// InitPlayer must run before InitConnector and the steering call below, because both
			// use playerAnimal.
			InitPlayer();
			InitQuests();
			InitConnector();
			playerAnimal.playerInput.PrepareSteeringMechanism();
		}

		public override void UpdateState()
		{
			base.UpdateState();
			// hasShownTutorial is reset in StartState, so the tutorial is pushed at most once per
			// start.
			if (quests.isTutorial && !hasShownTutorial) {
				Common.Managers.Manager.Get<Common.Managers.StateMachineManager>().PushState<TutorialState>();
				hasShownTutorial = true;
			}
            quests.Update();
			CheckWin();
		}

		private void CheckWin()
		{
			if (!waitingToFinish) {
				if (quests.CheckWin()) {
					StartCoroutine(SuccessCoroutine());
					waitingToFinish = true;
				} else {
					// A lose type other than INSTANT or WAIT_AND_FAIL means play goes on.
					QuestsManager.LoseType loseType = quests.CheckLose();
					if (loseType == QuestsManager.LoseType.INSTANT) {
						Failure();
					} else if (loseType == QuestsManager.LoseType.WAIT_AND_FAIL) {
						StartCoroutine(FailureCoroutine());
						waitingToFinish = true;
					}
				}
			}
		}
		
		private IEnumerator SuccessCoroutine()
		{
			// The wait counts real seconds, so the time scale does not affect it.
			yield return StartCoroutine(Enumerators.WaitForRealSeconds(1.5f));
			Success();
			waitingToFinish = false;
		}
		
		private IEnumerator FailureCoroutine()
		{
			waitingToFinish = true;
			yield return StartCoroutine(Enumerators.WaitForRealSeconds(1.0f));
			// The win is checked again after the delay, so a goal reached during the wait turns
			// the failure into a success.
			if (quests.CheckWin()) {
				Success();
			} else {
				Failure();
			}
			waitingToFinish = false;
		}
		
		private void Success()
		{
			Common.Managers.Manager.Get<Gameplay.AchievementsManager>().NotifyLevelFinished(levelConfig.levelNo, true);
			if (quests.isTutorial) {
				Common.Managers.StateMachineManager stateMachineManager = Common.Managers.Manager.Get<Common.Managers.StateMachineManager>();
				TutorialSuccessStateStartParameter successParameter = new TutorialSuccessStateStartParameter();
				successParameter.playerAnimal = playerAnimal;
				stateMachineManager.SetState<TutorialSuccessState>(successParameter);
			} else {
				Common.Managers.StateMachineManager stateMachineManager = Common.Managers.Manager.Get<Common.Managers.StateMachineManager>();
				SuccessStateStartParameter successParameter = new SuccessStateStartParameter();
				successParameter.playerAnimal = playerAnimal;
				// Whether the run counts for rankings depends only on the level number.
				successParameter.rankingPlay = RankingsIdentifiers.RankingsEnabledForLevelNo(levelConfig.levelNo);
				stateMachineManager.SetState<SuccessState>(successParameter);
			}
		}
		
		private void Failure()
		{
			achievementsManager.NotifyLevelFinished(levelConfig.levelNo, false);
			Common.Managers.StateMachineManager stateMachineManager = Common.Managers.Manager.Get<Common.Managers.StateMachineManager>();
			FailureStateStartParameter failureParameter = new FailureStateStartParameter();
			failureParameter.playerAnimal = playerAnimal;
			failureParameter.rankingPlay = RankingsIdentifiers.RankingsEnabledForLevelNo(levelConfig.levelNo);
			stateMachineManager.SetState<FailureState>(failureParameter);
		}
		
		private void OnPause()
		{
			Common.Managers.Manager.Get<Common.Managers.StateMachineManager>().PushState<PauseState>();
		}

		public override void FreezeState()
		{
			base.FreezeState();
			TimeScaleHelper.value = 0f;
		}
		
		public override void UnfreezeState()
		{
			TimeScaleHelper.value = 1f;
			// Steering is prepared again before the base unfreeze, as it is on start.
			playerAnimal.playerInput.PrepareSteeringMechanism();
			base.UnfreezeState();
		}
		
		public override void FinishState()
		{
			TimeScaleHelper.value = 0f;
			base.FinishState();
		}
		
		private void InitQuests()
		{
			quests = Common.Managers.Manager.Get<QuestsManager>();
			quests.Restart(gameplayParameters.resuming);
			quests.SetConnector(connector);
		}

		private void InitConnector()
		{
			connector.onPauseButtonClicked = OnPause;
			connector.InitializeWithPlayerAndLevel(playerAnimal);
			connector.nightVignetteEnabled = Common.Managers.Manager.Get<WeatherManager>().currentWeatherInfo.hasNightVignette;
		}

		private void InitPlayer()
		{
			// There are three cases. A resumed run reuses the player passed in, a first play
			// before the tutorial is finished uses a tutorial spawner, and otherwise a random
			// spawner is picked.
			if (gameplayParameters.resuming) {
				playerAnimal = gameplayParameters.previousPlayerAnimal;
			} else if (!PlayerData.finishedTutorial) {
				InitTutorialSpawner();
			} else {
				InitRandomSpawner();
			}
		}

		private void InitTutorialSpawner()
		{
			// Falls back to a random spawner when the scene has no tutorial spawner.
			TutorialPlayerAnimalSpawner playerSpawner = Object.FindObjectOfType(typeof(TutorialPlayerAnimalSpawner)) as TutorialPlayerAnimalSpawner;
			if (playerSpawner == null) {
				InitRandomSpawner();
			} else {
				SpawnPlayer(playerSpawner);
			}
		}

		private void InitRandomSpawner()
		{
			PlayerAnimalSpawner[] spawners = Object.FindObjectsOfType<RandomPlayerAnimalSpawner>();
			// Random.Range with int bounds excludes the upper bound, so any index from 0 to Length
			// - 1 can be picked. With three spawners it returns 0, 1 or 2.
			PlayerAnimalSpawner playerSpawner = spawners[Random.Range(0, spawners.Length)];
			if (playerSpawner == null) {
				Debug.LogWarning("Where's the player?");
				return;
			}
			SpawnPlayer(playerSpawner);
		}
		
		private void SpawnPlayer(PlayerAnimalSpawner playerSpawner)
		{
			playerAnimal = playerSpawner.Spawn();
		}
	}
}
