/*
 * Covers quests and levels from start to end: the tutorial, choosing a quest, spawning, the timer
 * and pausing, restarting, and the jump, destroy and dance quests. Most tests reach a level with
 * Play helpers and then drive it by triggering and untriggering the Animal against named colliders
 * such as Ground or TargetPlace objects. Waits stand in for the time an action needs to finish.
 * Other tests skip the screens: they start a quest on the live QuestsManager through Start and
 * call CheckLose, QuestFinished or the stats object directly. State changes are read from the
 * "state: X" lines in play.output.
 */
using System.Collections.Generic;
using System.Linq;
using Common.Managers;
using Common.Utils;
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
        /// <summary>
        /// At the title, the quest started on the live QuestsManager with time running, as GameplayState starts it.
        /// </summary>
        static Play Start(Quest quest)
        {
            Play play = Play.ToTitle();
            Play.quests.SetQuest(quest);
            Play.quests.Restart(false);
            // The title screen stops time, so without this, waits wouldn't advance the quest
            // timer.
            TimeScaleHelper.value = 1f;
            return play;
        }

        static string TimeShown(Play play)
        {
            // Reads the timer label straight from the gameplay connector rather than from Shown().
            return Object.FindObjectOfType<GameplayStateConnector>().timeText.text;
        }

        [Fact]
        public void TutorialIsPlayedFirstAndWonByOneDance()
        {
            Play play = Play.ToGarage().Do("click GarageStateConnector.playButton").Do("wait 3");
            // Carriage returns are dropped so that the three consecutive state lines match as one
            // string; the first play after the garage goes through loading and gameplay into the
            // tutorial.
            Assert.Contains("state: LoadLevelState\nstate: GameplayState\nstate: TutorialState", play.output.ToString().Replace("\r", ""));
            play.Do("click TutorialStateConnector.startButton");
            string shown = play.Shown();
            Assert.Contains("questText: FINISH THE TUTORIAL", shown);
            // The tutorial quest starts with one minute on the clock.
            Assert.Contains("timeText: 01:00", shown);

            // Entering TargetPlace0 starts a dance, and 18 seconds let it finish and win the
            // tutorial.
            play.Do("trigger Animal TargetPlace0").Do("wait 18");
            Assert.True(Play.machine.IsCurrentStateA<TutorialSuccessState>());
            Assert.True(PlayerData.finishedTutorial);
            play.Do("click TutorialSuccessStateConnector.nextLevelButton").Do("wait 2").Do("click GarageStateConnector.playButton");
            // Once the tutorial is finished, the garage's play button opens quest choice instead
            // of loading a level.
            Assert.True(Play.machine.IsCurrentStateA<ChooseQuestState>());
        }

        [Fact]
        public void TheChosenQuestIsPlayedAndALaterVisitStartsFromTheFirst()
        {
            Play play = Play.ToLevel(2);
            // The label shows the description of the quest at index 1 of the current quest list.
            Assert.Contains("questText: " + Play.quests.stats.GetCurrentQuestsList()[1].QuestDescription, play.Shown());

            play.Do("click GameplayStateConnector.pauseButton").Do("click PauseStateConnector.garageButton").Do("wait 2")
                .Do("click GarageStateConnector.playButton");
            string shown = play.Shown();
            // The choice screen lists the destroy, jump and dance quests in that order.
            Assert.Contains("quest1Text: DESTROY", shown);
            Assert.Contains("quest2Text: JUMP", shown);
            Assert.Contains("quest3Text: DANCE", shown);
            play.Do("click ChooseQuestStateConnector.playButton");
            // Pressing play without picking a quest starts the first one, a DestroyElementsQuest.
            Assert.IsType<DestroyElementsQuest>(Play.quests.currentQuest);

            // Backing out of quest choice returns to the garage instead of starting a level.
            play.Do("wait 3").Do("click GameplayStateConnector.pauseButton").Do("click PauseStateConnector.garageButton").Do("wait 2")
                .Do("click GarageStateConnector.playButton").Do("click TopBarController.backButton").Do("wait 1");
            Assert.True(Play.machine.IsCurrentStateA<GarageState>());
        }

        [Fact]
        public void TheLevelPutsThePlayerAtItsSpawnerInItsWeather()
        {
            Play.ToLevel(1);

            GameplayState level = Object.FindObjectOfType<GameplayState>();
            // The player animal is placed exactly at the RandomSpawner object, and the weather
            // manager reports day.
            Assert.Equal(GameObject.Find("RandomSpawner").transform.position, level.playerAnimal.transform.position);
            Assert.Equal(WeatherManager.WeatherType.DAY, Manager.Get<WeatherManager>().currentWeatherInfo.type);
        }

        [Fact]
        public void TheTimerRunsOnlyWhileNotPausedAndItsEndFails()
        {
            Play play = Play.ToLevel(1);
            string start = TimeShown(play);
            play.Do("wait 10");
            // The label shows the remaining seconds rounded up and formatted by RankingsHelper, so
            // 49.3 seconds left displays as 50 seconds.
            Assert.Equal(RankingsHelper.FormatTime(Mathf.CeilToInt(Play.quests.secondsLeft)), TimeShown(play));
            Assert.NotEqual(start, TimeShown(play));

            float left = Play.quests.secondsLeft;
            play.Do("click GameplayStateConnector.pauseButton").Do("wait 5").Do("click PauseStateConnector.returnButton");
            // Five paused seconds must leave secondsLeft unchanged to two decimal places.
            Assert.Equal(left, Play.quests.secondsLeft, 2);

            // Fifty more running seconds use up the remaining time, and the level ends in failure.
            play.Do("wait 50");
            Assert.True(Play.machine.IsCurrentStateA<FailureState>());
        }

        [Fact]
        public void PauseRestartsTheLevelWithFullTimeNoProgressAndOneAnimal()
        {
            Play play = Play.ToLevel(2);
            play.Do("click GameplayStateConnector.jumpButton").Do("untrigger Animal Ground").Do("wait 0.3");
            // A jump with the animal off the ground adds to the distance jumped.
            Assert.True(Play.quests.stats.jumpedMeters > 0f);

            play.Do("click GameplayStateConnector.pauseButton").Do("click PauseStateConnector.restartButton").Do("wait 3");
            Assert.True(Play.machine.IsCurrentStateA<GameplayState>());
            // A restart clears the progress, resets the timer to nearly a full minute and leaves a
            // single animal in the scene, with no second animal beside the first.
            Assert.Equal(0f, Play.quests.stats.jumpedMeters);
            Assert.InRange(Play.quests.secondsLeft, 57f, 60f);
            Assert.Single(Object.FindObjectsOfType<Animals.Animal>());
        }

        [Fact]
        public void AfterTheTutorialALongEnoughJumpWinsTheJumpQuestAndAShortOneDoesNot()
        {
            // quest2 is the jump quest; the last ground trigger lands the animal so that the jumps
            // start from the ground.
            Play play = Play.ThroughTutorial().Do("click GarageStateConnector.playButton").Do("wait 1")
                .Do("click ChooseQuestStateConnector.quest2").Do("click ChooseQuestStateConnector.playButton").Do("wait 3")
                .Do("trigger Animal Ground");
            JumpQuest quest = (JumpQuest)Play.quests.currentQuest;

            play.Do("click GameplayStateConnector.jumpButton").Do("untrigger Animal Ground").Do("wait 0.3");
            // A jump with only 0.3 seconds in the air is too short: after landing, the level
            // continues and nothing throws.
            play.Do("trigger Animal Ground").Do("wait 1");
            Assert.True(Play.machine.IsCurrentStateA<GameplayState>());
            Assert.DoesNotContain("Exception", play.output.ToString());

            int coins = PlayerData.coins;
            play.Do("click GameplayStateConnector.jumpButton").Do("untrigger Animal Ground").Do("wait 2");
            Assert.Contains("questProgress: ", play.Shown());
            play.Do("wait 2");
            Assert.True(Play.machine.IsCurrentStateA<SuccessState>());
            // A two-second jump shows progress and, after a further wait, ends in success, with
            // the reward floored and added to the coins.
            Assert.Equal(coins + Mathf.FloorToInt(quest.GetReward()), PlayerData.coins);
        }

        [Fact]
        public void TheDestroyQuestNamesBenchesAndOtherKindsInThePlural()
        {
            Assert.Contains("questText: DESTROY 5 BENCHES", Play.ToLevel(1, 2).Shown());
            // The description puts the element in the plural, both for benches from a level and
            // for trash cans built directly.
            Assert.Equal("DESTROY 4 TRASH CANS", new DestroyElementsQuest(DestroyElementsQuest.Element.TRASH_CAN, 4, 0f).QuestDescription);
        }

        [Fact]
        public void DanceQuestCountsEachDanceAndTheLastWins()
        {
            Play play = Play.ToLevel(3, 2);
            // Each dance at a target place, given 18 seconds, adds one to the count; the second
            // one reaches the goal of 2, and success follows after a short wait.
            Assert.Contains("questProgress: 0/2", play.Shown());

            play.Do("trigger Animal TargetPlace1").Do("wait 18");
            Assert.Contains("questProgress: 1/2", play.Shown());
            play.Do("trigger Animal TargetPlace2").Do("wait 18");
            Assert.Equal(2, Play.quests.stats.dancesMade);
            play.Do("wait 2");
            Assert.True(Play.machine.IsCurrentStateA<SuccessState>());
        }

        [Fact]
        public void OutOfTimeLosesAtOnceUnlessAJumpOrADanceMayStillWin()
        {
            Play play = Start(new DanceQuest(1, 0f));
            play.Do("wait 59");
            // At 59 seconds nothing is lost yet. At 60.1 seconds the loss is instant, but a jump
            // distance above zero or a dance in progress turns it into WAIT_AND_FAIL.
            Assert.Equal(QuestsManager.LoseType.NONE, Play.quests.CheckLose());
            play.Do("wait 1.1");
            Assert.Equal(QuestsManager.LoseType.INSTANT, Play.quests.CheckLose());
            Play.quests.stats.jumpedMeters = 1f;
            Assert.Equal(QuestsManager.LoseType.WAIT_AND_FAIL, Play.quests.CheckLose());
            Play.quests.stats.jumpedMeters = 0f;
            Play.quests.isDancing = true;
            Assert.Equal(QuestsManager.LoseType.WAIT_AND_FAIL, Play.quests.CheckLose());
        }

        [Fact]
        public void OnlyWinningTheTutorialFinishesIt()
        {
            Start(new JumpQuest(5f, 0f));
            // Finishing an ordinary quest leaves the tutorial unfinished; only after
            // SetTutorialQuest does finishing set the flag.
            Play.quests.QuestFinished();
            Assert.False(PlayerData.finishedTutorial);
            Play.quests.SetTutorialQuest();
            Play.quests.QuestFinished();
            Assert.True(PlayerData.finishedTutorial);
        }

        [Fact]
        public void TargetsAndRewardsGrowWithTheCompletedCount()
        {
            Play.ToTitle();
            List<Quest> first = Play.quests.stats.GetCurrentQuestsList();
            Play.quests.SetTutorialQuest();
            // The list taken before SetTutorialQuest holds destroy, jump and dance in order, and
            // the tutorial quest pays the same reward as the first of them.
            Assert.Equal(new[] { DestroyElementsQuest.ID, JumpQuest.ID, DanceQuest.ID }, first.Select(q => q.Id));
            Assert.True(Play.quests.currentQuest.GetReward() > 0f);
            Assert.Equal(first[0].GetReward(), Play.quests.currentQuest.GetReward());

            // Two completions make the next list harder and better paid: compared position by
            // position, every reward is larger, and so are the destroy count, the jump meters and
            // the dance total.
            Play.quests.QuestFinished();
            Play.quests.QuestFinished();
            List<Quest> next = Play.quests.stats.GetCurrentQuestsList();
            Assert.All(first.Zip(next), pair => Assert.True(pair.Second.GetReward() > pair.First.GetReward()));
            Assert.True(((DestroyElementsQuest)next[0]).count > ((DestroyElementsQuest)first[0]).count);
            Assert.True(((JumpQuest)next[1]).meters > ((JumpQuest)first[1]).meters);
            Assert.True(((DanceQuest)next[2]).dances > ((DanceQuest)first[2]).dances);
        }
    }
}
