// Stand-in for the Heyzap ad SDK: it starts, but no ad is ever available; fetches fail and shows report that nothing was shown, through the listeners.
using System;
using System.Collections.Generic;

namespace Heyzap
{
    public class HeyzapAds
    {
        public const int FLAG_NO_OPTIONS = 0;

        // How many times the mediation test suite was opened.
        public static int testSuiteOpenedCount { get; private set; }

        public static void Start(string publisherId, int options) { }

        public static void ShowMediationTestSuite()
        {
            testSuiteOpenedCount++;
            Console.WriteLine("Heyzap mediation test suite opened");
        }

        internal static void Reset()
        {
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

    // One kind of ad, with its own listener and the tags it was asked to show, in order.
    public class HZAd<T>
    {
        static AdDisplayListener listener;

        public static readonly List<string> showRequests = new List<string>();

        public static void SetDisplayListener(AdDisplayListener displayListener) { listener = displayListener; }

        public static void Fetch() { Tell("fetch_failed", "default"); }

        public static bool IsAvailable() { return false; }

        // Nothing can be filled: the listener hears "failed".
        protected static void Show(string request, string tag)
        {
            showRequests.Add(request);
            Tell("failed", tag);
        }

        static void Tell(string state, string tag) { if (listener != null) listener(state, tag); }

        internal static void Reset() { listener = null; showRequests.Clear(); }
    }

    public class HZInterstitialAd : HZAd<HZInterstitialAd>
    {
        public static void ShowWithOptions(HZShowOptions showOptions) { Show(showOptions.Tag, showOptions.Tag); }
    }

    public class HZIncentivizedAd : HZAd<HZIncentivizedAd>
    {
        public static void ShowWithOptions(HZIncentivizedShowOptions showOptions) { Show(showOptions.Tag, showOptions.Tag); }
    }

    // Banners are asked for as "tag@position"; hidden counts the Hide calls.
    public class HZBannerAd : HZAd<HZBannerAd>
    {
        public static int hidden { get; private set; }

        public static void ShowWithOptions(HZBannerShowOptions showOptions) { Show(showOptions.Tag + "@" + showOptions.Position, showOptions.Tag); }

        public static void Hide() { hidden++; }

        internal static new void Reset() { HZAd<HZBannerAd>.Reset(); hidden = 0; }
    }
}
