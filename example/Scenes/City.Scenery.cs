// Scene 3, the city, scenery part: the sun, the sea round the island (its own material in low
// quality, a grid of water tiles otherwise, the scrolling texture, the sun on its surface), street
// lights switched on at start, a blinking mast, turning props and a fading overlay.
using Solvedor;
using UnityEngine;

namespace Example
{
	public static partial class Scenes
	{
		static void BuildCityScenery()
		{
			GameObject sun = Obj("Sun", null, new Vector3(0, 200, 0));
			sun.transform.rotation = Quaternion.Euler(50, -30, 0);
			Add<Light>(sun);

			GameObject tile = Obj("WaterTile");
			Add<MeshRenderer>(tile, r => r.sharedMaterial = new Material { name = "WaterTile" });
			Prefab(tile);

			// The sea lies under the ground's edges; a player car that falls onto it (MainSea) is lost.
			GameObject sea = Obj("MainSea", null, new Vector3(0, -2, 0));
			Material water = new Material { name = "Sea" };
			Add<MeshRenderer>(sea, r => r.sharedMaterial = water);
			Add<BoxCollider>(sea, b => b.size = new Vector3(12000, 1, 12000));
			Add<WaterBase>(sea, w => w.sharedMaterial = water);
			Add<SpecularLighting>(sea, s => s.specularLight = sun.transform);
			Add<SeaAnimator>(sea);
			Add<WaterManager>(sea, w =>
			{
				w.waterTile = tile;
				w.tileNumber = 4;
				w.waterColor = new Color(0.1f, 0.35f, 0.5f, 1);
			});

			// Street lights, left off in the scene and switched on at start.
			GameObject streetLights = Obj("StreetLights");
			for (int i = 0; i < 4; i++)
			{
				Add<Light>(Obj("StreetLight_" + i, streetLights.transform, new Vector3(10, 6, -60 + 40 * i)));
			}
			streetLights.SetActive(false);
			Add<EnabledOnRealTime>(Obj("StreetLightsSwitch"), e => e.listOfObjectsToActivate.Add(streetLights));

			// A radio mast with two warning lights blinking in turn.
			GameObject mast = Obj("RadioMast", null, new Vector3(-60, 0, 80));
			Add<LightBlinking>(Add<Light>(Obj("MastLightTop", mast.transform, new Vector3(0, 40, 0))).gameObject);
			Add<LightBlinking>(Add<Light>(Obj("MastLightMiddle", mast.transform, new Vector3(0, 20, 0))).gameObject, l => l.inverse = true);

			// Turning props, one per RotatorY mode: a sign on its pole, wind turbine blades, a tilted dish.
			Add<RotatorY>(Obj("BurgerSign", null, new Vector3(-20, 8, 30)), r => { r.rotationMode = 0; r.rotationSpeed = 45; });
			Add<RotatorY>(Obj("TurbineBlades", null, new Vector3(-120, 30, -60)), r => { r.rotationMode = 1; r.rotationSpeed = 90; });
			GameObject dish = Obj("RadarDish", null, new Vector3(-60, 42, 80));
			dish.transform.rotation = Quaternion.Euler(30, 0, 0);
			Add<RotatorY>(dish, r => { r.rotationMode = 2; r.rotationSpeed = 60; });

			// A fading overlay of the old GUI.
			GameObject overlay = Obj("DamageOverlay", null, new Vector3(0.5f, 0.5f, 0));
			Add<GUITexture>(overlay);
			Add<GuiElement>(overlay);
		}
	}
}
