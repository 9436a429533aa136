// Scene 3, the city, life part: the pedestrians (one prefab, spawned by CrowdRespawner markers), and
// the crowd generator with its blood and loot prefabs and the eight police officers (AI
// MainCharacters) that the wanted level calls. The police car with its Siren comes from the core.
using Solvedor;
using UnityEngine;
using UnityEngine.AI;

namespace Example
{
	public static partial class Scenes
	{
		/// <summary>Where the CrowdRespawner markers stand: four near the player's start, two beyond the 40-unit show distance.</summary>
		public static readonly Vector3[] PedestrianSpots =
		{
			new Vector3(-4, 0, 8), new Vector3(6, 0, 12), new Vector3(-10, 0, -10), new Vector3(14, 0, -4),
			new Vector3(70, 0, 70), new Vector3(-90, 0, 20)
		};

		/// <summary>Where the eight police slots wait, round the player's start about 35 units away.</summary>
		public static readonly Vector3[] PoliceSpots =
		{
			new Vector3(0, 0, 35), new Vector3(25, 0, 25), new Vector3(35, 0, 0), new Vector3(25, 0, -25),
			new Vector3(0, 0, -35), new Vector3(-25, 0, -25), new Vector3(-35, 0, 0), new Vector3(-25, 0, 25)
		};

		static void BuildCityLife()
		{
			NewCityCrowd pedestrian = Prefab(PedestrianPrefab().gameObject).GetComponent<NewCityCrowd>();
			for (int i = 0; i < PedestrianSpots.Length; i++)
			{
				Add<CrowdRespawner>(Obj("CrowdRespawner_" + i, null, PedestrianSpots[i]), r => r.possibleCrowdList.Add(pedestrian));
			}

			GameObject blood = Obj("Blood");
			Add<MeshRenderer>(blood);
			Add<Blood>(blood);
			GameObject loot = Obj("Loot");
			Add<MeshRenderer>(loot);
			TriggerBox(loot, new Vector3(1, 1, 1));
			Add<Loot>(loot);

			GameObject generator = Obj("CrowdGenerator");
			Add<AudioSource>(generator);
			CrowdGenerator crowd = Add<CrowdGenerator>(generator, g => { g.BloodPrefab = Prefab(blood); g.LootPrefab = Prefab(loot); });
			for (int i = 0; i < PoliceSpots.Length; i++)
			{
				crowd.policeList.Add(PoliceOfficer("Police_" + i, PoliceSpots[i]));
			}
		}

		/// <summary>
		/// A pedestrian as NewCityCrowd looks it up: a trigger body box (cars and killers pass through
		/// it), its agent, animator and scream, the blob shadow, a car detector as a direct child and
		/// two ragdoll bones.
		/// </summary>
		static NewCityCrowd PedestrianPrefab()
		{
			GameObject p = Obj("Pedestrian");
			Add<Animator>(p);
			Add<AudioSource>(p);
			Add<BoxCollider>(p, b => { b.isTrigger = true; b.center = new Vector3(0, 1, 0); b.size = new Vector3(0.6f, 2, 0.6f); });
			Add<NavMeshAgent>(p);
			Add<MeshRenderer>(Obj("BlobShadowProjector", p.transform, new Vector3(0, 0.1f, 0)));

			// Trigger-only, so the player's shots hit the pedestrian, not this wide box.
			GameObject detector = Obj("CarDetector", p.transform, new Vector3(0, 1, 0));
			TriggerBox(detector, new Vector3(10, 2, 10));
			Add<CarDetectorForCrowd>(detector);

			Transform bone = p.transform;
			foreach (string name in new[] { "Hips", "Head" })
			{
				bone = Obj(name, bone, new Vector3(0, bone == p.transform ? 1 : 0.7f, 0)).transform;
				Add<BoxCollider>(bone.gameObject, b => b.size = new Vector3(0.4f, 0.4f, 0.4f));
				Add<Rigidbody>(bone.gameObject, r => r.isKinematic = true);
			}

			return Add<NewCityCrowd>(p, c => c.screamList.Add(new AudioClip()));
		}

		/// <summary>A police officer: an AI MainCharacter (not a pedestrian) with the children MainCharacter looks up and a life bar.</summary>
		static MainCharacter PoliceOfficer(string name, Vector3 position)
		{
			GameObject police = Obj(name, null, position);
			Add<Animator>(police);
			Add<AudioSource>(police);
			Add<CapsuleCollider>(police, c => { c.center = new Vector3(0, 1, 0); c.height = 2; c.radius = 0.4f; });
			Add<Rigidbody>(police, r => { r.mass = 80; r.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ; });
			Add<NavMeshAgent>(police);
			Add<ObjectNamer>(police, n => n.fontMaterial = new Material());

			Add<MeshRenderer>(Obj("CameraFocus", police.transform, new Vector3(0, 1, 0)));
			Obj("CharacterCamera", police.transform, new Vector3(0, 2.5f, -4));
			WeaponHand(police);
			Obj("KickDetector", police.transform, new Vector3(0, 1, 0.8f));
			Obj("PunchDetector", police.transform, new Vector3(0, 1, 0.8f));
			Add<AudioSource>(Obj("LootSound", police.transform));

			return Add<MainCharacter>(police, m => { m.weAreAI = true; m.pedestrianType = false; });
		}
	}
}
