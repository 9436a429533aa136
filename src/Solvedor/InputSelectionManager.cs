/*
 * Lets the menu cycle through the two input modes, numbered 0 and 1, with left and right buttons.
 * Each step plays a click sound and writes the chosen index back to
 * GameConfiguration.SELECTED_INPUT_INDEX. Start registers the static instance and normalises the
 * stored index.
 */
using UnityEngine;

namespace Solvedor
{
	public class InputSelectionManager : MonoBehaviour 
	{
		public static InputSelectionManager INPUT_SELECTION_MANAGER = null;
		private int enabledIndex = MISANOR.OneClickCarCreator.GameConfiguration.SELECTED_INPUT_INDEX;
	
		private AudioSource sound_selectionChange;

		// Use this for initialization
		void Start () 
		{
			INPUT_SELECTION_MANAGER = this;
			this.sound_selectionChange = BasicFunctions.GetTransformInChildsByName ( this.transform, "sound_selectionChange").GetComponent<AudioSource>();
			ThereIsAChange ();
		}

		public int GetEnabledIndex()
		{
			return enabledIndex;
		}
	
		private void ThereIsAChange()
		{
			// Wraps around, so stepping left from 0 gives 1 and stepping right from 1 gives 0.
			if ( enabledIndex < 0 )
			{
				enabledIndex = 1;
			}
			if ( enabledIndex > 1 )
			{
				enabledIndex = 0;
			}
			MISANOR.OneClickCarCreator.GameConfiguration.SELECTED_INPUT_INDEX = this.enabledIndex;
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
		
		}
	
	}



}
