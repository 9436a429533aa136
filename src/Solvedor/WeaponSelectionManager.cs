/*
 * Cycles the visible weapon on the selection screen and triggers purchases. ToLeft and ToRight
 * play a sound, step enabledIndex and call ThereIsAChange, which wraps the index and activates
 * only the matching entry of weaponList. Update buys the selected weapon through WeaponManager
 * while the UnlockCar button is held.
 */
using System.Collections.Generic;
using UnityEngine;
using MISANOR.OneClickCarCreator;

namespace Solvedor
{
	public class WeaponSelectionManager : MonoBehaviour 
	{
		public static WeaponSelectionManager WEAPON_SELECTION_MANAGER = null;

		AudioSource sound_selectionChange = null;

		public List <GameObject> weaponList = new List <GameObject> ();
		
		void Start() 
		{
			WEAPON_SELECTION_MANAGER = this;
			this.sound_selectionChange = BasicFunctions.GetTransformInChildsByName (this.transform, "sound_selectionChange").GetComponent <AudioSource>();
			
			this.ThereIsAChange();
		}
		
		
		private void ThereIsAChange()
		{
			// Wrapping skips index 0: with 4 weapons, moving left from 1 gives 0, which becomes 3,
			// and moving right from 3 gives 4, which becomes 1.
			if (this.enabledIndex < 1)
			{
				this.enabledIndex = this.weaponList.Count-1;
			}
			if (this.enabledIndex > this.weaponList.Count-1)
			{
				this.enabledIndex = 1;
			}
			
			if (this.weaponList.Count > 0)
			{
				for (int i = 0; i < this.weaponList.Count; i++)
				{
					this.weaponList [i].gameObject.SetActive (i == this.enabledIndex);
				}
			}
		}
		
		/// <summary>
		/// The field is public, so an Inspector value sets the starting selection, and the
		/// ThereIsAChange call in Start wraps it.
		/// </summary>
		public int enabledIndex = 1;
		
		public void ToLeft()
		{
			this.sound_selectionChange.Play();
			this.enabledIndex --;
			this.ThereIsAChange();
		}
		
		public void ToRight()
		{
			this.sound_selectionChange.Play();
			this.enabledIndex ++;
			this.ThereIsAChange();
		}

		void Update() 
		{
			if (CrossPlatformInputManager.ButtonExists("UnlockCar") == true)
			{
				// GetButton is true on every held frame, so the purchase is attempted again each
				// frame; UnlockActualWeaponByIndex charges only while the weapon is still locked.
				if (CrossPlatformInputManager.GetButton("UnlockCar") == true)
				{
					Debug.Log("UnlockWeapon: "+this.enabledIndex);
					if (WeaponManager.WEAPON_MANAGER != null)
					{
						WeaponManager.WEAPON_MANAGER.UnlockActualWeaponByIndex (this.enabledIndex);
					}
					else
					{
						Debug.Log ("NOTE: WeaponManager not defined");
					}
				}
			}
		}
	}
}
