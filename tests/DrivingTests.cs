// Driving in the city: the player's car (buttons, tilt, drive types, speed cap, gears, brakes, 2D
// lock), its extras, damage, skid marks, cameras, checkpoints, laps and cash givers.
using System.Linq;
using System.Reflection;
using Example;
using MISANOR.OneClickCarCreator;
using Solvedor;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using BasicFunctions = MISANOR.OneClickCarCreator.BasicFunctions;

namespace Tests
{
	public class DrivingTests
	{
		/// <summary>Boots, reaches the city and, unless told not to, gets into the first car.</summary>
		static Run InCar(out CarController car, bool enter = true)
		{
			// Seeded like the city tests. The enter press is followed by up to 150 frames waiting
			// for the inside flag, then one more frame, and the run fails if the player is still
			// outside.
			Run run = new Run(setup: () => UnityEngine.Random.InitState(7));
			run.Reach(3);
			car = City.Cars[0];
			if (enter)
			{
				run.Do("down EnterOrGetOutOfTheCar", "frames 1", "up EnterOrGetOutOfTheCar");
				for (int i = 0; i < 150 && !CharacterManager.CHARACTER_MANAGER.GetWeAreInsideThecar(); i++) { run.Frames(1); }
				run.Frames(1);
				Assert.True(CharacterManager.CHARACTER_MANAGER.GetWeAreInsideThecar());
			}
			return run;
		}

		static WheelCollider Wheel(CarController car, string name)
		{
			// Wheel colliders are found by child name, for example WheelHubFrontLeft.
			return BasicFunctions.GetTransformInChildsByName(car.transform, "WheelHub" + name).GetComponent<WheelCollider>();
		}

		static string Hud(string board) { return GameObject.Find(board).GetComponent<CartoonScoreBoard2D>().text; }

		static Rigidbody Body(CarController car) { return car.GetComponent<Rigidbody>(); }

		[Fact]
		public void AccelAndLeftDriveAndTurnTheCarAndTheHudShowsItsSpeed()
		{
			using (Run run = InCar(out CarController car))
			{
				run.Do("down Accel", "frames 150");
				Assert.True(car.transform.position.z > 20 && car.Revs > 0);
				// The HUD speed is its first word, and the test allows it up to 3 below
				// CurrentSpeed.
				Assert.InRange(int.Parse(Hud("ActualCarSpeed").Split(' ')[0]), car.CurrentSpeed - 3, car.CurrentSpeed);
				run.Do("down Left", "frames 20");
				Assert.Equal(-car.MaximumSteerAngle, Wheel(car, "FrontLeft").steerAngle);
				// Full left lock gives -MaximumSteerAngle, and a heading between 300 and 359 means
				// the car has turned left from 0.
				Assert.InRange(car.transform.eulerAngles.y, 300, 359);
				run.NoErrors();
			}
		}

		[Theory]
		[InlineData(0, "Right", 0f, 10f)]
		[InlineData(1, null, -0.5f, -5f)]
		[InlineData(1, null, 3f, 10f)]
		public void ButtonsOrTiltSteerTheFrontWheels(int input, string button, float tilt, float angle)
		{
			using (Run run = InCar(out CarController car))
			{
				// Input 0 steers with buttons, where Right gives 10, and input 1 steers by tilt.
				// The cases show 10 degrees per unit of tilt, with -0.5 giving -5, and a limit of
				// 10, so 3 also gives 10; rear wheels never steer.
				GameConfiguration.SELECTED_INPUT_INDEX = input;
				run.Do("tilt " + tilt, button == null ? "" : "down " + button, "frames 2");
				Assert.Equal(angle, Wheel(car, "FrontRight").steerAngle, 3);
				Assert.Equal(0f, Wheel(car, "RearRight").steerAngle);
			}
		}

		[Theory]
		[InlineData(CarDriveType.FourWheelDrive, new[] { "FrontRight", "FrontLeft", "RearRight", "RearLeft" })]
		[InlineData(CarDriveType.FrontWheelDrive, new[] { "FrontRight", "FrontLeft" })]
		[InlineData(CarDriveType.RearWheelDrive, new[] { "RearRight", "RearLeft" })]
		public void AccelDrivesTheWheelsOfTheDriveTypeAndTractionControlCutsTorqueWhileTheySlip(CarDriveType type, string[] driven)
		{
			using (Run run = InCar(out CarController car))
			{
				car.carDriveType = type;
				run.Do("down Accel", "frames 3");
				foreach (string w in new[] { "FrontRight", "FrontLeft", "RearRight", "RearLeft" })
				{
					// 2500 torque is split evenly over the driven wheels: 625 each for four, 1250
					// each for two.
					Assert.Equal(driven.Contains(w) ? 2500f / driven.Length : 0f, Wheel(car, w).motorTorque, 2);
				}
				// SlipLimit -1 makes every wheel count as slipping, and two frames later traction
				// control has taken 10 off.
				car.SlipLimit = -1;
				run.Frames(2);
				Assert.Equal(2500f / driven.Length - 10, Wheel(car, driven[0]).motorTorque, 2);
			}
		}

		[Theory]
		[InlineData(SpeedType.MPH, 13.41f)]
		[InlineData(SpeedType.KPH, 8.33f)]
		public void SpeedIsCappedInTheCarsUnit(SpeedType unit, float metresPerSecond)
		{
			using (Run run = InCar(out CarController car))
			{
				car.SpeedType = unit;
				car.TopSpeed = 30;
				run.Do("down Accel", "frames 150");
				// TopSpeed 30 is read in the car's unit: 30 mph is 13.41 m/s and 30 kph is 8.33
				// m/s.
				Assert.Equal(metresPerSecond, Body(car).velocity.magnitude, 1);
			}
		}

		[Fact]
		public void GearsStepUpThroughEqualSpeedBandsAndRevsFollow()
		{
			using (Run run = InCar(out CarController car))
			{
				// GearNum is private and is read by reflection. It is 2 when speed 50 is reached
				// and 4 after 300 more frames, with the revs near the top.
				FieldInfo gear = typeof(CarController).GetField("GearNum", BindingFlags.NonPublic | BindingFlags.Instance);
				run.Do("down Accel");
				while (car.CurrentSpeed < 50) { run.Frames(1); }
				Assert.Equal(2, gear.GetValue(car));
				run.Frames(300);
				Assert.Equal(4, gear.GetValue(car));
				Assert.True(car.Revs > 0.95f);
			}
		}

		[Fact]
		public void BrakeBrakesAboveFiveMphGoingForwardAndReversesOtherwise()
		{
			using (Run run = InCar(out CarController car))
			{
				// From standstill Brake reverses the car, with the motor torque at -ReverseTorque.
				run.Do("down Brake", "frames 50");
				Assert.True(car.transform.position.z < -1);
				Assert.Equal(-car.ReverseTorque, Wheel(car, "FrontLeft").motorTorque);
				run.Do("up Brake", "down Accel");
				// Waits until the car moves forward at 45 or more, so Brake is tested while moving
				// forward. Brake then sets BrakeTorque on the front and rear wheels, slows the car
				// and plays the brake sound.
				while (car.CurrentSpeed < 45 || Body(car).velocity.z < 0) { run.Frames(1); }
				float speed = car.CurrentSpeed;
				run.Do("up Accel", "down Brake", "frames 2");
				Assert.Equal(car.BrakeTorque, Wheel(car, "FrontLeft").brakeTorque);
				Assert.Equal(car.BrakeTorque, Wheel(car, "RearLeft").brakeTorque);
				Assert.True(car.CurrentSpeed < speed && CharacterManager.CHARACTER_MANAGER.BrakeSound.isPlaying);
			}
		}

		[Fact]
		public void LockedTo2DKeepsThePlaneWithoutSteeringAndPitchesInTheAir()
		{
			using (Run run = InCar(out CarController car))
			{
				car.lockedTo2D = true;
				car.manual2DRotationAllowedIn = true;
				run.Do("down Accel", "down Left", "frames 60");
				// The 2D lock keeps x at the spawn's 2.2 and ignores Left. In the air after Blast,
				// manual rotation pitches the car, with an angular x below -0.2.
				Assert.Equal(2.2f, car.transform.position.x, 3);
				Assert.Equal(0f, Wheel(car, "FrontLeft").steerAngle);
				Assert.Equal(RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ, Body(car).constraints);
				run.Do("down Blast", "frames 15");
				Assert.True(car.GetAllWheelsInTheAir() && Body(car).angularVelocity.x < -0.2f);
			}
		}

		[Fact]
		public void ReloadRepairAndSlowMotion()
		{
			using (Run run = InCar(out CarController car))
			{
				ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash = 150;
				car.GetComponent<DestructibleObject>().Hit(1, 30, "test");
				run.Do("down Accel", "frames 100", "up Accel", "down ReloadCar", "frames 1", "up ReloadCar");
				// Reload puts the car back at (2.2, 2.8, 0) at rest, whatever speed it had.
				Assert.True(Vector3.Distance(new Vector3(2.2f, 2.8f, 0), car.transform.position) < 0.001f);
				Assert.Equal(Vector3.zero, Body(car).velocity);
				run.Do("down Repair", "frames 1", "up Repair");
				Assert.Equal(25f, car.GetDamageLevel());
				// Repair costs 100 and takes 5 off the damage, so 150 cash becomes 50 and 30
				// damage becomes 25. A fresh ConfigSaver is read so that the saved cash is
				// checked.
				Assert.Equal(50, new ConfigSaver().parameters.actualTotalCash);
				run.Do("down SlowMotion", "frames 2", "up SlowMotion");
				// Slow motion sets the time scale to 0.2, and it is back to 1 after 200 frames.
				Assert.Equal(0.2f, Time.timeScale);
				run.Frames(200);
				Assert.Equal(1f, Time.timeScale);
				run.NoErrors();
			}
		}

		[Fact]
		public void RepairWithoutTheCashBuysNothing()
		{
			using (Run run = InCar(out CarController car))
			{
				ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash = 80;
				car.GetComponent<DestructibleObject>().Hit(1, 30, "test");
				run.Do("down Repair", "frames 1");
				// With 80 cash, below the cost of 100, neither the damage nor the saved cash
				// changes.
				Assert.Equal(30f, car.GetDamageLevel());
				Assert.Equal(80, new ConfigSaver().parameters.actualTotalCash);
			}
		}

		[Fact]
		public void BlastThrowsTheCarUpOnlyFromTheGround()
		{
			using (Run run = InCar(out CarController car))
			{
				run.Do("down Blast", "frames 1", "up Blast", "frames 5");
				float up = Body(car).velocity.y;
				Assert.True(up > 20);
				// A second Blast in the air adds nothing, so gravity has lowered the upward speed.
				run.Do("down Blast", "frames 1");
				Assert.True(Body(car).velocity.y < up);
			}
		}

		[Fact]
		public void WithoutDrivingAllowedTheHandbrakeHoldsTheCar()
		{
			using (Run run = InCar(out CarController car))
			{
				// A parked car is held with float.MaxValue brake torque. Running out of fuel
				// clears driveAllowed, and the driven car gets the same hold and stops.
				Assert.Equal(float.MaxValue, Wheel(City.Cars[1], "RearLeft").brakeTorque);
				run.Do("down Accel", "frames 100");
				CharacterManager.CHARACTER_MANAGER.actualFuel = 0;
				run.Frames(10);
				Assert.False(car.driveAllowed);
				Assert.Equal(float.MaxValue, Wheel(car, "RearLeft").brakeTorque);
				Assert.True(car.CurrentSpeed < 1);
			}
		}

		[Fact]
		public void CrashingIntoTheParkedPoliceCarDamagesTheCar()
		{
			using (Run run = InCar(out CarController car))
			{
				// Backs up, then drives and turns into the parked police car.
				run.Do("down Brake", "frames 80", "up Brake", "down Accel", "frames 65", "down Left", "frames 130");
				Assert.True(car.GetDamageLevel() > 0);
				// The HUD shows the damage truncated to an integer, followed by %.
				Assert.Equal((int)car.GetDamageLevel() + "%", Hud("ActualDamageLevel"));
				run.NoErrors();
			}
		}

		/// <summary>
		/// The cases fit damage = (impact - 5) × factor, for example 15 at factor 2 giving 20 and 5
		/// giving 0.
		/// </summary>
		[Theory]
		[InlineData(5f, 1f, 0f)]
		[InlineData(15f, 1f, 10f)]
		[InlineData(15f, 2f, 20f)]
		public void CollisionsDamageByImpactSpeedAboveTheMinimum(float impact, float factor, float damage)
		{
			// load: false gives an empty scene, so the component is tested on its own.
			using (Run run = new Run(load: false))
			{
				DestructibleObject d = new GameObject("car", typeof(DestructibleObject)).GetComponent<DestructibleObject>();
				d.collisionDamageFactor = factor;
				d.OnCollisionEnter(new Collision { relativeVelocity = new Vector3(0, 0, -impact) });
				Assert.Equal(damage, d.GetDamageLevel(), 3);
			}
		}

		[Theory]
		[InlineData(25f, 1, false)]
		[InlineData(26f, 2, false)]
		[InlineData(50f, 2, true)]
		[InlineData(51f, 3, true)]
		[InlineData(76f, 4, true)]
		public void DamageBandsPickTheRepairIconAndSmokeShowsFromFifty(float damage, int band, bool smoke)
		{
			using (Run run = InCar(out CarController car, false))
			{
				car.GetComponent<DestructibleObject>().Hit(2, damage / 2, "test");
				run.Frames(2);
				// The expected sprite is read by reflection from the field carDamageTexture plus
				// the band.
				Sprite icon = (Sprite)typeof(InGameHudManagerExtended).GetField("carDamageTexture" + band).GetValue(City.Hud);
				Assert.Same(icon, GameObject.Find("RepairButton").GetComponent<Image>().sprite);
				Assert.Equal(smoke, car.GetComponentInChildren<EllipsoidParticleEmitter>().emit);
			}
		}

		[Fact]
		public void FullDamageDestroysTheCarAndRepairOrReactivationRestoresIt()
		{
			using (Run run = InCar(out CarController car))
			{
				GameObject hubs = BasicFunctions.GetTransformInChildsByName(car.transform, "WheelsHubs").gameObject;
				// 130 damage stops at 100. The wheel hubs go off and the fake wheels appear where
				// the real ones were; Repair with 100 cash brings both back at 95.
				car.GetComponent<DestructibleObject>().Hit(1, 130, "test");
				Assert.Equal(100f, car.GetDamageLevel());
				Assert.False(hubs.activeSelf);
				Transform fake = BasicFunctions.GetTransformInChildsByName(car.transform, "CarWheelFrontLeft_fake");
				Assert.True(fake.gameObject.activeSelf);
				Assert.Equal(BasicFunctions.GetTransformInChildsByName(car.transform, "CarWheelFrontLeft").position, fake.position);
				ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash = 100;
				run.Do("down Repair", "frames 1");
				Assert.True(hubs.activeSelf && !fake.gameObject.activeSelf && car.GetDamageLevel() == 95);

				CarController traffic = Object.FindObjectsOfType<CarController>().First(c => c.trafficCar);
				traffic.GetComponent<DestructibleObject>().Hit(1, 100, "test");
				// A destroyed traffic car checked against a point 1000 above is switched off with
				// its damage reset to 0.
				traffic.CheckActivation(Scenes.Obj("far", null, 1000 * Vector3.up).transform);
				Assert.False(traffic.gameObject.activeSelf);
				Assert.Equal(0f, traffic.GetDamageLevel());
			}
		}

		[Fact]
		public void LandingAfterABlastSkidsWithOneTyreSoundAtATime()
		{
			using (Run run = InCar(out CarController car))
			{
				run.Do("down Accel", "down Left", "frames 100", "down Blast", "frames 1", "up Blast");
				int most = 0;
				for (int i = 0; i < 450; i++)
				{
					run.Frames(1);
					// Tracks, over 450 frames after a turning blast, the most wheels playing skid
					// audio at once, which must be exactly one.
					most = Mathf.Max(most, car.GetComponentsInChildren<WheelEffects>().Count(w => w.PlayingAudio));
				}
				Assert.Equal(1, most);
				SkidMarkSection[] marks = GameObject.Find("_SKIDMARKS").GetComponentsInChildren<Skidmark>().SelectMany(s => s.sections).ToArray();
				// Skid marks with distinct left and right points exist, and no traffic car carries
				// a WheelSkidmark.
				Assert.Contains(marks, m => m.lastIndex >= 0 && m.posl != m.posr);
				Assert.DoesNotContain(Object.FindObjectsOfType<CarController>(), c => c.trafficCar && c.GetComponentInChildren<WheelSkidmark>());
				run.NoErrors();
			}
		}

		[Fact]
		public void RaceCameraFollowsTheCarAndChangeCameraSetsTerrainDetail()
		{
			using (Run run = InCar(out CarController car))
			{
				run.Do("down Accel", "frames 100");
				Transform cam = City.RaceCamera.transform;
				Assert.True(City.RaceCamera.activeInHierarchy);
				Assert.InRange(Vector3.Distance(cam.position, car.GetCameraFocusPoint().position), 5, 12);
				// Behind the car means a negative dot product with its forward direction.
				Assert.True(Vector3.Dot(cam.position - car.transform.position, car.transform.forward) < 0);
				Terrain terrain = Object.FindObjectOfType<Terrain>();
				run.Do("down ChangeCamera", "frames 2", "up ChangeCamera", "frames 1");
				Assert.Equal(CarCamera.CameraType.lateral, City.RaceCamera.GetComponent<RaceCamera>().cameraType);
				// The first ChangeCamera press gives the lateral view and a terrain pixel error of
				// 5; three more presses give 200.
				Assert.Equal(5f, terrain.heightmapPixelError);
				for (int i = 0; i < 3; i++) { run.Do("down ChangeCamera", "frames 2", "up ChangeCamera", "frames 1"); }
				Assert.Equal(200f, terrain.heightmapPixelError);
				Transform chase = GameObject.Find("ChaseCamera").transform;
				Assert.True(Vector3.Distance(chase.position, car.transform.TransformPoint(0, 3, -3)) < 10);
				chase.GetComponent<cameraFollow>().smoothRotation = false;
				run.Frames(1);
				// With smooth rotation off, the chase camera's up is within 60 degrees of the
				// car's up after one frame.
				Assert.True(Vector3.Dot(chase.up, car.transform.up) > 0.5f);
				run.NoErrors();
			}
		}

		[Fact]
		public void SmoothFollowKeepsTheCharacterCameraBehindAndAboveThePlayer()
		{
			using (Run run = new Run())
			{
				run.Reach(3);
				run.Frames(100);
				Transform cam = City.CharacterCamera.transform, focus = City.Player.transform.Find("CameraFocus");
				Vector3 flat = cam.position - focus.position;
				flat.y = 0;
				// The character camera keeps 4 units of horizontal distance from the focus point
				// and stays 1.5 above it.
				Assert.Equal(4f, flat.magnitude, 2);
				Assert.Equal(focus.position.y + 1.5f, cam.position.y, 1);
			}
		}

		[Fact]
		public void DrivingTheRoutePassesTheFirstCheckpointAndReloadGoesBackToIt()
		{
			using (Run run = InCar(out CarController car))
			{
				// The route has 20 points.
				Assert.Equal(20, CarManager.CAR_MANAGER.GetWayPointList().Count);
				run.Do("down Accel", "down Right", "frames 225", "up Right", "frames 250");
				Assert.Equal(1, car.GetActualWayPointIndex());
				// From -1: two route points passed, each reached once.
				Assert.Equal(1, car.GetComponent<CarStats>().numWayPointsPassed);
				Assert.Equal("Lap 0/3", Hud("ActualLapsScore"));
				Assert.EndsWith(" m", Hud("ActualDistanceToNextTarget"));
				run.Do("down ReloadCar", "frames 1");
				// Reload returns the car to the first checkpoint, (30, y, -150).
				Assert.Equal(new Vector3(30, car.transform.position.y, -150), car.transform.position);
				run.NoErrors();
			}
		}

		[Theory]
		[InlineData(0, 1)]
		[InlineData(5, 0)]
		public void OnlyTheTargetedRoutePointAdvancesTheCar(int point, int index)
		{
			using (Run run = InCar(out CarController car, false))
			{
				WayPoint wp = CarManager.CAR_MANAGER.GetWayPointList()[point];
				// Only point 0 is a checkpoint. Reporting the car at point 0 moves its index to 1,
				// while point 5 leaves it at 0, and neither counts as passed.
				Assert.Equal(point == 0, wp.isACheckPoint);
				wp.NewObjectDetected(car.gameObject);
				Assert.Equal(index, car.GetActualWayPointIndex());
				Assert.Equal(0, car.GetComponent<CarStats>().numWayPointsPassed);
			}
		}

		[Fact]
		public void StandingAfterPassingAnotherRoutePointShowsWrongWayAfterTwoSeconds()
		{
			using (Run run = InCar(out CarController car))
			{
				CarManager.CAR_MANAGER.GetWayPointList()[5].NewObjectDetected(car.gameObject);
				// After point 5 the car stands still; WrongWay is absent at 90 frames and shown by
				// 150.
				run.Frames(90);
				Assert.Null(GameObject.Find("WrongWay"));
				run.Frames(60);
				Assert.NotNull(GameObject.Find("WrongWay"));
			}
		}

		[Fact]
		public void OneLapPicksUpEveryCashGiverOnTheRouteAndTheNewLapBringsThemBack()
		{
			using (Run run = InCar(out CarController car))
			{
				GameObject giver = GameObject.Find("CashGiver_0");
				// Another car's collider leaves the giver on, so only the player's car collects
				// it.
				giver.SendMessage("OnTriggerEnter", City.Cars[1].GetComponentInChildren<BoxCollider>());
				Assert.True(giver.activeSelf);
				// The car's own AI drives it once round the road the route takes, from the first
				// checkpoint, with the traffic out of its way.
				GameObject.Find("_TRAFFIC").SetActive(false);
				car.transform.position = new Vector3(30, 1, -150);
				car.GetComponent<CarAIControl>().enabled = true;
				string cash = "";
				// The car's AI drives until the lap board changes. The cash is read before each
				// frame, so it holds the board's value just before the lap completes: 10400$.
				for (int i = 0; i < 2000 && Hud("ActualLapsScore") == "Lap 0/3"; i++) { cash = Hud("ActualEarnedCash"); run.Frames(1); }
				Assert.Equal("Lap 1/3", Hud("ActualLapsScore"));
				Assert.Equal("10400$", cash);
				run.Frames(2);
				// The new lap brings the giver back.
				Assert.True(giver.activeSelf);
			}
		}
	}
}
