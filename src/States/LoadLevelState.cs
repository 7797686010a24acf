/*
 * Stops the music, discards any loaded level, then about 0.1 seconds later in real time loads the
 * current level once. On success it switches to GameplayState as a fresh start; on failure it
 * switches to the garage loader.
 */
using Common.Managers;
using Common.Managers.Audio;
using Gameplay;
using Gameplay.Audio;
using UnityEngine;

namespace States
{
	public class LoadLevelState : ParkingsonUIState<LoadLevelStateConnector>
	{
		private float loadIn;
		private bool waitingToLoad;
        private AsyncOperation loadOperation;

        protected override GameUI.TopBarController.TopBarMode topBarMode { get { return GameUI.TopBarController.TopBarMode.Hidden; } }

		public override void StartState(Common.Managers.States.StartParameter parameter)
		{
			base.StartState(parameter);
            Manager.Get<MusicManager>().Stop();
            Maps.RuntimeLevelLoader.get.DestroyPreviouslyLoadedLevel();
            // Real time is used so the delay still elapses when the time scale is 0, which
            // GarageState.FinishState sets.
            loadIn = Time.realtimeSinceStartup + 0.1f;
            waitingToLoad = true;
        }

        private void OnGUI()
        {
			if (Time.realtimeSinceStartup > loadIn && waitingToLoad)
            {
				Load();
                // Cleared after the load, so later OnGUI calls do nothing.
                waitingToLoad = false;
            }
        }

		private void Load()
		{
			bool levelLoaded = Maps.RuntimeLevelLoader.get.LoadCurrentLevel();

			if (!levelLoaded)
			{
				Manager.Get<StateMachineManager>().SetState<LoadGarageState>();
				return;
			}

			Manager.Get<StateMachineManager>().SetState<GameplayState>(new GameplayStateStartParameter
            {
                resuming = false
            }); 
		}
	}
}
