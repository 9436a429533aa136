using Example;
using Solvedor;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class SceneFlowTests
	{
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
	}
}
