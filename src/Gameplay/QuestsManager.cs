using System.Collections.Generic;
using Common.Managers;
using Gameplay.QuestTypes;
using Maps;
using States;
using UnityEngine;

namespace Gameplay
{
	/// <summary>
	/// The quest the player plays, its progress in the level, and the quests completed so far.
	/// </summary>
	public class QuestsManager : Manager
	{
		public enum LoseType
		{
			NONE,
			INSTANT,
			WAIT_AND_FAIL
		}

		public QuestsStats stats = new QuestsStats();
		public Quest currentQuest { get; private set; }
		public bool isTutorial { get; private set; }
		public bool isDancing;

		private const float TIME_LIMIT = 60f;

		private GameplayStateConnector connector;
		/// <summary>
		/// In scaled time, so the clock stops while the game is paused or under the tutorial.
		/// </summary>
		private float deadline;

		public float secondsLeft
		{
			get { return Mathf.Max(0f, deadline - Time.time); }
		}

		private bool hasLimitedTime
		{
			get { return Manager.Get<LevelConfigManager>().levelConfig.hasLimitedTime; }
		}

		public int GetQuestsCompletedCount()
		{
			return stats.QuestHistory().Count;
		}

		public void SetQuest(Quest quest)
		{
			currentQuest = quest;
			isTutorial = false;
		}

		public void SetTutorialQuest()
		{
			currentQuest = new TutorialQuest(QuestsStats.Reward(GetQuestsCompletedCount()));
			isTutorial = true;
		}

		public void SetConnector(GameplayStateConnector connector)
		{
			this.connector = connector;
			Update();
		}

		/// <summary>
		/// A fresh start clears the progress, a resume (bought time) keeps it; both get the whole
		/// time limit again.
		/// </summary>
		public void Restart(bool resuming)
		{
			isDancing = false;
			if (!resuming) {
				stats = new QuestsStats();
			}
			deadline = Time.time + TIME_LIMIT;
		}

		/// <summary>
		/// Called by the engine every frame as well as by GameplayState; it only redraws the HUD.
		/// </summary>
		public void Update()
		{
			if (currentQuest == null || connector == null) {
				return;
			}
			connector.SetQuestText(currentQuest.QuestDescription);
			connector.SetTimeMode(hasLimitedTime);
			// Rounded up as the success screen shows it: 12.3 seconds left shows 13.
			connector.ShowTime(Mathf.CeilToInt(secondsLeft));
			var progress = Progress();
			connector.SetQuestProgress(Mathf.FloorToInt(progress.done) + "/" + progress.goal);
		}

		public bool CheckWin()
		{
			var progress = Progress();
			return progress.done >= progress.goal;
		}

		/// <summary>
		/// Out of time, the loss waits while a jump in the air or a dance may still win.
		/// </summary>
		public LoseType CheckLose()
		{
			if (!hasLimitedTime || secondsLeft > 0f) {
				return LoseType.NONE;
			}
			return stats.jumpedMeters > 0f || isDancing ? LoseType.WAIT_AND_FAIL : LoseType.INSTANT;
		}

		public void QuestFinished()
		{
			stats.AddToHistory(currentQuest);
			if (isTutorial) {
				PlayerData.finishedTutorial = true;
			}
		}

		public void QuestFailed()
		{
		}

		public bool IsChosenQuestSkippable()
		{
			return !isTutorial;
		}

		/// <summary>
		/// What the stats count for the current quest, and the count that wins it.
		/// </summary>
		private (float done, float goal) Progress()
		{
			switch (currentQuest) {
			case DestroyElementsQuest destroy:
				return (stats.destroyedElements.FindAll(element => element == destroy.element).Count, destroy.count);
			case JumpQuest jump:
				return (stats.jumpedMeters, jump.meters);
			case DanceQuest dance:
				return (stats.dancesMade, dance.dances);
			default:
				// The tutorial: one dance at a target place.
				return (stats.dancesMade, 1f);
			}
		}
	}

	/// <summary>
	/// What the player did in the level, and the ids of the quests completed so far, kept in PlayerPrefs.
	/// </summary>
	public class QuestsStats
	{
		private const string HISTORY_KEY = "questHistory";

		public float jumpedMeters;
		public int dancesMade;
		/// <summary>
		/// The kind of each street element destroyed in the level.
		/// </summary>
		public List<DestroyElementsQuest.Element> destroyedElements = new List<DestroyElementsQuest.Element>();

		public List<int> QuestHistory()
		{
			List<int> history = new List<int>();
			foreach (string id in PlayerPrefs.GetString(HISTORY_KEY, "").Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries))
			{
				history.Add(int.Parse(id));
			}
			return history;
		}

		public void AddToHistory(Quest quest)
		{
			string history = PlayerPrefs.GetString(HISTORY_KEY, "");
			PlayerPrefs.SetString(HISTORY_KEY, history.Length == 0 ? quest.Id.ToString() : history + "," + quest.Id);
		}

		/// <summary>
		/// One quest of each kind; targets and rewards grow with the level, the number of quests
		/// completed, as the shop's prices and the ads count it.
		/// </summary>
		public List<Quest> GetCurrentQuestsList()
		{
			int level = QuestHistory().Count;
			float reward = Reward(level);
			return new List<Quest> {
				// The element kinds after NONE take turns.
				new DestroyElementsQuest((DestroyElementsQuest.Element)(1 + level % 4), 3 + level, reward),
				new JumpQuest(5 + level, reward),
				new DanceQuest(1 + level / 2, reward)
			};
		}

		/// <summary>
		/// 50 coins at level 0, 12.5 more for each level.
		/// </summary>
		internal static float Reward(int level)
		{
			return 50f + 12.5f * level;
		}
	}
}
