// Stands in for the Unity Ads plug-in (legacy 1.x API, UnityEngine.Advertisements): no ads here — never supported, never ready.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public bool pause { get; set; }
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool isSupported { get { return false; } }
        public static bool allowPrecache { get; set; }
        public static bool isInitialized { get; private set; }

        public static void Initialize(string appId, bool testMode = false) { isInitialized = true; }

        public static bool isReady(string zoneId = null) { return false; }

        // Nothing can be shown: the caller hears at once that the ad failed.
        public static void Show(string zoneId = null, ShowOptions options = null)
        {
            if (options != null && options.resultCallback != null) options.resultCallback(ShowResult.Failed);
        }
    }
}
