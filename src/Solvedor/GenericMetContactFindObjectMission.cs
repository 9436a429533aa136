/*
 * Runs a timed meeting mission. The contact or money object is hidden and re-parented under the
 * _MISSION_ASSETS container at load. The working state first shows the object and then counts down
 * 120 seconds, with the remaining whole seconds on the HUD. ContactTriggerReached, called from
 * outside this class, ends the search successfully. When the countdown runs out first, the mission
 * fails.
 */
using UnityEngine;

namespace Solvedor
{
	public class GenericMetContactFindObjectMission : GenericMission 
	{
		public GameObject contactOrMoneyObject;
		private enum cOwnState {enablingObjects, finding, finishing};
		private cOwnState ownState;
		private float counterFinding = 120.0f;
		private float counterBeforeRealFinish = 0.0f;
		
		public GenericMetContactFindObjectMission()
		{
		}
		
		protected override void LoadGenericSpecifics()
		{
			contactOrMoneyObject.gameObject.SetActive(false);
			contactOrMoneyObject.transform.parent = BasicFunctions.CreateContainerIfNotExists("_MISSION_ASSETS").transform;
		}
		
		public override void ContactTriggerReached()
		{
			// Only a hit during the finding state counts, so a trigger reached before the object
			// is shown, or after finishing started, is ignored.
			if(ownState == cOwnState.finding)
			{
				ownState = cOwnState.finishing;
			}	
		}
		
		public override void Reset()
		{
			counterBeforeRealFinish = 0.0f;
			counterFinding = 120.0f;
			// The object stays hidden until the enablingObjects state runs, so it is not visible
			// while the contract is shown.
			contactOrMoneyObject.gameObject.SetActive(false);
			
			ownState = cOwnState.enablingObjects;
		}
		
		protected override void DoWorkingThings()
		{
			switch(ownState)
			{
			case cOwnState.enablingObjects:	
				
				contactOrMoneyObject.gameObject.SetActive(true);
				ownState = cOwnState.finding;
				
				break;
			case cOwnState.finding:	
				
				// The (int) cast truncates, so a counter of 119.7 shows as 119 seconds. The
				// mission fails on the first frame the counter reaches zero or below.
				if(counterFinding <= 0.0f)
				{
					InGameHudManagerExtended.INGAME_HUD_MANAGER_EXTENDED.ShowNewRaceInformation("THE CONTACT HAS GONE!",2.0f);
					Fail();
				}
				else
				{
					InGameHudManagerExtended.INGAME_HUD_MANAGER_EXTENDED.MissionInformationText = "YOU HAVE " + (int)counterFinding + " SECONDS LEFT!";
				}
				
				counterFinding -= Time.deltaTime;
				
				break;
			case cOwnState.finishing:	
				
				// counterBeforeRealFinish starts at zero, so the object is hidden and Finish is
				// called on the first finishing frame.
				if(counterBeforeRealFinish <= 0.0f)
				{
					contactOrMoneyObject.gameObject.SetActive(false);
					Finish();
				}
				counterBeforeRealFinish -= Time.deltaTime;
				break;
			}
		}
	}
}
