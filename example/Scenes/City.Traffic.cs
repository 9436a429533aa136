// Scene 3, the city, traffic part: the second traffic car CarManagerExtended picks from, a van
// whose AI may hand its aim to a nav-mesh agent after backing out of a jam.
using MISANOR.OneClickCarCreator;
using UnityEngine;

namespace Example
{
	public static partial class Scenes
	{
		static void BuildCityTraffic()
		{
			CarController van = CityCar("TrafficVan", 900, Vector3.zero, 0, true);
			van.GetComponent<CarAIControl>().usingNavMeshAllowed = true;
			City.CarManager.trafficCarPrefabList.Add(Prefab(van.gameObject).GetComponent<CarController>());
		}
	}
}
