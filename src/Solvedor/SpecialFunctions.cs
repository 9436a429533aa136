/*
 * Stores the most recently awakened instance in the static SPECIAL_FUNCTIONS field.
 */
using UnityEngine;

namespace Solvedor
{
	public class SpecialFunctions : MonoBehaviour 
	{
		public static SpecialFunctions SPECIAL_FUNCTIONS = null;
	
		void Awake() 
		{
			SpecialFunctions.SPECIAL_FUNCTIONS = this;
		}
	
		
		public void PlayVideo()
		{
		}
	}
}
