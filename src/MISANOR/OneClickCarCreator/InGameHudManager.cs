/*
 * Stores itself in a static field on Start; GetStartingIndicatorsOut is virtual and the base
 * version always returns true.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MISANOR.OneClickCarCreator {
	public class InGameHudManager : MonoBehaviour {

		public static InGameHudManager INGAME_HUD_MANAGER = null;

		// Use this for initialization
		void Start () {

            INGAME_HUD_MANAGER = this;

		}

		public virtual bool GetStartingIndicatorsOut(){

			return true;
		}
	}
}
