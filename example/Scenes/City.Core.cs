// Scene 3, the city, core part: the ground, the player character with CharacterManager and its
// cameras, the player's drivable cars, the waypoint route with CarManagerExtended, the mission
// manager, the minimap, the drivable vehicle manager and the in-game HUD.
using System.Collections.Generic;
using System.Linq;
using MISANOR.OneClickCarCreator;
using Solvedor;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	public static partial class Scenes
	{
		static void BuildCityCore()
		{
			City.Cars = new List<CarController>();
			City.WayPoints = new List<WayPoint>();

			Add<GameConfigurationExtended>(Obj("GameConfiguration"));

			City.Ground = Obj("Ground", null, new Vector3(0, -0.5f, 0));
			Add<BoxCollider>(City.Ground, b => b.size = new Vector3(4000, 1, 4000));
			Add<MeshRenderer>(City.Ground);

			BuildCityCharacter();

			City.OpenTheDoorCamera = Obj("OpenTheDoorCamera");
			City.OpenTheDoorCamera.tag = "MainCamera";
			Add<Camera>(City.OpenTheDoorCamera);
			Add<Blur>(City.OpenTheDoorCamera, b => b.enabled = false);

			// One car for each car of the garage (CarManagerExtended picks the selected one by
			// index): the first beside the player, the second a police car with a siren across the
			// street, the others parked in a row further away.
			City.Cars.Add(CityCar("PlayerCar_0", 0, new Vector3(2.2f, 0.8f, 0), 0, false));
			City.Cars.Add(CityCar("PoliceCar_1", 1, new Vector3(-8, 0.8f, 4), 0, false));
			for (int i = 2; i < GarageCarCount; i++)
			{
				City.Cars.Add(CityCar("PlayerCar_" + i, i, new Vector3(-40, 0.8f, 10 * i), 0, false));
			}
			City.Cars[1].hasASiren = true;
			Add<Siren>(Obj("Siren", City.Cars[1].transform, new Vector3(0, 1.6f, 0)));

			BuildCityRoute();
			BuildCityMiniMapAndMissions();
			BuildCityHud();
		}

		/// <summary>CharacterManager with the player, the dog, the race camera and the sounds it looks up.</summary>
		static void BuildCityCharacter()
		{
			GameObject manager = Obj("CharacterManager");
			Add<AudioSource>(manager);
			City.CharacterManager = Add<CharacterManager>(manager);

			City.RaceCamera = Obj("RaceCamera", manager.transform, new Vector3(0, 3, -8));
			City.RaceCamera.tag = "MainCamera";
			Add<Camera>(City.RaceCamera);
			Add<RaceCamera>(City.RaceCamera);
			Add<Blur>(City.RaceCamera, b => b.enabled = false);

			GameObject player = Obj("MainCharacter", manager.transform);
			City.Player = player;
			Add<Animator>(player, a => a.runtimeAnimatorController = PlayerClips());
			Add<AudioSource>(player);
			Add<CharacterController>(player, c => { c.center = new Vector3(0, 1, 0); c.height = 2; c.radius = 0.5f; });
			// The character controller does the walking and falling; the body has no gravity of its
			// own, or it would fall while the controller is off (getting in and out of a vehicle).
			Add<Rigidbody>(player, r => { r.mass = 80; r.useGravity = false; r.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ; });
			Add<SmoothMouseLook>(player);

			GameObject spark = Obj("SparkParticle");
			Add<EllipsoidParticleEmitter>(spark);
			Add<MainCharacter>(player, m => m.sparkParticle = Prefab(spark));

			GameObject focus = Obj("CameraFocus", player.transform, new Vector3(0, 1, 0));
			Add<MeshRenderer>(focus);
			City.CharacterCamera = Obj("CharacterCamera", player.transform, new Vector3(0, 2.5f, -4));
			City.CharacterCamera.tag = "MainCamera";
			Add<Camera>(City.CharacterCamera);
			Add<SmoothFollowCsharp>(City.CharacterCamera, f => { f.target = focus.transform; f.distance = 4; f.height = 1.5f; });
			Add<Blur>(City.CharacterCamera, b => b.enabled = false);

			// Ragdoll bones: kinematic with their colliders off until the character dies.
			GameObject hips = Obj("Hips", player.transform, new Vector3(0, 1, 0));
			GameObject head = Obj("Head", hips.transform, new Vector3(0, 0.7f, 0));
			foreach (GameObject bone in new[] { hips, head })
			{
				Add<Rigidbody>(bone, r => { r.mass = 10; r.isKinematic = true; });
				Add<BoxCollider>(bone, b => { b.size = new Vector3(0.4f, 0.5f, 0.3f); b.enabled = false; });
			}

			WeaponHand(player);

			foreach (string detector in new[] { "KickDetector", "PunchDetector" })
			{
				GameObject d = Obj(detector, player.transform, new Vector3(0, 1, 0.8f));
				TriggerBox(d, new Vector3(0.6f, 1, 0.6f));
				Add<Rigidbody>(d, r => r.isKinematic = true);
				Add<PedestrianKiller>(d);
				d.SetActive(false);
			}
			Add<AudioSource>(Obj("LootSound", player.transform));

			City.PlayerDog = Obj("PlayerDog", manager.transform, new Vector3(-2, 0, -3));
			Add<Animator>(City.PlayerDog);
			Add<CharacterController>(City.PlayerDog, c => { c.center = new Vector3(0, 0.4f, 0); c.height = 0.8f; c.radius = 0.3f; });
			Add<DogControl>(City.PlayerDog);

			foreach (string sound in new[] { "PoliceSiren", "CarDoorOpen", "CarDoorClose", "BrakeSound",
				"AgonySound_1", "AgonySound_2", "AgonySound_3", "AgonySound_4", "AgonySound_5", "AgonySound_6" })
			{
				Add<AudioSource>(Obj(sound, manager.transform));
			}
		}

		/// <summary>
		/// The player's moving clips with the root motion they carry (placeholder clip data, units a
		/// second in the player's own axes): walks, a faster run, strafes sideways, backwards.
		/// </summary>
		static RuntimeAnimatorController PlayerClips()
		{
			Dictionary<string, Vector3> clips = new Dictionary<string, Vector3>
			{
				{ "walking", new Vector3(0, 0, 1.5f) }, { "Rifle_WalkFwdLoop", new Vector3(0, 0, 1.5f) },
				{ "Run", new Vector3(0, 0, 5) }, { "Rifle_SprintLoop", new Vector3(0, 0, 5) },
				{ "RunBackward", new Vector3(0, 0, -2) }, { "Rifle_WalkBwdLoop", new Vector3(0, 0, -1.5f) },
				{ "strafeLeft", new Vector3(-1.5f, 0, 0) }, { "Rifle_StrafeLeftLoop", new Vector3(-1.5f, 0, 0) },
				{ "strafeRight", new Vector3(1.5f, 0, 0) }, { "Rifle_StrafeRightLoop", new Vector3(1.5f, 0, 0) }
			};
			RuntimeAnimatorController controller = new RuntimeAnimatorController();
			controller.animationClips = clips.Select(c => new AnimationClip { name = c.Key, averageSpeed = c.Value }).ToArray();
			return controller;
		}

		/// <summary>The right hand of a character with the three weapons and the muzzle flash MainCharacter looks up.</summary>
		static void WeaponHand(GameObject character)
		{
			GameObject hand = Obj("RightHand", character.transform, new Vector3(0.3f, 1.2f, 0.3f));
			foreach (string weapon in new[] { "remmington", "SC_Assault_Rifle", "UMG_Submachinegun" })
			{
				GameObject w = Obj(weapon, hand.transform);
				Add<MeshRenderer>(w);
				Add<AudioSource>(w);
			}
			Add<MeshRenderer>(Obj("WeaponFlash", hand.transform, new Vector3(0, 0, 0.8f)));
		}

		/// <summary>
		/// A car as CarController looks it up: body, door, door detectors, the door stand point, the
		/// camera focus, headlights and four wheel colliders under WheelsHubs with their meshes. The
		/// wheels rest on the ground when the car's y is 0.8. A traffic car drives itself (its
		/// CarAIControl is on); a player car's AI is off.
		/// </summary>
		public static CarController CityCar(string name, int index, Vector3 position, float yaw, bool traffic)
		{
			GameObject car = Obj(name, null, position);
			car.transform.rotation = Quaternion.Euler(0, yaw, 0);
			Add<Rigidbody>(car, r => r.mass = 1000);
			Add<AudioSource>(car);

			GameObject body = Obj("CarBody", car.transform, new Vector3(0, 0.6f, 0));
			Add<BoxCollider>(body, b => b.size = new Vector3(2, 1, 4.4f));
			Add<MeshRenderer>(body);
			Add<MeshRenderer>(Obj("Body", body.transform));
			Add<MeshRenderer>(Obj("Door", body.transform, new Vector3(-1, 0, 0.6f)));
			Add<CarShadow>(Obj("CarShadow", car.transform, new Vector3(0, -0.75f, 0)));

			Add<MeshRenderer>(Obj("CharacterPositionToOpenTheDoor", car.transform, new Vector3(-1.5f, 0, 0.5f)))
				.transform.localRotation = Quaternion.Euler(0, 90, 0);
			foreach (float side in new[] { -1f, 1f })
			{
				GameObject detector = Obj(side < 0 ? "DoorDetector_1" : "DoorDetector_2", car.transform, new Vector3(2.6f * side, 0.4f, 0.5f));
				TriggerBox(detector, new Vector3(2, 2, 2));
				Add<MeshRenderer>(detector);
				Add<DoorDetector>(detector);
			}
			Obj("CameraFocusPoint", car.transform, CarCamera.CAMERA_FOCUS_POINT_BASE);
			Add<Light>(Obj("HeadlightLeftSpot", car.transform, new Vector3(-0.7f, 0.6f, 2.2f)));
			Add<Light>(Obj("HeadlighRightSpot", car.transform, new Vector3(0.7f, 0.6f, 2.2f)));

			GameObject hubs = Obj("WheelsHubs", car.transform);
			string[] wheels = { "FrontRight", "FrontLeft", "RearRight", "RearLeft" };
			foreach (string wheel in wheels)
			{
				Vector3 at = new Vector3(wheel.EndsWith("Right") ? 0.9f : -0.9f, 0, wheel.StartsWith("Front") ? 1.4f : -1.4f);
				GameObject hub = Obj("WheelHub" + wheel, hubs.transform, at);
				Add<WheelCollider>(hub);
				Add<WheelEffects>(hub);
				Add<WheelSkidmark>(hub, s => s.skidmarksPrefab = SkidmarksPrefab());
				Add<MeshRenderer>(Obj("CarWheel" + wheel, hub.transform));
				Add<MeshRenderer>(Obj("SkidMarkCreator", hub.transform, new Vector3(0, -0.5f, 0)));
			}

			CarController controller = Add<CarController>(car, c =>
			{
				c.index = index;
				c.trafficCar = traffic;
				c.SpeedType = SpeedType.MPH;
				c.carDamageSmokePrefab = DamageSmokePrefab();
			});
			Add<CarAIControl>(car, a => a.enabled = traffic);
			Add<CarStats>(car);
			Add<DestructibleObject>(car);
			return controller;
		}

		static Skidmark skidmarksPrefab;
		static GameObject damageSmokePrefab;

		/// <summary>The shared skid mark holder each wheel instantiates; one prefab for the whole run.</summary>
		static Skidmark SkidmarksPrefab()
		{
			if (!skidmarksPrefab)
			{
				skidmarksPrefab = Prefab(Add<Skidmark>(Obj("Skidmarks")).gameObject).GetComponent<Skidmark>();
			}
			return skidmarksPrefab;
		}

		static GameObject DamageSmokePrefab()
		{
			if (!damageSmokePrefab)
			{
				damageSmokePrefab = Obj("CarDamageSmoke");
				Add<EllipsoidParticleEmitter>(damageSmokePrefab, e => e.emit = false);
				Prefab(damageSmokePrefab);
			}
			return damageSmokePrefab;
		}

		/// <summary>
		/// A loop of waypoints round the block east of the start (CarManager splines it into five
		/// points each), and CarManagerExtended in city mode with one plain traffic car prefab.
		/// </summary>
		static void BuildCityRoute()
		{
			GameObject container = Obj("WayPoints");
			Vector3[] corners = { new Vector3(30, 0, -150), new Vector3(30, 0, 150), new Vector3(230, 0, 150), new Vector3(230, 0, -150) };
			for (int i = 0; i < corners.Length; i++)
			{
				GameObject wp = Obj("WayPoint_" + i, container.transform, corners[i]);
				Add<MeshRenderer>(wp);
				int index = i;
				City.WayPoints.Add(Add<WayPoint>(wp, w => w.index = index));
				GameObject detector = Obj("WayPointDetector", wp.transform, new Vector3(0, 1, 0));
				TriggerBox(detector, new Vector3(12, 4, 12));
				Add<WayPointDetector>(detector);
			}

			CarController traffic = CityCar("TrafficCar", 900, Vector3.zero, 0, true);
			Prefab(traffic.gameObject);

			GameObject manager = Obj("CarManager");
			City.CarManager = Add<CarManagerExtended>(manager, m =>
			{
				m.closedCircuitsAI = false;
				m.LockedObjectMaterial = new Material();
				m.trafficCarPrefabList.Add(traffic);
			});
			Add<GenericCircuitConfigurator>(Obj("CircuitConfigurator"));
			Add<WeaponManager>(Obj("WeaponManager"));
			Add<SpecialFunctions>(Obj("SpecialFunctions"));
		}

		/// <summary>The minimap with its camera and arrows, the mission manager and the drivable vehicle icons.</summary>
		static void BuildCityMiniMapAndMissions()
		{
			GameObject map = Obj("MiniMap");
			GameObject mapCamera = Obj("MiniMapCamera", map.transform, new Vector3(0, 500, 0));
			City.MiniMapCamera = Add<Camera>(mapCamera);
			City.MiniMap = Add<MiniMap>(map, m =>
			{
				m.GenericMiniMapArrowWithFogPrefab = MarkerPrefab("GenericMiniMapArrowWithFog");
				m.GenericMiniMapArrowForEnemiesPrefab = MarkerPrefab("GenericMiniMapArrowForEnemies");
			});

			City.MissionIndicatorPrefab = MarkerPrefab("GenericMiniMapIndicator");
			Add<TextMesh>(Obj("TextIndicator", City.MissionIndicatorPrefab.transform, new Vector3(0, 1, 0)));
			GameObject missions = Obj("MissionManager");
			foreach (string sound in new[] { "MissionStarted", "MissionCompleted", "GetMoneySound" })
			{
				Add<AudioSource>(Obj(sound, missions.transform));
			}
			City.MissionManager = Add<MissionManager>(missions, m =>
			{
				m.GenericMiniMapIndicatorPrefab = City.MissionIndicatorPrefab;
				m.MiniMapCamera = City.MiniMapCamera;
			});

			City.DrivableVehicles = Add<DrivableVehicleManager>(Obj("DrivableVehicleManager"), d =>
			{
				d.GenericMiniMapIconForDrivableCarsPrefab = MarkerPrefab("GenericMiniMapIconForDrivableCars");
				foreach (CarController car in City.Cars)
				{
					d.carList.Add(car.gameObject);
				}
			});
		}

		static GameObject MarkerPrefab(string name)
		{
			GameObject marker = Obj(name);
			Add<MeshRenderer>(marker);
			return Prefab(marker);
		}

		/// <summary>
		/// The in-game HUD as InGameHudManagerExtended and CharacterManager look it up: the in-game
		/// container with the scores panel, boards, bars and the control groups of on-screen buttons,
		/// and outside it the countdown, contract and pause / race-over screens.
		/// </summary>
		static void BuildCityHud()
		{
			GameObject hud = new GameObject("InGameHud", typeof(RectTransform));
			Add<AudioSource>(hud);
			City.Hud = Add<InGameHudManagerExtended>(hud, h =>
			{
				h.repairSound = new AudioClip();
				h.slowMotionSound1 = new AudioClip();
				h.slowMotionSound2 = new AudioClip();
				h.blastSound = new AudioClip();
				h.carDamageTexture1 = new Sprite();
				h.carDamageTexture2 = new Sprite();
				h.carDamageTexture3 = new Sprite();
				h.carDamageTexture4 = new Sprite();
			});

			Transform inGame = HudObject("InGameContainer", hud.transform, Vector3.zero).transform;
			City.HudInGame = inGame;
			Transform scores = HudObject("ScoresContainer", inGame, Vector3.zero).transform;
			HudBoard("ActualLapsScore", scores, -400, 260);
			HudBoard("ActualCarPositionScore", scores, -400, 230);
			HudBoard("ActualEarnedCash", scores, -200, 260);
			HudBoard("ActualKilledPeople", scores, -200, 230);
			HudBoard("ActualKilledAnimals", scores, -200, 200);
			HudBoard("ActualTimeLeft", scores, 0, 260);
			HudBoard("LifeBar", scores, 200, 260);
			HudBoard("ActualCarSpeed", inGame, 380, -250);
			HudBoard("ActualDistanceToNextTarget", inGame, 380, -220);
			HudBoard("ActualDamageLevel", inGame, 380, -190);
			HudBoard("WrongWay", inGame, 0, 150, "WRONG WAY");
			HudBoard("RaceInformation", inGame, 0, 100);
			HudBoard("MissionInformation", inGame, 0, 60);
			HudObject("FuelBar", inGame, new Vector3(200, 230, 0));
			HudObject("Crosshair", inGame, Vector3.zero);
			CartoonImage("HitBG", inGame, Vector3.zero);
			for (int i = 1; i <= 3; i++)
			{
				CartoonImage("StarLevel_" + i, inGame, new Vector3(300 + 40 * i, 200, 0));
			}
			GameObject miniMapView = new GameObject("MiniMapView", typeof(RectTransform), typeof(RawImage));
			miniMapView.transform.SetParent(inGame, false);
			miniMapView.transform.localPosition = new Vector3(-400, -200, 0);
			Add<RTTManager>(miniMapView, r => r.camera_A = City.MiniMapCamera);
			HudButton("EnterOrGetOutOfTheCar", "EnterOrGetOutOfTheCar", inGame, new Vector3(420, 0, 0));

			Transform character = HudObject("CharacterButtons", inGame, Vector3.zero).transform;
			HudButton("ChangeWeapon", "ChangeWeapon", character, new Vector3(420, 100, 0));
			HudButton("Action", "Action", character, new Vector3(420, -150, 0));
			HudButton("Jump", "Jump", character, new Vector3(330, -200, 0));

			Transform carButtons = HudObject("CarButtons", inGame, Vector3.zero).transform;
			HudButton("Accel", "Accel", carButtons, new Vector3(420, -200, 0));
			HudButton("Brake", "Brake", carButtons, new Vector3(330, -200, 0));
			HudButton("RepairButton", "Repair", carButtons, new Vector3(420, 150, 0));
			HudButton("ReloadCar", "ReloadCar", carButtons, new Vector3(420, 100, 0));
			HudButton("BlastButton", "Blast", carButtons, new Vector3(330, 100, 0));
			HudButton("SlowMotion", "SlowMotion", carButtons, new Vector3(330, 150, 0));
			HudButton("ChangeCamera", "ChangeCamera", carButtons, new Vector3(240, 150, 0));
			HudButton("PoliceSiren", "PoliceSiren", carButtons, new Vector3(240, 100, 0));
			HudButton("BuyFuelButton", "BuyFuelButton", carButtons, new Vector3(0, 0, 0));
			HudButton("PlayVideoButton", "PlayVideo", carButtons, new Vector3(0, -60, 0));
			HudButton("PlayVideoButtonSec", "PlayVideoSec", carButtons, new Vector3(0, -60, 0));

			Transform steering = HudObject("SteeringButtons", inGame, Vector3.zero).transform;
			HudButton("Left", "Left", steering, new Vector3(-420, -200, 0));
			HudButton("Right", "Right", steering, new Vector3(-330, -200, 0));
			HudObject("MovementJoystickAir", inGame, new Vector3(-380, -180, 0));

			Transform extra = HudObject("ExtraButtons", inGame, Vector3.zero).transform;
			HudButton("Pause", "Pause", extra, new Vector3(460, 260, 0));
			HudButton("GunShop", "GunShop", extra, new Vector3(400, 260, 0));

			Transform countdown = HudObject("StartIndicators", hud.transform, Vector3.zero).transform;
			foreach (string indicator in new[] { "StartIndicator_0 ", "StartIndicator_1", "StartIndicator_2", "StartIndicator_3" })
			{
				CartoonImage(indicator, countdown, Vector3.zero);
			}
			// The HUD plays these by activating them: they start inactive.
			foreach (string sound in new[] { "sound_go", "sound_1", "sound_2", "sound_3", "sound_raceOver" })
			{
				Add<AudioSource>(Obj(sound, hud.transform)).gameObject.SetActive(false);
			}

			CartoonImage("ContractKillerBG", hud.transform, Vector3.zero);
			HudBoard("ContractKillerText", hud.transform, 0, 50);

			Transform pause = HudObject("PauseMenu", hud.transform, Vector3.zero).transform;
			City.HudPauseMenu = pause;
			CartoonImage("PauseBG", pause, Vector3.zero);
			CartoonImage("RaceOverBG", pause, Vector3.zero);
			HudBoard("RaceOverRacePosition", pause, 0, 150);
			HudBoard("RaceOverKilledPeople", pause, 0, 110);
			HudBoard("RaceOverKilledAnimals", pause, 0, 80);
			HudBoard("RaceOverActualCash", pause, 0, 50);
			HudBoard("RaceOverTotalCash", pause, 0, 20);
			HudButton("ReloadScene", "ReloadScene", pause, new Vector3(0, -150, 0));
			BackButton back = Add<BackButton>(UIButton("BackButton", pause, null).gameObject);
			back.GetComponent<Button>().onClick.AddListener(back.OnClick);
			ContinueButton resume = Add<ContinueButton>(UIButton("ContinueButton", pause, null).gameObject);
			resume.GetComponent<Button>().onClick.AddListener(resume.OnClick);
			ContinueButton bail = Add<ContinueButton>(UIButton("WatchVideoToGetBail", pause, () => Config.instance.ShowVideoAds()).gameObject);
			bail.GetComponent<Button>().onClick.AddListener(bail.OnClick);
		}

		/// <summary>A HUD element: an image on a rect transform at a local position.</summary>
		static GameObject HudObject(string name, Transform parent, Vector3 position)
		{
			GameObject go = new GameObject(name, typeof(RectTransform));
			go.transform.SetParent(parent, false);
			go.transform.localPosition = position;
			Add<Image>(go);
			return go;
		}

		static CartoonImage2D CartoonImage(string name, Transform parent, Vector3 position)
		{
			return Add<CartoonImage2D>(HudObject(name, parent, position));
		}

		static CartoonScoreBoard2D HudBoard(string name, Transform parent, float x, float y, string text = "")
		{
			CartoonScoreBoard2D board = Board(name, parent, text);
			board.transform.localPosition = new Vector3(x, y, 0);
			return board;
		}

		/// <summary>An on-screen button on the object objectName, forwarding to the virtual button buttonName.</summary>
		static ButtonHandler HudButton(string objectName, string buttonName, Transform parent, Vector3 position)
		{
			return Add<ButtonHandler>(HudObject(objectName, parent, position), b => b.Name = buttonName);
		}
	}
}
