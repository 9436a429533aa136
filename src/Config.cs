/*
 * Keeps the store links and the ad reward amount, and provides button actions that open the rating
 * and more-games pages, quit, load the purchase scene, start a reward video and credit cash. Awake
 * puts the latest instance in a static field so other scripts can reach it.
 */
using UnityEngine;
using Solvedor;
using UnityEngine.SceneManagement;

public class Config : MonoBehaviour
{
	public static Config instance;

    //Rate me link
	public string rateMeLinkAndroid = "https://play.google.com/store/apps/details?id=com.examplestudio.game";

	public string rateMeLinkIOS = string.Empty;

    //More games directory link
	public string moreGamesLinkAndroid = "https://play.google.com/store/apps/developer?id=Example+Studio";

	public string moreGamesLinkIOS = string.Empty;
    
    //Reward for ads
	public int rewardForAds = 250;

	public void Awake()
	{
		instance = this;
	}

	public void RateMe()
	{
		Debug.Log ("Hackyhack: rate me");
		Application.OpenURL(rateMeLinkAndroid);
	}

	public void MoreGames()
	{
		Debug.Log ("hackyhack: More Games");
		Application.OpenURL (moreGamesLinkAndroid);
	}

	public void Quit()
	{
		Application.Quit ();
	}

	public void RewardForAds()
	{
		// Adds the reward to the saved cash total and shows a two-second HUD notice. It then
		// saves, so the credit is kept after the game closes.
		ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash += rewardForAds;
		InGameHudManagerExtended.INGAME_HUD_MANAGER_EXTENDED.ShowNewRaceInformation ("you get " + rewardForAds + "$!", 2f);
		ConfigSaver.CONFIG_SAVER.SaveConfig ();
	}

    public void ShowVideoAds()
    {
        AdsSettings.showRewardedVideoCombination();
    }

	public void OpenIAPScene()
	{
		Debug.Log ("hackyhack: open IAP scene");
		SceneManager.LoadScene ("IAPScene");
	}
}
