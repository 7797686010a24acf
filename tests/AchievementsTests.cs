using System;
using System.IO;
using System.Linq;
using Animals.Upgrades;
using Common.Managers;
using Gameplay;
using Maps;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class AchievementsTests
    {
        /// <summary>
        /// The lines the action printed, where the games service stand-in prints.
        /// </summary>
        static string[] Printed(Action action)
        {
            TextWriter console = Console.Out;
            StringWriter printed = new StringWriter();
            Console.SetOut(printed);
            try { action(); }
            finally { Console.SetOut(console); }
            return printed.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
        }

        static string[] Reported(string answer, params string[] achievements)
        {
            return achievements.Select(a => "Social: reported ACHIEVEMENT_ID_" + a + " at 100%, " + answer).ToArray();
        }

        [Fact]
        public void FinishingALevelAndBuyingTheLastUpgradeTierReportTheirAchievements()
        {
            Assert.Contains(Reported("refused (not signed in)", "FINISHED_FIRST_LEVEL")[0],
                Printed(() => Play.ToLevel(3).Do("trigger Animal TargetPlace1").Do("wait 20")));

            Play play = Play.ToGarage().Do("click GarageStateConnector.upgradeButton");
            Social.SignInForTests();
            PlayerData.coins = 10000;
            string[] printed = Printed(() =>
            {
                foreach (string group in new[] { "controlability", "dash", "jump" })
                    for (int i = 0; i < 3; i++)
                        play.Do("click UpgradesStateConnector." + group + "UpgradeButtonsGroup[" + i + "]");
            });
            Assert.Equal(Reported("accepted", "UPGRADED_CAR_MAX"), printed);
        }

        [Fact]
        public void AFinishedLevelIsRefusedSignedOutThenAcceptedOnceAtTheNextSession()
        {
            new Play();
            AchievementsManager achievements = Manager.Get<AchievementsManager>();
            Manager.Get<LevelConfigManager>().levelConfig.hasLimitedTime = false;

            Assert.Equal(Reported("refused (not signed in)", "FINISHED_FIRST_LEVEL", "FINISHED_FIRST_LEVEL"), Printed(() =>
            {
                achievements.NotifyLevelFinished(1, false);
                achievements.NotifyLevelFinished(1, true);
                achievements.NotifyLevelFinished(1, true);
            }));

            Social.SignInForTests();
            Assert.Equal(Reported("accepted", "FINISHED_FIRST_LEVEL"), Printed(() =>
            {
                achievements.NotifyNewSession();
                achievements.NotifyNewSession();
                achievements.NotifyLevelFinished(1, true);
            }));
        }

        [Fact]
        public void TheThirdLevelTheLastSecondAndTheTopUpgradesAreEachReportedOnce()
        {
            new Play();
            Social.SignInForTests();
            AchievementsManager achievements = Manager.Get<AchievementsManager>();

            // No level has started, so nothing is left of the limited time.
            Assert.Equal(Reported("accepted", "FINISHED_FIRST_LEVEL", "FINISHED_THIRD_LEVELS", "LAST_SECOND_SUCCESS", "UPGRADED_CAR_MAX"), Printed(() =>
            {
                achievements.NotifyLevelFinished(3, true);
                achievements.NotifyLevelFinished(4, true);
                achievements.NotifyUpgradeBought(new UpgradesConfig { controlability = 3, dashMultiplier = 3, jumpForce = 2 });
                achievements.NotifyUpgradeBought(new UpgradesConfig { controlability = 3, dashMultiplier = 3, jumpForce = 3 });
                achievements.NotifyUpgradeBought(new UpgradesConfig { controlability = 3, dashMultiplier = 3, jumpForce = 3 });
            }));
        }

        [Fact]
        public void ARankingLevelWonSignedInShowsTheRankingButtonWhichOpensThatRanking()
        {
            // The ranking opened is that of the level numbered by the quests completed.
            Play play = Play.ToLevel(2, 2, garage =>
            {
                // The third level, a ranking level, as the level asset has it.
                Resources.Register("Level/Level2/config", Resources.Load<GameObject>("Level/Level0/config"));
                garage.Do("set LevelConfigManager.levelNumber 2");
                Social.SignInForTests();
            });
            play.Do("click GameplayStateConnector.jumpButton").Do("untrigger Animal Ground").Do("wait 8");

            Assert.Contains("leaderboardButton", play.Shown());
            Assert.Contains("Social: the ranking LEADERBOARD_ID_LEVEL_3 (AllTime) would open",
                string.Join("\n", Printed(() => play.Do("click SuccessStateConnector.leaderboardButton"))));
        }
    }
}
