// Stand-in for the Chartboost plug-in: caches and shows ads at a location, with no network.
// A shown rewarded video raises didCompleteRewardedVideo a frame or more after showRewardedVideo.
using System;
using UnityEngine;
using PluginStandIns;

namespace ChartboostSDK
{
	public sealed class CBLocation
	{
		public static readonly CBLocation Default = new CBLocation("Default");

		private readonly string name;

		private CBLocation(string name)
		{
			this.name = name;
		}

		public override string ToString()
		{
			return this.name;
		}
	}

	public enum CBImpressionError
	{
		NoAdFound
	}

	public static class Chartboost
	{
		public static event Action<CBLocation> didCacheRewardedVideo;
		public static event Action<CBLocation, CBImpressionError> didFailToLoadRewardedVideo;
		public static event Func<CBLocation, bool> shouldDisplayRewardedVideo;
		public static event Action<CBLocation> willDisplayVideo;
		public static event Action<CBLocation> didDisplayRewardedVideo;
		public static event Action<CBLocation> didClickRewardedVideo;
		public static event Action<CBLocation, int> didCompleteRewardedVideo;
		public static event Action<CBLocation> didDismissRewardedVideo;
		public static event Action<CBLocation> didCloseRewardedVideo;

		private static bool rewardedVideoCached;
		private static bool interstitialCached;

		public static void cacheRewardedVideo(CBLocation location)
		{
			rewardedVideoCached = true;
			StandInPump.Later(() => didCacheRewardedVideo?.Invoke(location));
		}

		public static void cacheInterstitial(CBLocation location)
		{
			interstitialCached = true;
		}

		public static void showRewardedVideo(CBLocation location)
		{
			if (!rewardedVideoCached)
			{
				StandInPump.Later(() => didFailToLoadRewardedVideo?.Invoke(location, CBImpressionError.NoAdFound));
				return;
			}
			if (shouldDisplayRewardedVideo != null && !shouldDisplayRewardedVideo(location))
			{
				return;
			}
			rewardedVideoCached = false;
			Debug.Log("Chartboost stand-in: rewarded video shown at " + location);
			// Every display event fires in one frame here, with a fixed reward of 250; the real
			// SDK raises them as the video plays and pays the amount set for the app on
			// Chartboost's side.
			StandInPump.Later(() =>
			{
				willDisplayVideo?.Invoke(location);
				didDisplayRewardedVideo?.Invoke(location);
				didCompleteRewardedVideo?.Invoke(location, 250);
				didDismissRewardedVideo?.Invoke(location);
				didCloseRewardedVideo?.Invoke(location);
			});
		}

		public static void showInterstitial(CBLocation location)
		{
			if (!interstitialCached)
			{
				return;
			}
			interstitialCached = false;
			Debug.Log("Chartboost stand-in: interstitial shown at " + location);
		}
	}
}
