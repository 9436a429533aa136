/*
 * Adjusts terrain detail to the active car camera. Start sets a coarse heightmap error, no
 * billboard distance and a tree distance of 400. Each frame, Update lowers the error to 5 for the
 * lateral, flying and fixed cameras, and sets it back to 200 for the normal camera.
 */
using UnityEngine;
using MISANOR.OneClickCarCreator;
namespace Solvedor {
	public class TerrainConfigurator : MonoBehaviour
	{
		void Start()
		{
			actualTerrain = GetComponent<Terrain>() ;
			if ( actualTerrain ) {
				// In Unity, a higher heightmap pixel error allows rougher, cheaper terrain, so 200
				// trades detail for speed.
				actualTerrain.heightmapPixelError = 200;
				actualTerrain.treeBillboardDistance = 0;
				actualTerrain.treeDistance = 400;
			}
			else {
				Debug.Log("NOTE: TerrainConfigurator script is valid only for terrains") ;
			}
		}
		
		void Update()
		{
			if ( actualTerrain && CarCamera.CAR_CAMERA) {
				// Camera types not listed here leave the settings as they were last set.
				switch ( CarCamera.CAR_CAMERA .cameraType ) {
				case CarCamera.CameraType.lateral:
				case CarCamera.CameraType.flying:
				case CarCamera.CameraType.specialFixed:
				
					actualTerrain.heightmapPixelError = 5;
					actualTerrain.treeBillboardDistance = 0;
					break;
				case CarCamera.CameraType.normal:
					actualTerrain.heightmapPixelError = 200;
					actualTerrain.treeBillboardDistance = 0;
					break;
				}
			}
		}
		
		Terrain actualTerrain;
	}
}
