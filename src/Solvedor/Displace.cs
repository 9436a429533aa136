/*
 * Switches the global water vertex-displacement shader keywords on when enabled and off when
 * disabled. Awake applies the current state once, in the editor as well.
 */
using UnityEngine;

namespace Solvedor
{
	[RequireComponent (typeof(WaterBase))]
	[ExecuteInEditMode]
	public class Displace : MonoBehaviour
	{
		public Displace () {}
	
		public void Awake ()
		{
			if (enabled)
				OnEnable ();
			else
				OnDisable ();
		}
	
		public void OnEnable ()
		{
			Shader.EnableKeyword ("WATER_VERTEX_DISPLACEMENT_ON");
			Shader.DisableKeyword ("WATER_VERTEX_DISPLACEMENT_OFF");
		}
	
		public void OnDisable ()
		{
			Shader.EnableKeyword ("WATER_VERTEX_DISPLACEMENT_OFF");
			Shader.DisableKeyword ("WATER_VERTEX_DISPLACEMENT_ON");
		}
	}

}
