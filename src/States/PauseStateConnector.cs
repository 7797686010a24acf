using Common.Managers.States.UI;
using UnityEngine.UI;

namespace States
{
	/// <summary>
	/// View of the pause popup: resume, restart and garage buttons forwarding to the state's
	/// handlers.
	/// </summary>
	public class PauseStateConnector : UIConnector
	{
		public Button returnButton;
		public Button restartButton;
		public Button garageButton;

		public delegate void OnClick();
		public OnClick onReturnButtonClicked;
		public OnClick onRestartButtonClicked;
		public OnClick onGarageButtonClicked;

		private void Awake()
		{
			// Handlers are read at click time; a click before the state assigns them does nothing.
			returnButton.onClick.AddListener(() => {
				if (onReturnButtonClicked != null)
					onReturnButtonClicked();
			});
			restartButton.onClick.AddListener(() => {
				if (onRestartButtonClicked != null)
					onRestartButtonClicked();
			});
			garageButton.onClick.AddListener(() => {
				if (onGarageButtonClicked != null)
					onGarageButtonClicked();
			});
		}
	}
}
