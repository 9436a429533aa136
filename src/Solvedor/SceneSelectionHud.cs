/*
 * Drives the track selection screen. Start loads the settings and hides the continue, locked and
 * extra buttons. Each frame, Update shows the sprite of the selected scene and reads the saved
 * unlock flag at the selected scene index. That flag sets which buttons show and whether the image
 * is dimmed.
 */
using UnityEngine;
using UnityEngine.UI;
namespace Solvedor {
	public class SceneSelectionHud : MonoBehaviour
	{
		CartoonImage2D ActualSelectedScene;
		GameObject ContinueButton;
		GameObject LockedTrack;
		GameObject FacebookButton;

		void Start(){
			ConfigSaver.LoadIfNotExists();
			ActualSelectedScene = BasicFunctions.GetTransformInChildsByName(transform ,"ActualSelectedScene").GetComponent<CartoonImage2D>();
			ContinueButton  = BasicFunctions.GetTransformInChildsByName(transform ,"ContinueButton").gameObject;
			ContinueButton.SetActive( false );
			LockedTrack = BasicFunctions.GetTransformInChildsByName(transform , "LockedTrack" ).gameObject;
			LockedTrack.SetActive(false);
			FacebookButton = BasicFunctions.GetTransformInChildsByName(transform , "FacebookButton" ).gameObject;
			FacebookButton.SetActive(false);
		}

		void Update(){
			// The sprite is replaced, and its scale animation restarted, only when the selection
			// changes, not on every frame.
			if ( SceneSelectionManager.SCENE_SELECTION_MANAGER && ActualSelectedScene.GetImageComponent().sprite != SceneSelectionManager.SCENE_SELECTION_MANAGER.GetActualSceneSprite() ) { 
				ActualSelectedScene.RestartScaleAnimation();
				ActualSelectedScene.GetImageComponent().sprite = SceneSelectionManager.SCENE_SELECTION_MANAGER.GetActualSceneSprite();
			}
			// True when the track is unlocked: value 1 in the saved list, indexed by the selected
			// scene.
			bool isUnlocked = ConfigSaver.CONFIG_SAVER.parameters.listOfUnlockedTracks[GameConfigurationExtended.SELECTED_SCENE_INDEX] == 1;
			// SELECTED_SCENE_INDEX must be less than the saved track list size, or this lookup
			// throws.
			ContinueButton.SetActive( isUnlocked );
			LockedTrack.SetActive( ! isUnlocked );
			// Locked tracks are drawn at a quarter brightness and keep full opacity.
			if ( ! isUnlocked ) { ActualSelectedScene.GetImageComponent().color = new Color( .25f , .25f , .25f , 1.0f ); }
			else {  ActualSelectedScene.GetImageComponent().color = Color.white; }

			// This button is shown only while the track is locked.
			FacebookButton.SetActive( ! isUnlocked );
		}		
	}
}
