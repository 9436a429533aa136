/*
 * Base component for characters that show or hide themselves by distance to the main character and
 * decide whether their nav agent may run. Subclasses override Resurrect, which is called when the
 * character becomes hidden.
 */
using UnityEngine;

namespace Solvedor {

	public class GenericCharacter : MonoBehaviour {

		protected bool meshAgentActivable = false;
		protected float pedestriansShowDistance = 40.0f;
		protected float pedestriansAIDistance = 40.0f;

		public void CheckActivation(Transform mainCharTransform, bool firstTime){
			bool wasActive = this.gameObject.activeSelf;
			float tempPedAIDistance = this.pedestriansAIDistance;
			if (firstTime) {
				// On the first check the AI range is 40 regardless of the field's value.
				tempPedAIDistance = 40.0f;
			}
			this.gameObject.SetActive (Vector3.Distance (this.transform.position, mainCharTransform.position) < this.pedestriansShowDistance);
			this.meshAgentActivable = Vector3.Distance (this.transform.position, mainCharTransform.position) < tempPedAIDistance;
			// Only a change from active to inactive triggers Resurrect, not every check while
			// hidden.
			if (!this.gameObject.activeSelf && wasActive != this.gameObject.activeSelf) { // Al cambiar de activo a desactivo resucito al personaje
				this.Resurrect (false, Vector3.zero);
			}
		}

		virtual public void Resurrect(bool forcePosition, Vector3 forcedPosition){}
	}
}
