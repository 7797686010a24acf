/*
 * Shows the tutorial with the top bar hidden and no background or overlay. Start pops this state
 * to reveal the one beneath, and achievements opens the platform achievements UI.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GameUI;
using Common.Managers;
using Common.Managers.States;
using Common.Managers.States.UI;
using Gameplay;

namespace States
{
	public class TutorialState : ParkingsonUIState<TutorialStateConnector>
	{
		protected override TopBarController.TopBarMode topBarMode {
			get { 
				return TopBarController.TopBarMode.Hidden; 
			}
		}
		
		protected override bool hasBackground {
			get { 
				return false; 
			}
		}
		
		protected override bool hasBackgroundOverlay {
			get { 
				return false; 
			}
		}

		// =====================================================
		
		public override void StartState (StartParameter parameter)
		{
			base.StartState (parameter);
			
			connector.onStartButtonClicked = OnPlay;
			
			// Bound straight to Unity's Social API, with no state change.
			connector.onAchievementsButtonClicked = Social.ShowAchievementsUI;
		}
		
		private void OnPlay() {
			Manager.Get<StateMachineManager>().PopState();
		}

	}
}
