using UnityEngine;
using Common.Managers;
using Common.Managers.States;
using GameUI;
using UnityEngine.SceneManagement;

namespace States
{
	public class ControlSettingsState : ParkingsonUIState<ControlSettingsStateConnector>
	{
		#region implemented abstract members of ParkingsonUIState
		protected override TopBarController.TopBarMode topBarMode {
			get {
                return TopBarController.TopBarMode.Back;
			}
		}
        #endregion

		public override void StartState(StartParameter parameter)
		{
			base.StartState(parameter);
			connector.onReturnButtonClicked = OnReturn;

			// Once the "controlsSetted" key exists, every entry here resets steering to BUTTONS
			// before the selector is filled.
			if (PlayerPrefs.HasKey("controlsSetted"))
				Gameplay.PlayerData.steeringMode = Gameplay.PlayerData.SteeringMode.BUTTONS;

			// The selector and the setter share the enum's integer values, so UI indices must
			// match SteeringMode order.
			connector.currentMode = (int)Gameplay.PlayerData.steeringMode;
			connector.onSettingsModeChanged = OnModeChanged;
		}

		private void OnReturn()
		{
			Manager.Get<StateMachineManager>().PopState();
		}

		private void OnModeChanged(int newMode)
		{
			Gameplay.PlayerData.steeringMode = (Gameplay.PlayerData.SteeringMode)newMode;
		}
	}
}
