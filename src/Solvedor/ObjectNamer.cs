/*
 * Puts a floating text label above an object that always faces the main camera. Start creates a
 * child object with a TextMesh and a name suffix from a shared static counter. OnGUI sets the
 * font, text and color, and Update places and turns the label.
 */
using UnityEngine;
using Solvedor;
namespace Solvedor {
	public class ObjectNamer : MonoBehaviour
	{
		public string nameToShow = "POLLO";
		public Font font;
		public Material fontMaterial;
		public int index = 0;
		public bool changeColorByIndex = false;
		
		TextMesh gText;
		
		void Start()
		{
			// The static counter gives each label object a distinct name suffix, skipping names
			// still in use after a reset.
			while ( GameObject.Find( gameObject.name + "_text_" + specialCounter) ) specialCounter++;
			GameObject go = BasicFunctions.CreateContainerIfNotExists( gameObject.name + "_text_" + specialCounter);
			go.transform.parent = transform ;
			gText = go.AddComponent<TextMesh>();
			
			specialCounter++;
		}
		
		void OnDestroy(){
			// The counter is static, so destroying any one label resets the suffix for all of
			// them, and the loop in Start then skips names that are still in use.
			specialCounter = 0;
		}
		
		static int specialCounter  = 0;
		

		void OnGUI()
		{
			if ( gText ) {
				gText.font = font;
				gText.GetComponent<Renderer>().sharedMaterial = fontMaterial;
				gText.anchor = TextAnchor.UpperCenter;
				gText.text = nameToShow;
				if ( changeColorByIndex ) {
					// A negative index gives a negative remainder, so no case matches and the
					// color stays unchanged.
					switch ( index % 5 ) {
					case 0 :
						gText.color = Color.white;
						break;
					case 1 :
						gText.color = Color.blue;
						break;
					case 2 :
						gText.color = Color.yellow;
						break;
					case 3 :
						gText.color = Color.grey;
						break;
					case 4 : 
						gText.color = Color.red;
						break;
					}
				}
			}
		}


		void Update()
		{
			if ( gText ) { 
				gText.transform.localScale = 0.05f * Vector3.one;
				gText.transform.position = gameObject.transform.position + 3.2f*Vector3.up;
				// Camera.main must exist here. The 180‑degree turn after LookAt stops the text
				// from appearing mirrored from the camera.
				gText.transform.LookAt( Camera.main.transform.position );
				gText.transform.Rotate( 180.0f * Vector3.up) ;
			}
		}
	}
}
