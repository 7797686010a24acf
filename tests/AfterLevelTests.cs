/*
 * Plays the screens that follow a level through Play commands (clicks, triggers, waits), then
 * checks the state stack, the shown texts, the coins and the quest stats. Helpers bring a level to
 * a failure or a success. Model values such as popup frequencies, rate-us levels and ad rewards
 * are set with Play.Model before the step that reads them, and PlayerData.coins is set directly
 * before a purchase.
 */
using System.Collections.Generic;
using Common.Managers;
using Gameplay;
using Host;
using States;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The screens after a level: success, failure, the popups, rate us and feedback.
    /// </summary>
    public class AfterLevelTests
    {
        /// <summary>
        /// Read through Manager.Get on every use; nothing is kept in a field.
        /// </summary>
        static ModelManager model
        {
            get { return Manager.Get<ModelManager>(); }
        }

        /// <summary>
        /// A jump quest: a short jump, then the time runs out.
        /// </summary>
        static Play FailedAfterAJump()
        {
            // The jump is played by hand, up from the ground, 0.3 s in the air and down again, so
            // some distance is recorded before the 61 s wait runs the time out.
            return Play.ToLevel(2).Do("click GameplayStateConnector.jumpButton").Do("untrigger Animal Ground").Do("wait 0.3")
                .Do("trigger Animal Ground").Do("wait 61");
        }

        /// <summary>
        /// A dance quest after one quest completed, danced until the success screen opens.
        /// </summary>
        static Play Won()
        {
            Play play = Play.ToLevel(3, 1).Do("trigger Animal TargetPlace1");
            // Steps of 0.1 s, at most 300 (30 s), stopping at the first step on which SuccessState
            // is current, so callers read the success screen before its reward is counted.
            for (int i = 0; i < 300 && !Play.machine.IsCurrentStateA<SuccessState>(); i++)
                play.Do("wait 0.1");
            return play;
        }

        static string States(Play play)
        {
            // The first shown line lists the state stack bottom first, as "states: SuccessState >
            // RateUsState" once rate-us opens over success.
            return play.Shown().Split('\n')[0].Trim();
        }

        [Fact]
        public void SuccessShowsTheTimeLeftCountsTheRewardAndPaysItRoundedDown()
        {
            // After one quest a quest pays 62.5.
            Play play = Won();
            string shown = play.Shown();
            // The time shown is the seconds left rounded up, so 41.2 s left is formatted as 42 s;
            // the coins are not counted up yet.
            Assert.Contains("timeGameObject: " + RankingsHelper.FormatTime(Mathf.CeilToInt(Play.quests.secondsLeft)), shown);
            Assert.DoesNotContain("coinsGameObject: 62", shown);
            Assert.DoesNotContain("leaderboardButton", shown);

            play.Do("wait 1");
            Assert.Contains("coinsGameObject: 62", play.Shown());
            // Counted up after a second and paid rounded down, 62.5 to 62; the completed count
            // goes from one to two, and the current quest is second in the history.
            Assert.Equal(62, PlayerData.coins);
            Assert.Equal(2, Play.quests.GetQuestsCompletedCount());
            Assert.Equal(Play.quests.currentQuest.Id, Play.quests.stats.QuestHistory()[1]);
        }

        [Fact]
        public void NextGoesToTheGarageThroughRateUsAndUnderTheDidYouKnowPopupAsTheModelSays()
        {
            Play play = Won();
            // These values make both rate-us and the did-you-know popup due after this success, as
            // the state checks below show.
            Play.Model(model.levelBasedRateUs, ("rateus.firstlevel", 2));
            Play.Model(model.popupConfig, ("popup.didyouknow.success.every", 2));

            play.Do("click SuccessStateConnector.nextLevelButton");
            Assert.Equal("states: SuccessState > RateUsState", States(play));
            play.Do("click RateUsStateConnector.returnButton").Do("wait 1");
            Assert.Equal("states: GarageState > DidYouKnowPopupState", States(play));
            Assert.Single(Object.FindObjectsOfType<Animals.Animal>());
        }

        [Fact]
        public void TutorialFailsWithNoSkipAndItsWinPaysTheRewardThenTheQuestsAreChosen()
        {
            Play play = Play.ToGarage().Do("click GarageStateConnector.playButton").Do("wait 3")
                .Do("click TutorialStateConnector.startButton").Do("wait 61");
            string shown = play.Shown();
            Assert.Contains("failureTitleText: OUT OF TIME!", shown);
            Assert.DoesNotContain("skip", shown);

            play.Do("click FailureStateConnector.restartButton").Do("wait 3").Do("click TutorialStateConnector.startButton")
                .Do("trigger Animal TargetPlace0").Do("wait 18");
            Assert.True(Play.machine.IsCurrentStateA<TutorialSuccessState>());
            // The tutorial win pays 50 coins, and the next play from the garage opens the quest
            // choice.
            Assert.Equal(50, PlayerData.coins);
            play.Do("click TutorialSuccessStateConnector.nextLevelButton").Do("wait 2").Do("click GarageStateConnector.playButton");
            Assert.True(Play.machine.IsCurrentStateA<ChooseQuestState>());
        }

        [Fact]
        public void FailureShowsThePricesByTheCompletedCountAndTheFirstPopupDue()
        {
            Play play = Play.ToLevel(1, 1);
            // Did-you-know is off at 0 and both other failure popups are due every time; the
            // car-slow popup is the one pushed over the failure screen.
            Play.Model(model.popupConfig, ("popup.didyouknow.failure.every", 0), ("popup.isyourcarslow.failure.every", 1), ("popup.youfailedbadly.failure.every", 1));
            play.Do("wait 61");
            Assert.Equal("states: FailureState > IsYourCarSlowPopupState", States(play));

            play.Do("click TopBarController.backButton");
            string shown = play.Shown();
            Assert.Contains("failureTitleText: OUT OF TIME!", shown);
            // With one quest completed, more time costs 60 and a skip 120.
            Assert.Contains("priceText: 60", shown);
            Assert.Contains("skipPriceText: 120", shown);
        }

        [Fact]
        public void RestartLoadsTheLevelAgainWithFullTimeAndNoProgress()
        {
            Play play = FailedAfterAJump();
            Animals.Animal failed = Object.FindObjectOfType<Animals.Animal>();

            Assert.Contains("jumped 0.0 m", play.Do("click FailureStateConnector.restartButton").Do("wait 3").Shown());
            // A restart reloads: 57 to 60 s left after the 3 s wait, nothing jumped, and a new
            // Animal in place of the failed one.
            Assert.InRange(Play.quests.secondsLeft, 57f, 60f);
            Assert.NotSame(failed, Assert.Single(Object.FindObjectsOfType<Animals.Animal>()));
        }

        [Fact]
        public void BuyingMoreTimeAsksForCoinsThenResumesWithTheTimeRenewedAndTheProgressKept()
        {
            // With the coins the level started with, buying is sent to AddCoinsState; back returns
            // to the failure screen.
            Play play = FailedAfterAJump().Do("click FailureStateConnector.buyButton");
            Assert.True(Play.machine.IsCurrentStateA<AddCoinsState>());
            play.Do("click TopBarController.backButton");

            float jumped = Play.quests.stats.jumpedMeters;
            Animals.Animal animal = Object.FindObjectOfType<Animals.Animal>();
            PlayerData.coins = 70;
            play.Do("click FailureStateConnector.buyButton").Do("wait 1");
            // More time costs 50 with no quest completed, 70 to 20; play resumes on the same
            // Animal with its distance kept, and the timer is renewed, 58 to 60 s after the 1 s
            // wait.
            Assert.Equal(20, PlayerData.coins);
            Assert.True(Play.machine.IsCurrentStateA<GameplayState>());
            Assert.Equal(jumped, Play.quests.stats.jumpedMeters);
            Assert.InRange(Play.quests.secondsLeft, 58f, 60f);
            Assert.Same(animal, Object.FindObjectOfType<Animals.Animal>());
        }

        [Fact]
        public void SkippingPaysCompletesTheQuestAndRaisesTheNextPrices()
        {
            Play play = FailedAfterAJump();
            PlayerData.coins = 130;
            play.Do("click FailureStateConnector.skipButton").Do("wait 1");
            // A skip with no quest completed costs 100, 130 to 30, counts the quest as completed
            // and goes to the garage.
            Assert.Equal(30, PlayerData.coins);
            Assert.Equal(1, Play.quests.GetQuestsCompletedCount());
            Assert.True(Play.machine.IsCurrentStateA<GarageState>());

            // The next failure.
            string shown = play.Do("click GarageStateConnector.playButton").Do("click ChooseQuestStateConnector.playButton").Do("wait 64").Shown();
            // After that one completion the prices have risen to 60 and 120.
            Assert.Contains("priceText: 60", shown);
            Assert.Contains("skipPriceText: 120", shown);
        }

        [Fact]
        public void PopupsPayTheModelsAdValuesAndReturnBelow()
        {
            Play play = Play.ToGarage();
            Play.Model(model.adCoinsValues, ("coins.rewardedad", 7), ("coins.fakerewardedad", 3));

            Play.machine.PushState<DidYouKnowPopupState>();
            // The did-you-know coins button and the car-slow watch button each pay the fake ad
            // value, 3; the install price shows the rewarded value, 7, but pays nothing.
            play.Do("click DidYouKnowPopupStateConnector.getCoinsButton");
            Play.machine.PushState<IsYourCarSlowPopupState>();
            Assert.Contains("installPriceText: +7", play.Shown());
            play.Do("click IsYourCarSlowPopupStateConnector.watchButton");
            Play.machine.PushState<IsYourCarSlowPopupState>();
            // The rewarded ads are never filled: they pay nothing, and back closes the popup.
            play.Do("click IsYourCarSlowPopupStateConnector.installButton").Do("click TopBarController.backButton");
            Play.machine.PushState<YouFailedBadlyPopupState>();
            play.Do("click YouFailedBadlyPopupStateConnector.watchButton");
            Assert.True(Play.machine.IsCurrentStateA<YouFailedBadlyPopupState>());
            play.Do("click TopBarController.backButton");

            // Two payments of 3 and nothing from the rewarded buttons; every popup has closed,
            // leaving only the garage.
            Assert.Equal(3 + 3, PlayerData.coins);
            Assert.Equal("states: GarageState", States(play));
        }

        [Fact]
        public void FourStarsOpenTheStorePageAndEndTheRemindersBackGoesOn()
        {
            Play play = Play.ToGarage();
            int done = 0;
            Play.machine.PushState<RateUsState>(new RateUsStateStartParameter { onDone = () => done++ });
            // Back counts as done once, and the reminder for level 3 still stands.
            play.Do("click TopBarController.backButton");
            Assert.Equal(1, done);
            Assert.True(model.levelBasedRateUs.HasToShowRateReminderForLevel(3));

            // starButtons[3] is the fourth star: four stars open the store page for the bundle,
            // end the reminders and call onDone a second time.
            play.Do("click RateUsStateConnector.starButtons[3]").Do("click RateUsStateConnector.applyButton");
            Assert.Equal(new[] { "market://details?id=" + Scenes.BUNDLE_IDENTIFIER }, Application.openedURLs);
            Assert.False(model.levelBasedRateUs.HasToShowRateReminderForLevel(3));
            Assert.Equal(2, done);
            Assert.Equal("states: GarageState", States(play));
        }

        [Fact]
        public void FewerStarsOpenFeedbackWhoseTextIsSentAndEndsTheReminders()
        {
            Play play = Play.ToGarage();
            int done = 0;
            List<string> logs = new List<string>();
            // Collects every logged text so the sent feedback can be found.
            Application.logMessageReceived += (text, trace, type) => logs.Add(text);
            Play.machine.PushState<RateUsState>(new RateUsStateStartParameter { onDone = () => done++ });
            play.Do("click RateUsStateConnector.starButtons[2]").Do("click RateUsStateConnector.applyButton")
                .Do("click FeedbackStateConnector.returnButton");
            // Three stars open feedback, and returning from it goes back to rate-us without
            // calling onDone.
            Assert.Equal("states: GarageState > RateUsState", States(play));

            // Apply opens feedback again with the stars already chosen; sending logs the typed
            // text, ends the reminders and calls onDone once.
            play.Do("click RateUsStateConnector.applyButton").Do("type FeedbackStateConnector.feedbackInputField more cars")
                .Do("click FeedbackStateConnector.sendButton");
            Assert.Contains("Feedback: more cars", logs);
            Assert.False(model.levelBasedRateUs.HasToShowRateReminderForLevel(3));
            Assert.Equal(1, done);
            Assert.Equal("states: GarageState", States(play));
        }
    }
}
