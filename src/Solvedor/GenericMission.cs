/*
 * Base class for every mission. It holds the lifecycle state machine, the minimap indicator and
 * payment. A mission is started when the player enters its trigger or when a linked mission
 * finishes. It then waits in showingContract until GoToWorkingState is called from outside. While
 * working, each frame runs the subclass's DoWorkingThings, which ends with Finish or Fail. Finish
 * leads through two timed phases, completion and then payment. Payment saves the mission as done
 * in ConfigSaver and can chain into linkedMission. Subclasses hook in through
 * LoadGenericSpecifics, LoadSpecifics, Reset and DoWorkingThings.
 */
using UnityEngine;

namespace Solvedor
{
	public class GenericMission : MonoBehaviour 
	{
		/// <summary>
		/// Lifecycle is inactive, initialising, showingContract, working, finishing, paying, done.
		/// Fail sends a working mission back to inactive so it can be started again.
		/// </summary>
		public enum cState {inactive, initialising, showingContract, working, finishing, paying, done};
		/// <summary>
		/// Written each frame by MissionManager for missions that are not always enabled. It gates
		/// both the trigger start and the minimap indicator.
		/// </summary>
		public bool missionEnabled = false;
		/// <summary>
		/// When true, the finishing and paying waits and their sounds and HUD messages are skipped,
		/// so the mission moves from finishing to done in two frames.
		/// </summary>
		public bool superSimpleMission = false;
		public bool missionForcedEnabled = false;
		/// <summary>
		/// Serves as the slot in listOfDoneMissions, as the sort key in MissionManager, and as the
		/// source of the indicator letter.
		/// </summary>
		public int index = -1;
		public bool mainStoryMission = true;
		public int missionPayment = 500;
		public bool hasIndicator = true;
		public GameObject indicator;
		private TextMesh indicatorText;
		public bool alwaysEnabledMission = false;
		public GenericMission linkedMission;
		public bool startingTextOn = true;
		public bool startingSoundOn = true;
		public cState state;
		protected string descriptionText = "KILL SOMETHING";
		private float showingContractCounter;
		/// <summary>
		/// Shared by the finishing and paying states, and set back to 2 s on entering each of them.
		/// </summary>
		private float counterFinishingAndPaying = 2.0f;
		
		private GenericSplineFunction splineForVisuals;
		
		private void Start()
		{
			splineForVisuals = new GenericSplineFunction();
			splineForVisuals.AddPoint(transform.localScale, false);
			splineForVisuals.AddPoint(1.5f*transform.localScale, false);
			splineForVisuals.AddPoint(transform.localScale, true);
			
			// Order matters: the family-level setup runs first, then the concrete mission's text,
			// then Reset. Reset in a subclass can use values captured earlier, such as the
			// vehicle's starting pose.
			LoadGenericSpecifics();
			LoadSpecifics();
			Reset();
		}
		
		protected virtual void LoadGenericSpecifics()
		{
		}
		
		protected virtual void LoadSpecifics()
		{
		}
		
		public virtual void ContactTriggerReached()
		{
		}
		
		
		private void OnTriggerEnter(Collider col)
		{
			// Only a collider whose GameObject is named exactly MainCharacter starts the mission.
			if(col.name == "MainCharacter")
			{
				if(missionEnabled)
				{
					InitialiseMissionIfIsPossible(false);
				}
			}
		}
		
		/// <summary>
		/// The mission must not be saved as done and must be inactive. force only bypasses the
		/// check that no other mission is already running.
		/// </summary>
		private void InitialiseMissionIfIsPossible(bool force)
		{
			if(ConfigSaver.CONFIG_SAVER.parameters.listOfDoneMissions[index] == 0)
			{
				if(state == cState.inactive)
				{
					if(MissionManager.MISSION_MANAGER)
					{
						if(!MissionManager.MISSION_MANAGER.GetActualMissionWorking() || force)
						{
							// The mission registers itself with the manager before changing state,
							// so the manager's queries see it from the next frame on.
							MissionManager.MISSION_MANAGER.SetActualEnabledMission(this);
							state = cState.initialising;
						}
					}
				}
			}
		}
		
		public string GetDescriptionText()
		{
			return descriptionText;
		}
		
		public bool GetToDoMission()
		{
			return state == cState.inactive;
		}
		
		public bool GetWeAreShowingContract()
		{
			return state == cState.showingContract;
		}
		
		public bool GetWeAreInsideAMission()
		{
			return state != cState.inactive && state != cState.done;
		}
		
		/// <summary>
		/// Unlike Finish, this neither resets counterFinishingAndPaying nor clears the HUD text.
		/// </summary>
		protected void MissionFinished()
		{
			state = cState.finishing;
		}
		
		/// <summary>
		/// Called at Start, on entering working and on Fail, so overrides must put all per-attempt
		/// state back to its starting values.
		/// </summary>
		public virtual void Reset()
		{
		}
		
		public void LoadIndicator(GameObject indicatorPrefab)
		{
			indicator = GameObject.Instantiate(indicatorPrefab);
			
			indicator.transform.parent = BasicFunctions.CreateContainerIfNotExists("_MISSIONS_INDICATORS").transform ;
			
			indicator.GetComponent<Renderer>().enabled = false;
			indicator.GetComponent<Renderer>().material.color = Color.blue;
			indicatorText = BasicFunctions.GetTransformInChildsByName(indicator.transform, "TextIndicator").GetComponent<TextMesh>();
			// 65 is the character code of 'A', so index 1 shows A, index 2 shows B, and so on.
			indicatorText.text = ((char)(65 + index - 1)).ToString();
			indicatorText.fontStyle = FontStyle.Bold;
			indicatorText.color = Color.blue;
		}
		
		/// <summary>
		/// Has effect only while the contract is shown. Reset runs before working so the subclass's
		/// state machine starts from its first step.
		/// </summary>
		public void GoToWorkingState()
		{
			if(state == cState.showingContract)
			{
				if(startingTextOn)
				{
					if(InGameHudManagerExtended.INGAME_HUD_MANAGER_EXTENDED)
					{
						InGameHudManagerExtended.INGAME_HUD_MANAGER_EXTENDED.ShowNewRaceInformation("MISSION STARTED!",2.0f);
					}
				}
				Reset();
				state = cState.working;
			}
		}
		
		public bool GetActualMissionWorking()
		{
			return state != cState.inactive && state != cState.done;
		}
		
		public void Finish()
		{
			InGameHudManagerExtended.INGAME_HUD_MANAGER_EXTENDED.MissionInformationText = string.Empty;
			// Restarts the 2 s wait, so the completion message appears about 2 s after the
			// subclass calls Finish.
			counterFinishingAndPaying = 2.0f;
			state = cState.finishing;
		}
		
		public void Fail()
		{
			InGameHudManagerExtended.INGAME_HUD_MANAGER_EXTENDED.ShowNewRaceInformation("MISSION FAILED!",4.0f);
			InGameHudManagerExtended.INGAME_HUD_MANAGER_EXTENDED.MissionInformationText = string.Empty;
			// The done flag in ConfigSaver is left unchanged, so the failed mission can be started
			// again from its trigger.
			Reset();
			state = cState.inactive;
		}
		
		
		private void Update()
		{
			// The marker is shown only while this mission is inactive, not saved as done, enabled,
			// and no other mission is running. Every other case falls into one of the hide
			// branches.
			if(indicator && hasIndicator)
			{
				if(state == cState.inactive)
				{
				if(ConfigSaver.CONFIG_SAVER.parameters.listOfDoneMissions[index] == 0)
					{
				if(MissionManager.MISSION_MANAGER)
					{
				if(!MissionManager.MISSION_MANAGER.GetActualMissionWorking())
						{
					if(missionEnabled)
							{
						// Turns on this mission's own renderer and collider so its trigger can
						// fire.
						GetComponent<Renderer>().enabled = true;
						GetComponent<Collider>().enabled = true;
							if(indicator && CharacterManager.CHARACTER_MANAGER)
							{
						Transform main = CharacterManager.CHARACTER_MANAGER.GetActualMainCharacterTransform();
						float maxShowDist = 25.0f;
							// Within 25 units the indicator sits over the mission, lifted to y=400. Further away it is
							// clamped to a 25-unit ring around the player in the mission's
							// direction, so it stays at the minimap edge.
							if(Vector3.Distance(transform.position,main.position) < maxShowDist)
									{
						Vector3 pos = transform.position;
						pos.y = 400.0f;
						indicator.transform.position = pos;
									}
									else
									{
						Vector3 dir = (transform.position - main.position).normalized;
						Vector3 finalPoss = main.position + maxShowDist*dir ;
						finalPoss.y = 400.0f;
						indicator.transform.position = finalPoss;
									}
							// Turns the marker's yaw with the minimap camera, offset by 180
							// degrees.
							indicator.transform.rotation = Quaternion.Euler(0,-180.0f + MissionManager.MISSION_MANAGER.MiniMapCamera.transform.eulerAngles.y,0);

								}
							}
							else
							{
						// Guarded by the parked position, so the renderer and collider are
						// switched off only on the frame the marker is moved away.
						if(indicator.transform.position != BasicDefines.TOO_FAR_POSITION)
							{
						GetComponent<Renderer>().enabled = false;
						GetComponent<Collider>().enabled = false;
						indicator.transform.position = BasicDefines.TOO_FAR_POSITION;
							}
							}
						}
						else
						{
					if(indicator.transform.position != BasicDefines.TOO_FAR_POSITION)
						{
						GetComponent<Renderer>().enabled = false;
						GetComponent<Collider>().enabled = false;
						indicator.transform.position = BasicDefines.TOO_FAR_POSITION;
						}
						}
					}
					else
					{
					if(indicator.transform.position != BasicDefines.TOO_FAR_POSITION)
						{
						GetComponent<Renderer>().enabled = false;
						GetComponent<Collider>().enabled = false;
						indicator.transform.position = BasicDefines.TOO_FAR_POSITION;
						}
					}
					}
					else
					{
					if(indicator.transform.position != BasicDefines.TOO_FAR_POSITION)
						{
						GetComponent<Renderer>().enabled = false;
						GetComponent<Collider>().enabled = false;
						indicator.transform.position = BasicDefines.TOO_FAR_POSITION;
						}
					}
					}
					else
					{
					if(indicator.transform.position != BasicDefines.TOO_FAR_POSITION)
						{
						GetComponent<Renderer>().enabled = false;
						GetComponent<Collider>().enabled = false;
						indicator.transform.position = BasicDefines.TOO_FAR_POSITION;
						}
					}
			}
				else
				{
					if(indicator.transform.position != BasicDefines.TOO_FAR_POSITION)
						{
						GetComponent<Renderer>().enabled = false;
						GetComponent<Collider>().enabled = false;
						indicator.transform.position = BasicDefines.TOO_FAR_POSITION;
						}
				}
			
	switch(state)
			{
				case cState.inactive:
				break;
			// Lasts one frame: it arms the contract timer and moves on to showingContract.
			case cState.initialising:	
				
				showingContractCounter = 2.0f;
				// The start sound plays only when the starting text is also on.
				if(startingSoundOn && startingTextOn)
				{
					MissionManager.MISSION_MANAGER.PlayMissionStartedSound();
				}
				state = cState.showingContract;
				
				break;
			case cState.showingContract:	
			
				// The timer runs down here, but leaving this state needs an outside
				// GoToWorkingState call.
				showingContractCounter -= Time.deltaTime;
				break;
			case cState.working:
				DoWorkingThings();
				break;
			case cState.finishing:
				// Example: after Finish, finishing waits 2 s, and paying, re-armed to 2 s, waits
				// about 2 s more, so done comes roughly 4 s later.
				if(counterFinishingAndPaying <= 0.0f || superSimpleMission)
				{
					if(!superSimpleMission)
					{
						if(InGameHudManagerExtended.INGAME_HUD_MANAGER_EXTENDED)
						{
							MissionManager.MISSION_MANAGER.PlayMissionCompletedSound();
							InGameHudManagerExtended.INGAME_HUD_MANAGER_EXTENDED.ShowNewRaceInformation("MISSION COMPLETED!",4.0f);
						}
					}
					counterFinishingAndPaying = 2.0f;
					state = cState.paying;
				}
				// Runs after the check, so on the frame paying is entered its fresh 2 s already
				// loses this frame's deltaTime.
				counterFinishingAndPaying -= Time.deltaTime;
				break;
			case cState.paying:
					
				if(counterFinishingAndPaying <= 0.0f || superSimpleMission)
				{
					if(!superSimpleMission)
					{
				if(InGameHudManagerExtended.INGAME_HUD_MANAGER_EXTENDED)
						{
						MissionManager.MISSION_MANAGER.PlayGetMoneySoundSound();
						InGameHudManagerExtended.INGAME_HUD_MANAGER_EXTENDED.ShowNewRaceInformation("You get " + missionPayment + "$",4.0f);
						}
					}
				// Cash and the done flag are saved to disk right away. A done mission is never
				// started again and its marker stays hidden.
				ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash += missionPayment;
				ConfigSaver.CONFIG_SAVER.parameters.listOfDoneMissions[index] = 1;
				ConfigSaver.CONFIG_SAVER.SaveConfig();
				// At this point the state is still paying, so the manager still reports a running
				// mission. Without force the linked mission would be refused.
				if(linkedMission)
				{
				linkedMission.InitialiseMissionIfIsPossible(true);
				}
				state = cState.done;
				}
				counterFinishingAndPaying -= Time.deltaTime;
				break;
			case cState.done:
				
				break;
			}
		}
		
		protected virtual void DoWorkingThings()
		{
		}
	}
}
