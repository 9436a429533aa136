/*
 * Turns the player character about the vertical axis with the "Mouse X" look axis while enabled.
 * The axis is eased (smoothing per second) and a full axis turns sensitivity degrees a second.
 * CharacterManager disables it while the character gets into or out of a vehicle.
 */
using UnityEngine;
using MISANOR.OneClickCarCreator;

namespace Solvedor
{
	public class SmoothMouseLook : MonoBehaviour
	{
		public float sensitivity = 120;
		public float smoothing = 10;

		float smoothedAxis = 0;

		void Update()
		{
			// AI characters built from the same object are not turned by the player's input.
			MainCharacter character = GetComponent<MainCharacter>();
			if (character && character.weAreAI)
			{
				return;
			}

			this.smoothedAxis = Mathf.Lerp(this.smoothedAxis, CrossPlatformInputManager.GetAxis("Mouse X"), Mathf.Clamp01(this.smoothing * Time.deltaTime));
			this.transform.Rotate(new Vector3(0, this.sensitivity * this.smoothedAxis * Time.deltaTime, 0), Space.World);
		}
	}
}
