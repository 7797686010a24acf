/*
 * Checks what the title screen does on start, and its two outgoing actions.
 */
using Common.Managers;
using Host;
using States;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class TitleTests
    {
        [Fact]
        public void TitleStopsTimePlaysMusicAndStartsTheGarage()
        {
            Play play = Play.ToTitle();

            // The title stops game time while the music keeps playing; start moves on to loading
            // the garage.
            Assert.Equal(0f, Time.timeScale);
            Assert.True(Manager.Get<MusicManager>().musicSource.isPlaying);
            play.Do("click TitleStateConnector.startButton");
            Assert.True(Play.machine.IsCurrentStateA<LoadGarageState>());
        }

        [Fact]
        public void SeeOtherGamesOpensTheAndroidPageAndIsCounted()
        {
            Play play = Play.ToTitle();

            play.Do("click TitleStateConnector.seeOtherGamesButton");

            // The link is recorded once in Application.openedURLs and counted once by the stats
            // manager.
            Assert.Equal(new[] { Scenes.SEE_OTHER_GAMES_ANDROID }, Application.openedURLs);
            Assert.Equal(1, Manager.Get<StatsManager>().seeOtherGamesClicks);
        }
    }
}
