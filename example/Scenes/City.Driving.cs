// Scene 3, the city, driving part: the cash givers on the route, the terrain whose detail follows
// the race camera's type, and a chase camera (cameraFollow) on the player's first car. The cars,
// their skid marks and damage smoke, the race camera and the route come from the core part.
using Solvedor;
using UnityEngine;

namespace Example
{
	public static partial class Scenes
	{
		static void BuildCityDriving()
		{
			// One cash giver half way along each side of the road the route takes (CarManagerExtended
			// finds them). CarManager splines the route's corners, so three sides bow out (to x 17.5,
			// z 187.5 and x 242.5); the fourth is the straight link from the last route point,
			// (231.9, -118.4), back to the first, (30, -150).
			GameObject cash = Obj("CashGivers");
			Vector3[] places = { new Vector3(17.5f, 1, 0), new Vector3(130, 1, 187.5f), new Vector3(242.5f, 1, 0), new Vector3(131, 1, -134.2f) };
			for (int i = 0; i < places.Length; i++)
			{
				GameObject giver = Obj("CashGiver_" + i, cash.transform, places[i]);
				TriggerBox(giver, new Vector3(10, 3, 10));
				Add<MeshRenderer>(giver);
				Add<CashGiver>(giver);
			}

			Add<TerrainConfigurator>(Add<Terrain>(Obj("Terrain", null, new Vector3(-500, 0, -500))).gameObject);

			GameObject chase = Obj("ChaseCamera", null, new Vector3(2.2f, 4, -6));
			Add<Camera>(chase);
			Add<cameraFollow>(chase, f => f.target = City.Cars[0].transform);
		}
	}
}
