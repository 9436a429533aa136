/*
 * Toggles this object's light every half second: the counter rises by 2 per second and wraps at 1,
 * and inverse picks the opposite half.
 */
using UnityEngine;

namespace Solvedor
{
	public class LightBlinking : MonoBehaviour 
	{
		public bool inverse;
		
		private float blinkCounter = 0;
		
		void Update () 
		{
			this.blinkCounter += 2 * Time.deltaTime;
			if ( this.blinkCounter >= 1 )
			{
				this.blinkCounter = 0;
			}
			if ( this.inverse )
			{
				this.GetComponent<Light>().enabled = ( this.blinkCounter > 0.5f) ;
			}
			else
			{
				this.GetComponent<Light>().enabled = ( this.blinkCounter <= 0.5f) ;
			}
		}
	}
}
