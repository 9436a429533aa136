using UnityEngine;
namespace Example
{
	public static partial class Scenes
	{
		static void BuildBoot() { }
		static void BuildMainMenu() { }
		static void BuildWeaponSelection() { }
		static void BuildIAPScene() { }
		static void BuildCityCore() { }
		static void BuildCityDriving() { }
		static void BuildCityOnFoot() { }
		static void BuildCityTraffic() { }
		static void BuildCityLife() { }
		static void BuildCityMissions() { }
		static void BuildCityScenery() { }
	}
}
