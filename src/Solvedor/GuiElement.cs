/*
 * Shows a GUITexture element with a fade level from 0 to 1. Hide and Show move it off screen and
 * back to the position captured in Start. Because of ExecuteInEditMode, Update also runs in the
 * editor.
 */
using UnityEngine;
namespace Solvedor {
	[ExecuteInEditMode]
	public class GuiElement : MonoBehaviour {
		Vector3 basePosition;
		public float Fading {
			get {
				return fading;
			}
			set {
				// Unlike the increment and decrement methods, this setter does not clamp the
				// value.
				fading = value;
			}
		}
		
		float fading = 1.0f;

		void Start () {
			basePosition = transform.position;
		}
		
		public void Show(){
			transform.position = basePosition;
		}
		
		public void Hide(){
			// The element is hidden by moving it far off screen, not by disabling it.
			transform.position = 999999.0f * Vector3.one;
		}
		
		public void SetFadingAndHide(float f, bool inc){
			SetFading(f, inc);
			if ( Fading <= 0 ) { Hide(); }
			else { Show(); }
		}
		
		public void SetFading(float f, bool inc){
			if (inc ) { IncrementarFading(f); }
			else { DecrementarFading(f); }
		}
		
		public void IncrementarFading(float f){
			fading += f;
			if ( fading > 1.0f ) { fading = 1.0f; }
		}
		
		public void DecrementarFading(float f){
			fading -= f;
			if ( fading < 0.0f ) { fading = 0.0f; }
		}

		void Update()
		{
			Rect r = GetComponent<GUITexture>().pixelInset;
			// The size follows screen height, for example 432×216 pixels on a 1080‑pixel screen,
			// and alpha is half the fade, so fading 0.6 gives 0.3.
			r.width = 0.4f * Screen.height;
			r.height = 0.2f * Screen.height;
			GetComponent<GUITexture>().pixelInset = r;
			Color c = GetComponent<GUITexture>().color; c.a = 0.5f*fading; GetComponent<GUITexture>().color = c;
		}
	}
}
