/*
 * Keeps static game settings (input, difficulty, quality) and, every frame, rebuilds a list of
 * pointer positions from the mouse and all active touches; Start stores the instance in a static
 * field.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace MISANOR.OneClickCarCreator {
	public class GameConfiguration : MonoBehaviour {

		public static GameConfiguration GAME_CONFIGURATION = null;

		public static int SELECTED_INPUT_INDEX = 0;
		public static int SELECTED_DIFFICULTY_INDEX = 2;

		public static bool LOW_QUALITY_MODE = true;

		public List<Vector3> mousePositionList = new List<Vector3>();

		// Use this for initialization
		void Start () {

			GAME_CONFIGURATION = this;
		
		}
		
		// Update is called once per frame
		void Update () {

			// Cleared each frame so the list holds only current pointers: index 0 is always the
			// mouse position, and touches follow in Input.touches order.
			mousePositionList.Clear ();
			mousePositionList.Add (Input.mousePosition);
			for (int i = 0; i < Input.touchCount; i ++){
				mousePositionList.Add (Input.touches [i].position);
			}
		
		}
	}
}
