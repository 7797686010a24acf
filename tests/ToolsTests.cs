/*
 * Covers the developer tools and helper utilities. The TestsWindow is reached from settings, its
 * buttons are pressed with gui commands, and each button and label appears in Shown() as an
 * indented line. Other tests capture the log lines printed while building a Play to check ad
 * waterfall registration. The old gameplay overlay is exercised directly on a connector filled by
 * Inspector, and TimeSpanLogger is timed with waits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Common;
using Common.Behaviours;
using Common.Managers;
using Common.Utils.TestsSuite;
using Common.Waterfall;
using Gameplay;
using Heyzap;
using Host;
using States;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ToolsTests
    {
        /// <summary>
        /// Opens the tests window from settings; the short wait lets it appear before the text is
        /// read.
        /// </summary>
        static Play OpenTestsWindow()
        {
            return Play.ToTitle().Do("click TopBarController.settingsButton").Do("click SettingsStateConnector.testsButton").Do("wait 0.1");
        }

        [Fact]
        public void SettingsOpenTheTestsWindowOverTheCanvasAndReturnHidesIt()
        {
            Play play = OpenTestsWindow();

            string shown = play.Shown();
            // Each button is printed as its own indented line, so matching the leading spaces and
            // the newline avoids hitting a longer caption.
            foreach (string button in new[] { "RETURN", "Activate Developer Mode", "Track position", "logs", "heyzap ads" })
                Assert.Contains("  button: " + button + "\n", shown);
            // The window sits under the shared canvas.
            Assert.Same(Manager.Get<CanvasManager>().canvas.transform, TestsWindow.get.transform.parent);
            play.Do("gui RETURN").Do("wait 0.1");
            Assert.False(TestsWindow.get.visible);
            Assert.DoesNotContain("button:", play.Shown());

            // The hidden window is kept, so opening again shows the same one.
            play.Do("click SettingsStateConnector.testsButton").Do("wait 0.1");
            // Opening it a second time reuses the hidden window instead of creating another.
            Assert.Single(UnityEngine.Object.FindObjectsOfType<TestsWindow>());
            Assert.Contains("button: RETURN", play.Shown());
        }

        [Fact]
        public void DeveloperModeShowsAdTestsPaysOffersWithoutAdsAndOutlivesARestart()
        {
            Play play = OpenTestsWindow();
            Assert.False(DeveloperModeBehaviour.get.isDeveloper);

            // Activating developer mode relabels its button to Activated and unlocks the title's
            // ad tests button.
            play.Do("gui Activate Developer Mode").Do("wait 0.1");
            Assert.Contains("button: Activated", play.Shown());
            play.Do("gui RETURN").Do("click SettingsStateConnector.returnButton").Do("wait 0.1");
            play.Do("click TitleStateConnector.adTestsButton");
            Assert.Equal(1, HeyzapAds.testSuiteOpenedCount);

            play.Do("click TopBarController.addCoinsButton").Do("click AddCoinsStateConnector.watchButton");
            play.Do("click TopBarController.addCoinsButton").Do("click AddCoinsStateConnector.installButton");
            AdCoinsValuesModule values = Manager.Get<ModelManager>().adCoinsValues;
            // In developer mode both offers pay without an ad: the coins are the fake rewarded
            // value plus the rewarded value, and no interstitial or rewarded ad is requested.
            Assert.Equal(values.GetFakeRewardedAdCoinsValue() + values.GetRewardedAdCoinsValue(), PlayerData.coins);
            Assert.Empty(HZInterstitialAd.showRequests);
            Assert.Empty(HZIncentivizedAd.showRequests);

            // After a boot and a wait, the title still shows the ad tests button, so developer
            // mode outlasts the restart.
            play.commands.Boot();
            Assert.Contains("  adTestsButton\n", play.Do("wait 9").Shown());
        }

        [Fact]
        public void HeyzapTabOpensTheTestSuite()
        {
            OpenTestsWindow().Do("gui heyzap ads").Do("wait 0.1").Do("gui Open Heyzap Tests Panel").Do("wait 0.1");

            Assert.Equal(1, HeyzapAds.testSuiteOpenedCount);
        }

        [Fact]
        public void LogsTabListsTheLastLinesSinceItWasMadeAndClears()
        {
            Play play = OpenTestsWindow();

            // 101 lines, numbered 0 to 100, are logged.
            for (int i = 0; i <= 100; i++)
                Debug.Log("line " + i);
            play.Do("gui logs").Do("wait 0.1");
            string[] labels = play.Shown().Split('\n').Where(line => line.StartsWith("  label: ")).ToArray();
            Assert.Equal(Enumerable.Range(1, 100).Select(i => "  label: Log: line " + i), labels);

            play.Do("gui Clear").Do("wait 0.1");
            Assert.DoesNotContain("label:", play.Shown());
        }

        [Fact]
        public void TrackPositionFlipsAndTellsTheCallbacks()
        {
            Play play = OpenTestsWindow();
            List<bool> heard = new List<bool>();
            TestsWindow.AddTrackPositionCallback(heard.Add);

            play.Do("gui Track position").Do("wait 0.1");
            Assert.Contains("button: Stop tracking", play.Shown());
            play.Do("gui Stop tracking").Do("wait 0.1");

            Assert.Contains("button: Track position", play.Shown());
            // Each toggle flips the button caption and tells the callback the new state: true,
            // then false.
            Assert.Equal(new[] { true, false }, heard);
        }

        [Fact]
        public void WaterfallStepsAreDisabledByDefaultAndRegisteredInTheModelsOrder()
        {
            // Collects the lines printed while a Play is built; every waterfall type and step is
            // logged as disabled, and the Heyzap manager starts disabled.
            string[] logged = Play.Printed(() => new Play());
            foreach (AdWaterfallType type in Enum.GetValues(typeof(AdWaterfallType)))
                foreach (string step in new[] { "TAPJOY_WITH_FLOOR", "HEYZAP", "TAPJOY_WITHOUT_FLOOR", "ADMOB", "APPODEAL" })
                    Assert.Contains("IDENTIFIER " + type + " " + step + " IS DISABLED", logged);
            Assert.False(Manager.Get<HeyzapManagerV2>().enabled);

            AdWaterfallOrdersModule module = Manager.Get<ModelManager>().adWaterfallOrders;
            // Model values give each step its order; the banner admob entry adds no step here.
            Play.Model(module, ("waterfall.interstitial.heyzap", 2), ("waterfall.rewarded.heyzap", 0), ("waterfall.banner.heyzap", 1), ("waterfall.banner.admob", 0));
            module.OnModelDownloaded();

            // The step list is private, so it is read by reflection from the AdWaterfall instance.
            var steps = (List<AdWaterfallStepInfo>)typeof(AdWaterfall).GetField("steps", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(AdWaterfall.get);
            // Steps come out sorted by their order value, each one backed by a Heyzap step.
            Assert.Equal(new[] { "REWARDED heyzap 0", "BANNER heyzap 1", "INTERSTITIAL heyzap 2" },
                steps.Select(s => s.type + " " + s.stepId + " " + s.order));
            Assert.All(steps, s => Assert.IsType<HeyzappAdWaterfallStep>(s.instance));
        }

        [Fact]
        public void OldOverlayShowsTimerCountersWindAndDeath()
        {
            Play play = new Play();
            GameObject root = new GameObject("Overlay");
            // The root stays inactive while Inspector fills the connector, so that the fields are
            // set before Unity wakes the component on activation.
            root.SetActive(false);
            GameplayStateConnectorOld view = root.AddComponent<GameplayStateConnectorOld>();
            Inspector.Fill(view);
            // windRight needs a child, whose scale is checked below.
            new GameObject("arrow").transform.SetParent(view.windRight, false);
            root.SetActive(true);
            Assert.False(view.whiteTimerGameObject.activeSelf || view.redTimerGameObject.activeSelf || view.pointsGameObject.activeSelf || view.deathGameObject.activeSelf);

            view.ShowTimer(30.5f);
            Assert.True(view.whiteTimerGameObject.activeSelf);
            // The timer shows whole seconds, so 30.5 displays as 00:30.
            Assert.Equal("00:30", view.whiteTimerText.text);
            view.ShowTimer(57f);
            Assert.True(view.whiteTimerGameObject.activeSelf && !view.redTimerGameObject.activeSelf);
            view.ShowTimer(3f);
            // A short time switches to the red timer showing 00:03; after 61 the white timer is
            // hidden.
            view.ShowTimer(61f);
            Assert.False(view.whiteTimerGameObject.activeSelf);
            Assert.Equal("00:03", view.redTimerText.text);

            view.ShowAmmo(3, 5);
            Assert.Equal("x3", view.arrowsText.text);
            view.ShowPoints(1, 10);
            view.ShowPoints(1, 10);
            view.ShowKills(2, 4);
            // Repeating the same points, or setting a kill count for the first time, doesn't bump
            // the animator.
            Assert.False(view.pointsAnimator.GetBool("Bump") || view.killsAnimator.GetBool("Bump"));
            view.ShowPoints(2, 10);
            view.ShowKills(3, 4);
            Assert.Equal("2 / 10 3 / 4", view.pointsText.text + " " + view.killsText.text);
            // Changed values bump both animators and are formatted as "value / total".
            Assert.True(view.pointsAnimator.GetBool("Bump") && view.killsAnimator.GetBool("Bump"));

            view.SetWind(0.5f);
            play.Do("wait 2");
            Assert.True(view.windGameObject.activeSelf);
            Assert.Equal(new Vector3(0f, 1f, 1f), view.windLeft.localScale);
            Assert.Equal(new Vector3(0.5f, 1f, 1f), view.windRight.localScale);
            // A wind of 0.5 scales windRight to 0.5 and its child to 2, so the child's overall
            // scale stays 1, while windLeft collapses to 0.
            Assert.Equal(new Vector3(2f, 1f, 1f), view.windRight.GetChild(0).localScale);
            view.SetWind(0f);
            // Zero wind hides the wind indicator.
            Assert.False(view.windGameObject.activeSelf);

            view.ShowDeathAnimation();
            Assert.True(view.deathGameObject.activeSelf);
        }

        [Fact]
        public void TimeSpanLoggerLogsNestedSpansAndWholeSecondsButNotAnEmptySpan()
        {
            Play play = new Play();

            string[] logged = Play.Printed(() =>
            {
                TimeSpanLogger.Begin();
                TimeSpanLogger.Begin();
                play.Do("wait 0.25");
                TimeSpanLogger.End("inner");
                play.Do("wait 1.5");
                TimeSpanLogger.End("outer");
                TimeSpanLogger.Begin();
                play.Do("wait 1");
                TimeSpanLogger.End("whole");
                TimeSpanLogger.Begin();
                TimeSpanLogger.End("empty");
            });

            // The spans nest: outer covers 0.25 plus 1.5 seconds, 1750 ms, and whole seconds print
            // as 1s 0ms. The empty span logs nothing.
            Assert.Equal(new[] { "TimeSpanLogger: inner took 0m 0s 250ms", "TimeSpanLogger: outer took 0m 1s 750ms", "TimeSpanLogger: whole took 0m 1s 0ms" }, logged);
        }
    }
}
