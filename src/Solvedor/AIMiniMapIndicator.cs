/*
 * Moves this minimap marker to BasicDefines.TOO_FAR_POSITION once its linked character is inactive
 * or dead, and writes the position only when it is not already there.
 */
using UnityEngine;

namespace Solvedor
{
	public class AIMiniMapIndicator : MonoBehaviour 
	{
		public MainCharacter linkedCharacter;
		
		
		private void Update()
		{
			if(!linkedCharacter.gameObject.activeSelf || linkedCharacter.GetDied())
			{
				if(transform.position != BasicDefines.TOO_FAR_POSITION)
				{
					transform.position = BasicDefines.TOO_FAR_POSITION;	
				}
			}
		}
	}
}
