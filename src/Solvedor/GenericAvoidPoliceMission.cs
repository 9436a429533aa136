/*
 * Runs a mission where every enemy in enemyList is spawned at the mission's position in chase mode
 * and must be killed or disabled. DoWorkingThings steps through three states. First it activates
 * and resurrects the enemies and raises the character manager's specialSirenSituation flag. Next
 * it counts the enemies that are still active and alive each frame and shows that count on the
 * HUD. When none are left, it waits out counterBeforeRealFinish, then hides the enemies, clears
 * the siren flag and calls Finish.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Solvedor
{
	public class GenericAvoidPoliceMission : GenericMission 
	{
		public List<MainCharacter> enemyList = new List<MainCharacter>();
		private enum cOwnState {putEnemies, lookForEnabledEnemies, finishing};
		private cOwnState ownState;
		/// <summary>
		/// Grace period in seconds between the last enemy going down and Finish. Reset sets it back
		/// to 4 so every attempt waits the same time.
		/// </summary>
		private float counterBeforeRealFinish = 4.0f;
		
		public GenericAvoidPoliceMission()
		{
		}
		
		/// <summary>
		/// Hides all enemies so they only appear once the working state runs putEnemies, and makes
		/// the next working frame spawn them again.
		/// </summary>
		public override void Reset()
		{
			counterBeforeRealFinish = 4.0f;
			
			for(int i = 0; i < enemyList.Count; i++)
			{
				enemyList[i].gameObject.SetActive(false);
			}
			ownState = cOwnState.putEnemies;
		}
			
		protected override void DoWorkingThings()
		{
			switch(ownState)
			{
			case cOwnState.putEnemies:	
				for(int i = 0; i < enemyList.Count; i++)
				{
					enemyList[i].gameObject.SetActive(true);
					// Each enemy is revived at this mission object's position, so all of them
					// start from the same spot.
					enemyList[i].Resurrect(false,transform.position);
					enemyList[i].playerOwnChaseMode = true;
				}
				CharacterManager.CHARACTER_MANAGER.specialSirenSituation = true;
				ownState = cOwnState.lookForEnabledEnemies;
				
				break;
			case cOwnState.lookForEnabledEnemies:	
				
				int aliveEnemies = 0;
				for(int i = 0; i < enemyList.Count; i++)
				{
					if(enemyList[i].gameObject.activeSelf && !enemyList[i].GetDied())
					{
						aliveEnemies++;
					}
				}
				// With an empty enemyList the count is zero on the first check, so the mission
				// goes straight to finishing.
				if(aliveEnemies == 0)
				{
					ownState = cOwnState.finishing;
				}
				else
				{
					InGameHudManagerExtended.INGAME_HUD_MANAGER_EXTENDED.MissionInformationText = aliveEnemies + " ASSASSINS STILL ALIVE!";
				}
				break;
			case cOwnState.finishing:	
				
				if(counterBeforeRealFinish <= 0.0f)
				{
					for(int i = 0; i < enemyList.Count; i++)
					{
						enemyList[i].gameObject.SetActive(false);
					}
					CharacterManager.CHARACTER_MANAGER.specialSirenSituation = false;
					Finish();
				}
			    // The decrement comes after the check. From 4.0 at roughly 0.02 s per frame,
			    // Finish runs after about 200 frames.
			    counterBeforeRealFinish -= Time.deltaTime;
				break;
			}
		}
	}
}
