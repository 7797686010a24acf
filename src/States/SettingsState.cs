using Common.Managers;
using Common.Managers.States;
using Common.Utils.TestsSuite;
using GameUI;

namespace States
{
	/// <summary>
	/// Settings, pushed by the top bar's settings button. Return pops it; controls opens the control
	/// settings on top of it; tests shows the tests window over it.
	/// </summary>
	public class SettingsState : ParkingsonUIState<SettingsStateConnector>
	{
		protected override TopBarController.TopBarMode topBarMode { get { return TopBarController.TopBarMode.Back; } }

		public override void StartState(StartParameter parameter)
		{
			base.StartState(parameter);
			connector.onReturnButtonClicked = OnReturn;
			connector.onControlsButtonClicked = OnControls;
			connector.onTestsButtonClicked = OnTests;
		}

		private void OnReturn()
		{
			Manager.Get<StateMachineManager>().PopState();
		}

		private void OnControls()
		{
			Manager.Get<StateMachineManager>().PushState<ControlSettingsState>();
		}

		private void OnTests()
		{
			TestsWindow.get.visible = true;
		}
	}
}
