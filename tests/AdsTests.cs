/*
 * Checks the rewarded videos and the interstitials with the AdMob request either filled or
 * unfilled: when unfilled, Chartboost shows instead, and each run may log only one of the two
 * networks. Each test opens the city with a setup action that sets the unfilled flag, then kills
 * the player, drains the fuel or leaves the city through Run.Do and Run.Frames. It then checks the
 * log, the saved cash, the fuel, the HUD message or the loaded level.
 */
using Example;
using GoogleMobileAds.Api;
using Solvedor;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class AdsTests
	{
		/// <summary>
		/// Exact log lines of a shown rewarded video; every case expects one of them and forbids
		/// the other.
		/// </summary>
		const string AdMobVideo = "AdMob stand-in: rewarded video shown", ChartboostVideo = "Chartboost stand-in: rewarded video shown";

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void BailVideoPaysTheRewardOnTheHudAndSavesIt(bool unfilled)
		{
			using (Run run = Town.City(setup: () => AdMobStandIn.Unfilled = unfilled))
			{
				Town.Kill(MainCharacter.MAIN_CHARACTER);
				run.Do("frames 2", "click WatchVideoToGetBail");
				Assert.True(run.Logged(unfilled ? ChartboostVideo : AdMobVideo));
				Assert.False(run.Logged(unfilled ? AdMobVideo : ChartboostVideo));
				// Right after the click the cash is still the starting 10000. It only reaches
				// 10250 once the HUD has shown the reward and twenty more frames have passed.
				Assert.Equal(10000, ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash);
				run.Frames(2);
				Assert.Equal("you get 250$!", Town.Text("RaceInformation"));
				Town.Paid(250);
				run.Frames(20);
				Assert.Equal(10250, ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash);
				run.NoErrors();
			}
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void EmptyTankVideoRefillsTheFuelInsteadOfPaying(bool unfilled)
		{
			using (Run run = Town.City(setup: () => AdMobStandIn.Unfilled = unfilled))
			{
				Town.Drive(run, City.Cars[0]);
				ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash = 0;
				// With no cash and 0.01 fuel the tank is empty within two frames, and the refill
				// button appears.
				City.CharacterManager.actualFuel = 0.01f;
				run.Frames(2);
				Assert.True(GameObject.Find("PlayVideoButton"));
				run.Do("down PlayVideo", "frames 1", "up PlayVideo");
				Assert.True(AdsSettings.isRefill);
				run.Frames(3);
				Assert.True(run.Logged(unfilled ? ChartboostVideo : AdMobVideo));
				// isRefill is set on the button press and cleared once the video has played, so
				// the reward goes to the fuel and not to the cash.
				Assert.False(AdsSettings.isRefill);
				Assert.InRange(City.CharacterManager.actualFuel, 299f, 300f);
				Assert.Equal(0, ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash);
				run.NoErrors();
			}
		}

		[Theory]
		[InlineData(false, "BackButton")]
		[InlineData(true, "BackButton")]
		[InlineData(false, "GunShop")]
		[InlineData(true, "GunShop")]
		public void LeavingTheCityShowsAnInterstitial(bool unfilled, string button)
		{
			using (Run run = Town.City(setup: () => AdMobStandIn.Unfilled = unfilled))
			{
				// GunShop is pressed directly, while BackButton only appears after Pause is
				// pressed and one more frame has passed.
				run.Do(button == "GunShop" ? "down GunShop" : "down Pause", "frames 1", button == "GunShop" ? "up GunShop" : "up Pause");
				if (button == "BackButton") { run.Do("frames 1", "click BackButton"); }
				run.Frames(8);
				Assert.Equal(button == "GunShop" ? "WeaponSelection" : "Main Menu", Application.loadedLevelName);
				Assert.True(run.Logged(unfilled ? "Chartboost stand-in: interstitial shown" : "AdMob stand-in: interstitial shown"));
				Assert.False(run.Logged(unfilled ? "AdMob stand-in: interstitial shown" : "Chartboost stand-in: interstitial shown"));
				// The AdMob interstitial reports loaded exactly when its request was filled.
				Assert.Equal(!unfilled, MyAdmobScript.interstitial.IsLoaded());
				run.NoErrors();
			}
		}
	}
}
