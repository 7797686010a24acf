/*
 * Holds references to a coins screen's overlay, buttons and texts, and forwards button clicks to
 * delegate fields that another class assigns. Awake attaches one listener to each button, and each
 * listener calls its delegate only when it is set, so a click before assignment does nothing. The
 * setter methods fill the reward and title labels.
 */
using UnityEngine;
using Common.Managers.States.UI;
using UnityEngine.UI;

namespace States
{
	public class AddCoinsStateConnector : UIConnector
	{
		public GameObject waitingOverlayGameObject;

		public Button watchButton;
		public Button installButton;
		public Text watchPriceText;
		public Text installPriceText;

		public delegate void OnClick();
		public OnClick onWatchButtonClicked;
		public OnClick onInstallButtonClicked;

		public Text titleText;
		public Text descriptionText1;
		public Text descriptionText2;
		public Text descriptionText3;

		private void Awake()
		{
			// The lambda reads the delegate field when the click happens, so a handler assigned
			// after Awake is still called.
			watchButton.onClick.AddListener(() => {
				if (onWatchButtonClicked != null)
					onWatchButtonClicked();
			});

			installButton.onClick.AddListener(() => {
				if (onInstallButtonClicked != null)
					onInstallButtonClicked();
			});
		}

		public void SetWatchReward(int amount)
		{
			// For an amount of 25 the label reads "+25".
			watchPriceText.text = "+" + amount;
		}

		public void SetInstallReward(int amount)
		{
			installPriceText.text = "+" + amount;
		}

		public void SetTitleText(bool noCoins)
		{
			if (noCoins)
				titleText.text = "NO COINS!";
			else
				titleText.text = "GET COINS!";
		}

		/// <summary>
		/// Moves the first two description texts 35 units down from wherever they currently sit, so
		/// each call moves them further. It also hides the third description and the install
		/// button.
		/// </summary>
		private void PrepareiOSUIMode()
		{
			descriptionText1.rectTransform.anchoredPosition += Vector2.down * 35f;
			descriptionText2.rectTransform.anchoredPosition += Vector2.down * 35f;
			descriptionText3.gameObject.SetActive(false);
			installButton.gameObject.SetActive(false);
		}
	}
}
