/*
 * Coordinates all missions. Start registers the singleton, loads the saved config, and collects
 * the active missions in the scene sorted by index. It gives each one a minimap indicator and
 * sorts it into an always-enabled or a deactivable list. It also keeps a reference to the mission
 * currently being played, which that mission sets when it starts. Other code reads the mission's
 * state and text through that reference and moves it into working. Each frame Update decides which
 * deactivable missions are offered to the player.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace Solvedor
{
	public class MissionManager : MonoBehaviour 
	{
		public static MissionManager MISSION_MANAGER = null;
		public GameObject GenericMiniMapIndicatorPrefab;
		public Camera MiniMapCamera;
		private GenericMission actualEnabledMission;
		public List<GenericMission> missionList = new List<GenericMission>();
		public List<GenericMission> deactivableMissionList = new List<GenericMission>();
		public List<GenericMission> alwaysEnabledMissionList = new List<GenericMission>();
		/// <summary>
		/// No more than this many deactivable missions are offered at once, in index order.
		/// </summary>
		private int maxMissionsAtTheSameTime = 1;
		
		//sounds
		private AudioSource MissionStarted;
		private AudioSource MissionCompleted;
		private AudioSource GetMoneySound;
		
		private void Start()
		{
			MISSION_MANAGER = this;
			
			ConfigSaver.LoadIfNotExists();
			
			// FindObjectsOfType returns only active objects, so missions inactive at this point
			// are left out of every list. Sorting by index makes Update offer the lowest pending
			// index first.
			missionList = (UnityEngine.Object.FindObjectsOfType(typeof(GenericMission)) as GenericMission[]).ToList<GenericMission>().OrderBy(x => x.index).ToList<GenericMission>();
			for(int i = 0; i < missionList.Count; i++)
			{
				missionList[i].LoadIndicator(GenericMiniMapIndicatorPrefab);
				
				if(missionList[i].alwaysEnabledMission)
				{
					alwaysEnabledMissionList.Add(missionList[i]);
				}
				else
				{
					deactivableMissionList.Add(missionList[i]);
				}
			}
			
			//load sounds
			MissionStarted = BasicFunctions.GetTransformInChildsByName(transform, "MissionStarted").gameObject.GetComponent<AudioSource>();
			MissionCompleted = BasicFunctions.GetTransformInChildsByName(transform, "MissionCompleted").gameObject.GetComponent<AudioSource>();
			GetMoneySound = BasicFunctions.GetTransformInChildsByName(transform, "GetMoneySound").gameObject.GetComponent<AudioSource>();
		}
		
		public void PlayMissionStartedSound()
		{
			// Stop before Play makes a repeated call restart the clip from its beginning.
			MissionStarted.Stop();
			MissionStarted.Play();
		}	

		public void PlayMissionCompletedSound()
		{
			MissionCompleted.Stop();
			MissionCompleted.Play();
		}	

		public void PlayGetMoneySoundSound()
		{
			GetMoneySound.Stop();
			GetMoneySound.Play();
		}	
		
		/// <summary>
		/// Lets the current mission put back its own per-attempt state, then forgets it. The
		/// mission's lifecycle state is not changed.
		/// </summary>
		public void Reset()
		{
			if(actualEnabledMission)
			{
				actualEnabledMission.Reset();
			}
			
			actualEnabledMission = null;
		}
		
		/// <summary>
		/// Replaces the reference without resetting the previous mission.
		/// </summary>
		public void SetActualEnabledMission(GenericMission mission)
		{
			actualEnabledMission = mission;
		}
		public bool GetWeAreShowingContract()
		{
			if(actualEnabledMission)
			{
				return actualEnabledMission.GetWeAreShowingContract();
			}
			return false;
		}
		public string GetActualMissionText()
		{
			if(actualEnabledMission)
			{
				return actualEnabledMission.GetDescriptionText();
			}
			return string.Empty;
		}
		
		public void GoToWorkingState()
		{
			if(actualEnabledMission)
			{
				actualEnabledMission.GoToWorkingState();
			}
		}
		
		public bool GetActualMissionWorking()
		{
			if(actualEnabledMission)
			{
				return actualEnabledMission.GetActualMissionWorking();
			}
			return false;
		}
		
		/// <summary>
		/// Example: with missions 1, 2 and 3, mission 1 saved as done and nothing running, 1 is
		/// hidden, 2 is enabled, and 3 is hidden because the cap is reached. While a mission runs,
		/// every deactivable mission is disabled.
		/// </summary>
		private void Update()
		{
			int enabledMissions = 0;
			bool someMissionInGo = GetActualMissionWorking();
			for(int i = 0; i < deactivableMissionList.Count; i++)
			{
				if(!someMissionInGo && deactivableMissionList[i].GetToDoMission())
				{
					if(enabledMissions < maxMissionsAtTheSameTime || 
						deactivableMissionList[i].alwaysEnabledMission)
					{
						if(ConfigSaver.CONFIG_SAVER.parameters.listOfDoneMissions[deactivableMissionList[i].index] == 0)
						{
							deactivableMissionList[i].missionEnabled = true;
							deactivableMissionList[i].gameObject.SetActive(true);
							deactivableMissionList[i].indicator.SetActive(true);
							if(!deactivableMissionList[i].alwaysEnabledMission){enabledMissions++;}
						
							// Skips the disable code below for a mission that was just offered.
							continue;
						}
					}
				}
				
				deactivableMissionList[i].missionEnabled = false;
				// The running mission's object stays active even though it is not offered, so its
				// Update keeps driving its state machine.
				if(actualEnabledMission && deactivableMissionList[i].index == actualEnabledMission.index)
				{
					deactivableMissionList[i].gameObject.SetActive(true);
					deactivableMissionList[i].indicator.SetActive(true);
				}
				else
				{
					deactivableMissionList[i].gameObject.SetActive(false);
					deactivableMissionList[i].indicator.SetActive(false);
				}
			}
		}
	}
}
