/*
 * Each frame passes the assigned light's forward direction to the water material as
 * _WorldLightDir. If the WaterBase component is missing, it is looked up again.
 */
using UnityEngine;

namespace Solvedor
{
	[RequireComponent (typeof(WaterBase))]
	[ExecuteInEditMode]
	public class SpecularLighting : MonoBehaviour
	{
		public Transform specularLight;
		private WaterBase m_WaterBase;
	
		public SpecularLighting() {}
	
		public void Start ()
		{
			m_WaterBase = (WaterBase) gameObject.GetComponent(typeof(WaterBase));
		}
	
		public void Update ()
		{
			if (!m_WaterBase)
				m_WaterBase = (WaterBase) gameObject.GetComponent(typeof(WaterBase));
	
			// Skips the update until both a light and a shared material exist.
			if (specularLight && m_WaterBase.sharedMaterial)
				m_WaterBase.sharedMaterial.SetVector ("_WorldLightDir", specularLight.transform.forward);
		}
	}
}
