/*
 * Tracks which weapons are unlocked and buys them with the saved cash. Lock state comes from
 * listOfUnlockedWeapons in ConfigSaver's parameters, where 0 means locked, and prices come from a
 * fixed table. UnlockActualWeaponByIndex combines the two, deducts the price and saves the config.
 */
using UnityEngine;

namespace Solvedor
{
	public class WeaponManager : MonoBehaviour 
	{
		public static WeaponManager WEAPON_MANAGER = null;

		void Start() 
		{
			WEAPON_MANAGER = this;
		}
		
		public bool GetWeaponIsUnLockableByIndex (int index)
		{
			if (this.GetActualWeaponLockedByIndex(index) == false)
			{
				return false;
			}

		
			if (ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash < this.GetActualWeaponPriceByIndex (index))
			{
				return false;
			}
			
			return true;
		}
		
		public bool GetActualWeaponLockedByIndex (int ind) 
		{
			// The ind value must be a valid index into listOfUnlockedWeapons.
			return (ConfigSaver.CONFIG_SAVER.parameters.listOfUnlockedWeapons[ind] == 0);
		}
		
		public int GetActualWeaponPriceByIndex (int index)
		{
			// Indices 0 and 1 are free, 2 costs 10000, 3 costs 20000, and any other index costs
			// 9999999.
			switch (index)
			{
				case 0:
				case 1:
					return 0;
					
				case 2:
					return 10000;
					
				case 3:
					return 20000;
			}
			return 9999999;
		}
		
		public void UnlockActualWeaponByIndex (int weaponIndex)
		{
			if (this.GetWeaponIsUnLockableByIndex(weaponIndex))
			{
				if (ConfigSaver.CONFIG_SAVER.parameters.listOfUnlockedWeapons[weaponIndex] == 0)
				{

					// For example, 15000 cash spent on unlocking index 2 leaves 5000.
					ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash -= this.GetActualWeaponPriceByIndex (weaponIndex);
					ConfigSaver.CONFIG_SAVER.parameters.listOfUnlockedWeapons[weaponIndex] = 1;
					
					ConfigSaver.CONFIG_SAVER.SaveConfig ();
				}
			}
		}
	}
}
