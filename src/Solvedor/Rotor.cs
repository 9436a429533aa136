/*
 * Spins the rotor while the parent AirController allows driving, and restarts its sound whenever
 * the sound stops. Otherwise it resets the local rotation and stops the sound. The last instance
 * to start is exposed as ROTOR.
 */
using UnityEngine;
using MISANOR.OneClickCarCreator;

namespace Solvedor
{
	public class Rotor : MonoBehaviour 
	{
		public static Rotor ROTOR = null;

		AirController airController = null;

		AudioSource actualAudio = null;
	
		public Vector3 rotateVector = Vector3.up;
	
		void Start() 
		{
			ROTOR = this;
			this.airController = this.transform.GetParentVehicleController () as AirController;
			this.actualAudio = GetComponent <AudioSource>();
		}
	
		void Update() 
		{
			if (this.airController.driveAllowed == true)
			{
				// 4500 degrees per second is 12.5 turns per second around rotateVector.
				transform.Rotate(this.rotateVector, 4500*Time.deltaTime);
				if ((this.actualAudio != null) && (this.actualAudio.isPlaying == false))
				{
					this.actualAudio.Stop ();
					this.actualAudio.Play();
				}
			}
			else
			{
				this.transform.localRotation = Quaternion.identity;
				if (this.actualAudio != null)
				{
					this.actualAudio.Stop ();
				}
			}
		}
	}

}
