// Stand-in for the Unity Ads package (not the service): no ad is fetched or shown. Once
// initialized with a game id, every placement is ready, unless the CHEETAH_NO_ADS environment
// variable is set, and showing one plays it to the end.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        static string gameId;

        public static void Initialize(string id, bool testMode = false) => gameId = id;
        public static bool IsReady(string placementId) =>
            !string.IsNullOrEmpty(gameId) && string.IsNullOrEmpty(Environment.GetEnvironmentVariable("CHEETAH_NO_ADS"));
        public static void Show(string placementId) => Show(placementId, null);

        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("Ad '" + placementId + "' played to the end");
            options?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
