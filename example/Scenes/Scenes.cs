// The build's scene list: one builder per scene the code loads.
using UnityEngine;

namespace Example
{
	public static partial class Scenes
	{
		public static void RegisterAll()
		{
			Engine.RegisterScene(0, "Boot", BuildBoot);
			Engine.RegisterScene(1, "Main Menu", BuildMainMenu);
			Engine.RegisterScene(3, "City", BuildCity);
			Engine.RegisterScene(4, "WeaponSelection", BuildWeaponSelection);
			Engine.RegisterScene(5, "IAPScene", BuildIAPScene);
		}
	}
}
