/*
 * Helpers for the game's scripts. The hierarchy lookups shared with MISANOR.OneClickCarCreator
 * forward to its BasicFunctions; the rest are this game's own: shadows off, ragdoll bodies on and
 * off, pose copying, list shuffling and finding the crowd member, character or dog a collider
 * belongs to.
 */
using System.Collections.Generic;
using UnityEngine;
using MISANOR.OneClickCarCreator;

namespace Solvedor
{
	public static class BasicFunctions
	{
		public static Transform GetTransformInChildsByName(Transform parent, string name)
		{
			return MISANOR.OneClickCarCreator.BasicFunctions.GetTransformInChildsByName(parent, name);
		}

		public static GameObject CreateContainerIfNotExists(string name)
		{
			return MISANOR.OneClickCarCreator.BasicFunctions.CreateContainerIfNotExists(name);
		}

		public static GenericVehicleController GetParentVehicleController(Transform t)
		{
			return MISANOR.OneClickCarCreator.BasicFunctions.GetParentVehicleController(t);
		}

		/// <summary>
		/// Switches off every CarShadow object (the blob shadows) under the transform.
		/// </summary>
		public static void DisableAllShadowsForThisTransform(Transform t)
		{
			foreach (CarShadow shadow in t.GetComponentsInChildren<CarShadow>(true))
			{
				shadow.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Ragdoll on: the bone bodies under the transform become dynamic and their colliders
		/// are switched on.
		/// </summary>
		public static void ActivateChildsRigidBody(Transform t)
		{
			SetChildsRigidBody(t, true);
		}

		/// <summary>
		/// Ragdoll off: the bone bodies under the transform become kinematic and their colliders
		/// are switched off, so only the animator moves the bones.
		/// </summary>
		public static void DesactivateChildsRigidBody(Transform t)
		{
			SetChildsRigidBody(t, false);
		}

		static void SetChildsRigidBody(Transform t, bool active)
		{
			foreach (Rigidbody body in t.GetComponentsInChildren<Rigidbody>(true))
			{
				Collider col = body.GetComponent<Collider>();
				// The character's own body and trigger detectors (kick, punch) are not bones.
				if (body.transform == t || (col && col.isTrigger))
				{
					continue;
				}

				body.isKinematic = !active;
				if (col)
				{
					col.enabled = active;
				}
			}
		}

		/// <summary>
		/// Gives dst the world pose of src, then does the same for each child of dst and the child
		/// of src with the same name.
		/// </summary>
		public static void CopyTransformsRecurse(Transform src, Transform dst)
		{
			dst.position = src.position;
			dst.rotation = src.rotation;

			foreach (Transform child in dst)
			{
				foreach (Transform srcChild in src)
				{
					if (srcChild.gameObject.name == child.gameObject.name)
					{
						CopyTransformsRecurse(srcChild, child);
						break;
					}
				}
			}
		}

		/// <summary>
		/// Fisher-Yates shuffle in place, drawing from UnityEngine.Random.
		/// </summary>
		public static void Shuffle<T>(List<T> list)
		{
			for (int i = list.Count - 1; i > 0; i--)
			{
				int j = Random.Range(0, i + 1);
				T temp = list[i];
				list[i] = list[j];
				list[j] = temp;
			}
		}

		public static NewCityCrowd GetParentNewCityCrowd(this Transform t)
		{
			return MISANOR.OneClickCarCreator.BasicFunctions.GetParentComponent<NewCityCrowd>(t);
		}

		public static MainCharacter GetParentMainCharacter(Transform t)
		{
			return MISANOR.OneClickCarCreator.BasicFunctions.GetParentComponent<MainCharacter>(t);
		}

		public static DogControl GetParentDogControl(Transform t)
		{
			return MISANOR.OneClickCarCreator.BasicFunctions.GetParentComponent<DogControl>(t);
		}
	}
}
