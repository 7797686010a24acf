// Stand-in for the Heyzap ad SDK: it starts, but no ad is ever available; fetches fail and shows report that nothing was shown, through the listeners.
using System;
using System.Collections.Generic;

namespace Heyzap
{
    public class HeyzapAds
    {
        public const int FLAG_NO_OPTIONS = 0;
        public const int FLAG_DISABLE_AUTOMATIC_FETCHING = 1;

        public static bool started { get; private set; }

        // How many times the mediation test suite was opened.
        public static int testSuiteOpenedCount { get; private set; }

        public static void Start(string publisherId, int flags) { started = true; }

        public static void ShowMediationTestSuite()
        {
            testSuiteOpenedCount++;
            Console.WriteLine("Heyzap mediation test suite opened");
        }

        // Not started, no listeners, nothing asked for (for a fresh world).
        internal static void Reset()
        {
            started = false;
            testSuiteOpenedCount = 0;
            HZInterstitialAd.Reset();
            HZIncentivizedAd.Reset();
            HZBannerAd.Reset();
        }
    }

    public class HZShowOptions
    {
        public string Tag = "default";
    }

    public class HZIncentivizedShowOptions : HZShowOptions { }

    public class HZBannerShowOptions : HZShowOptions
    {
        public const string POSITION_TOP = "top";
        public const string POSITION_BOTTOM = "bottom";
        public string Position = POSITION_BOTTOM;
    }

    // The SDK's listeners get (state, tag), the states being "available", "fetch_failed", "show",
    // "click", "hide", "failed" and, for incentivized ads, "incentivized_result_complete" and
    // "incentivized_result_incomplete". Here only "fetch_failed" and "failed" ever come, at once,
    // inside the Fetch or Show call.
    public delegate void AdDisplayListener(string state, string tag);

    public class HZInterstitialAd
    {
        static AdDisplayListener listener;

        // The tags of the shows asked for, in order.
        public static readonly List<string> showRequests = new List<string>();

        public static void SetDisplayListener(AdDisplayListener displayListener) { listener = displayListener; }
        public static void Fetch(string tag = "default") { if (listener != null) listener("fetch_failed", tag); }
        public static bool IsAvailable(string tag = "default") { return false; }

        public static void ShowWithOptions(HZShowOptions options)
        {
            string tag = options != null ? options.Tag : "default";
            showRequests.Add(tag);
            if (listener != null) listener("failed", tag);
        }

        internal static void Reset() { listener = null; showRequests.Clear(); }
    }

    public class HZIncentivizedAd
    {
        static AdDisplayListener listener;

        public static readonly List<string> showRequests = new List<string>();

        public static void SetDisplayListener(AdDisplayListener displayListener) { listener = displayListener; }
        public static void Fetch(string tag = "default") { if (listener != null) listener("fetch_failed", tag); }
        public static bool IsAvailable(string tag = "default") { return false; }

        // No reward result follows the "failed".
        public static void ShowWithOptions(HZShowOptions options)
        {
            string tag = options != null ? options.Tag : "default";
            showRequests.Add(tag);
            if (listener != null) listener("failed", tag);
        }

        internal static void Reset() { listener = null; showRequests.Clear(); }
    }

    public class HZBannerAd
    {
        static AdDisplayListener listener;

        // The banners asked for, as "tag@position", in order.
        public static readonly List<string> showRequests = new List<string>();

        public static void SetDisplayListener(AdDisplayListener displayListener) { listener = displayListener; }

        public static void ShowWithOptions(HZBannerShowOptions options)
        {
            string tag = options != null ? options.Tag : "default";
            showRequests.Add(tag + "@" + (options != null ? options.Position : HZBannerShowOptions.POSITION_BOTTOM));
            if (listener != null) listener("failed", tag);
        }

        // Nothing is shown, so these change nothing.
        public static void Hide() { }
        public static void Destroy() { }

        internal static void Reset() { listener = null; showRequests.Clear(); }
    }
}
