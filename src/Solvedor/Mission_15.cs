/*
 * A mission built on GenericAssassinMission. LoadSpecifics only builds the four-line contract text
 * returned by GetDescriptionText.
 */
using UnityEngine;

namespace Solvedor
{	
	public class Mission_15 : GenericAssassinMission 
	{
		public Mission_15()
		{
		}
		
		protected override void LoadSpecifics()
		{
			descriptionText = "Escobar has paid corrupt";
			descriptionText += "\n";
			descriptionText += "policemen to kill you. You";
			descriptionText += "\n";
			descriptionText += "need to kill the cop";
			descriptionText += "\n";
			descriptionText += "who is coming for you.";
			descriptionText += "\n";
		}

	}
}
