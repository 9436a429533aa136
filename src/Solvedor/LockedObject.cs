/*
 * Paints an object and all its descendants with the car manager's locked material, and restores
 * the original materials when removed.
 */
using UnityEngine;

namespace Solvedor {
	public class LockedObject : MonoBehaviour
	{
		Material baseMaterial;
		public bool LockedMaterial = true;

		void Awake()
		{
			if ( GetComponent<Renderer>() ) { baseMaterial = GetComponent<Renderer>().sharedMaterial ;}
			foreach (Transform t in transform) { 
				// Each added child component runs its own Awake, so the component spreads through
				// the whole hierarchy.
				if ( ! t.gameObject.GetComponent<LockedObject>() ) { t.gameObject.AddComponent<LockedObject>() ;}
			}

		}

		void OnDestroy()
		{
			if ( GetComponent<Renderer>() ) { GetComponent<Renderer>().sharedMaterial = baseMaterial ;}
			foreach (Transform t in transform) {
				// Destroying the children's components at once makes each one restore its own
				// material and clear its own children in turn.
				if ( t.gameObject.GetComponent<LockedObject>() ) { DestroyImmediate(t.gameObject.GetComponent<LockedObject>() );}
			}
			baseMaterial = null;
		}

		void Update()
		{
			if ( LockedMaterial && baseMaterial && CarManagerExtended.CAR_MANAGER_EXTENDED && CarManagerExtended.CAR_MANAGER_EXTENDED.LockedObjectMaterial ) {
				// Objects with a CarShadow keep their own material.
				if ( ! GetComponent<CarShadow>() ) {
					GetComponent<Renderer>().sharedMaterial = CarManagerExtended.CAR_MANAGER_EXTENDED.LockedObjectMaterial ;
				}
			}
		}
	}
}
