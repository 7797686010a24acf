/*
 * Tests for the top bar that drive the game through Play, which takes text commands such as click,
 * toggle and wait and can be chained. Each check reads shared static state: the current state of
 * Play.machine, the fields of PlayerData, and the text that Play.Shown returns. The order of
 * commands matters, because each step starts from the screen the last step left open.
 */
using Gameplay;
using GameUI;
using States;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class TopBarTests
    {
        [Fact]
        public void SettingsAndControlSettingsOpenOverTheTitleAndReturn()
        {
            Play play = Play.ToTitle();

            // From the title, settings is pushed as a state, and its return buttons later lead
            // back down the same path.
            play.Do("click TopBarController.settingsButton");
            Assert.True(Play.machine.IsCurrentStateA<SettingsState>());
            play.Do("click SettingsStateConnector.controlsButton");
            Assert.True(Play.machine.IsCurrentStateA<ControlSettingsState>());

            play.Do("toggle ControlSettingsStateConnector.scheme2Toggle");
            Assert.Equal(PlayerData.SteeringMode.GYRO, PlayerData.steeringMode);
            play.Do("toggle ControlSettingsStateConnector.scheme1Toggle");
            Assert.Equal(PlayerData.SteeringMode.BUTTONS, PlayerData.steeringMode);

            play.Do("click ControlSettingsStateConnector.returnButton");
            Assert.True(Play.machine.IsCurrentStateA<SettingsState>());
            play.Do("click SettingsStateConnector.returnButton");
            Assert.True(Play.machine.IsCurrentStateA<TitleState>());

            // A mode chosen in an earlier run is kept when the screen opens again.
            PlayerPrefs.SetInt("controlsSetted", 1);
            PlayerData.steeringMode = PlayerData.SteeringMode.GYRO;
            play.Do("click TopBarController.settingsButton").Do("click SettingsStateConnector.controlsButton");
            Assert.Equal(PlayerData.SteeringMode.GYRO, PlayerData.steeringMode);
            // The toggle for the second scheme must show the kept GYRO mode.
            Assert.True(Object.FindObjectOfType<ControlSettingsStateConnector>().scheme2Toggle.isOn);
        }

        [Fact]
        public void TheCoinsCounterCountsToEachNewTotal()
        {
            // The waits give the top bar counter time to count up to the new total before the
            // shown text is read.
            Play play = Play.ThroughTutorial().Do("wait 2");
            Assert.Contains("coins: 50\ntop bar coins: 50\n", play.Shown());

            // Going from 250 to 150, the asserts expect the first jump upgrade to cost 100 coins.
            PlayerData.coins = 250;
            play.Do("click GarageStateConnector.upgradeButton").Do("click UpgradesStateConnector.jumpUpgradeButtonsGroup[0]").Do("wait 2");
            Assert.Contains("top bar coins: 150\n", play.Shown());
            play.Do("click TopBarController.addCoinsButton").Do("click AddCoinsStateConnector.watchButton").Do("wait 2");
            // The reward amount isn't fixed here, so the top bar is checked against whatever total
            // PlayerData now holds.
            Assert.True(PlayerData.coins > 150);
            Assert.Contains("top bar coins: " + PlayerData.coins + "\n", play.Shown());
        }

        [Fact]
        public void BackPopsTheScreenUnlessTheScreenHasItsOwnTransition()
        {
            Play play = Play.ToTitle();

            play.Do("click TopBarController.settingsButton").Do("click TopBarController.backButton");
            Assert.True(Play.machine.IsCurrentStateA<TitleState>());

            // The pause screen's back leaves for the garage instead of returning below it.
            Play.machine.PushState<PauseState>();
            play.Do("click TopBarController.backButton");
            Assert.True(Play.machine.IsCurrentStateA<LoadGarageState>());
        }
    }
}
