// Scene 3, the city, on-foot part: the helicopter and the plane the player can fly (AirController,
// the helicopter's Rotor) and the player's ragdoll bones. The player, CharacterManager and the dog
// come from the core part.
using MISANOR.OneClickCarCreator;
using Solvedor;
using UnityEngine;

namespace Example
{
	public static partial class Scenes
	{
		static void BuildCityOnFoot()
		{
			AirController helicopter = Aircraft("Helicopter", 10, true, new Vector3(-20, 1, -10));
			GameObject rotor = Obj("Rotor", helicopter.transform, new Vector3(0, 1.2f, 0));
			Add<AudioSource>(rotor);
			Add<Rotor>(rotor);
			Aircraft("Plane", 11, false, new Vector3(-80, 1, -100));

			// The player's ragdoll: bone bodies MainCharacter keeps off while alive and lets fall at death.
			Transform bone = City.Player.transform;
			foreach (string name in new[] { "Hips", "Head" })
			{
				bone = Obj(name, bone, new Vector3(0, bone == City.Player.transform ? 1 : 0.7f, 0)).transform;
				Add<BoxCollider>(bone.gameObject, b => b.size = new Vector3(0.4f, 0.4f, 0.4f));
				Add<Rigidbody>(bone.gameObject, r => r.isKinematic = true);
			}
		}

		/// <summary>
		/// An air vehicle as AirController and its base look it up: a 2 m tall box body resting on
		/// the ground when its y is 1, the model (body_main), camera focus, door, the door stand
		/// point and a door detector on each side.
		/// </summary>
		static AirController Aircraft(string name, int index, bool helicopter, Vector3 position)
		{
			GameObject air = Obj(name, null, position);
			Add<Rigidbody>(air, r => r.mass = 1000);
			Add<BoxCollider>(air, b => b.size = new Vector3(3, 2, 8));
			Add<AudioSource>(air);

			GameObject model = Obj("body_main", air.transform);
			Add<MeshRenderer>(model);
			Add<MeshRenderer>(Obj("CarBody", model.transform));
			Add<MeshRenderer>(Obj("Body", model.transform));
			Add<MeshRenderer>(Obj("Door", model.transform, new Vector3(-1.5f, 0, 1)));
			Obj("CameraFocusPoint", air.transform, CarCamera.CAMERA_FOCUS_POINT_BASE);

			Add<MeshRenderer>(Obj("CharacterPositionToOpenTheDoor", air.transform, new Vector3(-3, -1, 1)))
				.transform.localRotation = Quaternion.Euler(0, 90, 0);
			foreach (float side in new[] { -1f, 1f })
			{
				GameObject detector = Obj(side < 0 ? "DoorDetector_1" : "DoorDetector_2", air.transform, new Vector3(3 * side, 0, 1));
				TriggerBox(detector, new Vector3(2, 2, 2));
				Add<MeshRenderer>(detector);
				Add<DoorDetector>(detector);
			}

			return Add<AirController>(air, a =>
			{
				a.index = index;
				a.weAreAnHelicopter = helicopter;
			});
		}
	}
}
