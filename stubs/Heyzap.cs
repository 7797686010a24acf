// Stand-in for the Heyzap ad SDK: it starts, but no ad is ever available; fetches fail and shows report that nothing was shown, through the listeners.
using System;
using System.Collections.Generic;

namespace Heyzap
{
    public class HeyzapAds
    {
        public const int FLAG_NO_OPTIONS = 0;
        public const int FLAG_DISABLE_AUTOMATIC_FETCHING = 1;
        public const int FLAG_INSTALL_TRACKING_ONLY = 2;
        public const int FLAG_AMAZON = 4;
        public const int FLAG_DISABLE_MEDIATION = 8;
        public const int FLAG_CHILD_DIRECTED_ADS = 16;

        public delegate void NetworkCallbackListener(string network, string callback);

        static NetworkCallbackListener networkCallbackListener;

        public static bool started { get; private set; }
        public static string publisherId { get; private set; }
        public static int options { get; private set; }

        // How many times the mediation test suite was opened.
        public static int testSuiteOpenedCount { get; private set; }

        public static void Start(string publisherId, int options)
        {
            HeyzapAds.publisherId = publisherId;
            HeyzapAds.options = options;
            started = true;
        }

        public static void ShowMediationTestSuite()
        {
            testSuiteOpenedCount++;
            Console.WriteLine("Heyzap mediation test suite opened");
        }

        public static void SetNetworkCallbackListener(NetworkCallbackListener listener) { networkCallbackListener = listener; }

        public static bool IsNetworkInitialized(string network) { return false; }

        internal static void Reset()
        {
            started = false;
            publisherId = null;
            options = 0;
            testSuiteOpenedCount = 0;
            networkCallbackListener = null;
            HZInterstitialAd.Reset();
            HZIncentivizedAd.Reset();
            HZBannerAd.Reset();
        }
    }

    public class HZShowOptions
    {
        public const string DEFAULT_TAG = "default";
        public string Tag = DEFAULT_TAG;
    }

    public class HZIncentivizedShowOptions : HZShowOptions
    {
        public string IncentivizedInfo;
    }

    public class HZBannerShowOptions : HZShowOptions
    {
        public const string POSITION_TOP = "top";
        public const string POSITION_BOTTOM = "bottom";
        public string Position = POSITION_BOTTOM;
    }

    // The listeners get (state, tag): "available", "fetch_failed", "show", "click", "hide",
    // "failed", "audio_starting", "audio_finished", and for incentivized ads also
    // "incentivized_result_complete" / "incentivized_result_incomplete". Here only
    // "fetch_failed" and "failed" ever come.
    public class HZInterstitialAd
    {
        public delegate void AdDisplayListener(string state, string tag);

        static AdDisplayListener listener;

        // Every tag a show was asked for, in order.
        public static readonly List<string> showRequests = new List<string>();

        public static void SetDisplayListener(AdDisplayListener displayListener) { listener = displayListener; }

        public static void Fetch() { Fetch(HZShowOptions.DEFAULT_TAG); }
        public static void Fetch(string tag) { Notify("fetch_failed", tag); }

        public static bool IsAvailable() { return false; }
        public static bool IsAvailable(string tag) { return false; }

        public static void Show() { ShowWithOptions(null); }

        // Nothing can be shown: the listener hears "failed".
        public static void ShowWithOptions(HZShowOptions showOptions)
        {
            string tag = showOptions != null && showOptions.Tag != null ? showOptions.Tag : HZShowOptions.DEFAULT_TAG;
            showRequests.Add(tag);
            Notify("failed", tag);
        }

        static void Notify(string state, string tag)
        {
            if (listener != null) listener(state, tag ?? HZShowOptions.DEFAULT_TAG);
        }

        internal static void Reset() { listener = null; showRequests.Clear(); }
    }

    public class HZIncentivizedAd
    {
        public delegate void AdDisplayListener(string state, string tag);

        static AdDisplayListener listener;

        public static readonly List<string> showRequests = new List<string>();

        public static void SetDisplayListener(AdDisplayListener displayListener) { listener = displayListener; }

        public static void Fetch() { Fetch(HZShowOptions.DEFAULT_TAG); }
        public static void Fetch(string tag) { Notify("fetch_failed", tag); }

        public static bool IsAvailable() { return false; }
        public static bool IsAvailable(string tag) { return false; }

        public static void Show() { ShowWithOptions(null); }

        // Nothing can be shown: the listener hears "failed" (no reward result follows).
        public static void ShowWithOptions(HZShowOptions showOptions)
        {
            string tag = showOptions != null && showOptions.Tag != null ? showOptions.Tag : HZShowOptions.DEFAULT_TAG;
            showRequests.Add(tag);
            Notify("failed", tag);
        }

        static void Notify(string state, string tag)
        {
            if (listener != null) listener(state, tag ?? HZShowOptions.DEFAULT_TAG);
        }

        internal static void Reset() { listener = null; showRequests.Clear(); }
    }

    public class HZBannerAd
    {
        public delegate void AdDisplayListener(string state, string tag);

        static AdDisplayListener listener;

        // Banners asked for, as "tag@position", in order.
        public static readonly List<string> showRequests = new List<string>();

        public static void SetDisplayListener(AdDisplayListener displayListener) { listener = displayListener; }

        // No banner can be filled: the listener hears "failed".
        public static void ShowWithOptions(HZBannerShowOptions showOptions)
        {
            string tag = showOptions != null && showOptions.Tag != null ? showOptions.Tag : HZShowOptions.DEFAULT_TAG;
            string position = showOptions != null && showOptions.Position != null ? showOptions.Position : HZBannerShowOptions.POSITION_BOTTOM;
            showRequests.Add(tag + "@" + position);
            if (listener != null) listener("failed", tag);
        }

        // Nothing is shown, so hiding and destroying change nothing.
        public static void Hide() { }
        public static void Destroy() { }

        public static bool GetCurrentBannerDimensions(out int width, out int height)
        {
            width = 0;
            height = 0;
            return false;
        }

        internal static void Reset() { listener = null; showRequests.Clear(); }
    }
}
