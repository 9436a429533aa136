// Scene 3, the city: built in parts, each in its own file.
using UnityEngine;

namespace Example
{
	public static partial class Scenes
	{
		static void BuildCity()
		{
			BuildCityCore();
			BuildCityDriving();
			BuildCityOnFoot();
			BuildCityTraffic();
			BuildCityLife();
			BuildCityMissions();
			BuildCityScenery();
		}
	}
}
