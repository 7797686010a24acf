using Common.Managers;
using Gameplay;
using Gameplay.QuestTypes;
using Maps;
using States;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class LevelTests
    {
        static QuestsManager quests
        {
            get { return Manager.Get<QuestsManager>(); }
        }

        static string TimeShown(Play play)
        {
            return Object.FindObjectOfType<GameplayStateConnector>().timeText.text;
        }

        [Fact]
        public void TutorialIsPlayedFirstAndWonByOneDance()
        {
            Play play = Play.ToGarage().Do("click GarageStateConnector.playButton").Do("wait 3");
            Assert.Contains("state: LoadLevelState\nstate: GameplayState\nstate: TutorialState", play.output.ToString().Replace("\r", ""));
            play.Do("click TutorialStateConnector.startButton");
            string shown = play.Shown();
            Assert.Contains("questText: FINISH THE TUTORIAL", shown);
            Assert.Contains("timeText: 01:00", shown);

            play.Do("trigger Animal TargetPlace0").Do("wait 18");
            Assert.True(Play.machine.IsCurrentStateA<TutorialSuccessState>());
            Assert.True(PlayerData.finishedTutorial);
            play.Do("click TutorialSuccessStateConnector.nextLevelButton").Do("wait 2").Do("click GarageStateConnector.playButton");
            Assert.True(Play.machine.IsCurrentStateA<ChooseQuestState>());
        }

        [Fact]
        public void TheChosenQuestIsPlayedAndALaterVisitStartsFromTheFirst()
        {
            Play play = Play.ToLevel(2);
            Assert.Contains("questText: " + quests.stats.GetCurrentQuestsList()[1].QuestDescription, play.Shown());

            play.Do("click GameplayStateConnector.pauseButton").Do("click PauseStateConnector.garageButton").Do("wait 2")
                .Do("click GarageStateConnector.playButton");
            string shown = play.Shown();
            Assert.Contains("quest1Text: DESTROY", shown);
            Assert.Contains("quest2Text: JUMP", shown);
            Assert.Contains("quest3Text: DANCE", shown);
            play.Do("click ChooseQuestStateConnector.playButton");
            Assert.IsType<DestroyElementsQuest>(quests.currentQuest);

            play.Do("wait 3").Do("click GameplayStateConnector.pauseButton").Do("click PauseStateConnector.garageButton").Do("wait 2")
                .Do("click GarageStateConnector.playButton").Do("click TopBarController.backButton").Do("wait 1");
            Assert.True(Play.machine.IsCurrentStateA<GarageState>());
        }

        [Fact]
        public void TheLevelPutsThePlayerAtItsSpawnerInItsWeather()
        {
            Play.ToLevel(1);

            GameplayState level = Object.FindObjectOfType<GameplayState>();
            Assert.Equal(GameObject.Find("RandomSpawner").transform.position, level.playerAnimal.transform.position);
            Assert.Equal(WeatherManager.WeatherType.DAY, Manager.Get<WeatherManager>().currentWeatherInfo.type);
        }

        [Fact]
        public void TheTimerRunsOnlyWhileNotPausedAndItsEndFails()
        {
            Play play = Play.ToLevel(1);
            string start = TimeShown(play);
            play.Do("wait 10");
            Assert.Equal(RankingsHelper.FormatTime(Mathf.CeilToInt(quests.secondsLeft)), TimeShown(play));
            Assert.NotEqual(start, TimeShown(play));

            float left = quests.secondsLeft;
            play.Do("click GameplayStateConnector.pauseButton").Do("wait 5").Do("click PauseStateConnector.returnButton");
            Assert.Equal(left, quests.secondsLeft, 2);

            play.Do("wait 50");
            Assert.True(Play.machine.IsCurrentStateA<FailureState>());
        }

        [Fact]
        public void PauseRestartsTheLevelWithFullTimeNoProgressAndOneAnimal()
        {
            Play play = Play.ToLevel(2);
            play.Do("click GameplayStateConnector.jumpButton").Do("untrigger Animal Ground").Do("wait 0.3");
            Assert.True(quests.stats.jumpedMeters > 0f);

            play.Do("click GameplayStateConnector.pauseButton").Do("click PauseStateConnector.restartButton").Do("wait 3");
            Assert.True(Play.machine.IsCurrentStateA<GameplayState>());
            Assert.Equal(0f, quests.stats.jumpedMeters);
            Assert.InRange(quests.secondsLeft, 57f, 60f);
            Assert.Single(Object.FindObjectsOfType<Animals.Animal>());
        }

        [Fact]
        public void AfterTheTutorialALongEnoughJumpWinsTheJumpQuestAndAShortOneDoesNot()
        {
            Play play = Play.ThroughTutorial().Do("click GarageStateConnector.playButton").Do("wait 1")
                .Do("click ChooseQuestStateConnector.quest2").Do("click ChooseQuestStateConnector.playButton").Do("wait 3")
                .Do("trigger Animal Ground");
            JumpQuest quest = (JumpQuest)quests.currentQuest;

            play.Do("click GameplayStateConnector.jumpButton").Do("untrigger Animal Ground").Do("wait 0.3");
            play.Do("trigger Animal Ground").Do("wait 1");
            Assert.True(Play.machine.IsCurrentStateA<GameplayState>());
            Assert.DoesNotContain("Exception", play.output.ToString());

            int coins = PlayerData.coins;
            play.Do("click GameplayStateConnector.jumpButton").Do("untrigger Animal Ground").Do("wait 2");
            Assert.Contains("questProgress: ", play.Shown());
            play.Do("wait 2");
            Assert.True(Play.machine.IsCurrentStateA<SuccessState>());
            Assert.Equal(coins + Mathf.FloorToInt(quest.GetReward()), PlayerData.coins);
        }

        [Fact]
        public void TheDestroyQuestNamesBenchesAndOtherKindsInThePlural()
        {
            Assert.Contains("questText: DESTROY 5 BENCHES", Play.ToLevel(1, 2).Shown());
            Assert.Equal("DESTROY 4 TRASH CANS", new DestroyElementsQuest(DestroyElementsQuest.Element.TRASH_CAN, 4, 0f).QuestDescription);
        }

        [Fact]
        public void DanceQuestCountsEachDanceAndTheLastWins()
        {
            Play play = Play.ToLevel(3, 2);
            Assert.Contains("questProgress: 0/2", play.Shown());

            play.Do("trigger Animal TargetPlace1").Do("wait 18");
            Assert.Contains("questProgress: 1/2", play.Shown());
            play.Do("trigger Animal TargetPlace2").Do("wait 18");
            Assert.Equal(2, quests.stats.dancesMade);
            play.Do("wait 2");
            Assert.True(Play.machine.IsCurrentStateA<SuccessState>());
        }
    }
}
