/*
 * Hierarchy helpers shared by the scripts: find a descendant by name, find the vehicle a collider
 * belongs to, get or create a named root container, strip solid colliders from a copy, and place a
 * debug shape on a cast volume. Solvedor.BasicFunctions forwards its shared members here.
 */
using UnityEngine;

namespace MISANOR.OneClickCarCreator
{
	public static class BasicFunctions
	{
		/// <summary>
		/// Depth-first search of the descendants (not the transform itself), inactive ones
		/// included; returns the first match or null.
		/// </summary>
		public static Transform GetTransformInChildsByName(Transform parent, string name)
		{
			foreach (Transform child in parent)
			{
				if (child.gameObject.name == name)
				{
					return child;
				}

				Transform found = GetTransformInChildsByName(child, name);
				if (found)
				{
					return found;
				}
			}

			return null;
		}

		/// <summary>
		/// The first T on the transform itself or on one of its parents, or null.
		/// </summary>
		internal static T GetParentComponent<T>(Transform t) where T : Component
		{
			while (t)
			{
				T component = t.GetComponent<T>();
				if (component)
				{
					return component;
				}
				t = t.parent;
			}

			return null;
		}

		public static GenericVehicleController GetParentVehicleController(this Transform t)
		{
			return GetParentComponent<GenericVehicleController>(t);
		}

		/// <summary>
		/// Root object with that name, created empty when no active one exists.
		/// </summary>
		public static GameObject CreateContainerIfNotExists(string name)
		{
			GameObject container = GameObject.Find(name);
			if (!container)
			{
				container = new GameObject(name);
			}
			return container;
		}

		public static void DestroyAllChildsCollidersThatNotAreTriggers(Transform t)
		{
			foreach (Collider col in t.GetComponentsInChildren<Collider>(true))
			{
				if (!col.isTrigger)
				{
					Object.DestroyImmediate(col);
				}
			}
		}

		/// <summary>
		/// Places (and on first use creates) an empty object over the volume a capsule from point1
		/// to point2 with this radius sweeps along direction for distance: centred on the sweep,
		/// facing direction, scaled to its size.
		/// </summary>
		public static void RenderVolume(ref Transform shape, Vector3 point1, Vector3 point2, float radius, Vector3 direction, float distance)
		{
			if (!shape)
			{
				shape = new GameObject("DebugVolume").transform;
			}

			Vector3 dir = direction.normalized;
			shape.position = 0.5f * (point1 + point2) + 0.5f * distance * dir;
			shape.forward = dir;
			shape.localScale = new Vector3(2 * radius, 2 * radius, Vector3.Distance(point1, point2) + 2 * radius + distance);
		}
	}
}
