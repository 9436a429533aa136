/*
 * Handles the continue button. It remembers whether the game was paused, puts the mission manager
 * back into its working state and clears the pause flag. It then either revives a dead main
 * character and reloads the level, or, if the game was not paused, moves to level 3.
 */
using UnityEngine;
namespace Solvedor {
	public class ContinueButton : MonoBehaviour
	{
		public void OnClick(){
			// The pause state is copied before it is cleared, because the last branch decides by
			// the value from before this click.
			bool pauseModeBackUp = GameConfigurationExtended.PAUSE_MODE ;
			if ( MissionManager.MISSION_MANAGER ) { MissionManager.MISSION_MANAGER.GoToWorkingState (); }


			if ( SceneConnector.SCENE_CONNECTOR ) { 
				GameConfigurationExtended.PAUSE_MODE = false;
			}
			else {
				print("ERROR -> SceneConnector not defined");
				GameConfigurationExtended.PAUSE_MODE = false;
			}

			if ( MainCharacter.MAIN_CHARACTER && MainCharacter.MAIN_CHARACTER.GetDied() ) {
				// After reviving, police are disabled and chase mode, star level and kills reset
				// to zero before the level reloads.
				MainCharacter.MAIN_CHARACTER.Resurrect( false , Vector3.zero );
				if ( CrowdGenerator.CROWD_GENERATOR ) { CrowdGenerator.CROWD_GENERATOR.DisableAllPolice(); }
				if ( CharacterManager.CHARACTER_MANAGER ) { 
					CharacterManager.CHARACTER_MANAGER.ChaseMode = false ;
					CharacterManager.CHARACTER_MANAGER.starLevel = 0;
					CharacterManager.CHARACTER_MANAGER.actualKills = 0;
				}
				if ( SceneConnector.SCENE_CONNECTOR) { SceneConnector.SCENE_CONNECTOR.ReloadLevel(); }
				GameConfigurationExtended.PAUSE_MODE = false;
			}
			else if (  SceneConnector.SCENE_CONNECTOR && ! pauseModeBackUp ) { SceneConnector.SCENE_CONNECTOR.GoToLevel( 3 , 1.0f ); }

		}
	}
}
