/*
 * Holds the failure screen's widgets and forwards button clicks to delegates that FailureState
 * assigns. The buy group starts hidden in Awake and appears only once SetPrice is called.
 * SetSkipEnabled shows or hides the skip group and fills in its price from the shop.
 */
using UnityEngine;
using UnityEngine.UI;
namespace States
{
	public class FailureStateConnector: Common.Managers.States.UI.UIConnector
	{
		public GameObject skipGameObject;
		public Button restartButton;
		public Button skipButton;
		public Button buyButton;
		public Text buyText;
		public Text failureTitleText;
		public Text priceText;
		public Text skipPriceText;
		
		public delegate void OnClick();
		public OnClick onRestartButtonClicked;
		public OnClick onSkipButtonClicked;
		public OnClick onBuyButtonClicked;

		public GameObject buyGroupGameObject;
		
		private void Awake()
		{
			buyButton.onClick.AddListener(() => {
				if( onBuyButtonClicked != null ){
					onBuyButtonClicked();
				}
			});
			restartButton.onClick.AddListener(() => {
				if( onRestartButtonClicked != null ){
					onRestartButtonClicked();
				}
			});
			skipButton.onClick.AddListener(() => {
				if( onSkipButtonClicked != null ){
					onSkipButtonClicked();
				}
			});
			// Stays hidden until SetPrice runs, so a failure without a valid price shows no buy
			// option.
			buyGroupGameObject.SetActive(false);
		}
					
		public void SetFailureType()
		{
			failureTitleText.text = "OUT OF TIME!";
		}
		
		public void SetSkipEnabled(bool enabled) {
			// The price text is written even when the skip group is hidden.
			skipGameObject.SetActive(enabled);			
			// The skip price is read on each failure, as it grows with the completed quests.
			skipPriceText.text = Common.Managers.Manager.Get<Gameplay.ShopManager>().GetPrice(Gameplay.ShopItems.GetIdForSkipLevel()).ToString();
		}
		
		public void SetPrice(int price)
		{
			priceText.text = price.ToString();
			buyGroupGameObject.SetActive(true);
		}
	}
}
