/*
 * Damage level of a car, 0 to 100. Collisions raise it by the impact speed above
 * minimumImpactSpeed times collisionDamageFactor, Hit by multiplier times hitPower, and Restore
 * lowers it. Reaching 100 destroys the car through CarController.DestroyCar. Mesh deformation
 * (OnMeshForce) is not done.
 */
using UnityEngine;

namespace MISANOR.OneClickCarCreator
{
	public class DestructibleObject : MonoBehaviour
	{
		public float minimumImpactSpeed = 5;
		public float collisionDamageFactor = 1;

		private float damageLevel = 0;

		public void Start ()
		{

		}

		private void Update ()
		{

		}

		public void Restore (float d)
		{
			damageLevel = Mathf.Clamp (damageLevel - d, 0, 100);
		}

		public float GetDamageLevel ()
		{
			return damageLevel;
		}


		public void Hit (float multiplier, float hitPower, string zone)
		{
			AddDamage (multiplier * hitPower);
		}

		public void OnCollisionEnter (Collision collision)
		{
			float impactSpeed = collision.relativeVelocity.magnitude;
			if (impactSpeed > minimumImpactSpeed)
			{
				AddDamage ((impactSpeed - minimumImpactSpeed) * collisionDamageFactor);
			}
		}

		void AddDamage (float d)
		{
			damageLevel = Mathf.Clamp (damageLevel + d, 0, 100);
			if (damageLevel >= 100)
			{
				CarController carController = GetComponent<CarController> ();
				if (carController)
				{
					carController.DestroyCar ();
				}
			}
		}

		public void OnMeshForce (Vector4 originPosAndForce)
		{

		}

		public void OnMeshForce (Vector3 originPos, float force)
		{

		}

	}

}
