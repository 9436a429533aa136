/*
 * Moves this trigger to linkedObject's position every frame and tells linkedMission when a
 * collider named MainCharacter enters it.
 */
using UnityEngine;
using UnityEngine.UI;
using MISANOR.OneClickCarCreator;

namespace Solvedor
{
	public class ContactTrigger : MonoBehaviour
	{
		public GenericMission linkedMission = null;
		public GameObject linkedObject = null;
		
		void OnTriggerEnter (Collider col)
		{
			if (col.name == "MainCharacter")
			{
				this.linkedMission.ContactTriggerReached();
			}
		}
		
		void Update ()
		{
			this.transform.position = this.linkedObject.transform.position;
			
		}
	}
}
