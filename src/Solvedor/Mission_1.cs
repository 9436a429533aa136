/*
 * A mission built on GenericAssassinMission. Its LoadSpecifics only builds the contract text,
 * joining the lines with newlines.
 */
using UnityEngine;

namespace Solvedor
{	
	public class Mission_1 : GenericAssassinMission 
	{
		public Mission_1()
		{
		}
		
		protected override void LoadSpecifics()
		{
			descriptionText = "Gangster Escobar has sent";
			descriptionText += "\n";
			descriptionText += "an assassin to kill you.";
			descriptionText += "\n";
			descriptionText += "Kill him and wait for next mission!";
		}

	}
}
