using UnityEngine;
namespace Example
{
	public static partial class Scenes
	{
		static void BuildBoot() { }
		static void BuildMainMenu() { }
		static void BuildCity() { }
		static void BuildWeaponSelection() { }
		static void BuildIAPScene() { }
	}
}
