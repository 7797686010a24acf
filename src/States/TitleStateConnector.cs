/*
 * Each of the three buttons forwards its click to a delegate field that is read at click time, so
 * a click before the state assigns it does nothing.
 */
using Common.Managers.States.UI;
using UnityEngine.UI;

namespace States
{
	/// <summary>
	/// Connects the title screen's buttons to delegates the state assigns in StartState.
	/// </summary>
	public class TitleStateConnector : UIConnector
	{
		public Button startButton;
		public Button seeOtherGamesButton;
		public Button adTestsButton;

		public delegate void OnClick();
		public OnClick onStartButtonClicked;
		public OnClick onSeeOtherGamesButtonClicked;
		public OnClick onAdTestsButtonClicked;

		/// <summary>
		/// Listeners are added once here, and reassigning a delegate field later swaps the handler
		/// without adding another listener.
		/// </summary>
		void Awake()
		{
			startButton.onClick.AddListener(() => {
				if (onStartButtonClicked != null)
					onStartButtonClicked();
			});

			seeOtherGamesButton.onClick.AddListener(() => {
				if (onSeeOtherGamesButtonClicked != null)
					onSeeOtherGamesButtonClicked();
			});

			adTestsButton.onClick.AddListener(() => {
				if (onAdTestsButtonClicked != null)
					onAdTestsButtonClicked();
			});
		}
	}
}
