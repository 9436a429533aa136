/*
 * Holds a circuit's lap count, default 3, and turns scene fog on at start.
 */
using UnityEngine;

namespace Solvedor
{
	public class GenericCircuitConfigurator : MonoBehaviour 
	{

		public int lapNumber = 3;
		
		// Use this for initialization
		void Start () 
		{

			RenderSettings.fog = true;

		}

	}

}
