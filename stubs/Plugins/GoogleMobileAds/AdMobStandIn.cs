// Stand-in for the Google Mobile Ads (AdMob) plug-in: ads, requests and sizes, with no network.
// A request loads unless AdMobStandIn.Unfilled is set; a shown rewarded video pays its reward a frame or more after Show.
using System;
using UnityEngine;
using PluginStandIns;

namespace GoogleMobileAds.Api
{
	public static class AdMobStandIn
	{
		// When true, every ad request goes unfilled (OnAdFailedToLoad), so the Chartboost fallback is used.
		public static bool Unfilled = false;

		internal static bool Fill(object sender, EventHandler<EventArgs> loaded, EventHandler<AdFailedToLoadEventArgs> failed)
		{
			if (Unfilled)
			{
				StandInPump.Later(() => failed?.Invoke(sender, new AdFailedToLoadEventArgs { Message = "No fill" }));
				return false;
			}
			StandInPump.Later(() => loaded?.Invoke(sender, EventArgs.Empty));
			return true;
		}
	}

	public class AdRequest
	{
		public const string TestDeviceSimulator = "SIMULATOR";

		public class Builder
		{
			public Builder AddTestDevice(string deviceId)
			{
				return this;
			}

			public Builder AddKeyword(string keyword)
			{
				return this;
			}

			public Builder SetGender(Gender gender)
			{
				return this;
			}

			public Builder TagForChildDirectedTreatment(bool tag)
			{
				return this;
			}

			public Builder AddExtra(string key, string value)
			{
				return this;
			}

			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}

	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize(320, 50);

		public int Width { get; private set; }
		public int Height { get; private set; }

		public AdSize(int width, int height)
		{
			this.Width = width;
			this.Height = height;
		}
	}

	public enum AdPosition
	{
		Bottom
	}

	public class CustomNativeTemplateAd
	{
	}

	public class BannerView
	{
		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
		}

		public void LoadAd(AdRequest request)
		{
		}

		public void Show()
		{
		}

		public void Hide()
		{
		}

		public void Destroy()
		{
		}
	}

	public class InterstitialAd
	{
		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdClosed;

		private bool loaded;

		public InterstitialAd(string adUnitId)
		{
		}

		public void LoadAd(AdRequest request)
		{
			this.loaded = AdMobStandIn.Fill(this, (s, e) => this.OnAdLoaded?.Invoke(s, e), (s, e) => this.OnAdFailedToLoad?.Invoke(s, e));
		}

		public bool IsLoaded()
		{
			return this.loaded;
		}

		public void Show()
		{
			if (!this.loaded)
			{
				return;
			}
			this.loaded = false;
			Debug.Log("AdMob stand-in: interstitial shown");
			StandInPump.Later(() => this.OnAdClosed?.Invoke(this, EventArgs.Empty));
		}

		public void Destroy()
		{
			this.loaded = false;
		}
	}

	public class RewardBasedVideoAd
	{
		// Made on first use, so each fresh start (the host resets the statics) gets its own.
		private static RewardBasedVideoAd instance;

		public static RewardBasedVideoAd Instance
		{
			get { return instance ?? (instance = new RewardBasedVideoAd()); }
		}

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<Reward> OnAdRewarded;
		public event EventHandler<EventArgs> OnAdClosed;

		private bool loaded;

		private RewardBasedVideoAd()
		{
		}

		public void LoadAd(AdRequest request, string adUnitId)
		{
			this.loaded = AdMobStandIn.Fill(this, (s, e) => this.OnAdLoaded?.Invoke(s, e), (s, e) => this.OnAdFailedToLoad?.Invoke(s, e));
		}

		public bool IsLoaded()
		{
			return this.loaded;
		}

		// The video plays out: the reward and the close arrive on a later frame, never inside Show.
		public void Show()
		{
			if (!this.loaded)
			{
				return;
			}
			this.loaded = false;
			Debug.Log("AdMob stand-in: rewarded video shown");
			StandInPump.Later(() =>
			{
				this.OnAdRewarded?.Invoke(this, new Reward { Type = "coins", Amount = 250 });
				this.OnAdClosed?.Invoke(this, EventArgs.Empty);
			});
		}
	}
}
