/*
 * Completes on its first working frame, so the mission is only the contract text followed by
 * payment.
 */
using UnityEngine;

namespace Solvedor
{
	public class GenericSimpleStoryMission : GenericMission 
	{
		public GenericSimpleStoryMission()
		{
		}
		
		protected override void LoadGenericSpecifics()
		{
		}

		protected override void DoWorkingThings()
		{
			Finish();
		}
	}
}
