/*
 * Hooks each button once in Awake to a lambda that reads its delegate field at click time, so the
 * state can assign or swap handlers later; a click with no handler assigned does nothing.
 */
using Common.Managers.States.UI;
using UnityEngine.UI;

namespace States
{
	/// <summary>
	/// Connects the settings buttons to delegates the state assigns in StartState.
	/// </summary>
	public class SettingsStateConnector : UIConnector
	{
		public Button returnButton;
		public Button controlsButton;
		public Button testsButton;

		public delegate void OnClick();
		public OnClick onReturnButtonClicked;
		public OnClick onControlsButtonClicked;
		public OnClick onTestsButtonClicked;

		void Awake()
		{
			returnButton.onClick.AddListener(() => {
				if (onReturnButtonClicked != null)
					onReturnButtonClicked();
			});

			controlsButton.onClick.AddListener(() => {
				if (onControlsButtonClicked != null)
					onControlsButtonClicked();
			});

			testsButton.onClick.AddListener(() => {
				if (onTestsButtonClicked != null)
					onTestsButtonClicked();
			});
		}
	}
}
