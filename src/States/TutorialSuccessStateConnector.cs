/*
 * Button wrapper for the tutorial success screen: Awake routes clicks to onNextLevelButtonClicked.
 */
using Common.Managers.States.UI;
using UnityEngine;
using UnityEngine.UI;

namespace States
{
	public class TutorialSuccessStateConnector : UIConnector
	{
		// Connector interactions
		//////////////////////////////
		public Button nextLevelButton;
		public delegate void OnClick();

		public OnClick onNextLevelButtonClicked;

		// Regular methods
		//////////////////////////////
		private void Awake()
		{
			nextLevelButton.onClick.AddListener( delegate 
			{
				// Read at click time, so the state may assign it after Awake; while unset, clicks
				// are ignored.
				if (onNextLevelButtonClicked != null) 
				{
					onNextLevelButtonClicked();
				}
			});
		}
	}
}
