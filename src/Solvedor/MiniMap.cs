/*
 * Draws the player on the minimap. Start registers the singleton and finds the child
 * MiniMapCamera. Each frame, once the character manager exists, a player arrow is created the
 * first time it is needed. The arrow is then placed above the player, and the camera is moved to
 * the player's x and z.
 */
using UnityEngine;

namespace Solvedor
{
	public class MiniMap : MonoBehaviour 
	{
		public static MiniMap MINI_MAP = null;
		public GameObject GenericMiniMapArrowWithFogPrefab;
		public GameObject GenericMiniMapArrowForEnemiesPrefab;
		private Transform MiniMapCamera;
		private GameObject playerIndicator;
		
		private void Start()
		{
			MINI_MAP = this;
			MiniMapCamera = BasicFunctions.GetTransformInChildsByName(transform, "MiniMapCamera");
		}
		
		private void Update()
		{
			if(CharacterManager.CHARACTER_MANAGER)
			{
				Transform main = CharacterManager.CHARACTER_MANAGER.GetActualMainCharacterTransform();
				
				//SHOW THE PLAYER INDICATOR
				if(playerIndicator == null)
				{
					playerIndicator = GameObject.Instantiate(GenericMiniMapArrowWithFogPrefab);
					
					GameObject indicatorsContainer = BasicFunctions.CreateContainerIfNotExists("_MAIN_PLAYER_INDICATORS");
					playerIndicator.transform.parent = indicatorsContainer.transform ;
				}
				// The arrow keeps the player's x and z at a fixed height of 300, and its yaw
				// follows the player's yaw offset by 180 degrees.
				playerIndicator.transform.position = new Vector3(main.position.x,300.0f,main.position.z);
				playerIndicator.transform.rotation = Quaternion.Euler(0,-180.0f + main.transform.eulerAngles.y,0);
				
				//MOVE CAMERA
				Vector3 camPos = MiniMapCamera.transform.position;
				camPos.x = main.position.x;
				camPos.z = main.position.z;
				MiniMapCamera.transform.position = camPos;
				// A 90-degree pitch looks straight down. Copying the player's yaw turns the map
				// with the player's heading.
				MiniMapCamera.transform.rotation = Quaternion.Euler(90,main.transform.eulerAngles.y,0);
					
			}
		}
				
	}
}
