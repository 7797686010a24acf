/*
 * Binds the tutorial's start and achievements buttons once in Awake to delegates the state assigns
 * later, and a click with no delegate set does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using Animals;
using Common.Managers;
using Common.Managers.States.UI;
using Common.Managers.States;
using Common.Utils;
using GameUI;
using Gameplay;

namespace States
{
	public class TutorialStateConnector : UIConnector
	{
		public Button startButton;
		public Button achievementsButton;

		public delegate void OnClick();		
		public OnClick onStartButtonClicked;
		public OnClick onAchievementsButtonClicked;
		
		// Use this for initialization
		void Awake ()
		{
			// The lambda reads the field at click time, so reassigning the delegate needs no
			// rebinding.
			startButton.onClick.AddListener(()=>{
				if(onStartButtonClicked != null)
					onStartButtonClicked();
			});
			
			achievementsButton.onClick.AddListener(()=>{
				if(onAchievementsButtonClicked != null)
					onAchievementsButtonClicked();
			});
		}
	}
}
