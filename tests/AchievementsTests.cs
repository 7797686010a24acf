/*
 * Captures the lines Social prints, through Play.Printed, while the game is played or
 * AchievementsManager is notified directly, and compares them with lines built by Reported. The
 * tests pin down the reporting rules: a report made signed out is printed as refused and is made
 * again at a later finish, an accepted achievement is not reported again, and the third level and
 * a finish with no time left each add their own achievement.
 */
using System.Linq;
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
        /// Expected lines in the given order, so Assert.Equal also checks the order and that
        /// nothing else was printed: Reported("accepted", "A") gives "Social: reported
        /// ACHIEVEMENT_ID_A at 100%, accepted".
        /// </summary>
        static string[] Reported(string answer, params string[] achievements)
        {
            return achievements.Select(a => "Social: reported ACHIEVEMENT_ID_" + a + " at 100%, " + answer).ToArray();
        }

        [Fact]
        public void FinishingALevelAndBuyingTheLastUpgradeTierReportTheirAchievements()
        {
            Assert.Contains(Reported("refused (not signed in)", "FINISHED_FIRST_LEVEL")[0],
                Play.Printed(() => Play.ToLevel(3).Do("trigger Animal TargetPlace1").Do("wait 20")));

            Play play = Play.ToGarage().Do("click GarageStateConnector.upgradeButton");
            Social.SignInForTests();
            PlayerData.coins = 10000;
            string[] printed = Play.Printed(() =>
            {
                // Three tiers in each of three groups; the single expected line shows the
                // max-upgrade achievement is reported once for the nine purchases, not per tier or
                // per group.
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
            // With no time limit, finishing adds no LAST_SECOND_SUCCESS, which the next test does
            // get.
            Manager.Get<LevelConfigManager>().levelConfig.hasLimitedTime = false;

            // The call with false prints nothing; each call with true prints a refused report.
            Assert.Equal(Reported("refused (not signed in)", "FINISHED_FIRST_LEVEL", "FINISHED_FIRST_LEVEL"), Play.Printed(() =>
            {
                achievements.NotifyLevelFinished(1, false);
                achievements.NotifyLevelFinished(1, true);
                achievements.NotifyLevelFinished(1, true);
            }));

            Social.SignInForTests();
            // Signed in, these three calls print only one accepted report.
            Assert.Equal(Reported("accepted", "FINISHED_FIRST_LEVEL"), Play.Printed(() =>
            {
                achievements.NotifyNewSession();
                achievements.NotifyNewSession();
                achievements.NotifyLevelFinished(1, true);
            }));
        }

        [Fact]
        public void TheThirdLevelAndTheLastSecondAreEachReportedOnce()
        {
            new Play();
            Social.SignInForTests();
            AchievementsManager achievements = Manager.Get<AchievementsManager>();

            // No level has started, so nothing is left of the limited time.
            Assert.Equal(Reported("accepted", "FINISHED_FIRST_LEVEL", "FINISHED_THIRD_LEVELS", "LAST_SECOND_SUCCESS"), Play.Printed(() =>
            {
                achievements.NotifyLevelFinished(3, true);
                achievements.NotifyLevelFinished(4, true);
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
            // Joining lets Contains find the expected line among whatever else the click prints.
            Assert.Contains("Social: the ranking LEADERBOARD_ID_LEVEL_3 (AllTime) would open",
                string.Join("\n", Play.Printed(() => play.Do("click SuccessStateConnector.leaderboardButton"))));
        }
    }
}
