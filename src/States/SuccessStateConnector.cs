/*
 * Holds the success screen's UI references, forwards the leaderboard and next-level clicks to
 * delegates set by the state, and exposes setters that toggle or fill the ranking, time and coin
 * sections. SetNoTimeNoCoinsMode instead hides the whole score group and switches the panel to a
 * smaller background and tighter layout.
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
	public class SuccessStateConnector : UIConnector
	{
    	public GameObject coinsGameObject;
		public GameObject timeGameObject;
		
		public GameObject scoresGroupGameObject;
		public GameObject leaderboardGroupButton;
		
		public GameObject panel;
		public Sprite smallPanelBackground;
		
		public Button leaderboardButton;
		public Button nextLevelButton;
		
		public delegate void OnClick();
		public OnClick onLeaderboardButtonClicked;
		public OnClick onNextLevelButtonClicked;
		
		// Use this for initialization
		void Awake ()
		{
			// Handlers are checked for null, so clicks before the state assigns them do nothing.
			leaderboardButton.onClick.AddListener(()=>{
				if(onLeaderboardButtonClicked != null)
					onLeaderboardButtonClicked();
			});
			
			nextLevelButton.onClick.AddListener(()=>{
				if(onNextLevelButtonClicked != null)
					onNextLevelButtonClicked();
			});
		}
		
		public bool rankingMode {
			set {
				leaderboardGroupButton.SetActive(value);
			}
		}
		
		public bool timedMode {
			set {
				timeGameObject.SetActive(value);
			}
		}
		
		public bool coinsMode {
			set {
				coinsGameObject.SetActive(value);
			}
		}
		
		/// <summary>
		/// The value is formatted by RankingsHelper and written to the first Text found under the
		/// time object.
		/// </summary>
		public void SetTime(float time) {
			string stringTime = RankingsHelper.FormatTime(time);
			timeGameObject.GetComponentInChildren<Text>().text = stringTime;
		}
		
		public void SetCoins(int coins) {
			// The counter always animates from zero up to the awarded amount.
			coinsGameObject.GetComponentInChildren<AnimatedTextCounter>().Animate(0, coins);
		}

		public void SetNoTimeNoCoinsMode() {
			scoresGroupGameObject.SetActive(false);
			
			panel.GetComponent<Image>().sprite = smallPanelBackground;
			panel.GetComponent<LayoutElement>().minHeight = 400f;
			panel.GetComponent<VerticalLayoutGroup>().spacing = 40f;
			panel.GetComponent<VerticalLayoutGroup>().padding.top = 115;
		}

	}
}
