using UnityEngine;
using GoogleMobileAds.Api;
using Solvedor;

public class MyAdmobScript : MonoBehaviour
{
    // Only initilizing banner refernce here to destroy when needed
    public static string bannerID = null;

	public static string interstialID;
	public static string rewardedVideoID;

	public static BannerView bannerView;
	public static InterstitialAd interstitial;
	public static RewardBasedVideoAd rewardBasedVideo;
	public static bool rewardBasedEventHandlersSet = false;

	// Use this for initialization
	void Start () 
	{
	}


	internal static void Initialize(string _interstialID, string _bannerID, string _rewardedVideoID)
	{
		print("Admob Inititlized");

		bannerID = _bannerID;
		interstialID = _interstialID;
		rewardedVideoID = _rewardedVideoID;

		// INTERSTITIAL REQUEST
		RequestInterstial();

		// REWARD BASED VIDEO REQUEST
		RequestAdmobRewardBasedVideo();

	} 

	internal static void RequestInterstial()
	{
		print("Load Admob Interstial");
		if (interstitial != null) { interstitial.Destroy(); }
		interstitial = new InterstitialAd(interstialID);
		// Create an empty ad request.
		AdRequest request = new AdRequest.Builder().Build();
		// Load the interstitial with the request.
		interstitial.LoadAd(request);
	}

	internal static void RequestAdmobRewardBasedVideo()
	{
		rewardBasedVideo = RewardBasedVideoAd.Instance;
		// create empty request
		AdRequest request = new AdRequest.Builder().Build();
		// load video ad and send the request
		rewardBasedVideo.LoadAd (request, rewardedVideoID);

		if (!rewardBasedEventHandlersSet) 
		{
		     rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
		     rewardBasedEventHandlersSet = true;
		 }
	}


	internal static void HandleRewardBasedVideoRewarded(object sender, Reward args)
	{
		string type = args.Type;
		double amount = args.Amount;
		print("hackyhack: User rewarded with: " + amount.ToString() + " " + type);
        int reward = (int) amount;

        AdsSettings.UpdateGUI();
        Debug.Log("hackyhack: Admob Ads. Reward: " + reward);
        AdsSettings.handleCompletedRewardedVideo(reward);
	}

	internal static bool ShowInterstitial()
	{
		//If Admob Interstitial loaded show it, otherwise request another one
		if (interstitial.IsLoaded()) 
        {
            print("hackyhack: Admob Interstial Loaded, show now!");
            interstitial.Show ();
			RequestInterstial ();
			return true;
		} 

		else 
        {
            RequestInterstial();
            print ("hackyhack: Admob Interstial Not Loaded, request!");
        }

		return true;
	}

	internal static void ShowAdmobRewardedVideo()
	{
		//If Admob Rewarded Video loaded show it, otherwise show Chartboost and request another one
		if (rewardBasedVideo.IsLoaded ()) 
		{
            Debug.Log("hackyhack: MyADMobScript.cs - Admob Rewarded Video");
            rewardBasedVideo.Show ();
			RequestAdmobRewardBasedVideo ();

		}
		else
		{
            Debug.Log("hackyhack: MyADMobScript.cs - Chartboost Rewarded Video");
            MyChartboost.showRewardedVideo();
            RequestAdmobRewardBasedVideo ();
		}
	}

	private AdRequest createAdRequest()
	{
		return new AdRequest.Builder()
			.AddTestDevice(AdRequest.TestDeviceSimulator)
			.AddTestDevice("0123456789ABCDEF0123456789ABCDEF")
			.AddKeyword("game")
			.SetGender(Gender.Male)
			.TagForChildDirectedTreatment(false)
			.AddExtra("color_bg", "9B30FF")
			.Build();
	}


	/// <summary>
	/// Create and Request banner
	/// </summary>
	internal static void RequestBanner()
	{
		bannerView = new BannerView(bannerID, AdSize.Banner, AdPosition.Bottom);

		// Create an empty ad request.
		AdRequest request = new AdRequest.Builder().Build();
		// Load the banner with the request.
		bannerView.LoadAd(request);

	}

	/// <summary>
	/// Destroy banner
	/// </summary>
	internal static void DestroyBanner()
	{
		if (bannerView==null)
		{
			return;
		}
		bannerView.Hide();
		bannerView.Destroy();

	}

	/// <summary>
	/// Hide banner
	/// </summary>
	internal static void HideBanner()
	{
		if (bannerView==null)
		{
			return;
		}
		bannerView.Hide();

	}

	/// <summary>
	/// Show banner
	/// </summary>
	internal static void ShowBanner()
	{
		if (bannerView==null)
		{
			return;
		}
			bannerView.Show();
	}


	internal static void initInterstitial ()
	{
	}
}
