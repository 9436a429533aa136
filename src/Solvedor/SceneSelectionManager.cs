/*
 * Cycles through the selectable track sprites with left and right buttons, wrapping at both ends
 * and storing the chosen index in GameConfigurationExtended.SELECTED_SCENE_INDEX. It also marks
 * tracks as unlocked in the saved configuration and reports presses of the share button.
 */
using UnityEngine;
using MISANOR.OneClickCarCreator;
using System.Collections.Generic;

namespace Solvedor
{
	public class SceneSelectionManager : MonoBehaviour 
	{
		public static SceneSelectionManager SCENE_SELECTION_MANAGER = null;

		private int enabledIndex = 0;

		private AudioSource sound_selectionChange;

		public List<Sprite> selectableSceneList = new List<Sprite>();

		// Use this for initialization
		void Start () 
		{
			SCENE_SELECTION_MANAGER = this;
			ConfigSaver.LoadIfNotExists();
			this.sound_selectionChange = BasicFunctions.GetTransformInChildsByName ( this.transform, "sound_selectionChange").GetComponent<AudioSource>();
			ThereIsAChange ();
		}

		public bool GetFacebookButtonPressed()
		{
			Debug.Log ("facebook button");
			// Returns false when no ShareOnFacebook button is registered, before asking whether it
			// was pressed.
			if ( CrossPlatformInputManager.ButtonExists ( "ShareOnFacebook") == false)
				return false;
			return CrossPlatformInputManager.GetButtonDown ( "ShareOnFacebook");
		}

		public void UnlockStageByIndex ( int index )
		{
			ConfigSaver.LoadIfNotExists();
			// Saves only when the track was still locked (0), so repeated unlocks write nothing.
			if ( ConfigSaver.CONFIG_SAVER.parameters.listOfUnlockedTracks[index] == 0)
			{
				ConfigSaver.CONFIG_SAVER.parameters.listOfUnlockedTracks[index] = 1;
				ConfigSaver.CONFIG_SAVER.SaveConfig();
			}
		}
	
		public Sprite GetActualSceneSprite()
		{
			return this.selectableSceneList[this.enabledIndex];
		}
	
		private void ThereIsAChange()
		{
			// Stepping left from 0 wraps to the last sprite, and stepping right from the last
			// sprite wraps to 0.
			if ( enabledIndex < 0 )
			{
				enabledIndex = selectableSceneList.Count - 1;
			}
			if ( enabledIndex > selectableSceneList.Count - 1 )
			{
				enabledIndex = 0;
			}
			GameConfigurationExtended.SELECTED_SCENE_INDEX = this.enabledIndex;
		}


		public void ToLeft()
		{
			this.sound_selectionChange.Play ();
			this.enabledIndex --;
			ThereIsAChange ();
		}

		public void ToRight()
		{
			this.sound_selectionChange.Play ();
			this.enabledIndex ++;
			ThereIsAChange ();
		}
		
		void Update()
		{
			if ( GetFacebookButtonPressed() )
			{
				UnlockStageByIndex ( this.enabledIndex );
			}
		}
	
	}



}
