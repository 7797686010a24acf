/*
 * Checks what every screen sets up on start: the top bar buttons, the background, banner requests,
 * the optional start sound, and the level rules for interstitials. Ad calls are counted on the
 * Heyzap classes' request lists, and model values are replaced in place to switch the banner off.
 */
using System.Collections.Generic;
using Common.Managers;
using Common.Model;
using Gameplay;
using Gameplay.Audio;
using GameUI;
using Heyzap;
using States;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ScreenStartTests
    {
        [Fact]
        public void EveryScreenSetsTheTopBarBackgroundAndBanner()
        {
            Play play = Play.ToTitle();
            CommonUIManager ui = Manager.Get<CommonUIManager>();

            Assert.True(ui.topBar.settingsButton.gameObject.activeSelf);
            Assert.False(ui.topBar.backButton.gameObject.activeSelf);
            Assert.True(ui.background.gameObject.activeSelf);
            Assert.True(ui.backgroundOverlay.activeSelf);
            // By the time the title is shown, two banners have been requested.
            Assert.Equal(2, HZBannerAd.showRequests.Count);

            play.Do("click TopBarController.settingsButton");
            Assert.True(ui.topBar.backButton.gameObject.activeSelf);
            Assert.False(ui.topBar.settingsButton.gameObject.activeSelf);
            // Opening settings swaps the settings button for back and requests one more banner but
            // no interstitial.
            Assert.Equal(3, HZBannerAd.showRequests.Count);
            Assert.Empty(HZInterstitialAd.showRequests);

            // With the model's banner off, the next screen hides it.
            Manager.Get<ModelManager>().globalBanner.settings = new ModelSettings(new Dictionary<string, int> { { "banner.global", 0 } });
            play.Do("click TopBarController.backButton").Do("click TopBarController.settingsButton");
            // The banner count stays at 3 and one hide is recorded.
            Assert.Equal(3, HZBannerAd.showRequests.Count);
            Assert.Equal(1, HZBannerAd.hidden);
        }

        [Fact]
        public void StartSoundPlaysWhenSet()
        {
            Play play = Play.ToTitle();

            play.Do("set SettingsState.playSoundOnStart true").Do("click TopBarController.settingsButton");

            // The start sound is found by its clip name and must be playing through the UI mixer
            // group.
            AudioSource sound = System.Array.Find(Object.FindObjectsOfType<AudioSource>(), s => s.clip != null && s.clip.name == "WINDOW_SLIDE_IN");
            Assert.True(sound.isPlaying);
            Assert.Same(Manager.Get<MixersManager>().uiMixerGroup, sound.outputAudioMixerGroup);
        }

        [Fact]
        public void InterstitialsFollowTheLevelsOfEachContext()
        {
            Play.ToTitle();
            LevelBasedAdRequirementsModule ads = Manager.Get<ModelManager>().levelBasedAdRequirements;

            // The success context calls for an interstitial at 3 but not at 2, and the title
            // context not at 9.
            Assert.False(ads.HasToShowAdForContext("success", 2, 2));
            Assert.True(ads.HasToShowAdForContext("success", 3, 3));
            Assert.False(ads.HasToShowAdForContext(AdsContext.StateToStringId(Object.FindObjectOfType<TitleState>()), 9, 9));
        }
    }
}
