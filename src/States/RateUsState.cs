/*
 * Shows the rate-us prompt and routes the chosen star count. Under four stars pushes the feedback
 * state, while four or more opens the store page, records the rating and pops. Both the return
 * button and the top-bar back run the caller's onDone callback.
 */
using UnityEngine;
using Common.Managers;
using Common.Managers.States;
using GameUI;
using Gameplay;

namespace States
{
	[ExecuteInEditMode]
	public class RateUsState : ParkingsonUIState<RateUsStateConnector>
	{
		public string bundleIdentifier;

		// =====================================================
		//          VISUAL
		// =====================================================
		
		protected override TopBarController.TopBarMode topBarMode {
			get { 
				return TopBarController.TopBarMode.BackAndSettings; 
			}
		}
		
		protected override TopBarController.OnReturnTransition topBarOnReturnTransition {
			get { 
				return OnReturn; 
			}
		}

		// =====================================================
		
		public override void StartState(StartParameter parameter)
		{
			base.StartState(parameter);
			
			// Expects a RateUsStateStartParameter, and onDone is later handed on to FeedbackState
			// or called directly.
			onDone = (parameter as RateUsStateStartParameter).onDone;
			
			connector.onApplyButtonClicked = OnApply;
			connector.onReturnButtonClicked = OnReturn;
		}

		private void OnApply(int starNo) {
			// For example, 3 stars goes to feedback, while 4 or 5 open the store listing for
			// bundleIdentifier.
			if(starNo < 4) {
				StateMachineManager manager = Manager.Get<StateMachineManager>();
				manager.PushState<FeedbackState>(new FeedbackStateStartParameter {
					onDone = onDone
				});
			}
			else {
				Application.OpenURL("market://details?id=" + bundleIdentifier);
				Manager.Get<ModelManager>().levelBasedRateUs.RatedAlready();
				Manager.Get<StateMachineManager>().PopState();
				onDone();
			}
		}

		private void OnReturn() {
			onDone();
		}

		private RateUsStateStartParameter.OnDone onDone;
	}
}
