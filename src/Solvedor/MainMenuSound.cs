/*
 * The static flag survives scene reloads, so the AudioSource plays only on the first Start of any
 * instance.
 */
using UnityEngine;

namespace Solvedor
{
	public class MainMenuSound : MonoBehaviour
	{
		private static bool mainMenuSoundHasToBePlayedOnce = true;
		
		// Use this for initialization
		void Start () 
		{
			if (mainMenuSoundHasToBePlayedOnce)
			{
				mainMenuSoundHasToBePlayedOnce = false;
				GetComponent<AudioSource>().Play();
			}
		}
	}
}
