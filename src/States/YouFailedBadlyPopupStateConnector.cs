using Common.Managers.States.UI;
using UnityEngine;
using UnityEngine.UI;

namespace States
{
	/// <summary>
	/// View for the you-failed-badly popup; the callback is assigned by the owning state.
	/// </summary>
	public class YouFailedBadlyPopupStateConnector : UIConnector
	{
		public delegate void OnClick();

		public GameObject waitingOverlayGameObject;
		public Button watchButton;
		public Text watchPriceText;

		public OnClick onWatchButtonClicked;

		private void Awake()
		{
			watchButton.onClick.AddListener(() => {
				// Clicks with no handler assigned are ignored.
				if (onWatchButtonClicked != null)
					onWatchButtonClicked();
			});
		}

		public void SetWatchReward(int amount)
		{
			// Shows a leading plus, e.g. 50 becomes "+50".
			watchPriceText.text = "+" + amount;
		}
	}
}
