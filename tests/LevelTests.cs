using Gameplay;
using Gameplay.QuestTypes;
using States;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class LevelTests
    {
        [Fact]
        public void DanceQuestCountsEachDanceAndTheLastWins()
        {
            Play play = Play.ToLevel(3);
            QuestsManager quests = Common.Managers.Manager.Get<QuestsManager>();
            Assert.IsType<DanceQuest>(quests.currentQuest);
            Assert.Contains("questProgress: 0/1", play.Shown());

            play.Do("trigger Animal TargetPlace1").Do("wait 18");
            Assert.Equal(1, quests.stats.dancesMade);
            play.Do("wait 2");
            Assert.True(Play.machine.IsCurrentStateA<SuccessState>());
        }
    }
}
