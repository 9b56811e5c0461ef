// Stand-in for Unity Ads (UnityEngine.Advertisements): only the members that src/ calls. It plays no
// video; each call prints what it did, naming the placement.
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
        public static bool isInitialized { get; internal set; }

        public static void Initialize(string gameId)
        {
            isInitialized = !string.IsNullOrEmpty(gameId);
            Debug.Log(isInitialized ? $"Unity Ads: initialized, game id '{gameId}'" : "Unity Ads: not initialized, no game id");
        }

        public static bool IsReady() => isInitialized;

        public static void Show() => Debug.Log(isInitialized ? "Unity Ads: default video played" : "Unity Ads: not initialized, nothing played");

        /// <summary>Plays the placement, then hands its result to the callback.</summary>
        public static void Show(string placementId, ShowOptions showOptions)
        {
            var result = isInitialized && !string.IsNullOrEmpty(placementId) ? ShowResult.Finished : ShowResult.Failed;
            Debug.Log($"Unity Ads: placement '{placementId}' {(result == ShowResult.Finished ? "played" : "not played")}, result {result}");
            showOptions.resultCallback?.Invoke(result);
        }
    }
}
