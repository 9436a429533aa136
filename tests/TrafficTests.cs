// Tests of the AI and traffic cars: the city's traffic from the start, then the AI's
// branches on a traffic car taken to an empty spot of the city.
using System.Linq;
using Example;
using MISANOR.OneClickCarCreator;
using Solvedor;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

namespace Tests
{
	public class TrafficTests
	{
		/// <summary>
		/// The empty spot where LabCar sets one car down on its own.
		/// </summary>
		static readonly Vector3 Lab = new Vector3(-400, 0.8f, 400);

		/// <summary>
		/// Includes inactive cars, ordered by index, which starts at 900.
		/// </summary>
		static CarController[] Traffic() { return GameObject.Find("_TRAFFIC").GetComponentsInChildren<CarController>(true).OrderBy(c => c.index).ToArray(); }

		/// <summary>
		/// The active car closest to the origin, where the player starts.
		/// </summary>
		static CarController Nearest() { return Traffic().Where(c => c.gameObject.activeSelf).OrderBy(c => c.transform.position.magnitude).First(); }

		static void Place(CarController car, Vector3 at)
		{
			car.gameObject.SetActive(true);
			car.transform.position = at;
			car.transform.rotation = Quaternion.identity;
			Rigidbody body = car.GetComponent<Rigidbody>();
			// Zeroing both velocities keeps a moved car from carrying the speed it had before.
			body.velocity = body.angularVelocity = Vector3.zero;
		}

		/// <summary>In the city, a traffic car alone at the lab spot facing +z with a target 100 ahead; the activation checks stop, the other cars sleep.</summary>
		static CarController LabCar(Run run, out Transform target, bool nav = false)
		{
			run.Reach(3);
			// Disabling CarManager stops the distance checks that switch cars on and off, so the
			// cars put to sleep stay asleep.
			City.CarManager.enabled = false;
			// nav selects a car by whether its AI may use the navmesh.
			CarController car = Traffic().First(c => c.GetComponent<CarAIControl>().usingNavMeshAllowed == nav);
			foreach (CarController other in Traffic()) { other.gameObject.SetActive(false); }
			Place(car, Lab);   // a frame to take its traffic speed, then placed again
			run.Frames(1);
			Place(car, Lab);
			target = new GameObject("Target").transform;
			target.position = Lab + 100 * Vector3.forward;
			car.SetTarget(target);
			return car;
		}

		/// <summary>
		/// A second car that doesn't use the navmesh, used as an obstacle or a leader.
		/// </summary>
		static CarController Other(CarController car) { return Traffic().First(c => c != car && c.GetComponent<CarAIControl>().usingNavMeshAllowed == false); }

		[Fact]
		public void TrafficCarDrivesTheRouteFromTheStart()
		{
			using (Run run = new Run(setup: () => Random.InitState(3)))
			{
				run.Reach(3);
				CarController car = Nearest();
				var route = City.CarManager.GetWayPointList();
				// It passed the route point it was spawned on and aims at the next one.
				Assert.Equal((car.index - 900 + 1) % route.Count, car.GetActualWayPointIndex());
				Assert.Same(route[car.GetActualWayPointIndex()].transform, car.GetActualTarget());
				float before = Vector3.Distance(car.transform.position, car.GetActualTarget().position);
				run.Frames(200);
				Assert.True(car.CurrentSpeed > 5);
				// After 200 frames it must go faster than 5 and be at least 5 closer to its
				// target.
				Assert.True(Vector3.Distance(car.transform.position, car.GetActualTarget().position) < before - 5);
				run.NoErrors();
			}
		}

		[Fact]
		public void TrafficCarSteersOffACarAtItsSideFromTheStart()
		{
			using (Run run = new Run(setup: () => Random.InitState(3)))
			{
				run.Reach(3);
				CarController car = Nearest();
				CarController other = Traffic().First(c => c != car);
				// Another car 4 to its right, facing the same way. Within 2 frames the steer must
				// be below -1.5, away from it.
				Place(other, car.transform.position + 4 * car.transform.right);
				other.transform.rotation = car.transform.rotation;
				run.Frames(2);
				Assert.True(car.CurrentSteerAngle < -1.5f, "steer " + car.CurrentSteerAngle);
				run.NoErrors();
			}
		}

		[Fact]
		public void TrafficSpawnsOnEveryRoutePointAndSleepsFarFromThePlayer()
		{
			using (Run run = new Run())
			{
				run.Reach(3);
				var route = City.CarManager.GetWayPointList();
				CarController[] cars = Traffic();
				// Indices run from 900 to 900 plus the point count minus 1, one car per route
				// point.
				Assert.Equal(Enumerable.Range(900, route.Count), cars.Select(c => c.index));
				// The first one stands on route point 0, 150 units from the player: off, at its spawn pose 2 lower.
				CarController car = cars[0];
				Assert.False(car.gameObject.activeSelf);
				Assert.Equal(route[0].transform.position, car.transform.position);

				// Within 15 frames of the player coming 20 away the car switches on. Once he is
				// back at the origin it is off again, at its spawn position, undamaged and no
				// longer crazy, despite the hit and the shot.
				City.Player.transform.position = route[0].transform.position - new Vector3(20, 0, 0);
				run.Frames(15);
				Assert.True(car.gameObject.activeSelf);
				car.GetComponent<DestructibleObject>().Hit(1, 60, "test");
				car.Shoot();
				City.Player.transform.position = Vector3.zero;
				run.Frames(15);
				Assert.False(car.gameObject.activeSelf);
				Assert.Equal(route[0].transform.position, car.transform.position);
				Assert.Equal(0, car.GetDamageLevel());
				Assert.False(car.GetCrazyState());
				run.NoErrors();
			}
		}

		[Fact]
		public void TrafficSpawnsInLowQualityWithACarChosenBeyondTheCitysCars()
		{
			using (Run run = new Run(setup: () => GameConfigurationExtended.SELECTED_CAR_INDEX = 20))
			{
				// Low quality is the default. A selected car index of 20 still spawns the traffic,
				// and the player's car is Cars[0].
				Assert.True(GameConfiguration.LOW_QUALITY_MODE);
				run.Reach(3);
				Assert.Equal(City.CarManager.GetWayPointList().Count, Traffic().Length);
				Assert.Same(City.Cars[0], City.CarManager.GetActualCarController());
				run.NoErrors();
			}
		}

		/// <summary>
		/// With the target 30 ahead at difficulty 0 the throttle depends on the condition: 0.35 to
		/// 0.41 when never braking, 0.11 to 0.14 by distance, and 0.015 to 0.021 when the target is
		/// turned 90 degrees.
		/// </summary>
		[Theory]
		[InlineData(CarAIControl.BrakeConditionType.NeverBrake, 0, 0.35f, 0.41f)]
		[InlineData(CarAIControl.BrakeConditionType.TargetDistance, 0, 0.11f, 0.14f)]
		[InlineData(CarAIControl.BrakeConditionType.TargetDirectionDifference, 90, 0.015f, 0.021f)]
		public void ThrottleFollowsTheBrakeCondition(CarAIControl.BrakeConditionType condition, float targetYaw, float min, float max)
		{
			using (Run run = new Run(setup: () => GameConfiguration.SELECTED_DIFFICULTY_INDEX = 0))
			{
				CarController car = LabCar(run, out Transform target);
				car.GetComponent<CarAIControl>().BrakeCondition = condition;
				target.position = Lab + 30 * Vector3.forward;
				target.rotation = Quaternion.Euler(0, targetYaw, 0);
				run.Frames(1);
				Assert.InRange(car.AccelInput, min, max);
			}
		}

		/// <summary>
		/// Values written before the frame are replaced within one frame. Difficulty 0 gives 1
		/// times base torque, a multiplier of 1 over the limiter (0.5 with 2) and leaves the
		/// cautious distance at 100. Difficulty 4 gives 7 times the torque, 1.25 / 2 = 0.625 and a
		/// cautious distance of 0.
		/// </summary>
		[Theory]
		[InlineData(0, 1f, 1f, 100f)]
		[InlineData(4, 7f, 1.25f, 0f)]
		public void DifficultyScalesTorqueAndSpeedEveryFrame(int difficulty, float torque, float speed, float cautiousDistance)
		{
			using (Run run = new Run(setup: () => GameConfiguration.SELECTED_DIFFICULTY_INDEX = difficulty))
			{
				CarController car = LabCar(run, out _);
				CarAIControl ai = car.GetComponent<CarAIControl>();
				ai.CautiousMaxDistance = 100;
				car.FullTorqueOverAllWheels = 0;
				car.SpecialSpeedMultiplier = 0;
				car.speedLimiter = 2;
				run.Frames(1);
				Assert.Equal(torque * car.BaseMaxTorque, car.FullTorqueOverAllWheels);
				Assert.Equal(speed / car.speedLimiter, car.SpecialSpeedMultiplier, 4);
				Assert.Equal(cautiousDistance, ai.CautiousMaxDistance);
			}
		}

		[Fact]
		public void StuckCarBacksOutForTwoSecondsThenFollowsItsAgentForFour()
		{
			using (Run run = new Run())
			{
				CarController car = LabCar(run, out Transform target, nav: true);
				// A kinematic car can't move. It has no brake after 98 frames and full brake by
				// 105, with no agent yet. By 210 the brake is off and an agent pathing to the
				// target is within 2 of it, and by 410 it brakes again.
				car.GetComponent<Rigidbody>().isKinematic = true;
				NavMeshAgent Agent() { return Engine.Objects.Select(g => g.GetComponent<NavMeshAgent>()).FirstOrDefault(a => a && a.hasPath && a.destination == target.position); }
				run.Frames(98);
				Assert.Equal(0, car.BrakeInput);
				run.Frames(7);
				Assert.Equal(1, car.BrakeInput);
				Assert.Null(Agent());
				run.Frames(105);
				Assert.Equal(0, car.BrakeInput);
				Assert.True(Vector3.Distance(Agent().transform.position, car.transform.position) < 2);
				run.Frames(200);
				Assert.Equal(1, car.BrakeInput);
				run.NoErrors();
			}
		}

		/// <summary>
		/// side -1 expects a steer below -1.5, 1 above 1.5, and 0 within 1 degree. Obstacles ahead
		/// stand at (1.5, 8) and side ones at (4, 1). At aggressivity 1 or 50 the car steers away.
		/// At 1e6 it keeps straight for a car ahead and turns towards one at its side. An invisible
		/// box is ignored, and the side wall row runs in closed-circuit mode.
		/// </summary>
		[Theory]
		[InlineData("box", false, 50f, -1)]
		[InlineData("invisible", false, 50f, 0)]
		[InlineData("car", false, 1f, -1)]
		[InlineData("car", false, 1e6f, 0)]
		[InlineData("side car", false, 1f, -1)]
		[InlineData("side car", false, 1e6f, 1)]
		[InlineData("side wall", true, 50f, -1)]
		public void AiSteersOffOrIntoWhatItMeets(string what, bool closedCircuit, float aggressivity, int side)
		{
			using (Run run = new Run())
			{
				CarController car = LabCar(run, out _);
				CarAIControl ai = car.GetComponent<CarAIControl>();
				car.trafficCar = false;
				ai.closedCircuitsAI = closedCircuit;
				ai.agressivityFactor = aggressivity;
				ai.insanityFactor = 101;
				Vector3 at = Lab + (what.StartsWith("side") ? new Vector3(4, 0, 1) : new Vector3(1.5f, 0, 8));
				if (what.EndsWith("car"))
				{
					Place(Other(car), at);
				}
				else
				{
					GameObject box = new GameObject(what, typeof(BoxCollider));
					box.transform.position = at;
					if (what == "invisible") { box.AddComponent<InvissibleObjectForAI>(); }
					if (what == "side wall") { box.AddComponent<SpecificAIWall>(); }
				}
				run.Frames(1);
				if (side == 0) { Assert.InRange(car.CurrentSteerAngle, -1f, 1f); }
				else { Assert.True(side * car.CurrentSteerAngle > 1.5f, "steer " + car.CurrentSteerAngle); }
			}
		}

		[Theory]
		[InlineData(true, 2.2f)]
		[InlineData(false, 1f)]
		public void ClosedCircuitCarSlowsBehindADrivenAiCar(bool leaderAi, float limiter)
		{
			using (Run run = new Run())
			{
				CarController car = LabCar(run, out _);
				car.trafficCar = false;
				// A leader 8 ahead with limiter 1.5: with its AI on the follower's limiter settles
				// near 2.2, and with it off at 1.
				CarController leader = Other(car);
				Place(leader, Lab + 8 * Vector3.forward);
				leader.speedLimiter = 1.5f;
				leader.GetComponent<CarAIControl>().enabled = leaderAi;
				run.Frames(1);
				Assert.InRange(car.speedLimiter, limiter - 0.05f, limiter + 0.001f);
			}
		}

		[Fact]
		public void ClosedCircuitCarSlowsForAWallAhead()
		{
			using (Run run = new Run())
			{
				CarController car = LabCar(run, out _);
				car.trafficCar = false;
				// A wall 15 ahead sets the limiter to 2 within one frame.
				new GameObject("wall", typeof(BoxCollider), typeof(SpecificAIWall)).transform.position = Lab + 15 * Vector3.forward;
				run.Frames(1);
				Assert.Equal(2f, car.speedLimiter);
			}
		}

		[Theory]
		[InlineData("pedestrian", 4f)]
		[InlineData("player", 1f)]
		[InlineData("dog", 4f)]
		[InlineData("car", 4f)]
		[InlineData("door detector", 0f)]
		public void TrafficCarBrakesForWhatIsAhead(string what, float seconds)
		{
			using (Run run = new Run())
			{
				CarController car = LabCar(run, out _);
				Vector3 at = new Vector3(Lab.x, 0, Lab.z + 6);
				NewCityCrowd crowd = Object.FindObjectOfType<NewCityCrowd>();
				// Decisions come half a second apart, so the counter then runs down.
				for (int i = 0; i < 25 && car.specialBrakeCounter == 0; i++)
				{
					switch (what)
					{
						case "pedestrian": crowd.transform.position = at; City.Player.transform.position = Lab - 20 * Vector3.forward; break;
						case "player": City.Player.transform.position = at; break;
						case "dog": City.PlayerDog.transform.position = at; break;
						case "car": Place(Other(car), at + new Vector3(0, 0.8f, 3)); break;
						default:
							CarController other = Other(car);
							other.gameObject.SetActive(true);
							other.DoorDetector_1.position = at + Vector3.up;
							break;
					}
					run.Frames(1);
				}
				Assert.InRange(car.specialBrakeCounter, seconds - 0.05f, seconds);
				run.Frames(10);
				// Ten frames later the counter is 0.2 lower, 0.02 a frame, and a counter that
				// never started stays at 0.
				Assert.Equal(Mathf.Max(0, seconds - 0.2f), car.specialBrakeCounter, 1);
			}
		}

		[Fact]
		public void ShotTrafficCarRunsFastForNineSeconds()
		{
			using (Run run = new Run())
			{
				CarController car = LabCar(run, out _);
				// A kinematic shot car is still crazy with top speed 100 after 440 frames and back
				// to 10 by 460, which at 0.02 a frame is 8.8 to 9.2 seconds.
				car.GetComponent<Rigidbody>().isKinematic = true;
				car.Shoot();
				run.Frames(440);
				Assert.True(car.GetCrazyState());
				Assert.Equal(100, car.TopSpeed);
				run.Frames(20);
				Assert.False(car.GetCrazyState());
				Assert.Equal(10, car.TopSpeed);
			}
		}
	}
}
