// Stand-in for the Unity Ads service (UnityEngine.Advertisements): no ad is shown. Initializing takes a
// frame, as the service's own start is not immediate: it is ready from the frame after Initialize, and
// Show answers Finished unless a caller has set another result or made it not ready.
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
        /// <summary>
        /// The frame of the first Initialize; null before it.
        /// </summary>
        static int? initializedFrame;

        /// <summary>
        /// Stand-in only: whether an ad is ready, and how the next one ends.
        /// </summary>
        public static bool ready = true;
        public static ShowResult result = ShowResult.Finished;

        public static void Initialize(string gameId) { initializedFrame ??= Time.frameCount; }

        public static bool IsReady() { return initializedFrame < Time.frameCount && ready; }

        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("Ad: " + placementId + " ends " + (IsReady() ? result : ShowResult.Failed));
            options.resultCallback?.Invoke(IsReady() ? result : ShowResult.Failed);
        }

        internal static void Reset()
        {
            initializedFrame = null;
            ready = true;
            result = ShowResult.Finished;
        }
    }
}
