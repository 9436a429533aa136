/*
 * Runs an assassination mission as a three-step state machine over enemyList, advancing one step
 * per DoWorkingThings call. Reset hides every enemy and rewinds to putEnemies. The next call
 * activates the enemies, resurrects them at the mission's position and puts them in chase mode.
 * Each later call counts the enemies that are still active and alive, and shows that count on the
 * HUD until none remain. The mission then waits about 4 seconds, hides the enemies and calls
 * Finish.
 */
using UnityEngine;
using System.Collections.Generic;
using MISANOR.OneClickCarCreator;

namespace Solvedor
{
	public class GenericAssassinMission : GenericMission
	{
		enum cOwnState
		{
			putEnemies,
			lookForEnabledEnemies,
			finishing,
		}

		cOwnState ownState;

		public List <MainCharacter> enemyList = new List <MainCharacter>();

		float counterBeforeRealFinish = 4.0f;

		public override void Reset()
		{
		
			this.counterBeforeRealFinish = 4.0f;
		
			for (int i = 0; i < this.enemyList.Count; i++)
			{
				this.enemyList	[i].gameObject.SetActive(false);
			}
			
			this.ownState = cOwnState.putEnemies;
		}

		protected override void DoWorkingThings ()
		{
			switch (this.ownState)
			{
				case cOwnState.putEnemies:
					for (int i = 0; i < this.enemyList.Count; i++)
					{
						this.enemyList	[i].gameObject.SetActive(true);
						this.enemyList	[i].Resurrect(false, this.transform.position);
						this.enemyList	[i].playerOwnChaseMode = true;
					}

					this.ownState = cOwnState.lookForEnabledEnemies;
					break;
					

				case cOwnState.lookForEnabledEnemies:
					int aliveEnemies = 0;
					for (int i = 0; i < this.enemyList.Count; i++)
					{
						// Deactivated enemies count as gone, the same as dead ones; with an empty
						// list the count is 0 at once, so the mission goes straight to finishing.
						if ((this.enemyList[i].gameObject.activeSelf == true) && (this.enemyList[i].GetDied() == false))
						{
							aliveEnemies ++;
						}
					}

					if (aliveEnemies == 0)
					{
						this.ownState = cOwnState.finishing;
					}
					else
					{
						InGameHudManagerExtended.INGAME_HUD_MANAGER_EXTENDED.MissionInformationText =  aliveEnemies+" ENEMIES STILL ALIVE!";
					}
					
					break;
					
				case cOwnState.finishing:
				
					if (this.counterBeforeRealFinish <= 0)
					{
						for (int i = 0; i < this.enemyList.Count; i++)
						{
							this.enemyList	[i].gameObject.SetActive(false);
						}
						this.Finish();
					}
					
					counterBeforeRealFinish -= Time.deltaTime;
					break;
		
			}

		}
		
		

	}
}
