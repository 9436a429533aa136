/*
 * Component exposing damage hooks (restore, hit, collision and mesh force) whose bodies are empty,
 * so calls have no effect and the damage level always reads zero.
 */
using UnityEngine;

namespace MISANOR.OneClickCarCreator
{
	public class DestructibleObject : MonoBehaviour
	{

		public void Start ()
		{

		}

		private void Update ()
		{

		}

		public void Restore (float d)
		{


		}

		public float GetDamageLevel ()
		{
			return 0;
		}


		public void Hit (float multiplier, float hitPower, string zone)
		{

		}

		public void OnCollisionEnter (Collision collision)
		{



		}

		public void OnMeshForce (Vector4 originPosAndForce)
		{

		}

		public void OnMeshForce (Vector3 originPos, float force)
		{

		}

	}

}
