/*
 * Marks an object that kills NewCityCrowd pedestrians on trigger contact, and adds a trigger
 * BoxCollider and a kinematic Rigidbody when they are missing.
 */
using UnityEngine;

namespace Solvedor
{
	public class PedestrianKiller : MonoBehaviour 
	{
		/// <summary>
		/// When true, pedestrians ignore this killer unless the main character is in a body attack.
		/// </summary>
		public bool needsToLookCharacterState = true;
		
		void Awake () 
		{
			if (!GetComponent <Collider>())
			{
				BoxCollider colliderLink = gameObject.AddComponent <BoxCollider>();
				colliderLink.isTrigger = true;
			}
			
			if (!GetComponent <Rigidbody>())
			{
				Rigidbody rigidBodyLink = gameObject.AddComponent <Rigidbody>();
				rigidBodyLink.isKinematic = true;
			}
		}
	}
}
