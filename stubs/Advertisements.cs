// Stand-in for the Unity Ads video service: it counts the videos per placement, each watched to the end.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static readonly Dictionary<string, int> shown = new();

        public static void Show(string placementId, ShowOptions options = null)
        {
            shown[placementId] = shown.GetValueOrDefault(placementId) + 1;
            options?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
