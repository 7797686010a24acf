using Common.Managers.States.UI;
using UnityEngine.UI;

namespace States
{
	/// <summary>
	/// View of the rate prompt. A star button picks that many stars (the first button is one
	/// star); apply hands the picked count to the state.
	/// </summary>
	public class RateUsStateConnector : UIConnector
	{
		public Button[] starButtons;
		public Button applyButton;
		public Button returnButton;

		public delegate void OnClick();
		public delegate void OnApplyClicked(int starNo);
		public OnApplyClicked onApplyButtonClicked;
		public OnClick onReturnButtonClicked;

		/// <summary>
		/// Starts at five stars, so applying without touching a star rates the game fully.
		/// </summary>
		private int chosenStars = 5;

		private void Awake()
		{
			for (int i = 0; i < starButtons.Length; i++)
			{
				int starNo = i + 1;
				starButtons[i].onClick.AddListener(() => {
					chosenStars = starNo;
				});
			}
			applyButton.onClick.AddListener(() => {
				if (onApplyButtonClicked != null)
					onApplyButtonClicked(chosenStars);
			});
			returnButton.onClick.AddListener(() => {
				if (onReturnButtonClicked != null)
					onReturnButtonClicked();
			});
		}
	}
}
