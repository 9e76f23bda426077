// Stand-in for the Chartboost SDK (ChartboostSDK): no network. A rewarded video is ready once cached;
// showing it uses it up and reports it watched to the end. Each action is logged.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ChartboostSDK
{
	public class CBLocation
	{
		public static readonly CBLocation Default = new CBLocation("Default");

		private readonly string name;

		private CBLocation(string name)
		{
			this.name = name;
		}

		public override string ToString() => name;
	}

	public static class Chartboost
	{
		private static readonly HashSet<CBLocation> cached = new HashSet<CBLocation>();

		public static event Action<CBLocation, int> didCompleteRewardedVideo;

		public static void cacheRewardedVideo(CBLocation location)
		{
			cached.Add(location);
			Debug.Log("Chartboost: rewarded video cached at " + location);
		}

		public static bool hasRewardedVideo(CBLocation location) => cached.Contains(location);

		public static void showRewardedVideo(CBLocation location)
		{
			if (!cached.Remove(location))
			{
				Debug.Log("Chartboost: no rewarded video cached at " + location);
				return;
			}
			Debug.Log("Chartboost: rewarded video shown at " + location);
			didCompleteRewardedVideo?.Invoke(location, 0);
		}
	}
}
