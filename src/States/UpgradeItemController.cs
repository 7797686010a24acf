using Animals;
using Common.Managers;
using Gameplay;
using UnityEngine;
using UnityEngine.UI;

namespace States
{
	/// <summary>
	/// One upgrade button of the upgrades screen. It knows its shop upgrade name ("controlability",
	/// "speed" or "brakes") and level (1 to 3), and shows the price or the owned mark for the
	/// chosen animal.
	/// </summary>
	public class UpgradeItemController : MonoBehaviour
	{
		public string upgradeName;
		public int upgradeLevel;

		public Text priceText;
		public GameObject ownedGameObject;

		/// <summary>
		/// Shop ids number animals from one.
		/// </summary>
		private string itemId
		{
			get
			{
				int animalNo = Manager.Get<PlayerAnimalsManager>().choosenAnimalIndex + 1;
				return ShopItems.GetIdForUpgrade(animalNo, upgradeName, upgradeLevel);
			}
		}

		public void SetPrice()
		{
			priceText.text = Manager.Get<ShopManager>().GetPrice(itemId).ToString();
		}

		/// <summary>
		/// An owned upgrade shows its mark instead of its price.
		/// </summary>
		public void SetStatus()
		{
			bool owned = Manager.Get<ShopManager>().Owns(itemId);
			ownedGameObject.SetActive(owned);
			priceText.gameObject.SetActive(!owned);
		}
	}
}
