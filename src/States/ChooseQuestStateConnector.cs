/*
 * Holds the quest picker's UI references and turns button clicks into delegate calls. Awake wires
 * each button once to a handler that calls the matching delegate field. The state assigns those
 * fields later, and a click with no delegate set does nothing. Fill writes descriptions and icons
 * for the first three quests.
 */
using UnityEngine;
using UnityEngine.UI;
using Common.Managers.States.UI;
using System.Collections.Generic;

namespace States
{
    /// <summary>
    /// Pairs a quest ID with its icon; serializable so the list can be filled in the inspector.
    /// </summary>
    [System.Serializable]
    public class QuestSprite
    {
        public int ID;
        public Sprite sprite;
    }

    public class ChooseQuestStateConnector : UIConnector
    {
        public Image chosen1;
        public Image chosen2;
        public Image chosen3;
        public Button quest1;
        public Button quest2;
        public Button quest3;
        public Button playButton;

        public Text quest1Text;
        public Text quest2Text;
        public Text quest3Text;

        public Image icon1;
        public Image icon2;
        public Image icon3;

        public List<QuestSprite> questSprites;

        public delegate void OnButtonClicked();

        public OnButtonClicked onQuest1ButtonClicked;
        public OnButtonClicked onQuest2ButtonClicked;
        public OnButtonClicked onQuest3ButtonClicked;
        public OnButtonClicked onPlayButtonClicked;

        void Awake()
        {
            // The lambda reads the field at click time, so a delegate assigned after Awake takes
            // effect without adding listeners again.
            quest1.onClick.AddListener(() =>
            {
                if (onQuest1ButtonClicked != null)
                {
                    onQuest1ButtonClicked();
                }
            });

            quest2.onClick.AddListener(() =>
            {
                if (onQuest2ButtonClicked != null)
                {
                    onQuest2ButtonClicked();
                }
            });

            quest3.onClick.AddListener(() =>
            {
                if (onQuest3ButtonClicked != null)
                {
                    onQuest3ButtonClicked();
                }
            });

            playButton.onClick.AddListener(() =>
            {
                if (onPlayButtonClicked != null)
                {
                    onPlayButtonClicked();
                }
            });
        }

        public void Fill(List<Gameplay.QuestTypes.Quest> quests)
        {
            // Fewer than three quests, or a null list, leaves all texts and icons as they were.
            if (quests != null && quests.Count >= 3)
            {
                quest1Text.text = quests[0].QuestDescription;
                quest2Text.text = quests[1].QuestDescription;
                quest3Text.text = quests[2].QuestDescription;

                // An ID with no matching entry gives a null sprite.
                icon1.sprite = GetSprite(quests[0].Id);
                icon2.sprite = GetSprite(quests[1].Id);
                icon3.sprite = GetSprite(quests[2].Id);
            }
        }

        private Sprite GetSprite(int id)
        {
            // Linear search; the first entry with a matching ID wins if IDs repeat.
            foreach (var questSprite in questSprites)
            {
                if (questSprite.ID == id)
                    return questSprite.sprite;
            }
            return null;
        }
    }
}
