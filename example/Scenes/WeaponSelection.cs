// Scene 4, "WeaponSelection": the weapon shop between the menu and the city, with the way to the
// coin store.
using MISANOR.OneClickCarCreator;
using Solvedor;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	public static partial class Scenes
	{
		static void BuildWeaponSelection()
		{
			// Entry 0 (hands) is never shown; the others turn on their stand.
			SelectionScreen("WeaponSelection", null, out WeaponSelectionManager shop);
			Add<WeaponManager>(shop.gameObject);
			foreach (string weapon in new[] { "Hands", "Shotgun", "AssaultRifle", "Submachinegun" })
			{
				GameObject w = Obj(weapon, shop.transform, new Vector3(0, 1, 0));
				Add<RotatorY>(w, r => r.rotationSpeed = 30);
				shop.weaponList.Add(w);
			}
			Arrows("Weapon", shop.transform, shop.ToLeft, shop.ToRight);

			// The HUD: the unused stat boards, cash, price, locked overlay, unlock and back.
			Transform hud = Obj("WeaponSelectionHud").transform;
			Add<WeaponSelectionHud>(hud.gameObject);
			foreach (string board in new[] { "SpeedValue", "AccelValue", "ControlValue", "ResistanceValue", "ActualTotalCash", "ActualCarPrice" })
			{
				Board(board, hud);
			}
			Add<Image>(Obj("LockedCar", hud));
			VirtualButton("UnlockCar", hud).name = "UnlockButton";
			VirtualButton("BackToMenu", hud).name = "BackButton";

			ContinueButton next = Add<ContinueButton>(UIButton("ContinueButton", hud, null).gameObject);
			next.GetComponent<Button>().onClick.AddListener(next.OnClick);
			UIButton("CoinsButton", hud, () => Config.instance.OpenIAPScene());
		}
	}
}
