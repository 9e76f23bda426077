// Stand-in for Unity Ads (UnityEngine.Advertisements): no network. Ready once initialized; a shown
// video reports Finished. Each action is logged.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		private static bool initialized;

		public static void Initialize(string gameId, bool testMode)
		{
			initialized = true;
			Debug.Log("Unity Ads: initialized " + gameId);
		}

		public static bool IsReady(string placementId) => initialized;

		public static void Show(string placementId, ShowOptions options)
		{
			if (!initialized)
			{
				Debug.Log("Unity Ads: not initialized, " + placementId + " not shown");
				return;
			}
			Debug.Log("Unity Ads: " + placementId + " shown");
			options?.resultCallback?.Invoke(ShowResult.Finished);
		}
	}
}
