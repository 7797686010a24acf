/*
 * Shows a garage in which every player animal is spawned at a pivot but only one is kept active,
 * while the connector shows that animal's upgrade levels and either play and upgrade buttons or a
 * buy button. StartState spawns the animals, builds one upgrades config per animal, builds a
 * drag-driven camera and wires the button callbacks. UpdateState then drives the camera each
 * frame. When the state is unfrozen after a pushed state such as upgrades or add-coins, it
 * respawns the animals so changes made there show. Play and return both destroy the animals and
 * the garage object and unload the Garage scene before switching state.
 */
using Animals;
using Animals.Upgrades;
using Common.Managers;
using Common.Managers.States;
using Common.Utils;
using Gameplay;
using Gameplay.Audio;
using GameUI;
using Maps;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace States
{
    public class GarageState : ParkingsonUIState<GarageStateConnector>
	{
        /// <summary>
        /// Set in the inspector; StartState fills in the pivot, camera controller and drag button
        /// before the GarageCamera is built from it.
        /// </summary>
        public GarageCamera.GarageCameraConfig cameraConfig;

        private GarageStateStartParameter garageParameters;
        private PlayerAnimalsManager animalsManager;
        private GameObject[] playerAnimals;
        private UpgradesConfig[] animalsUpgrades;

        /// <summary>
        /// Private and never assigned here, so it keeps its default of 0 and animal 0 is the one
        /// kept active and shown.
        /// </summary>
        private int currentPlayerAnimalIndex;

        private GarageCamera garageCamera;

        protected override TopBarController.TopBarMode topBarMode { get { return TopBarController.TopBarMode.BackAndSettings; } }
        /// <summary>
        /// The top bar's back action runs OnClickReturn, which tears the garage down before
        /// switching to TitleState.
        /// </summary>
        protected override TopBarController.OnReturnTransition topBarOnReturnTransition { get { return OnClickReturn; } }
        protected override bool hasBackground { get { return false; } }
        protected override bool hasBackgroundOverlay { get { return false; } }

		public override void StartState(StartParameter startParameter)
		{
			base.StartState(startParameter);

            // This is null if the parameter is of another type, and the animalPivot reads below
            // would then throw; LoadGarageState.SceneLoaded supplies the expected type.
            garageParameters = startParameter as GarageStateStartParameter;

            Manager.Get<WeatherManager>().SetWeather(WeatherManager.WeatherType.GARAGE);

            animalsManager = Manager.Get<PlayerAnimalsManager>();

            // Order matters: PreparePlayerAnimals fills playerAnimals and animalsUpgrades, which
            // RefreshCarsActivenessAndUpgrades indexes into.
            PreparePlayerAnimals();
            RefreshCarsActivenessAndUpgrades();

            cameraConfig.pivot = garageParameters.animalPivot;
            cameraConfig.cameraController = CameraController.get;
            cameraConfig.dragButton = connector.rotateCarRepeatButton;


            // Built only after the three config fields above are set, because it takes the config
            // at construction.
            garageCamera = new GarageCamera(cameraConfig);

            connector.onClickPlayButton = OnClickPlay;
            connector.onClickBuyButton = OnClickBuy;
            connector.onClickUpgradeButton = OnClickUpgrades;
            connector.onClickAchievementsButton = UnityEngine.Social.ShowAchievementsUI;
            connector.achievementsButton.gameObject.SetActive(false);

            PlayGUISound(GameSound.CAR_GARAGE_FAKESTART);

            // Restores normal time; FinishState sets it back to 0 when the garage is left.
            TimeScaleHelper.value = 1.0f;
		}

        public override void UpdateState()
		{
			base.UpdateState();

			garageCamera.Update();

		}

        public override void UnfreezeState()
        {
            base.UnfreezeState();
            // Respawning picks up purchases and upgrades made in a state that was pushed on top,
            // such as the upgrades state opened by OnClickUpgrades.
            ReloadAnimals();
        }

		public override void FinishState()
        {
            TimeScaleHelper.value = 0;
            base.FinishState();
		}

		private void PreparePlayerAnimals()
		{
            // Sized by animalsCount, but the loop below runs over the spawned array, so the spawn
            // must not return more animals than animalsCount.
            animalsUpgrades = new UpgradesConfig[animalsManager.animalsCount];
            playerAnimals = animalsManager.SpawnAllPlayerAnimalsForUpgrades();

            for (int animalIndex = 0; animalIndex < playerAnimals.Length; animalIndex++)
            {
                playerAnimals[animalIndex].transform.position = garageParameters.animalPivot.position;
                playerAnimals[animalIndex].transform.rotation = garageParameters.animalPivot.rotation;
                // Each animal's own camera is disabled so it does not compete with the garage
                // camera for the view.
                playerAnimals[animalIndex].GetComponentInChildren<Animals.Camera.AnimalCamera>().enabled = false;
                animalsUpgrades[animalIndex] = animalsManager.ConstructUpgradesConfigForAnimal(animalIndex);
            }
		}

        private void UpdateAnimalsUpgrades()
        {
            animalsUpgrades = new UpgradesConfig[animalsManager.animalsCount];

            for (int animalIndex = 0; animalIndex < animalsUpgrades.Length; animalIndex++)
            {
                animalsUpgrades[animalIndex] = animalsManager.ConstructUpgradesConfigForAnimal(animalIndex);
            }
        }

        /// <summary>
        /// Activates only the animal at currentPlayerAnimalIndex; with 3 animals and index 0,
        /// animals 1 and 2 are deactivated. The bottom buttons use the manager's chosen animal
        /// instead.
        /// </summary>
        private void RefreshCarsActivenessAndUpgrades()
		{
            for (int animalIndex = 0; animalIndex < playerAnimals.Length; animalIndex++)
			{
				playerAnimals[animalIndex].SetActive(currentPlayerAnimalIndex == animalIndex);
			}

            connector.UpdateUpgradeLevels(animalsUpgrades[currentPlayerAnimalIndex]);

            connector.UpdateBottomButtons(animalsManager.IsChoosenAnimalBought(), animalsManager.GetChoosenAnimalPrice());
		}

        private void OnClickBuy()
            {
            // Shop ids count cars from 1, so chosen index 0 becomes car 1.
            int carNo = animalsManager.choosenAnimalIndex+1;

			if (Manager.Get<ShopManager>().TryToBuy(ShopItems.GetIdForCar(carNo)))
			{
                RefreshCarsActivenessAndUpgrades();
				PlayGUISound(GameSound.BUY_SOMETHING);
				PlayGUISound(GameSound.CAR_GARAGE_SMOOTH_FAKESTART);
			}
			else
			{
				// On failure an add-coins state is pushed on top, so the garage stays underneath
				// and reloads its animals when unfrozen.
				Manager.Get<StateMachineManager>().PushState<AddCoinsState>(new AddCoinsStateStartParameter { noCoinsHeader = false });
			}
		}

		private void OnClickUpgrades()
        {	
            Manager.Get<StateMachineManager>().PushState<UpgradesState>(new UpgradesStateStartParameter
            { 
                upgrades = animalsUpgrades, 
            });
		}

        private void OnClickPlay()
        {
            PlayGUISound(GameSound.CAR_GARAGE_DOOR_CLOSED);
            // The teardown runs before the state change, so the spawned animals and the scene do
            // not outlive the garage.
            DestroyGarage();

            // Until the tutorial is finished, play skips quest choice and loads the tutorial quest
            // directly.
            if (PlayerData.finishedTutorial)
            {
                Manager.Get<StateMachineManager>().SetState<ChooseQuestState>();
            }
            else
            {
                Manager.Get<QuestsManager>().SetTutorialQuest();
                Manager.Get<StateMachineManager>().SetState<LoadLevelState>();
            }
        }

		private void OnClickReturn()
		{
            DestroyGarage();
			Manager.Get<StateMachineManager>().SetState<TitleState>();
		}

        private void ReloadAnimals()
        {
            foreach (var playerAnimal in playerAnimals)
            {
                // Unity's Destroy is deferred to the end of the frame, so the old animals briefly
                // coexist with the new ones spawned below.
                Destroy(playerAnimal);
            }

            PreparePlayerAnimals();
            RefreshCarsActivenessAndUpgrades();
        }

		private void DestroyGarage()
        {
            foreach (var playerAnimal in playerAnimals)
            {
                Destroy(playerAnimal);
            }

            Destroy(garageParameters.garageGameObject);

            // Unloads the scene by the same name that LoadGarageState loads additively.
            SceneManager.UnloadScene("Garage");
        }
    }
}
