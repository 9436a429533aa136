/*
 * A timed meeting mission built on GenericMetContactFindObjectMission. The player has 120 seconds
 * to reach the contact trigger. LoadSpecifics only sets the contract text, which ends with a
 * trailing newline.
 */
using UnityEngine;

namespace Solvedor
{	
	public class Mission_10 : GenericMetContactFindObjectMission 
	{
		public Mission_10()
		{
		}
		
		protected override void LoadSpecifics()
		{
			descriptionText = "Quintero has a penthouse from";
			descriptionText += "\n";
			descriptionText += "where he operate. He was";
			descriptionText += "\n";
			descriptionText += "preparing to send lots of money";
			descriptionText += "\n";
			descriptionText += "to Colombia. Your task. Steal";
			descriptionText += "\n";
			descriptionText += "helicopter, find the money";
			descriptionText += "\n";
			descriptionText += "and all will be yours...";
			descriptionText += "\n";
		}

	}
}
