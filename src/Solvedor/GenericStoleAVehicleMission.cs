/*
 * Runs a vehicle theft mission. The player must enter one specific vehicle, matched by its index,
 * and drive more than 600 units from where it was parked. Then the player must leave it and get
 * more than 100 units away on foot, or in another vehicle. The vehicle's starting pose is captured
 * once at load, and Reset puts it back there and hides the place marker. The HUD shows a hint that
 * matches each step.
 */
using UnityEngine;
using MISANOR.OneClickCarCreator;

namespace Solvedor
{
	public class GenericStoleAVehicleMission : GenericMission 
	{
		public GenericVehicleController genericVehicle;
		public GameObject CarPlaceIndicator;
		private enum cOwnState {enableVehicle, driveVehicleFar, leaveTheCar, runFromTheCar, finishing};
		private cOwnState ownState;
		/// <summary>
		/// Captured in LoadGenericSpecifics. Both Reset and the 600-unit check use it.
		/// </summary>
		private Vector3 vehicleBasePosition = Vector3.zero;
		private Quaternion vehicleBaseRotation = Quaternion.identity;
		/// <summary>
		/// Where the player was when leaving the car; the 100-unit run is measured from here.
		/// </summary>
		private Vector3 vehicleLeavePosition = Vector3.zero;
		
		public GenericStoleAVehicleMission()
		{
		}
		
		protected override void LoadGenericSpecifics()
		{
			vehicleBasePosition = genericVehicle.transform.position;
			vehicleBaseRotation = genericVehicle.transform.rotation;
		}
		
		public override void Reset()
		{
			CarPlaceIndicator.SetActive(false);
			genericVehicle.transform.position = vehicleBasePosition;
			genericVehicle.transform.rotation = vehicleBaseRotation;
			ownState = cOwnState.enableVehicle;
		}
		
		protected override void DoWorkingThings()
		{
			switch(ownState)
			{
			case cOwnState.enableVehicle:	
				CarPlaceIndicator.SetActive(true);
				ownState = cOwnState.driveVehicleFar;
				break;
			case cOwnState.driveVehicleFar:	
				// The vehicle counts only when the car being driven has the same index as
				// genericVehicle.
				if(CharacterManager.CHARACTER_MANAGER.GetWeAreInsideThecar() && 
					CharacterManager.CHARACTER_MANAGER.GetActualDrivedCarIndex() == genericVehicle.index)
				{
					// The place marker is hidden as soon as the player is in the right vehicle.
					CarPlaceIndicator.SetActive(false);
					
					// Measured from the main character's transform to the vehicle's original
					// position. Example: 245.7 units shows as 245m and stays below 600.
					float distance = Vector3.Distance(CharacterManager.CHARACTER_MANAGER.GetActualMainCharacterTransform().position,
					                                  vehicleBasePosition);
					if(distance > 600.0f)
					{
						ownState = cOwnState.leaveTheCar;
					}
					else
					{
						InGameHudManagerExtended.INGAME_HUD_MANAGER_EXTENDED.MissionInformationText = (int)distance + "m";
					}
				}
				else if(CharacterManager.CHARACTER_MANAGER.GetWeAreInsideThecar())
				{
					InGameHudManagerExtended.INGAME_HUD_MANAGER_EXTENDED.MissionInformationText = "THIS IS NOT THE VEHICLE!";
				}
				else
				{
					InGameHudManagerExtended.INGAME_HUD_MANAGER_EXTENDED.MissionInformationText = "FIND THE VEHICLE!";
				}
				break;
			case cOwnState.leaveTheCar:	
				// Also passes when the player has switched to a different car, not only when on
				// foot.
				if(CharacterManager.CHARACTER_MANAGER.GetWeAreOutOfTheCar() 
					|| CharacterManager.CHARACTER_MANAGER.GetActualDrivedCarIndex() != genericVehicle.index)
					{
					vehicleLeavePosition = CharacterManager.CHARACTER_MANAGER.GetActualMainCharacterTransform().position;
					ownState = cOwnState.runFromTheCar;
				}
				else
				{
					InGameHudManagerExtended.INGAME_HUD_MANAGER_EXTENDED.ShowNewRaceInformation("LEAVE THE VEHICLE!",1.0f);
					InGameHudManagerExtended.INGAME_HUD_MANAGER_EXTENDED.MissionInformationText = "LEAVE THE VEHICLE!";
				}
				break;
			case cOwnState.runFromTheCar:	
				float distanceFromLeavePosition = Vector3.Distance(CharacterManager.CHARACTER_MANAGER.GetActualMainCharacterTransform().position,
													vehicleLeavePosition);
				// Example: 100.0 units does not pass, 100.1 does. The vehicle is then deactivated
				// before finishing.
				if(distanceFromLeavePosition > 100.0f)
				{
					genericVehicle.gameObject.SetActive(false);
					ownState = cOwnState.finishing;
				}
				else
				{
					InGameHudManagerExtended.INGAME_HUD_MANAGER_EXTENDED.ShowNewRaceInformation("RUN FROM THE VEHICLE!",1.0f);
					InGameHudManagerExtended.INGAME_HUD_MANAGER_EXTENDED.MissionInformationText = "RUN FROM VEHICLE!";
				}
				break;
			case cOwnState.finishing:	
				// Finish resets the base class's completion timer and sets it to finishing, so
				// this call moves the mission out of working on this frame.
				Finish();
				break;
			}
		}
	}
}
