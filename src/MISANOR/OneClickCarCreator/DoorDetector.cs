/*
 * Hides its own renderer and, while a collider named "MainCharacter" stays inside its trigger,
 * reports that to the parent vehicle controller.
 */
using UnityEngine;

namespace MISANOR.OneClickCarCreator {
	public class DoorDetector : MonoBehaviour {
	
		private GenericVehicleController vehicleController;

		// Use this for initialization
		void Start () {
			this.GetComponent<Renderer> ().enabled = false;
			this.vehicleController = BasicFunctions.GetParentVehicleController (this.transform);
			// A kinematic Rigidbody lets trigger callbacks fire without physics moving the object.
			if (!this.gameObject.GetComponent<Rigidbody> ()) {
				Rigidbody tempRigid = this.gameObject.AddComponent<Rigidbody> ();
				tempRigid.isKinematic = true;
			}
		}

		void OnTriggerStay(Collider col){
			if (col.name == "MainCharacter") {
				if (this.vehicleController != null) {
					// Refreshed to 1 on every trigger-stay frame while the character remains
					// inside.
					this.vehicleController.mainCharacterNearCounter = 1.0f;
				} 
			}
		}
	}
}
