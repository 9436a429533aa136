/*
 * Keeps one persistent ad coordinator across scene loads, starts the AdMob wrapper and pre-caches
 * Chartboost ads, then serves interstitials and rewarded videos by preferring a loaded AdMob ad
 * and falling back to Chartboost. Rewards from both networks, through
 * MyAdmobScript.HandleRewardBasedVideoRewarded and didCompleteRewardedVideo, end in
 * handleCompletedRewardedVideo. The static isRefill flag decides which reward is given, so it must
 * be set true before the video completes to get the fuel refill instead of the generic ad reward.
 */
using UnityEngine;
using Solvedor;


public class AdsSettings : MonoBehaviour
{

    /// <summary>
    /// The surviving singleton, assigned in Awake by the first instance to run it.
    /// </summary>
    internal static AdsSettings instance;

    /* ADMOB IDs */
    private static string admobBannerIDAndroid = "YOUR_ADMOB_BANNER_ID_ANDROID";
	private static string admobInterstialIDAndroid = "YOUR_ADMOB_INTERSTITIAL_ID_ANDROID";
	private static string admobRewardedVideoAndroid = "YOUR_ADMOB_REWARDED_VIDEO_ID_ANDROID";
	private static string admobBannerIDIOS = "YOUR_ADMOB_BANNER_ID_IOS";
	private static string admobInterstialIDIOS = "YOUR_ADMOB_INTERSTITIAL_ID_IOS";
	private static string admobRewardedVideoIOS = "YOUR_ADMOB_REWARDED_VIDEO_ID_IOS"; //can be empty if no reward video

    internal static string[] adNetworks = {"admob", "chartboost", "admob"};
    static int random = 0;


    /// <summary>
    /// Routes the next completed rewarded video to the fuel refill branch;
    /// handleCompletedRewardedVideo clears it after use and Start resets it.
    /// </summary>
    public static bool isRefill = false;

    private void Awake()
    {
        Debug.Log("hackyhack: awake function called");

        // The first instance is kept alive across scene loads; any later copy destroys its own
        // GameObject.
        if (instance == null)
        {
            //If I am the first instance, make me the Singleton
            DontDestroyOnLoad(this.gameObject);
            instance = this;
        }
        else
        {
            //If a Singleton already exists and you find another reference in scene, destroy it!
            Destroy(this.gameObject);
            // Returning here stops a duplicate from re-initializing AdMob, which would recreate
            // the interstitial and request ads again.
            return;
        }

        // Only the Android IDs are passed, in the order interstitial, banner, rewarded video that
        // Initialize expects.
        MyAdmobScript.Initialize(admobInterstialIDAndroid, admobBannerIDAndroid, admobRewardedVideoAndroid);
        // Pre-caching lets the Chartboost fallback in the Combination methods show without waiting
        // for a load.
        ChartboostSDK.Chartboost.cacheRewardedVideo(ChartboostSDK.CBLocation.Default);
        ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Default);
    }

    private void Start()
    {
        // Clears the flag so that a refill request left over from before startup does not capture
        // the first reward.
        isRefill = false;
    }


    public static void showBanner()
    {
        MyAdmobScript.ShowBanner();
    }
    
	/// <summary>
	/// Shows the AdMob interstitial if it is loaded; otherwise shows Chartboost. Either way a new
	/// AdMob interstitial is requested, and the result is always true.
	/// </summary>
	public static bool showInterstitialCombination()
    {
        Debug.Log("hackyhack: AdsSettings.cs - showInterstitialCombination");

        if (MyAdmobScript.interstitial.IsLoaded()) // 1ST: if Admob Interstitial is loaded
        {
            Debug.Log("hackyhack: admobInterstitial is loaded!");
            MyAdmobScript.interstitial.Show();
            MyAdmobScript.RequestInterstial();
        }
        else // 2ND: if Admob Interstitial is NOT loaded. Show Chartboost Interstitial as 2nd option.
        if (!(MyAdmobScript.interstitial.IsLoaded())) // 2ND: if Admob Interstitial is NOT loaded
        {
            Debug.Log("hackyhack: admobInterstitial is NOT loaded! Show Chartboost!");
            MyAdmobScript.RequestInterstial();
            MyChartboost.showInterstitial();
        }
        return true;
    }

    /// <summary>
    /// Uses the same fallback order as the interstitial: AdMob when its video is loaded, otherwise
    /// Chartboost, followed by a new AdMob load request in both cases.
    /// </summary>
    public static void showRewardedVideoCombination()
    {
        if (MyAdmobScript.rewardBasedVideo.IsLoaded()) // if Admob RewardedVideo is loaded
        {
            Debug.Log("hackyhack: admobRewardedVideo is loaded!");
            MyAdmobScript.rewardBasedVideo.Show();
            MyAdmobScript.RequestAdmobRewardBasedVideo();
        }
        else if (!(MyAdmobScript.rewardBasedVideo.IsLoaded())) // 2ND: if Admob RewardedVideo is not loaded. Show Chartboost Rewarded Video as 2nd option.
        {
            Debug.Log("hackyhack: admobRewardedVideo is NOT loaded! Show Chartboost!");
            MyChartboost.showRewardedVideo();
            MyAdmobScript.RequestAdmobRewardBasedVideo();
        }
    }


    /// <summary>
    /// Shared sink for completed videos from both networks. For example, with isRefill true and
    /// SpecialFunctions.SPECIAL_FUNCTIONS set, fuel becomes 300 and PlayVideo runs. With isRefill
    /// false, Config.instance.RewardForAds is called instead.
    /// </summary>
    public static void handleCompletedRewardedVideo(int reward)
    {
        Debug.Log("hackyhack: Rewarded Video Complete Here!");
        if (isRefill)
        {
            if (SpecialFunctions.SPECIAL_FUNCTIONS)
            {
                Debug.Log("PlayVideo A");
                CharacterManager.CHARACTER_MANAGER.actualFuel = 300;
                SpecialFunctions.SPECIAL_FUNCTIONS.PlayVideo();
                
            }
            // Cleared even when SPECIAL_FUNCTIONS is unavailable, so a refill request is consumed
            // by exactly one completed video.
            isRefill = false;
        }
        else
        {
            Config.instance.RewardForAds();
        }
    }

    internal static void HideBannerAd()
    {
    }


    public static void UpdateGUI()
    {
        if (Application.loadedLevelName == "Main Menu")
        {
            return;
        } 
        else
        {
            return;
        }

    }

    /* ----- Chartboost Methods ----- */
    void OnEnable()
	{
		// Listen to all impression-related events
		ChartboostSDK.Chartboost.didFailToLoadRewardedVideo += didFailToLoadRewardedVideo;
		// Handlers are added to static Chartboost events, so they stay attached until OnDisable
		// removes them.
		ChartboostSDK.Chartboost.didDismissRewardedVideo += didDismissRewardedVideo;
		ChartboostSDK.Chartboost.didCloseRewardedVideo += didCloseRewardedVideo;
		ChartboostSDK.Chartboost.didClickRewardedVideo += didClickRewardedVideo;
		ChartboostSDK.Chartboost.didCacheRewardedVideo += didCacheRewardedVideo;
		ChartboostSDK.Chartboost.shouldDisplayRewardedVideo += shouldDisplayRewardedVideo;
		ChartboostSDK.Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
		ChartboostSDK.Chartboost.didDisplayRewardedVideo += didDisplayRewardedVideo;
		ChartboostSDK.Chartboost.willDisplayVideo += willDisplayVideo;	
    }
    
    /// <summary>
    /// Removes exactly the handlers OnEnable added, so a duplicate destroyed in Awake leaves none
    /// of its methods on the static events.
    /// </summary>
    void OnDisable()
	{
		// Remove event handlers
		ChartboostSDK.Chartboost.didFailToLoadRewardedVideo -= didFailToLoadRewardedVideo;
		ChartboostSDK.Chartboost.didDismissRewardedVideo -= didDismissRewardedVideo;
		ChartboostSDK.Chartboost.didCloseRewardedVideo -= didCloseRewardedVideo;
		ChartboostSDK.Chartboost.didClickRewardedVideo -= didClickRewardedVideo;
		ChartboostSDK.Chartboost.didCacheRewardedVideo -= didCacheRewardedVideo;
		ChartboostSDK.Chartboost.shouldDisplayRewardedVideo -= shouldDisplayRewardedVideo;
		ChartboostSDK.Chartboost.didCompleteRewardedVideo -= didCompleteRewardedVideo;
		ChartboostSDK.Chartboost.didDisplayRewardedVideo -= didDisplayRewardedVideo;
		ChartboostSDK.Chartboost.willDisplayVideo -= willDisplayVideo;
    }

    /// <summary>
    /// Returning true lets Chartboost display every rewarded video it is asked to show.
    /// </summary>
    bool shouldDisplayRewardedVideo(ChartboostSDK.CBLocation location)
    {
        return true;
    }

    void didDisplayRewardedVideo(ChartboostSDK.CBLocation location)
	{


	}

	void didCacheRewardedVideo(ChartboostSDK.CBLocation location)
	{



	}

	void didFailToLoadRewardedVideo(ChartboostSDK.CBLocation location, ChartboostSDK.CBImpressionError error)
	{
        Debug.Log("hackyhack: AdsSettings.cs - fail to load rewarded video");
        
    }

	void didDismissRewardedVideo(ChartboostSDK.CBLocation location)
	{
        Debug.Log("hackyhack: AdsSettings.cs - dismis rewarded video");        
    }

	void didCloseRewardedVideo(ChartboostSDK.CBLocation location)
	{


	}

	void didClickRewardedVideo(ChartboostSDK.CBLocation location)
	{




	}

	/// <summary>
	/// Forwards Chartboost's reward into the same handler the AdMob reward path uses.
	/// </summary>
	void didCompleteRewardedVideo(ChartboostSDK.CBLocation location, int reward)
	{
        UpdateGUI();
        Debug.Log("hackyhack: AdsSettings.cs - Chartboost Ads. Reward: "+reward);
        handleCompletedRewardedVideo(reward);
	}

	void willDisplayVideo(ChartboostSDK.CBLocation location) 
	{



	}
}
