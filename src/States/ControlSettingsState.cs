/*
 * Runs the steering-mode settings screen under a top bar with a Back button. Starting the state
 * wires the connector's return and mode-change callbacks. On the first start only, it sets
 * steering to buttons. It then gives the connector the stored mode to show. Returning pops this
 * state from the state machine.
 */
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

			// Only the first entry here sets steering to BUTTONS and the "controlsSetted" key, so a
			// mode chosen later is kept.
			if (!PlayerPrefs.HasKey("controlsSetted"))
			{
				PlayerPrefs.SetInt("controlsSetted", 1);
				Gameplay.PlayerData.steeringMode = Gameplay.PlayerData.SteeringMode.BUTTONS;
			}

			// The connector gets the enum's integer value, and OnModeChanged casts integers back
			// to the enum, so the connector's mode indices must match SteeringMode's values.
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
