// Stand-in for the Heyzap ad SDK: it starts, but no ad is ever available; fetches fail and shows report that nothing was shown, through the listeners.
using System;
using System.Collections.Generic;

namespace Heyzap
{
    public class HeyzapAds
    {
        public const int FLAG_NO_OPTIONS = 0;

        public static string publisherId { get; private set; }

        // How many times the mediation test suite was opened.
        public static int testSuiteOpenedCount { get; private set; }

        public static void Start(string publisherId, int options)
        {
            HeyzapAds.publisherId = publisherId;
        }

        public static void ShowMediationTestSuite()
        {
            testSuiteOpenedCount++;
            Console.WriteLine("Heyzap mediation test suite opened");
        }

        internal static void Reset()
        {
            publisherId = null;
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

    public class HZIncentivizedShowOptions : HZShowOptions
    {
    }

    public class HZBannerShowOptions : HZShowOptions
    {
        public string Position = "bottom";
    }

    // The listeners get (state, tag); here only "fetch_failed" and "failed" ever come, at once.
    public delegate void AdDisplayListener(string state, string tag);

    public class HZInterstitialAd
    {
        static AdDisplayListener listener;

        // Every tag a show was asked for, in order.
        public static readonly List<string> showRequests = new List<string>();

        public static void SetDisplayListener(AdDisplayListener displayListener) { listener = displayListener; }

        public static void Fetch() { if (listener != null) listener("fetch_failed", "default"); }

        public static bool IsAvailable() { return false; }

        public static void ShowWithOptions(HZShowOptions showOptions)
        {
            showRequests.Add(showOptions.Tag);
            if (listener != null) listener("failed", showOptions.Tag);
        }

        internal static void Reset() { listener = null; showRequests.Clear(); }
    }

    public class HZIncentivizedAd
    {
        static AdDisplayListener listener;

        public static readonly List<string> showRequests = new List<string>();

        public static void SetDisplayListener(AdDisplayListener displayListener) { listener = displayListener; }

        public static void Fetch() { if (listener != null) listener("fetch_failed", "default"); }

        public static bool IsAvailable() { return false; }

        public static void ShowWithOptions(HZIncentivizedShowOptions showOptions)
        {
            showRequests.Add(showOptions.Tag);
            if (listener != null) listener("failed", showOptions.Tag);
        }

        internal static void Reset() { listener = null; showRequests.Clear(); }
    }

    public class HZBannerAd
    {
        static AdDisplayListener listener;

        // Banners asked for, as "tag@position", in order; hidden counts the Hide calls.
        public static readonly List<string> showRequests = new List<string>();
        public static int hidden { get; private set; }

        public static void SetDisplayListener(AdDisplayListener displayListener) { listener = displayListener; }

        public static void ShowWithOptions(HZBannerShowOptions showOptions)
        {
            showRequests.Add(showOptions.Tag + "@" + showOptions.Position);
            if (listener != null) listener("failed", showOptions.Tag);
        }

        public static void Hide() { hidden++; }

        internal static void Reset() { listener = null; showRequests.Clear(); hidden = 0; }
    }
}
