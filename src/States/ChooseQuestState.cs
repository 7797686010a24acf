/*
 * Lets the player pick one of three current quests and start it. The quest list is read once when
 * the state starts and shown through the connector, with the first quest highlighted. Each quest
 * button moves the single highlight and stores its index in chosen. Play hands questList[chosen]
 * to QuestsManager and switches to level loading; back switches to the garage.
 */
using System.Collections.Generic;
using Common.Managers;
using Gameplay.QuestTypes;
using GameUI;

namespace States
{
    public class ChooseQuestState : ParkingsonUIState<ChooseQuestStateConnector>
    {
        List<Gameplay.QuestTypes.Quest> questList;
        Gameplay.QuestsManager questsManager;

        /// <summary>
        /// Index into questList of the highlighted quest: 0, 1 or 2. It starts at 0.
        /// </summary>
        int chosen;
        protected override TopBarController.TopBarMode topBarMode
        {
            get { return TopBarController.TopBarMode.BackNoCoins; }
        }

        protected override TopBarController.OnReturnTransition topBarOnReturnTransition
        {
            get { return OnClickReturn; }
        }

        protected override bool hasBackground
        {
            get { return false; }
        }
        protected override bool hasBackgroundOverlay
        {
            get { return false; }
        }

        public override void StartState(Common.Managers.States.StartParameter parameter)
        {
            base.StartState(parameter);

            connector.onQuest1ButtonClicked = OnQuest1;
            connector.onQuest2ButtonClicked = OnQuest2;
            connector.onQuest3ButtonClicked = OnQuest3;
            connector.onPlayButtonClicked = OnPlay;

            questsManager = Manager.Get<Gameplay.QuestsManager>();
            questList = questsManager.stats.GetCurrentQuestsList();
            connector.Fill(questList);
            // Clears every highlight before setting one, so exactly one stays on.
            DisableAll();
            connector.chosen1.enabled = true;
            chosen = 0;
        }

        void OnQuest1()
        {
            DisableAll();
            connector.chosen1.enabled = true;
            chosen = 0;
        }
        void OnQuest2()
        {
            DisableAll();
            connector.chosen2.enabled = true;
            chosen = 1;
        }
        void OnQuest3()
        {
            DisableAll();
            connector.chosen3.enabled = true;
            chosen = 2;
        }

        void OnPlay()
        {
            // Needs questList to hold at least chosen + 1 entries. The connector's Fill only
            // writes text when there are three or more.
            questsManager.SetQuest(questList[chosen]);
            Common.Managers.Manager.Get<StateMachineManager>().SetState<LoadLevelState>();
        }

        private void OnClickReturn()
        {
            // Back goes to the garage loading state, not to the previous state.
            Manager.Get<StateMachineManager>().SetState<LoadGarageState>();
        }

        void DisableAll()
        {
            connector.chosen1.enabled = false;
            connector.chosen2.enabled = false;
            connector.chosen3.enabled = false;
        }

    }
}
