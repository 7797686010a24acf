/*
 * Serves as the base for the game's UI states. On start and on unfreeze it applies the top bar
 * mode, back action and background flags to the common UI manager, and subclasses change them by
 * overriding the properties. On start it may also show an interstitial ad based on the
 * completed-quest count, shows or hides the top banner as the model requires, and can play a start
 * sound. PlayGUISound plays a clip through the UI mixer.
 */
using Common.Managers;
using Common.Managers.States.UI;
using Common.Managers.Audio;
using Gameplay;
using GameUI;
using UnityEngine;
using Maps;
using Gameplay.Audio;

namespace States
{
    using HeyzapInterstitialAdCallback = Common.Managers.HeyzapManagerV2.InterstitialAdCallback;
    using HeyzapInterstitialAdCallbackType = Common.Managers.HeyzapManagerV2.InterstitialAdCallbackType;

    public abstract class ParkingsonUIState<T> : UIConnectedState<T> where T : UIConnector
    {
        public bool playSoundOnStart = false;
        public GameSound playSoundOnStartSound = GameSound.WINDOW_SLIDE_IN;

        /// <summary>
        /// By default the background is shown only while no level is loaded, so a menu opened over
        /// gameplay leaves the level visible.
        /// </summary>
        protected virtual bool hasBackground { get { return !RuntimeLevelLoader.get.anyLevelLoaded; } }
        protected virtual bool hasBackgroundOverlay { get { return true; } }
        protected virtual TopBarController.TopBarMode topBarMode { get { return TopBarController.TopBarMode.Settings; } }
        protected virtual TopBarController.OnReturnTransition topBarOnReturnTransition { get { return null; } }

        protected virtual bool autoShowAds { get { return true; } }

        public override void StartState(Common.Managers.States.StartParameter startParameter)
        {
            base.StartState(startParameter);

            ResetCommonUI();

            if (autoShowAds)
            {
                TryToShowAd();
            }

            if (Manager.Get<ModelManager>().globalBanner.HasToShowGlobalBanner())
            {
                Manager.Get<HeyzapManagerV2>().ShowBanner(null, "top");
            }
            else
            {
                Manager.Get<HeyzapManagerV2>().HideBanner();
            }

            if(playSoundOnStart)
            {
                PlayGUISound(playSoundOnStartSound);
            }
        }

        protected void TryToShowAd()
        {
            // The completed-quest count serves as the level that, together with this state's
            // context id, decides whether an ad is due.
            int questNumber = Manager.Get<QuestsManager>().GetQuestsCompletedCount();
            string context = AdsContext.StateToStringId(this);

            if (Manager.Get<ModelManager>().levelBasedAdRequirements.HasToShowAdForContext(context, questNumber, questNumber))
            {
                // The callback ignores every result type, so the state flow never waits on the ad.
                Manager.Get<HeyzapManagerV2>().ShowInterstitialAd(context.ToTitleCase(), delegate (HeyzapInterstitialAdCallbackType requestCallbackType) {
                });
            }
        }

        public override void UpdateState()
        {
            base.UpdateState();

        }

        public override void FreezeState()
        {
            base.FreezeState();
        }

        public override void UnfreezeState()
        {
            base.UnfreezeState();

            // Reapplied because a state pushed on top may have changed the top bar and background.
            ResetCommonUI();
        }

        public override void FinishState()
        {
            base.FinishState();
        }

        void ResetCommonUI()
        {
            CommonUIManager commonUIManager = Manager.Get<CommonUIManager>();
            commonUIManager.SetTopBarMode(topBarMode);
            commonUIManager.SetTopBarBackTransition(topBarOnReturnTransition);
            commonUIManager.SetBackground(hasBackground, hasBackgroundOverlay);
        }

        protected void PlayGUISound(GameSound gameSound)
        {
            // A new Sound is built on each call, with its clip looked up from the GameSound value.
            Sound guiSound = new Sound();
            guiSound.clip = Manager.Get<ClipsManager>().GetClipFor(gameSound);
            guiSound.mixerGroup = Manager.Get<MixersManager>().uiMixerGroup;
            guiSound.Play();
        }
    }
}
