/*
 * Holds the top bar's current mode and back transition so that changing either one redraws the
 * bar's buttons from both stored values. It also turns the shared background and its overlay on or
 * off independently.
 */
using UnityEngine;
using Common.Managers;
using States;

namespace GameUI
{
	/// <summary>
	/// The UI shared by every screen: the top bar, and the background with its overlay.
	/// </summary>
	public class CommonUIManager : Manager
	{
		public TopBarController topBar;
		public BackgroundController background;
		public GameObject backgroundOverlay;

		/// <summary>
		/// Until a setter runs, the bar counts as Hidden with no back transition.
		/// </summary>
		private TopBarController.TopBarMode topBarMode = TopBarController.TopBarMode.Hidden;
		private TopBarController.OnReturnTransition topBarBackTransition;

		public void SetTopBarMode(TopBarController.TopBarMode mode)
		{
			topBarMode = mode;
			topBar.RefreshButtons(topBarMode, topBarBackTransition);
		}

		public void SetTopBarBackTransition(TopBarController.OnReturnTransition transition)
		{
			topBarBackTransition = transition;
			topBar.RefreshButtons(topBarMode, topBarBackTransition);
		}

		public void SetBackground(bool visible, bool overlay)
		{
			background.gameObject.SetActive(visible);
			backgroundOverlay.SetActive(overlay);
		}

		public void RefreshTopBarCoins(bool immediate)
		{
			topBar.RefreshCoins(immediate);
		}
	}
}
