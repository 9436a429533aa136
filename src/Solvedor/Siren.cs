/*
 * The siren of a vehicle that has one. While the player drives that vehicle, the PoliceSiren
 * button switches its sound on and off, and SIREN points to it; when the player is not driving it,
 * the sound stops. CharacterManager keeps its own audio quiet while SIREN plays.
 */
using UnityEngine;
using MISANOR.OneClickCarCreator;

namespace Solvedor
{
	[RequireComponent(typeof(AudioSource))]
	public class Siren : MonoBehaviour
	{
		public static Siren SIREN = null;

		GenericVehicleController vehicle;

		void Awake()
		{
			SIREN = this;
			this.vehicle = BasicFunctions.GetParentVehicleController(this.transform);
		}

		void Update()
		{
			AudioSource sirenAudio = GetComponent<AudioSource>();
			bool driven = this.vehicle && CharacterManager.CHARACTER_MANAGER
				&& CharacterManager.CHARACTER_MANAGER.GetWeAreInsideThecar()
				&& CharacterManager.CHARACTER_MANAGER.GetActualMainCharacterTransform() == this.vehicle.transform;

			if (driven)
			{
				SIREN = this;
				if (CrossPlatformInputManager.GetButtonDown("PoliceSiren"))
				{
					if (sirenAudio.isPlaying)
					{
						sirenAudio.Stop();
					}
					else
					{
						sirenAudio.Play();
					}
				}
			}
			else if (sirenAudio.isPlaying)
			{
				sirenAudio.Stop();
			}
		}
	}
}
