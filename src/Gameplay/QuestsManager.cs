using System.Collections.Generic;
using Common.Managers;
using Gameplay.QuestTypes;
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
		public float secondsLeft;

		private GameplayStateConnector connector;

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
			currentQuest = new TutorialQuest(0f);
			isTutorial = true;
		}

		public void SetConnector(GameplayStateConnector connector)
		{
			this.connector = connector;
		}

		public void Restart(bool resuming)
		{
			isDancing = false;
		}

		public void Update()
		{
		}

		public bool CheckWin()
		{
			return false;
		}

		public LoseType CheckLose()
		{
			return LoseType.NONE;
		}

		public void QuestFinished()
		{
			stats.AddToHistory(currentQuest);
		}

		public void QuestFailed()
		{
		}

		public bool IsChosenQuestSkippable()
		{
			return !isTutorial;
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
		public Dictionary<DestroyElementsQuest.Element, int> destroyedElements = new Dictionary<DestroyElementsQuest.Element, int>();

		public void AddDestroyedElement(DestroyElementsQuest.Element element)
		{
			destroyedElements[element] = destroyedElements.TryGetValue(element, out int count) ? count + 1 : 1;
		}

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

		public List<Quest> GetCurrentQuestsList()
		{
			return new List<Quest>();
		}
	}
}
