using System.Collections.Generic;
using System.Linq;
using Common.Managers;
using Common.Utils;
using Gameplay;
using Gameplay.QuestTypes;
using States;
using Xunit;
using Element = Gameplay.QuestTypes.DestroyElementsQuest.Element;

namespace Game.Tests
{
    /// <summary>
    /// The quest rules on the live QuestsManager, as GameplayState drives them.
    /// </summary>
    public class QuestRulesTests
    {
        readonly Play play = Play.ToTitle();
        readonly QuestsManager quests = Manager.Get<QuestsManager>();

        void Start(Quest quest)
        {
            quests.SetQuest(quest);
            quests.Restart(false);
            TimeScaleHelper.value = 1f;
        }

        [Fact]
        public void EachKindIsWonByWhatItsStatsCount()
        {
            Start(new DestroyElementsQuest(Element.BENCH, 2, 0f));
            quests.stats.destroyedElements.AddRange(new[] { Element.BENCH, Element.HYDRANT });
            Assert.False(quests.CheckWin());
            quests.stats.destroyedElements.Add(Element.BENCH);
            Assert.True(quests.CheckWin());

            Start(new JumpQuest(5f, 0f));
            quests.stats.jumpedMeters = 4.9f;
            Assert.False(quests.CheckWin());
            quests.stats.jumpedMeters = 5f;
            Assert.True(quests.CheckWin());

            Start(new DanceQuest(2, 0f));
            quests.stats.dancesMade = 1;
            Assert.False(quests.CheckWin());
            quests.stats.dancesMade = 2;
            Assert.True(quests.CheckWin());

            quests.SetTutorialQuest();
            quests.Restart(false);
            Assert.False(quests.CheckWin());
            quests.stats.dancesMade = 1;
            Assert.True(quests.CheckWin());
        }

        [Fact]
        public void OutOfTimeLosesAtOnceUnlessAJumpOrADanceMayStillWin()
        {
            Start(new DanceQuest(1, 0f));
            play.Do("wait 59");
            Assert.Equal(QuestsManager.LoseType.NONE, quests.CheckLose());
            play.Do("wait 1.1");
            Assert.Equal(QuestsManager.LoseType.INSTANT, quests.CheckLose());
            quests.stats.jumpedMeters = 1f;
            Assert.Equal(QuestsManager.LoseType.WAIT_AND_FAIL, quests.CheckLose());
            quests.stats.jumpedMeters = 0f;
            quests.isDancing = true;
            Assert.Equal(QuestsManager.LoseType.WAIT_AND_FAIL, quests.CheckLose());
        }

        [Fact]
        public void ResumingKeepsTheProgressAndAFreshStartClearsIt()
        {
            Start(new DanceQuest(3, 0f));
            quests.stats.dancesMade = 2;
            play.Do("wait 61");

            quests.Restart(true);
            Assert.Equal(2, quests.stats.dancesMade);
            Assert.Equal(60f, quests.secondsLeft, 3);
            quests.Restart(false);
            Assert.Equal(0, quests.stats.dancesMade);
        }

        [Fact]
        public void HudShowsTheQuestAndTheTimeLeftRoundedUpWhichStopsWithTheGame()
        {
            GameplayStateConnector hud = quests.transform.root.GetComponentInChildren<GameplayStateConnector>(true);
            quests.SetConnector(hud);
            play.Do("wait 1");
            Assert.DoesNotContain("Exception", play.output.ToString());

            Start(new JumpQuest(5f, 0f));
            quests.stats.jumpedMeters = 2.5f;
            play.Do("wait 10.5");
            quests.Update();
            quests.Update();
            Assert.Equal("JUMP 5 METERS", hud.questText.text);
            Assert.Equal("2/5", hud.questProgress.text);
            Assert.Equal(RankingsHelper.FormatTime(50), hud.timeText.text);

            float left = quests.secondsLeft;
            TimeScaleHelper.value = 0f;
            play.Do("wait 5");
            Assert.Equal(left, quests.secondsLeft);
        }

        [Fact]
        public void OnlyWinningTheTutorialFinishesIt()
        {
            Start(new JumpQuest(5f, 0f));
            quests.QuestFinished();
            Assert.False(PlayerData.finishedTutorial);
            quests.SetTutorialQuest();
            quests.QuestFinished();
            Assert.True(PlayerData.finishedTutorial);
        }

        [Fact]
        public void TargetsAndRewardsGrowWithTheCompletedCount()
        {
            List<Quest> first = quests.stats.GetCurrentQuestsList();
            quests.SetTutorialQuest();
            Assert.Equal(new[] { DestroyElementsQuest.ID, JumpQuest.ID, DanceQuest.ID }, first.Select(q => q.Id));
            Assert.True(quests.currentQuest.GetReward() > 0f);
            Assert.Equal(first[0].GetReward(), quests.currentQuest.GetReward());

            quests.QuestFinished();
            quests.QuestFinished();
            List<Quest> next = quests.stats.GetCurrentQuestsList();
            Assert.All(first.Zip(next), pair => Assert.True(pair.Second.GetReward() > pair.First.GetReward()));
            Assert.True(((DestroyElementsQuest)next[0]).count > ((DestroyElementsQuest)first[0]).count);
            Assert.True(((JumpQuest)next[1]).meters > ((JumpQuest)first[1]).meters);
            Assert.True(((DanceQuest)next[2]).dances > ((DanceQuest)first[2]).dances);
        }
    }
}
