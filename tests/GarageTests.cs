/*
 * Walks the garage screen through the shared Play helper. Each test reaches the title or garage,
 * sends text commands such as click, press, touch and wait, then checks the state machine, the
 * text from Shown(), PlayerData and scene objects. Coins are set directly on PlayerData to move a
 * purchase from the branch where the player can't afford it to the branch where it is paid.
 */
using Animals;
using Gameplay;
using States;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class GarageTests
    {
        /// <summary>
        /// Reads the camera heading around the vertical axis in Unity's 0 to 360 degree range,
        /// which is why expected headings below are wrapped with Mathf.Repeat.
        /// </summary>
        static float Yaw()
        {
            return CameraController.get.transform.eulerAngles.y;
        }

        [Fact]
        public void GarageOpensWithTheFirstAnimalAtThePivotAndLevelZero()
        {
            Play play = Play.ToGarage();

            Assert.True(Play.machine.IsCurrentStateA<GarageState>());
            string shown = play.Shown();
            Assert.Contains("playButton", shown);
            Assert.Contains("upgradeButton", shown);
            // An owned first animal offers play and upgrade but no buy button, and both upgrade
            // groups start at level 0.
            Assert.DoesNotContain("buyButton", shown);
            Assert.Contains("controlabilityUpgradeGroup: 0", shown);
            Assert.Contains("jumpUpgradeGroup: 0", shown);
            Animal[] animals = Object.FindObjectsOfType<Animal>();
            Assert.Single(animals);
            Assert.Equal(GameObject.Find("carPivot").transform.position, animals[0].transform.position);
            Assert.Equal("Fox", animals[0].skeletonConfigScriptableObjectName);
        }

        [Fact]
        public void CameraOrbitsHoldsWhilePressedFollowsTheFingerAndSpinsAgain()
        {
            Play play = Play.ToGarage();
            float start = Yaw();
            play.Do("wait 1");
            // With no input the camera spins on its own, so one second must change the yaw; the
            // last argument compares to one decimal place.
            Assert.NotEqual(start, Yaw(), 1);

            // Holding the repeat button with a finger down stops the automatic spin, so the yaw
            // must not move over the next half second.
            play.Do("press GarageStateConnector.rotateCarRepeatButton").Do("touch 100 100").Do("wait 0.5");
            float held = Yaw();
            play.Do("wait 0.5");
            Assert.Equal(held, Yaw(), 1);
            // 320 pixels are one inch: the camera's manual speed in degrees.
            play.Do("touch 420 100").Do("wait 0.5");
            // A 320 pixel drag turns the view 90 degrees; Mathf.Repeat wraps the target, so a held
            // yaw of 300 expects 390 wrapped to 30, give or take one degree.
            Assert.InRange(Yaw(), Mathf.Repeat(held + 90f, 360f) - 1f, Mathf.Repeat(held + 90f, 360f) + 1f);

            // Three seconds after both the button and the finger are released, the automatic spin
            // has resumed.
            play.Do("release GarageStateConnector.rotateCarRepeatButton").Do("untouch").Do("wait 3");
            float after = Yaw();
            play.Do("wait 1");
            Assert.NotEqual(after, Yaw(), 1);
        }

        [Fact]
        public void BuyingAnAnimalAsksForCoinsThenTakesExactlyItsPrice()
        {
            Play play = Play.ToTitle().Do("set PlayerAnimalsManager.choosenAnimalIndex 1")
                .Do("click TitleStateConnector.startButton").Do("wait 1");
            // Animal index 1 isn't owned, so the garage shows its price of 1000.
            Assert.Contains("buyCarPriceText: 1000", play.Shown());

            play.Do("click GarageStateConnector.buyButton");
            // Without enough coins, the buy button opens the coin shop instead of buying.
            Assert.True(Play.machine.IsCurrentStateA<AddCoinsState>());
            play.Do("click TopBarController.backButton");

            PlayerData.coins = 1500;
            play.Do("click GarageStateConnector.buyButton");
            // With 1500 coins the purchase takes exactly the 1000 price, leaving 500, and the
            // animal becomes playable.
            Assert.Equal(500, PlayerData.coins);
            string shown = play.Shown();
            Assert.Contains("playButton", shown);
            Assert.DoesNotContain("buyButton", shown);
        }

        [Fact]
        public void AnUpgradeBoughtRaisesItsLevelAndTheAnimalsPhysics()
        {
            Play play = Play.ToGarage();
            // The steering limit at level 0 is the baseline that the bought level must beat.
            float worst = Object.FindObjectOfType<Animal>().animalConfig.maxSteerAngle;
            play.Do("click GarageStateConnector.upgradeButton");
            Assert.Contains("controlabilityUpgradeButtonsGroup[1] price 200", play.Shown());

            play.Do("click UpgradesStateConnector.controlabilityUpgradeButtonsGroup[1]");
            Assert.True(Play.machine.IsCurrentStateA<AddCoinsState>());
            play.Do("click TopBarController.backButton");

            PlayerData.coins = 250;
            play.Do("click UpgradesStateConnector.controlabilityUpgradeButtonsGroup[1]");
            // 250 coins minus the 200 price leaves 50, and both the button and the bar record
            // level 1.
            Assert.Equal(50, PlayerData.coins);
            string shown = play.Shown();
            Assert.Contains("controlabilityUpgradeButtonsGroup[1] owned", shown);
            Assert.Contains("controlabilityUpgradeBar: 1", shown);

            // The short wait lets the return to the garage finish before its state and the
            // animal's config are read.
            play.Do("click TopBarController.backButton").Do("wait 0.1");
            Assert.True(Play.machine.IsCurrentStateA<GarageState>());
            Assert.Contains("controlabilityUpgradeGroup: 1", play.Shown());
            float upgraded = Object.FindObjectOfType<Animal>().animalConfig.maxSteerAngle;
            Assert.True(upgraded > worst);
        }

        [Fact]
        public void CoinOffersPayTheModelsValuesButARewardedAdOnlyWhenShown()
        {
            Play play = Play.ToGarage();

            play.Do("click TopBarController.addCoinsButton");
            Assert.True(Play.machine.IsCurrentStateA<AddCoinsState>());
            play.Do("click AddCoinsStateConnector.watchButton");
            // The watch offer pays 40 coins without requesting any rewarded ad.
            Assert.Equal(40, PlayerData.coins);
            // No rewarded ad is ever filled: nothing is paid, and the offer stays with its overlay hidden.
            play.Do("click TopBarController.addCoinsButton").Do("click AddCoinsStateConnector.installButton");
            // The install offer requests exactly one rewarded ad, tagged add.coins.
            Assert.Equal(new[] { "add.coins" }, Heyzap.HZIncentivizedAd.showRequests);
            Assert.Equal(40, PlayerData.coins);
            Assert.True(Play.machine.IsCurrentStateA<AddCoinsState>());
            Assert.False(Object.FindObjectOfType<AddCoinsStateConnector>().waitingOverlayGameObject.activeSelf);
            play.Do("click TopBarController.backButton");
            Assert.Equal(40, PlayerData.coins);
            Assert.True(Play.machine.IsCurrentStateA<GarageState>());
        }

        [Fact]
        public void LeavingAndAFailedLevelLoadBuildTheGarageAgain()
        {
            Play play = Play.ToGarage();

            play.Do("click TopBarController.backButton").Do("wait 0.1");
            Assert.True(Play.machine.IsCurrentStateA<TitleState>());
            // Going back to the title tears the garage down: its parent object and every animal
            // are gone.
            Assert.Null(GameObject.Find("GarageParent"));
            Assert.Empty(Object.FindObjectsOfType<Animal>());

            // A level with no asset.
            play.Do("set LevelConfigManager.levelNumber 7").Do("click TitleStateConnector.startButton").Do("wait 1");
            // Play passes through LoadLevelState, which is written to the output log, then falls
            // back to the garage with exactly one animal rebuilt and no exception logged.
            play.Do("click GarageStateConnector.playButton").Do("wait 3");
            Assert.Contains("state: LoadLevelState", play.output.ToString());
            Assert.True(Play.machine.IsCurrentStateA<GarageState>());
            Assert.Single(Object.FindObjectsOfType<Animal>());
            Assert.DoesNotContain("Exception", play.output.ToString());
        }
    }
}
