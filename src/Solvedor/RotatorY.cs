/*
 * Spins an object each frame at rotationSpeed degrees per second. Mode 0 turns about world up
 * through its own position, mode 1 about local Z, and mode 2 about local Y. Any other mode leaves
 * it still.
 */
using UnityEngine;
namespace Solvedor {
	public class RotatorY : MonoBehaviour
	{
		public float rotationSpeed = 1.0f;
		public int rotationMode = 0;

		void Update()
		{
			switch ( rotationMode ) {
			case 0 :
				transform.RotateAround( transform.position , new Vector3(0,1,0) , rotationSpeed * Time.deltaTime ) ;
				break;
			case 1 :
				transform.Rotate( new Vector3(0,0,rotationSpeed * Time.deltaTime) , Space.Self );
				break;
			case 2 :
				transform.Rotate( new Vector3(0,1,0) , rotationSpeed * Time.deltaTime );
				break;
			}
		}
	}
}
