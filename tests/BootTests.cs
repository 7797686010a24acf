/*
 * Starts the main scene on its own and checks loading still runs at five seconds but has handed
 * over to the title by nine, both states logged in the play's output.
 */
using Gameplay;
using States;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class BootTests
    {
        [Fact]
        public void MainSceneLoadsAndLoadingWaitsOutItsTimeBeforeTheTitle()
        {
            Play play = new Play();

            Assert.True(Play.machine.IsCurrentStateA<LoadingState>());
            Assert.Null(Object.FindObjectOfType<StartGame>());
            play.Do("wait 5");
            Assert.True(Play.machine.IsCurrentStateA<LoadingState>());
            play.Do("wait 4");
            Assert.True(Play.machine.IsCurrentStateA<TitleState>());
            Assert.Contains("state: LoadingState", play.output.ToString());
            Assert.Contains("state: TitleState", play.output.ToString());
        }
    }
}
