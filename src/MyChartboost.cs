/*
 * Static wrappers for Chartboost at the default location; each show call immediately caches a
 * fresh ad of the same type so the next fallback has one ready.
 */
using UnityEngine;

public class MyChartboost : MonoBehaviour
{
	void Start () 
	{
		ChartboostSDK.Chartboost.cacheInterstitial (ChartboostSDK.CBLocation.Default);
	}



	public static bool showInterstitial(bool forced = false) 
	{
        Debug.Log("hackyhack: ShowInterstial() function called");
        ChartboostSDK.Chartboost.showInterstitial (ChartboostSDK.CBLocation.Default);
		ChartboostSDK.Chartboost.cacheInterstitial (ChartboostSDK.CBLocation.Default);
		
		return true;
	}

	public static void showRewardedVideo() 
	{
		ChartboostSDK.Chartboost.showRewardedVideo (ChartboostSDK.CBLocation.Default);
		ChartboostSDK.Chartboost.cacheRewardedVideo (ChartboostSDK.CBLocation.Default);
	}
}
