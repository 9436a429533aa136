/*
 * Runs a mission where the player must stay airborne in a plane, or in a helicopter when
 * weNeedAPlane is false, for more than 22 seconds in a row. While the objective is met,
 * counterFliying grows and the HUD shows the whole seconds flown. If the player leaves the air
 * after more than one second, the mission fails; if it happens sooner, the counter simply
 * restarts. Passing 22 seconds moves to finishing, which calls Finish.
 */
using UnityEngine;

namespace Solvedor
{
	public class GenericDriveSomethingMission : GenericMission 
	{
		private enum cOwnState {flying, finishing};
		private cOwnState ownState;
		private float counterFliying = 0.0f;
		private float counterBeforeRealFinish = 4.0f;
		protected bool weNeedAPlane = true;
		
		public GenericDriveSomethingMission()
		{
		}
		
		/// <summary>
		/// counterBeforeRealFinish is set to zero here, so after a Reset the finishing state calls
		/// Finish on its first frame.
		/// </summary>
		public override void Reset()
		{
			counterBeforeRealFinish = 0.0f;
			counterFliying = 0.0f;
			ownState = cOwnState.flying;
		}
			
		protected override void DoWorkingThings()
		{
			switch(ownState)
			{
			case cOwnState.flying:	
				
				bool objectiveMet = false;
				
				if(weNeedAPlane)
				{
					objectiveMet =  (CharacterManager.CHARACTER_MANAGER.GetActualDrivedCarIsAPlane() 
						&& CharacterManager.CHARACTER_MANAGER.GetActualDrivedCardIsOnTheAir());
				}
				else
				{
					objectiveMet =  (CharacterManager.CHARACTER_MANAGER.GetActualDrivedCarIsAnHelicopter()
											&& CharacterManager.CHARACTER_MANAGER.GetActualDrivedCardIsOnTheAir());
				}
				if(objectiveMet)
				{
					InGameHudManagerExtended.INGAME_HUD_MANAGER_EXTENDED.MissionInformationText =  (int)counterFliying  + " SECONDS FLYING!";
					counterFliying += Time.deltaTime;
				}
				else
				{
					// Example: landing after 5.3 s gives 5.3 > 1.0, so Fail runs. Dropping out
					// after 0.6 s only zeroes the counter and the player can try again.
					if(counterFliying > 1.0f)
					{
						InGameHudManagerExtended.INGAME_HUD_MANAGER_EXTENDED.ShowNewRaceInformation("NOT ENOUGH TIME!",2.0f);
						Fail();
					}
					
					counterFliying = 0.0f;
				}
				
				// Checked after the increment, so the switch to finishing happens on the first
				// frame in which the accumulated airborne time exceeds 22 s.
				if(counterFliying > 22.0f)
				{
					ownState = cOwnState.finishing;
				}
				break;
			case cOwnState.finishing:	
				if(counterBeforeRealFinish <= 0.0f)
				{
					Finish();
				}
				counterBeforeRealFinish -= Time.deltaTime;
				break;
			}
		}
	}
	
	
}
