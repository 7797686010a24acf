/*
 * Discards any loaded level, loads the Garage scene additively and polls the load each frame. When
 * the load is done, it finds the garage root and its pivot, switches to GarageState with both,
 * then calls the optional onGarageLoaded callback.
 */
using Common.Managers;
using Gameplay;
using GameUI;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace States
{
	public class LoadGarageState : ParkingsonUIState<LoadGarageStateConnector>
	{
        AsyncOperation loadSceneOperation;

        LoadGarageStateStartParameter loadGarageParameter;

        protected override TopBarController.TopBarMode topBarMode { get { return TopBarController.TopBarMode.Hidden; } }

        public override void StartState(Common.Managers.States.StartParameter startParameter)
		{
			base.StartState(startParameter);

            loadGarageParameter = startParameter as LoadGarageStateStartParameter;
            Maps.RuntimeLevelLoader.get.DestroyPreviouslyLoadedLevel();
            loadSceneOperation = SceneManager.LoadSceneAsync("Garage", LoadSceneMode.Additive);
		}

        public override void UpdateState()
		{
			base.UpdateState();

            // Polled from UpdateState; the operation is null until StartState runs.
            if (loadSceneOperation != null && loadSceneOperation.isDone)
            {
                SceneLoaded();
            }
		}

        void SceneLoaded()
        {
            // The scene must contain "GarageParent" with a child "carPivot"; Find returns null
            // otherwise and the next line throws.
            var garageParentGO = GameObject.Find("GarageParent");
            var animalPivot = garageParentGO.transform.Find("carPivot").gameObject;

            Manager.Get<StateMachineManager>().SetState<GarageState>(new GarageStateStartParameter
                {
                garageGameObject = garageParentGO,
                    animalPivot = animalPivot.transform
                });

            // The parameter and its callback are both optional; the callback fires only after the
            // GarageState switch has been requested.
            if (loadGarageParameter != null && loadGarageParameter.onGarageLoaded != null)
            {
                loadGarageParameter.onGarageLoaded();
            }
        }
	}
}
