/*
 * A mission built on GenericAvoidPoliceMission: its enemies are spawned and chase the player until
 * all of them are down. LoadSpecifics only sets the contract text.
 */
using UnityEngine;

namespace Solvedor
{	
	public class Mission_11 : GenericAvoidPoliceMission 
	{
		public Mission_11()
		{
		}
		
		protected override void LoadSpecifics()
		{
			descriptionText = "The police were watching Quintero's";
			descriptionText += "\n";
			descriptionText += "roof and now are behind you.";
			descriptionText += "\n";
			descriptionText += "You need to avoid or kill all the";
			descriptionText += "\n";
			descriptionText += "agents or go to prison.";
			descriptionText += "\n";
			descriptionText += "\n";
			descriptionText += "Get in Action..";
			descriptionText += "\n";
		}

	}
}
