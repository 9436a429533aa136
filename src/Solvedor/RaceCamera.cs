/*
 * A CarCamera variant that sets its focus percentage to 0.4 at start and otherwise keeps the base
 * fixed-step behaviour.
 */
using UnityEngine;
using MISANOR.OneClickCarCreator;

namespace Solvedor
{
	public class RaceCamera : CarCamera
	{
		
		protected override void StartExtended () 
		{
			this.focusPercetange = 0.4f;
		}
		
		protected override void FixedUpdate ()
		{
			base.FixedUpdate ();
			if ( (GameConfiguration.LOW_QUALITY_MODE == true)  && Application.isPlaying )
			{
			}
		}
		
	}
}
