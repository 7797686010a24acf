/*
 * Wraps the ad SDK for three kinds of ad: Init starts the SDK with the publisher id, registers a
 * display listener for each kind and fetches interstitial and rewarded ads. Each Show call stores
 * its caller's callback in a field for that kind, and the SDK's listener later turns the state
 * strings it reports into that callback's argument. Only one callback per kind is kept, so a
 * second Show before the first ad reports replaces the first caller's callback.
 */
using Heyzap;

namespace Common.Managers
{
	/// <summary>
	/// Shows interstitial, rewarded and banner ads through the ad SDK, and tells each caller how
	/// its ad went.
	/// </summary>
	public class HeyzapManagerV2 : Manager
	{
		public enum InterstitialAdCallbackType
		{
			SHOWN,
			CLOSED,
			FAILED
		}

		public delegate void InterstitialAdCallback(InterstitialAdCallbackType type);
		public delegate void RewardedAdCallback(bool rewarded);
		public delegate void BannerAdCallback(bool shown);

		public string publisherId;

		private InterstitialAdCallback interstitialCallback;
		private RewardedAdCallback rewardedCallback;
		private BannerAdCallback bannerCallback;

		public override void Init()
		{
			// Listeners are set before the fetches, so no state reported by a fetch is missed.
			HeyzapAds.Start(publisherId, HeyzapAds.FLAG_NO_OPTIONS);
			HZInterstitialAd.SetDisplayListener(OnInterstitialState);
			HZIncentivizedAd.SetDisplayListener(OnRewardedState);
			HZBannerAd.SetDisplayListener(OnBannerState);
			HZInterstitialAd.Fetch();
			HZIncentivizedAd.Fetch();
		}

		public void ShowInterstitialAd(string tag, InterstitialAdCallback callback)
		{
			// The interstitial callback is kept after it is called, so one caller hears SHOWN and
			// later CLOSED.
			interstitialCallback = callback;
			HZInterstitialAd.ShowWithOptions(new HZShowOptions { Tag = tag });
		}

		public void ShowRewardedAd(string tag, RewardedAdCallback callback)
		{
			rewardedCallback = callback;
			HZIncentivizedAd.ShowWithOptions(new HZIncentivizedShowOptions { Tag = tag });
		}

		public void ShowBanner(BannerAdCallback callback, string position)
		{
			bannerCallback = callback;
			HZBannerAd.ShowWithOptions(new HZBannerShowOptions { Position = position });
		}

		public void HideBanner()
		{
			HZBannerAd.Hide();
		}

		public bool AreAnyAdsAvaible()
		{
			// Banners don't count here; only an interstitial or a rewarded ad makes this true.
			return HZInterstitialAd.IsAvailable() || HZIncentivizedAd.IsAvailable();
		}

		private void OnInterstitialState(string state, string tag)
		{
			// States other than show, hide and failed are ignored.
			if (state == "show")
			{
				ReportInterstitial(InterstitialAdCallbackType.SHOWN);
			}
			else if (state == "hide")
			{
				ReportInterstitial(InterstitialAdCallbackType.CLOSED);
			}
			else if (state == "failed")
			{
				ReportInterstitial(InterstitialAdCallbackType.FAILED);
			}
		}

		private void ReportInterstitial(InterstitialAdCallbackType type)
		{
			if (interstitialCallback != null)
			{
				interstitialCallback(type);
			}
		}

		/// <summary>
		/// A completed rewarded ad rewards; an incomplete or failed one doesn't.
		/// </summary>
		private void OnRewardedState(string state, string tag)
		{
			if (rewardedCallback != null && (state == "incentivized_result_complete" || state == "incentivized_result_incomplete" || state == "failed"))
			{
				// The field is cleared before the call, so each rewarded ad answers once, and a
				// callback that starts another rewarded ad keeps its new callback.
				RewardedAdCallback callback = rewardedCallback;
				rewardedCallback = null;
				callback(state == "incentivized_result_complete");
			}
		}

		private void OnBannerState(string state, string tag)
		{
			// The banner callback stays set and is called on every show or failure, with true only
			// for "show".
			if (bannerCallback != null && (state == "show" || state == "failed"))
			{
				bannerCallback(state == "show");
			}
		}
	}
}
