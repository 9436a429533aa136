/*
 * A 120-second meeting mission built on GenericMetContactFindObjectMission. LoadSpecifics only
 * sets the contract text shown before it starts.
 */
using UnityEngine;

namespace Solvedor
{	
	public class Mission_12 : GenericMetContactFindObjectMission 
	{
		public Mission_12()
		{
		}
		
		protected override void LoadSpecifics()
		{
			descriptionText = "Katrina your friend wants";
			descriptionText += "\n";
			descriptionText += "to see you in the beach.";
			descriptionText += "\n";
			descriptionText += "\n";
			descriptionText += "Reach the Beach ASAP!";
			descriptionText += "\n";

		}

	}
}
