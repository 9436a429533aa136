using System.Linq;
using Example;
using Solvedor;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class SceneFlowTests
	{
		static int Interstitials() { return Engine.LogLines.Count(l => l.Contains("interstitial shown")); }

		// Any car of the garage may be the selected one: the city has one for each.
		[Theory]
		[InlineData(0)]
		[InlineData(Scenes.GarageCarCount - 1)]
		public void CityRunsFromTheStartWithNoScriptExceptionAndNoMenuMusic(int selectedCar)
		{
			using (Run run = new Run())
			{
				run.Reach(1);
				AudioSource music = SceneConnector.SCENE_CONNECTOR.GetComponent<AudioSource>();
				Assert.True(music.isPlaying);
				GameConfigurationExtended.SELECTED_CAR_INDEX = selectedCar;
				run.Reach(3);
				run.Frames(150);
				Assert.Equal("City", Application.loadedLevelName);
				Assert.Equal(selectedCar, CarManagerExtended.CAR_MANAGER_EXTENDED.GetActualCarController().index);
				Assert.False(music.isPlaying);
				run.NoErrors();
			}
		}

		[Theory]
		[InlineData("WeaponSelection", "down GunShop", "frames 1", "up GunShop")]
		[InlineData("Main Menu", "down Pause", "frames 2", "up Pause", "click BackButton")]
		public void CityLeavesWithAnInterstitial(string scene, params string[] commands)
		{
			using (Run run = new Run())
			{
				run.Reach(3);
				run.Frames(5);
				int shown = Interstitials();
				run.Do(commands);
				Assert.Equal(shown + 1, Interstitials());
				run.Frames(6);
				Assert.Equal(scene, Application.loadedLevelName);
				run.NoErrors();
			}
		}
	}
}
