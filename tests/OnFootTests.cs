// On foot: the player character, getting in and out of vehicles, fuel, flying and the dog, played in the city.
using System.Linq;
using System.Reflection;
using Example;
using MISANOR.OneClickCarCreator;
using Solvedor;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class OnFootTests
	{
		/// <summary>
		/// Me and Manager read the static singletons on every access, so they always reach the
		/// instances made by the current run's scene rather than ones left from an earlier test.
		/// </summary>
		static MainCharacter Me { get { return MainCharacter.MAIN_CHARACTER; } }
		static CharacterManager Manager { get { return CharacterManager.CHARACTER_MANAGER; } }

		/// <summary>
		/// Seeds Unity's random generator with 3 in the setup hook, which runs after the host reset
		/// and before scene 0 loads, so each run starts from the same random sequence. It then goes
		/// to build index 3, the city, and lets 10 frames pass. The caller owns and disposes the
		/// returned run.
		/// </summary>
		static Run InCity()
		{
			Run run = new Run(setup: () => UnityEngine.Random.InitState(3));
			run.Reach(3);
			run.Frames(10);
			return run;
		}

		/// <summary>
		/// Holds a named button down for exactly one frame, so a script that polls for a press or a
		/// release sees each of them once.
		/// </summary>
		static void Press(Run run, string button) { run.Do("down " + button, "frames 1", "up " + button); }

		/// <summary>
		/// True only for an object with exactly this name that is active in the hierarchy, so an
		/// object under an inactive parent counts as hidden.
		/// </summary>
		static bool Shown(string name) { return Engine.Objects.Any(g => g.name == name && g.activeInHierarchy); }

		/// <summary>
		/// Reads layer 0 of the player's animator by state name; during a transition Unity reports
		/// the state being left.
		/// </summary>
		static bool Playing(string clip) { return City.Player.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(clip); }

		/// <summary>
		/// Find returns null when the hand has no child of that name, so an unknown weapon name
		/// throws instead of returning false.
		/// </summary>
		static bool Holding(string weapon) { return City.Player.transform.Find("RightHand/" + weapon).gameObject.activeSelf; }

		static AirController Air(string name) { return GameObject.Find(name).GetComponent<AirController>(); }

		/// <summary>
		/// Reads the private state field by reflection and compares its text, such as "flying" or
		/// "grounded"; renaming the field or its values breaks these tests only when they run.
		/// </summary>
		static string AirState(AirController a)
		{
			return typeof(AirController).GetField("state", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(a).ToString();
		}

		/// <summary>Puts the player at the vehicle's left door (getting in is meant here, not the walk) and gets in with F.</summary>
		static void Board(Run run, GenericVehicleController v)
		{
			// One unit below the left door detector puts the player inside its trigger. The 2
			// frames let the detector register him before F, and the 100 frames after release
			// cover getting in before the assertion.
			City.Player.transform.position = v.DoorDetector_1.position - Vector3.up;
			run.Do("frames 2", "key F", "frames 1", "keyup F", "frames 100");
			Assert.True(Manager.GetWeAreInsideThecar());
		}

		[Fact]
		public void WalkTurnDrawAndShootACarFromTheStart()
		{
			using (Run run = InCity())
			{
				// The player starts at the origin, so after moving, his z and the camera's change
				// in z must agree to 2 decimals.
				Vector3 camera = Camera.main.transform.position;
				// Vertical at 0.6 plays the walk clip; at 1 the run clip takes over within 2
				// frames.
				run.Do("axis Vertical 0.6", "frames 20");
				Assert.True(Playing("walking"));
				run.Do("axis Vertical 1", "frames 2");
				Assert.True(Playing("Run"));
				// Distance covered over the 22 frames of walking and running.
				Assert.InRange(City.Player.transform.position.z, 0.8f, 1.5f);
				Assert.Equal(City.Player.transform.position.z, Camera.main.transform.position.z - camera.z, 2);
				// Mouse X at 1 for 25 frames turns the player himself by 40 to 80 degrees of yaw;
				// the 10 frames with no input let the turn settle.
				run.Do("axis Vertical 0", "axis Mouse X 1", "frames 25", "axis Mouse X 0", "frames 10");
				Assert.InRange(City.Player.transform.eulerAngles.y, 40f, 80f);
				// With the default unlocks the first press draws the remmington model. After 40
				// frames of drawing the crosshair is fully opaque.
				Press(run, "ChangeWeapon");
				run.Frames(40);
				Assert.True(Holding("remmington"));
				Assert.Equal(1f, City.Hud.Crosshair.color.a);
				// The test counts the shot as a hit on a car when the log contains "Shoot car".
				Press(run, "Action");
				Assert.True(run.Logged("Shoot car"));
				run.NoErrors();
			}
		}

		/// <summary>
		/// Each row pairs an input with the clip it must play and the unit direction (x, z) it must
		/// move along: backward -z, A -x, D +x, W +z.
		/// </summary>
		[Theory]
		[InlineData("axis Vertical -1", "RunBackward", 0f, -1f)]
		[InlineData("key A", "strafeLeft", -1f, 0f)]
		[InlineData("key D", "strafeRight", 1f, 0f)]
		[InlineData("key W", "walking", 0f, 1f)]
		public void MovementInputPicksTheClipThatMovesThePlayerItsWay(string input, string clip, float x, float z)
		{
			using (Run run = InCity())
			{
				run.Do(input, "frames 50");
				Assert.True(Playing(clip));
				Vector3 moved = City.Player.transform.position;
				// The start is the origin, so the position is the displacement. Its dot product
				// with the expected direction is the distance moved, 1 to 4 units in 50 frames.
				// The cross product is near zero only for motion along that axis: moving (0, 0, 2)
				// on W gives dot 2 and cross 0.
				Assert.InRange(Vector3.Dot(moved, new Vector3(x, 0, z)), 1f, 4f);
				Assert.Equal(0f, Vector3.Cross(moved, new Vector3(x, 0, z)).magnitude, 2);
			}
		}

		/// <summary>
		/// Either bare-hand attack turns on both the kick and the punch detectors. They are still
		/// on after 45 frames and off by 55, which brackets one second.
		/// </summary>
		[Theory]
		[InlineData("Action", "vincent@kick")]
		[InlineData("Jump", "vincent@a cross punch - loop")]
		public void BareHandedAttacksKeepTheDetectorsOnForOneSecond(string button, string clip)
		{
			using (Run run = InCity())
			{
				Press(run, button);
				Assert.True(Playing(clip));
				run.Frames(45);
				Assert.True(Shown("KickDetector") && Shown("PunchDetector"));
				run.Frames(10);
				Assert.False(Shown("KickDetector") || Shown("PunchDetector"));
			}
		}

		/// <summary>
		/// unlocked fills the four slots of listOfUnlockedWeapons. cycle is the weapon held after
		/// each press, with null for bare hands. Row 2 locks slot 2, so SC_Assault_Rifle is skipped
		/// and remmington is followed by UMG_Submachinegun. Row 3 locks slot 1 and starts at
		/// SC_Assault_Rifle.
		/// </summary>
		[Theory]
		[InlineData(new[] { 1, 1, 0, 0 }, new[] { "remmington", null })]
		[InlineData(new[] { 1, 1, 0, 1 }, new[] { "remmington", "UMG_Submachinegun", null })]
		[InlineData(new[] { 1, 0, 1, 1 }, new[] { "SC_Assault_Rifle", "UMG_Submachinegun", null })]
		public void ChangeWeaponSkipsLockedWeapons(int[] unlocked, string[] cycle)
		{
			using (Run run = InCity())
			{
				// Written on the live saver after the city has loaded, so the next press reads
				// them without a save.
				for (int i = 0; i < 4; i++) { ConfigSaver.CONFIG_SAVER.parameters.listOfUnlockedWeapons[i] = unlocked[i]; }
				foreach (string weapon in cycle)
				{
					Press(run, "ChangeWeapon");
					run.Frames(2);
					// After each press all three models are checked, and only the expected one may
					// be active; GetWeHaveAWeapon is false only on bare hands.
					foreach (string w in new[] { "remmington", "SC_Assault_Rifle", "UMG_Submachinegun" })
					{
						Assert.Equal(w == weapon, Holding(w));
					}
					Assert.Equal(weapon != null, Me.GetWeHaveAWeapon());
				}
			}
		}

		[Theory]
		[InlineData("police")]
		[InlineData("pedestrian")]
		[InlineData("nothing")]
		public void AShotHitsWhatTheCentreRayMeets(string target)
		{
			using (Run run = InCity())
			{
				// A spot chosen away from the start; the 60 frames let the weapon come out before
				// aiming.
				City.Player.transform.position = new Vector3(-50, 0, -60);
				Press(run, "ChangeWeapon");
				run.Frames(60);
				Ray ray = Camera.main.ScreenPointToRay(new Vector2(0.5f * Screen.width, 0.5f * Screen.height));
				// The ray goes through the screen centre. The police target stands 4 units along
				// it and one unit lower, so his body is on the ray.
				Vector3 at = ray.GetPoint(4f) - Vector3.up;
				MainCharacter police = CrowdGenerator.CROWD_GENERATOR.policeList[0];
				NewCityCrowd walker = Engine.Objects.Select(g => g.GetComponent<NewCityCrowd>()).First(c => c != null);
				// Strength divides a hit, as the strength theory below shows with 30 over 2
				// costing 15, so the check only bounds the loss to between 2 and 19.9.
				if (target == "police") { police.gameObject.SetActive(true); police.transform.position = at; police.ownStrength = 10; }
				if (target == "pedestrian")
				{
					// Behind a mission spot and a door detector: trigger-only boxes that shots pass.
					walker.gameObject.SetActive(true);
					// The walker stands on the ground 7.5 along the ray, with y zeroed. The door
					// detector at 5 and the mission spot at 6 lie between gun and walker, so one
					// kill shows the shot passed through both.
					walker.transform.position = Vector3.Scale(ray.GetPoint(7.5f), new Vector3(1, 0, 1));
					City.Cars[2].DoorDetector_1.position = ray.GetPoint(5f);
					Scenes.Missions[1].transform.position = ray.GetPoint(6f);
				}
				// The button is held for one frame and never released: a single shot.
				run.Do("down Action", "frames 1");
				switch (target)
				{
					case "police": Assert.InRange(100f - police.GetLife(), 2f, 19.9f); break;
					case "pedestrian": Assert.Equal(1, CarManagerExtended.CAR_MANAGER_EXTENDED.actualKilledPeople); break;
					// With nothing on the ray, the shot leaves a spark particle where it meets
					// scenery.
					default: Assert.Contains(Engine.Objects, g => g.name.StartsWith("SparkParticle")); break;
				}
			}
		}

		[Fact]
		public void PoliceHitsFlashTheHudUntilDeathAndRResurrects()
		{
			using (Run run = InCity())
			{
				run.Do("key T", "frames 1", "keyup T");
				// Waits up to 300 frames for the first drop from 100 life. One frame later the
				// HitBG overlay must be on and the HUD must show the current life.
				for (int i = 0; i < 300 && Me.GetLife() == 100; i++) { run.Frames(1); }
				run.Frames(1);
				Assert.True(Shown("HitBG"));
				Assert.Contains("LifeBar: Life " + Me.GetLife() + "%", run.Show());
				// Waits up to 600 frames for death. A dead player's Hips rigidbody is
				// non-kinematic; R brings back 100 life and makes it kinematic again.
				for (int i = 0; i < 600 && !Me.GetDied(); i++) { run.Frames(1); }
				run.Frames(2);
				Assert.False(City.Player.transform.Find("Hips").GetComponent<Rigidbody>().isKinematic);
				run.Do("key R", "frames 1", "keyup R", "frames 1");
				Assert.Equal(100f, Me.GetLife());
				Assert.True(City.Player.transform.Find("Hips").GetComponent<Rigidbody>().isKinematic);
				run.NoErrors();
			}
		}

		/// <summary>
		/// The loss is hit over ownStrength and life stops at zero. 30 over 1 leaves 70, 30 over 2
		/// costs 15 and leaves 85, and 150 over 1 would reach -50, so it stops at 0 and the player
		/// dies.
		/// </summary>
		[Theory]
		[InlineData(1f, 30f, 70f)]
		[InlineData(2f, 30f, 85f)]
		[InlineData(1f, 150f, 0f)]
		public void AHitCostsItsStrengthOverOwnStrength(float ownStrength, float hit, float life)
		{
			using (Run run = InCity())
			{
				Me.ownStrength = ownStrength;
				Me.Shoot(Vector3.zero, hit, false, "test");
				Assert.Equal(life, Me.GetLife());
				Assert.Equal(life == 0f, Me.GetDied());
			}
		}

		[Fact]
		public void DeathEndsTheRaceAndContinueResurrectsAndReloads()
		{
			using (Run run = InCity())
			{
				// 1000 damage kills at once. Two frames later the bail video button is shown and
				// the continue button is not.
				Me.Shoot(Vector3.zero, 1000, false, "test");
				run.Frames(2);
				Assert.True(Shown("WatchVideoToGetBail") && !Shown("ContinueButton"));
				// The click resurrects him at once with 100 life. Eight more frames must leave the
				// character shown, the game unpaused and life still 100.
				run.Do("click WatchVideoToGetBail");
				Assert.False(Me.GetDied());
				Assert.Equal(100f, Me.GetLife());
				run.Frames(8);
				Assert.True(Shown("MainCharacter") && !GameConfigurationExtended.PAUSE_MODE);
				Assert.Equal(100f, Me.GetLife());
				run.NoErrors();
			}
		}

		[Fact]
		public void EnterDriveAndLeaveTheCarWithTheButton()
		{
			using (Run run = InCity())
			{
				// The player starts near car 0, so the enter button shows from the first check.
				Assert.True(Shown("EnterOrGetOutOfTheCar"));
				Press(run, "EnterOrGetOutOfTheCar");
				run.Frames(10);
				// Ten frames after the press he is entering, the door camera is in use, the door
				// stands at 90 degrees and the entering clip plays. 90 frames later he is inside
				// with the door shut, and player and dog are hidden.
				Assert.Equal(CharacterManager.cState.enteringTheCar, CharacterManager.state);
				Assert.Equal("OpenTheDoorCamera", Camera.main.name);
				Assert.Equal(90f, City.Cars[0].Door.localEulerAngles.y, 1);
				Assert.True(Playing("InLeftCar"));
				run.Frames(90);
				Assert.True(Manager.GetWeAreInsideThecar());
				Assert.Equal(0f, City.Cars[0].Door.localEulerAngles.y, 1);
				Assert.Equal("RaceCamera", Camera.main.name);
				Assert.True(City.Cars[0].driveAllowed);
				Assert.False(City.Player.activeSelf || City.PlayerDog.activeSelf);
				AudioSource open = Manager.transform.Find("CarDoorOpen").GetComponent<AudioSource>();
				// A 0.3 second clip on the door-open source lets the later check see that its
				// sound has ended.
				open.clip = new AudioClip { length = 0.3f };
				Press(run, "EnterOrGetOutOfTheCar");
				for (int i = 0; i < 100 && !Manager.GetWeAreOutOfTheCar(); i++) { run.Frames(1); }
				Assert.True(Manager.GetWeAreOutOfTheCar());
				// The door opened over a second ago; its sound played once and is over.
				Assert.False(open.isPlaying);
				// Set at the door, above the ground, he falls back onto it within a second, and the car is unhurt.
				run.Frames(50);
				Assert.Equal(0f, City.Player.transform.position.y, 1);
				Assert.Equal(0f, City.Cars[0].GetDamageLevel());
				Assert.Equal("CharacterCamera", Camera.main.name);
				Assert.True(City.Player.activeSelf && City.PlayerDog.activeSelf);
				Assert.False(City.Cars[0].driveAllowed);
				run.NoErrors();
			}
		}

		[Fact]
		public void GettingInAndOutOfACarParkedAtAnAngleThreeTimesLeavesItUndamaged()
		{
			using (Run run = InCity())
			{
				// A 45 degree yaw moves the door off the axes; Board places the player from the
				// detector's position, so he still stands at the door.
				City.Cars[0].transform.rotation = Quaternion.Euler(0, 45, 0);
				for (int i = 0; i < 3; i++)
				{
					Board(run, City.Cars[0]);
					// Each round goes in with Board and comes out with F and 100 frames; three
					// rounds must add no damage.
					run.Do("key F", "frames 1", "keyup F", "frames 100");
					Assert.True(Manager.GetWeAreOutOfTheCar());
				}
				Assert.Equal(0f, City.Cars[0].GetDamageLevel());
			}
		}

		[Fact]
		public void AwayFromCarsTheEnterButtonHidesAndFDoesNothing()
		{
			using (Run run = InCity())
			{
				// Far from every car; the 60 frames let the detectors notice he has left before F
				// is pressed.
				City.Player.transform.position = new Vector3(-50, 0, 40);
				run.Do("frames 60", "key F", "frames 2");
				Assert.False(Shown("EnterOrGetOutOfTheCar"));
				Assert.True(Manager.GetWeAreOutOfTheCar());
			}
		}

		[Fact]
		public void FuelDrainsOneUnitASecondAndTheBarFollows()
		{
			using (Run run = InCity())
			{
				Board(run, City.Cars[0]);
				float before = Manager.actualFuel;
				// The test treats 50 frames as one second: fuel drops by 1 within 0.01, and the
				// FuelBar's x scale is the real fuel over 100.
				run.Frames(50);
				Assert.Equal(1f, before - Manager.actualFuel, 2);
				Assert.Equal(Manager.GetRealFuel() / 100f, GameObject.Find("FuelBar").transform.localScale.x, 3);
				run.NoErrors();
			}
		}

		/// <summary>
		/// The test treats 500 as the fuel price. With 600 cash the buy button and the second video
		/// button show; with 100 only the video button shows.
		/// </summary>
		[Theory]
		[InlineData(600, "BuyFuelButton")]
		[InlineData(100, "PlayVideo")]
		public void AnEmptyTankStopsTheCarUntilARefill(int cash, string button)
		{
			using (Run run = InCity())
			{
				ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash = cash;
				Board(run, City.Cars[0]);
				// 0.1 fuel runs out within the 10 frames.
				Manager.actualFuel = 0.1f;
				run.Frames(10);
				Assert.False(City.Cars[0].driveAllowed);
				Assert.Equal(cash >= 500, Shown("BuyFuelButton") && Shown("PlayVideoButtonSec"));
				Assert.Equal(cash < 500, Shown("PlayVideoButton"));
				Press(run, button);
				// A video pays a frame or more after it is shown; the purchase is at once, 500 cash, saved.
				Assert.Equal(button == "BuyFuelButton", Manager.actualFuel > 0f);
				run.Frames(5);
				// A refill gives 300, and the 299 to 300 range allows for the drain over the 5
				// frames.
				Assert.InRange(Manager.actualFuel, 299f, 300f);
				Assert.True(City.Cars[0].driveAllowed);
				// A new ConfigSaver reads the file again, which shows the 500 deduction was saved.
				if (cash >= 500) { Assert.Equal(cash - 500, new ConfigSaver().parameters.actualTotalCash); }
				run.NoErrors();
			}
		}

		[Fact]
		public void FlyTheHelicopterUpForwardRoundAndDown()
		{
			using (Run run = InCity())
			{
				AirController heli = Air("Helicopter");
				Transform rotor = heli.transform.Find("Rotor");
				Board(run, heli);
				// The rotor turns from the first frame in the seat, with its sound playing.
				Quaternion spin = rotor.localRotation;
				run.Frames(1);
				Assert.NotEqual(spin, rotor.localRotation);
				Assert.True(rotor.GetComponent<AudioSource>().isPlaying);
				run.Do("down Accel", "frames 25");
				Assert.Equal("flying", AirState(heli));
				Vector3 up = heli.transform.position;
				Assert.True(up.y > 3);
				// W with D for 20 frames moves it forward more than 1 in z, yaws it 20 to 30
				// degrees and banks body_main to a z angle of 330 to 340, that is -30 to -20.
				run.Do("key W", "key D", "frames 20");
				Assert.True(heli.transform.position.z > up.z + 1);
				Assert.InRange(heli.transform.eulerAngles.y, 20f, 30f);
				Assert.InRange(heli.transform.Find("body_main").localEulerAngles.z, 330f, 340f);
				// The F pressed in the air doesn't get him out: after 350 frames he is still
				// inside and the helicopter has landed. The second F gets him out, silences the
				// rotor and resets its rotation.
				run.Do("keyup D", "keyup W", "key F", "frames 1", "keyup F", "up Accel", "frames 350");
				Assert.True(Manager.GetWeAreInsideThecar());
				Assert.Equal("grounded", AirState(heli));
				run.Do("key F", "frames 1", "keyup F", "frames 100");
				Assert.True(Manager.GetWeAreOutOfTheCar());
				Assert.False(rotor.GetComponent<AudioSource>().isPlaying);
				Assert.Equal(Quaternion.identity, rotor.localRotation);
				Assert.False(Me.GetDied());
				run.NoErrors();
			}
		}

		[Fact]
		public void AHelicopterPlacedFacingEastKeepsItsHeadingAndBanksAboutItsOwnAxis()
		{
			// The scene builder is private. Registering it under index 3 with a setup that turns
			// the helicopter to 90 degrees makes the city load with it facing east.
			MethodInfo build = typeof(Scenes).GetMethod("BuildCity", BindingFlags.NonPublic | BindingFlags.Static);
			using (Run run = new Run(setup: () => Engine.RegisterScene(3, "City", () =>
				{
					build.Invoke(null, null);
					GameObject.Find("Helicopter").transform.rotation = Quaternion.Euler(0, 90, 0);
				})))
			{
				run.Reach(3);
				AirController heli = Air("Helicopter");
				Board(run, heli);
				run.Do("down Accel", "frames 25", "key W", "key D", "frames 20");
				// The inputs match the test above, so the yaw is 90 plus the 20 to 30 turn. The
				// bank stays on body_main's own z, with x near 0.
				Assert.InRange(heli.transform.eulerAngles.y, 110f, 120f);
				Vector3 bank = heli.transform.Find("body_main").localEulerAngles;
				Assert.Equal(0f, bank.x, 2);
				Assert.InRange(bank.z, 330f, 340f);
			}
		}

		[Theory]
		[InlineData("Plane", true)]
		[InlineData("Helicopter", false)]
		public void OnlyAFastCrashIntoAWallKillsThePilot(string name, bool dies)
		{
			using (Run run = InCity())
			{
				AirController air = Air(name);
				GameObject wall = new GameObject("Wall");
				// A wall 40 wide, 400 high and 2 thick, 200 ahead along z.
				wall.AddComponent<BoxCollider>().size = new Vector3(40, 400, 2);
				wall.transform.position = air.transform.position + new Vector3(0, 0, 200);
				Board(run, air);
				run.Do("down Accel", "frames 50");
				// After 50 frames of throttle the plane is still on the ground and the helicopter
				// is flying.
				Assert.Equal(name == "Plane" ? "grounded" : "flying", AirState(air));
				run.Do("key W");
				// W for up to 450 frames. Either vehicle must end within 6 units short of the
				// wall's centre, and only the plane's pilot may die.
				for (int i = 0; i < 450 && !Me.GetDied(); i++) { run.Frames(1); }
				Assert.Equal(dies, Me.GetDied());
				Assert.InRange(air.transform.position.z, wall.transform.position.z - 6, wall.transform.position.z);
			}
		}

		[Fact]
		public void TheSeaKillsThePilot()
		{
			using (Run run = InCity())
			{
				AirController heli = Air("Helicopter");
				Board(run, heli);
				// x 2100 at height 3 puts the helicopter over the sea; 100 frames must kill the
				// pilot.
				heli.transform.position = new Vector3(2100, 3, 0);
				run.Frames(100);
				Assert.True(Me.GetDied());
			}
		}

		[Fact]
		public void TheDogFollowsAgainAfterARide()
		{
			using (Run run = InCity())
			{
				Animator dog = City.PlayerDog.GetComponent<Animator>();
				Board(run, City.Cars[0]);
				run.Do("key F", "frames 1", "keyup F", "frames 100");
				Assert.True(Manager.GetWeAreOutOfTheCar());
				// Fifteen units away the dog's Speed is 6 within 3 frames. After 150 more frames
				// it has stopped 5 to 7.5 units from him.
				City.Player.transform.position = City.PlayerDog.transform.position + new Vector3(15, 0, 0);
				run.Frames(3);
				Assert.Equal(6f, dog.GetFloat("Speed"));
				run.Frames(150);
				Assert.Equal(0f, dog.GetFloat("Speed"));
				Assert.InRange(Vector3.Distance(City.Player.transform.position, City.PlayerDog.transform.position), 5f, 7.5f);
			}
		}

		/// <summary>
		/// Distances of 5, 8 and 12 give Speed 0, 3 and 6 after 3 frames.
		/// </summary>
		[Theory]
		[InlineData(5f, 0f)]
		[InlineData(8f, 3f)]
		[InlineData(12f, 6f)]
		public void TheDogsSpeedFollowsItsDistance(float distance, float speed)
		{
			using (Run run = InCity())
			{
				City.Player.transform.position = City.PlayerDog.transform.position + new Vector3(0, 0, distance);
				run.Frames(3);
				Assert.Equal(speed, City.PlayerDog.GetComponent<Animator>().GetFloat("Speed"));
			}
		}
	}
}
