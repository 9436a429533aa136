/*
 * Refreshes the weapon selection screen every frame from WeaponManager and WeaponSelectionManager.
 * Start finds the child widgets by name, hides the back button and the locked overlay, and
 * remembers where the unlock button sits. Update zeroes the stat boards. When both managers exist,
 * it also shows the overlay and the price only for a locked selection and prints the saved cash.
 * It then moves the unlock button either to its home position or to a far point, depending on
 * whether the selection can be bought.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Solvedor
{
	public class WeaponSelectionHud : MonoBehaviour 
	{
		CartoonScoreBoard2D SpeedValue = null;
		CartoonScoreBoard2D AccelValue = null;
		CartoonScoreBoard2D ControlValue = null;
		CartoonScoreBoard2D ResistanceValue = null;
		GameObject BackButton = null;
		GameObject LockedCar = null;
		CartoonScoreBoard2D ActualTotalCash = null;
		CartoonScoreBoard2D ActualCarPrice = null;
		GameObject UnlockButton = null;
		Vector3 UnlockButtonPosition = Vector3.zero;
		
		void Start() 
		{
	        ConfigSaver.LoadIfNotExists();
			this.SpeedValue = BasicFunctions.GetTransformInChildsByName(this.transform, "SpeedValue").GetComponent <CartoonScoreBoard2D>();
			this.AccelValue = BasicFunctions.GetTransformInChildsByName(this.transform, "AccelValue").GetComponent <CartoonScoreBoard2D>();
			this.ControlValue = BasicFunctions.GetTransformInChildsByName(this.transform, "ControlValue").GetComponent <CartoonScoreBoard2D>();
			this.ResistanceValue = BasicFunctions.GetTransformInChildsByName(this.transform, "ResistanceValue").GetComponent <CartoonScoreBoard2D>();
			this.BackButton = BasicFunctions.GetTransformInChildsByName(this.transform, "BackButton").gameObject;
			this.BackButton.SetActive(false);
			
			this.ActualTotalCash = BasicFunctions.GetTransformInChildsByName(this.transform, "ActualTotalCash").GetComponent <CartoonScoreBoard2D>();
			this.ActualCarPrice = BasicFunctions.GetTransformInChildsByName(this.transform, "ActualCarPrice").GetComponent <CartoonScoreBoard2D>();
			this.LockedCar = BasicFunctions.GetTransformInChildsByName(this.transform, "LockedCar").gameObject;
			this.LockedCar.SetActive(false);
			this.UnlockButton = BasicFunctions.GetTransformInChildsByName(this.transform, "UnlockButton").gameObject;
			// Saved once so the button can return here after being parked at TOO_FAR_POSITION.
			this.UnlockButtonPosition = this.UnlockButton.transform.position;
		}
		
		
		void Update()
		{
			this.SpeedValue.SetText("0");
			this.AccelValue.SetText("0");
			this.ControlValue.SetText("0");
			this.ResistanceValue.SetText("0");
			
			// Without either manager, the overlay, cash and price widgets keep their last values.
			if ((WeaponManager.WEAPON_MANAGER != null) && (WeaponSelectionManager.WEAPON_SELECTION_MANAGER != null))
			{
				bool actualWEaponIsLocked = WeaponManager.WEAPON_MANAGER.GetActualWeaponLockedByIndex (WeaponSelectionManager.WEAPON_SELECTION_MANAGER.enabledIndex);
				this.LockedCar.SetActive (actualWEaponIsLocked);

				this.ActualTotalCash.SetText("ERROR");
				this.ActualTotalCash.SetText("Killing pts "+ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash.ToString());
				this.ActualCarPrice.SetText (WeaponManager.WEAPON_MANAGER.GetActualWeaponPriceByIndex (WeaponSelectionManager.WEAPON_SELECTION_MANAGER.enabledIndex).ToString());
				
				this.ActualCarPrice.gameObject.SetActive (WeaponManager.WEAPON_MANAGER.GetActualWeaponLockedByIndex(WeaponSelectionManager.WEAPON_SELECTION_MANAGER.enabledIndex));
				
				// For example, a locked weapon costing 10000 with 8000 cash is not unlockable, so
				// the button is parked far away.
				if (WeaponManager.WEAPON_MANAGER.GetWeaponIsUnLockableByIndex(WeaponSelectionManager.WEAPON_SELECTION_MANAGER.enabledIndex))
				{
					this.UnlockButton.transform.position = this.UnlockButtonPosition;
				}
				else
				{
					// Parking the button at TOO_FAR_POSITION leaves the object active rather than
					// deactivating it.
					this.UnlockButton.transform.position = BasicDefines.TOO_FAR_POSITION;
				}
				
				
			}
			
			// This check sits outside the manager check, so the back button updates even when no
			// manager exists, and it is visible only when previousLevel is 1.
			this.BackButton.SetActive((SceneConnector.SCENE_CONNECTOR != null) && (SceneConnector.SCENE_CONNECTOR.previousLevel == 1));
		}
	}
}
