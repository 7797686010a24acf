/*
 * Shows a pause menu over gameplay with garage, restart and return actions. Each action first pops
 * the pause state; garage then sets LoadGarageState and restart sets LoadLevelState. The top bar's
 * back action does the same as the garage button.
 */
using UnityEngine;
using Common.Managers;
using GameUI;

namespace States
{
    public class PauseState : ParkingsonUIState<PauseStateConnector>
	{
        protected override TopBarController.TopBarMode topBarMode { get { return TopBarController.TopBarMode.BackAndSettings; } }
        protected override TopBarController.OnReturnTransition topBarOnReturnTransition { get { return () => 
        {
            Common.Managers.Manager.Get<Common.Managers.StateMachineManager>().PopState();
            Common.Managers.Manager.Get<Common.Managers.StateMachineManager>().SetState<LoadGarageState>();
        }; } }

		public override void StartState(Common.Managers.States.StartParameter parameter)
		{
			base.StartState(parameter);
            // The connector's buttons call these handlers, which are assigned after the base
            // StartState has applied the common UI.
            connector.onGarageButtonClicked = OnGarage;
            connector.onRestartButtonClicked = OnRestart;
            connector.onReturnButtonClicked = OnReturn;
		}

        void OnGarage()
		{
			// The pause state is popped before SetState, so it is already off the stack when the
			// next state is set.
			Common.Managers.Manager.Get<Common.Managers.StateMachineManager>().PopState();
            Common.Managers.Manager.Get<Common.Managers.StateMachineManager>().SetState<LoadGarageState>();
		}

        void OnRestart()
		{
			Common.Managers.Manager.Get<Common.Managers.StateMachineManager>().PopState();
			Common.Managers.Manager.Get<Common.Managers.StateMachineManager>().SetState<LoadLevelState>();
		}

		void OnReturn()
		{
			// Only pops, which returns to the state beneath the pause state.
			Common.Managers.Manager.Get<Common.Managers.StateMachineManager>().PopState();
		}

    }
}
