/*
 * Marks a car's blob shadow object: LockedObject leaves its material alone, and
 * BasicFunctions.DisableAllShadowsForThisTransform switches it off in low quality mode.
 */
using UnityEngine;

namespace Solvedor
{
	public class CarShadow : MonoBehaviour
	{
	}
}
