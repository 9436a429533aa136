/*
 * A vehicle theft mission built on GenericStoleAVehicleMission: drive the vehicle away, then leave
 * it. LoadSpecifics only sets the contract text.
 */
using UnityEngine;

namespace Solvedor
{	
	public class Mission_14 : GenericStoleAVehicleMission 
	{
		public Mission_14()
		{
		}
		
		protected override void LoadSpecifics()
		{
			descriptionText = "We have another contract";
			descriptionText += "\n";
			descriptionText += "for you. A super sports";
			descriptionText += "\n";
			descriptionText += "car is waitting for you near";
			descriptionText += "\n";
			descriptionText += " the beach...";
		}

	}
}
