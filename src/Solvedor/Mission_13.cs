/*
 * A mission built on GenericAssassinMission. LoadSpecifics only fills the multi-line contract text
 * returned by GetDescriptionText.
 */
using UnityEngine;

namespace Solvedor
{	
	public class Mission_13 : GenericAssassinMission 
	{
		public Mission_13()
		{
		}
		
		protected override void LoadSpecifics()
		{
			descriptionText = "Now in San Andreas Escobar";
			descriptionText += "\n";
			descriptionText += "has sent more assassins.";
			descriptionText += "\n";
			descriptionText += "\n";
			descriptionText += "KILL'EM ALL!";
			descriptionText += "\n";

		}

	}
}
