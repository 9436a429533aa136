/*
 * Builds the water surface. In low quality mode during play, it only tints this object's own
 * material. Otherwise it hides that renderer, fills a _WATER container with a square grid of tile
 * copies, gives the first tile the water, lighting, reflection and displacement components, and
 * colours every tile. Update keeps the grid centred on this object and can recolour the tiles each
 * frame.
 */
using UnityEngine;
using System.Collections.Generic;
using MISANOR.OneClickCarCreator;

namespace Solvedor
{
	public class WaterManager : MonoBehaviour 
	{
		public int tileNumber = 128;

		public Color waterColor = Color.white;


		public bool changeColorInRealtimeAllowed = false;

		public GameObject waterTile;


		private GameObject waterContainer;

		private List<GameObject> tileList = new List<GameObject>();
	
		// Use this for initialization
		void Start () 
		{
			if ( (GameConfiguration.LOW_QUALITY_MODE == true)  && Application.isPlaying )
			{
				this.GetComponent<Renderer>().material.color = this.waterColor;
			}
			else
			{
		
				this.GetComponent<Renderer>().enabled = false;	
				this.waterContainer = BasicFunctions.CreateContainerIfNotExists ( "_WATER");
			
				// Indices run from -half to half-1, so the default 128 gives 128 by 128 = 16384
				// tiles spaced 50 units apart.
				int halfTileNumber = this.tileNumber / 2;
			
				for ( int i = -halfTileNumber; i < halfTileNumber; i++)
				{
					for ( int j = -halfTileNumber; j < halfTileNumber; j++)
					{
						GameObject tile = Instantiate( this.waterTile);
						tile.transform.position = new Vector3(50 * i , 0, 50 * j);
						this.tileList.Add( tile);
					}
				}

				
				for ( int i = 0; i < this.tileList.Count; i++)
				{
					// Only the first tile receives these components; the rest stay plain copies.
					if ( i == 0 )
					{
						this.tileList[i].AddComponent<Solvedor.WaterBase>();
						this.tileList[i].AddComponent<Solvedor.SpecularLighting>();
						this.tileList[i].AddComponent<PlanarReflection>();
						this.tileList[i].AddComponent<GerstnerDisplace>();
					}
					this.tileList[i].transform.parent = this.waterContainer.transform;
					this.tileList[i].GetComponent<Renderer>().material.SetColor("_BaseColor", this.waterColor);
					this.tileList[i].GetComponent<Renderer>().material.SetColor("_ReflectionColor", this.waterColor);
					this.tileList[i].GetComponent<Renderer>().material.SetColor("_SpecularColor", this.waterColor);
				}
			
			}
			
		}
		
		void Update()
		{
			if ( (GameConfiguration.LOW_QUALITY_MODE == false)  )
			{
				// Moves the container rather than the individual tiles, so the whole grid follows
				// this object.
				this.waterContainer.transform.position = this.transform.position;
				if ( this.changeColorInRealtimeAllowed)
				{
					for ( int i = 0; i < this.tileList.Count; i++)
					{
						this.tileList[i].GetComponent<Renderer>().material.SetColor("_BaseColor", this.waterColor);
						this.tileList[i].GetComponent<Renderer>().material.SetColor("_ReflectionColor", this.waterColor);
						this.tileList[i].GetComponent<Renderer>().material.SetColor("_SpecularColor", this.waterColor);
					}
				}
			}
		}
	}
}
