/*
 * Drives the upgrades screen for the currently chosen animal. StartState takes the per-animal
 * upgrade configs from its start parameter, refreshes the connector's button statuses and shows
 * the chosen animal's levels. A purchase goes through OnBuy. If the purchase fails, the add-coins
 * state is pushed. If it succeeds, every animal's config is rebuilt, the connector's statuses and
 * levels are refreshed, the achievements manager is notified and a sound plays.
 */
using Common.Managers;
using Common.Managers.States;
using Gameplay;
using UnityEngine;
using Animals;
using Animals.Upgrades;
using GameUI;

namespace States
{
	public class UpgradesState : ParkingsonUIState<UpgradesStateConnector>
	{
		// Private fields
		///////////////////////

		private UpgradesStateStartParameter upgradesParameter;
		private PlayerAnimalsManager animalsManager;
		private int currentCarNo;

		/* === ParkingsonUIState Methods === */

		protected override GameUI.TopBarController.TopBarMode topBarMode { get { return TopBarController.TopBarMode.BackAndSettings; } }

		public override void StartState (StartParameter startParameter)
		{
			// Start and pass parameter
			base.StartState (startParameter);
			this.upgradesParameter = startParameter as UpgradesStateStartParameter;
			this.animalsManager = Manager.Get<PlayerAnimalsManager>();

			// Shop ids use 1-based car numbers, e.g. animal index 0 gives car 1.
			currentCarNo = animalsManager.choosenAnimalIndex + 1;

			// Connector interactions
			connector.onClickUpgradeButton = OnBuy;

			connector.UpdateUpgradesStatus();
			// Requires the start parameter to carry an upgrades array with an entry at the chosen
			// animal index.
			connector.UpdateUpgradeLevels(upgradesParameter.upgrades[animalsManager.choosenAnimalIndex]);
		}

		/* === Private Methods === */

		private void PreparePlayerAnimals()
		{
			// Replaces the whole array with fresh configs for all animals, so a level just bought
			// shows up on the next read.
			upgradesParameter.upgrades = new UpgradesConfig[animalsManager.animalsCount];

			for (int animalIndex = 0; animalIndex < upgradesParameter.upgrades.Length; ++animalIndex) 
			{
				upgradesParameter.upgrades[animalIndex] = animalsManager.ConstructUpgradesConfigForAnimal (animalIndex);
			}
		}

		/* === Connector Interactions === */

		private void OnBuy (string upgradeName, int upgradeLevelNo)
		{
			// Recomputed from the current chosen index instead of reusing the value set in
			// StartState.
			currentCarNo = animalsManager.choosenAnimalIndex + 1;

			bool success = Manager.Get<ShopManager>().TryToBuy(ShopItems.GetIdForUpgrade(currentCarNo, upgradeName, upgradeLevelNo));
			if(!success)
			{
				// Any failed purchase opens the add-coins state and leaves the upgrade data and
				// the UI unchanged.
				Manager.Get<StateMachineManager>().PushState<AddCoinsState>(new AddCoinsStateStartParameter { noCoinsHeader = false });
				return;
			}

			PreparePlayerAnimals();

			connector.UpdateUpgradesStatus();

			UpgradesConfig config = upgradesParameter.upgrades[animalsManager.choosenAnimalIndex];
			connector.UpdateUpgradeLevels(config);

			Manager.Get<AchievementsManager>().NotifyUpgradeBought(config);

			PlayGUISound(Gameplay.Audio.GameSound.BUY_SOMETHING);
		}
	}
}
