/*
 * Shows the feedback screen on top of the state stack. Sending submits the text, marks the rate-us
 * prompt as done and pops two states before calling onDone, while returning pops only this state.
 */
using UnityEngine;
using GameUI;
using Gameplay;

namespace States
{
	public class FeedbackState: ParkingsonUIState<FeedbackStateConnector>
	{
		private RateUsStateStartParameter.OnDone onDone;
	
		public override void StartState(Common.Managers.States.StartParameter parameter)
		{
			base.StartState(parameter);
			onDone = (parameter as FeedbackStateStartParameter).onDone;
			connector.onSendButtonClicked = OnSend;
			connector.onReturnButtonClicked = OnReturn;
		}
		
		private void OnSend(string feedback)
		{
			Common.Managers.Manager.Get<Common.Managers.FeedbackManager>().SendFeedback(feedback);
			Common.Managers.Manager.Get<Gameplay.ModelManager>().levelBasedRateUs.RatedAlready();
			// The two pops remove this state and the state beneath it.
			Common.Managers.Manager.Get<Common.Managers.StateMachineManager>().PopState();
			Common.Managers.Manager.Get<Common.Managers.StateMachineManager>().PopState();
			onDone();
		}
		
		private void OnReturn()
		{
			Common.Managers.Manager.Get<Common.Managers.StateMachineManager>().PopState();
		}
	}
}
