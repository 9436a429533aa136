// Stand-in for the rendering add-ons the scripts name (water surface, planar reflection, blur image effect):
// plain components with no drawing.
using UnityEngine;

namespace Solvedor
{
	public class WaterBase : MonoBehaviour
	{
		public Material sharedMaterial;
	}
}

public class PlanarReflection : MonoBehaviour
{
}

public class Blur : MonoBehaviour
{
}
