/*
 * Tries up to 30 random points within range of center and snaps each to the NavMesh within 100
 * units. It returns the first hit with true; if every try fails, it returns Vector3.zero and
 * false.
 */
using UnityEngine;

namespace Solvedor
{
	public class RandomPointOnNavMesh : MonoBehaviour
	{
		public static bool RandomPoint(Vector3 center, float range, out Vector3 result)
		{
		    for (int i = 0; i < 30; i++) 
			{
		        Vector3 randomPoint = center + Random.insideUnitSphere * range;
		        UnityEngine.AI.NavMeshHit hit;
		        if (UnityEngine.AI.NavMesh.SamplePosition(randomPoint, out hit, 100.0f, UnityEngine.AI.NavMesh.AllAreas)) 
				{
		            result = hit.position;
		            return true;
		        }
		    }
		    result = Vector3.zero;
		    return false;	
		}
	}
}
