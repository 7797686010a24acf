/*
 * Spawns and configures the player's animal prefabs and works out their upgrade levels from shop
 * ownership. Each entry of playerAnimalInfos pairs a skeleton prefab with a visualisation name and
 * size and a base upgrade config, and the chosen index selects one entry. Spawning copies the
 * skeleton, attaches the loaded visualisation, and prepares it with player settings plus the
 * physical and visual upgrades built by ConstructUpgradesConfigForAnimal. Purchase state and
 * prices come from ShopManager, using ids built from a one-based car number.
 */
using UnityEngine;
using Animals.Skeletons;
using Animals.PlayerInput;
using Common.Managers;
using Gameplay;
using VisualisationsLoader = Cars.Skeletons.VisualisationsLoader;

namespace Animals
{
	public class PlayerAnimalsManager : Manager
	{
		#region Data

		[System.Serializable]
		public class PlayerAnimalInfo
		{
			public AnimalSkeleton skeleton;
			public string visualisationPrefabName;
			public VisualisationsLoader.Size visualisationSize;
			public Upgrades.UpgradesConfig upgradesConfig;
		}

		public PlayerAnimalInfo[] playerAnimalInfos;

		#endregion
		#region animals info

		public int animalsCount
		{
			get
			{
				return playerAnimalInfos.Length;
			}
		}

		private int currentChoosenAnimalIndex = 0;
		public int choosenAnimalIndex 
		{
			get { return currentChoosenAnimalIndex; }
			// Clamped to the array bounds, so setting 7 with three animals stores 2, and setting
			// -1 stores 0.
			set { currentChoosenAnimalIndex = Mathf.Clamp(value, 0, animalsCount - 1); }
		}
		private PlayerAnimalInfo choosenAnimal { get { return playerAnimalInfos[choosenAnimalIndex]; } }

		#endregion

		#region Methods

		public override void Init()
		{

		}

		public GameObject SpawnPlayerAnimal()
		{
			return SpawnPlayerAnimal(choosenAnimalIndex);
		}

		/// <summary>
		/// SpawnAllPlayerAnimalsForUpgrades passes playMode false for every entry, and the flag
		/// goes to both arguments of PreparePlayerAnimal.
		/// </summary>
		private GameObject SpawnPlayerAnimal(int index, bool playMode = true)
		{
			PlayerAnimalInfo animalInfo = playerAnimalInfos[index];

			GameObject go = Instantiate(animalInfo.skeleton.gameObject);

			AnimalSkeleton skeleton = go.GetComponent<AnimalSkeleton>();
			skeleton.visualisationPrefab = VisualisationsLoader.GetVisualisation(animalInfo.visualisationPrefabName, animalInfo.visualisationSize);

			Upgrades.UpgradesConfig animalUpgrades = ConstructUpgradesConfigForAnimal(index);

			skeleton.Prepare(new PreparePlayerAnimal(playMode, playMode),
				new PreparePhysicalUpgrades(animalUpgrades),
				new PrepareVisualUpgrades(animalUpgrades));

			return go;
		}

		public GameObject[] SpawnAllPlayerAnimalsForUpgrades()
		{
			GameObject[] spawnedGameObjects = new GameObject[playerAnimalInfos.Length];
			for (int i = 0; i < spawnedGameObjects.Length; i++)
			{
				spawnedGameObjects[i] = SpawnPlayerAnimal(i, false);
			}
			return spawnedGameObjects;
		}

		public bool IsChoosenAnimalBought()
		{
			return IsAnimalBought(currentChoosenAnimalIndex);
		}

		private bool IsAnimalBought(int animalIndex)
		{
			// Shop ids are one-based, so index 0 maps to car number 1.
			int carNo = animalIndex + 1;
			return Manager.Get<ShopManager>().Owns(ShopItems.GetIdForCar(carNo));
		}

		public int GetChoosenAnimalPrice()
		{
			int carNo = currentChoosenAnimalIndex + 1;
			return Manager.Get<ShopManager>().GetPrice(ShopItems.GetIdForCar(carNo));
		}
		#endregion

		public Upgrades.UpgradesConfig ConstructUpgradesConfigForAnimal(int index)
		{
			// Base values are copied field by field into a new config, so the increments below
			// change the result and not the inspector entry.
			Upgrades.UpgradesConfig answer = new Upgrades.UpgradesConfig();

			answer.controlability = playerAnimalInfos[index].upgradesConfig.controlability;
			answer.dashMultiplier = playerAnimalInfos[index].upgradesConfig.dashMultiplier;
			answer.jumpForce = playerAnimalInfos[index].upgradesConfig.jumpForce;

			answer.visualControlability = playerAnimalInfos[index].upgradesConfig.visualControlability;
			answer.visualDashMultiplier = playerAnimalInfos[index].upgradesConfig.visualDashMultiplier;
			answer.visualJumpForce = playerAnimalInfos[index].upgradesConfig.visualJumpForce;

			ShopManager shop = Manager.Get<ShopManager>();

			// Upgrades count only for a bought animal; an unbought one gets the base values
			// unchanged.
			if(IsAnimalBought(index))
			{
				int carNo = index + 1;

				// Each owned level from 1 to 3 adds one to both the physical and the visual stat.
				// Owning speed levels 1 and 2 raises dashMultiplier and visualDashMultiplier by 2,
				// and purchased brakes levels raise jumpForce.
				for (int i = 1; i <= 3; i++)
				{
					bool controlaUpgraded = shop.Owns(ShopItems.GetIdForUpgrade(carNo, "controlability", i));
					bool speedUpgraded = shop.Owns(ShopItems.GetIdForUpgrade(carNo, "speed", i));
					bool brakesUpgraded = shop.Owns( ShopItems.GetIdForUpgrade(carNo, "brakes", i));

					if (controlaUpgraded) { answer.controlability++; answer.visualControlability++; }
					if(speedUpgraded) { answer.dashMultiplier++; answer.visualDashMultiplier++;}
					if(brakesUpgraded) { answer.jumpForce++; answer.visualJumpForce++; }
				}

			}
			return answer;
		}
	}
}
