/*
 * Holds the city helpers shared by the mission, HUD and ad tests, followed by the mission tests
 * themselves. Town.City seeds the saved list of done missions so that a chosen mission is the one
 * offered, then plays through the menu and the shop and waits for the loading screen. The other
 * helpers move the player, take contracts, enter vehicles and read boards and saved totals. Each
 * mission test drives one mission to payment, failure or its chained follow-up, then checks the
 * saved cash and the done flags.
 */
using System;
using System.Linq;
using Example;
using Solvedor;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>City runs for the mission, HUD and ad tests.</summary>
	static class Town
	{
		/// <summary>Boots with every mission below index saved as done, and plays from the menu into the city.</summary>
		public static Run City(int below = 0, Action setup = null, bool settle = true)
		{
			Run run = new Run(setup: () =>
			{
				setup?.Invoke();
				ConfigSaver saver = new ConfigSaver();
				// Only the listed indices under below are marked done; for example, below 12 marks
				// 1, 2, 3, 10 and 11, so mission 12 is offered, while the default of 0 marks none.
				foreach (int i in new[] { 1, 2, 3, 10, 11, 12, 13, 14, 15 }.Where(i => i < below)) { saver.parameters.listOfDoneMissions[i] = 1; }
				saver.SaveConfig();
			});
			// The menu's Play, then the weapon shop's Continue.
			run.Do("frames 10", "down PlayButton", "frames 1", "up PlayButton", "frames 10", "click ContinueButton", "frames 8");
			Assert.Equal("City", Application.loadedLevelName);
			// The loading background fades out (and lifts any pause) before play begins.
			for (int i = 0; settle && i < 40 && SceneConnector.SCENE_CONNECTOR.LoadingBG.gameObject.activeSelf; i++) { run.Frames(5); }
			return run;
		}

		/// <summary>Puts the player at a spot (what happens there is meant, not the walk there).</summary>
		public static void Walk(Run run, Transform to) { Example.City.Player.transform.position = to.position - Vector3.up; run.Frames(3); }

		/// <summary>The player walks into the offered mission and takes the contract.</summary>
		public static GenericMission Start(Run run, int index)
		{
			Walk(run, Scenes.Missions[index].transform);
			run.Do("click ContinueButton", "frames 3");
			return Scenes.Missions[index];
		}

		/// <summary>The player walks to the vehicle's door and gets in.</summary>
		public static void Drive(Run run, Component vehicle)
		{
			Walk(run, vehicle.transform.Find("DoorDetector_1"));
			run.Do("down EnterOrGetOutOfTheCar", "frames 1", "up EnterOrGetOutOfTheCar");
			// Polls up to 30 times, five frames apart, until the character reports being inside
			// the car, and returns without failing if that never happens.
			for (int i = 0; i < 30 && CharacterManager.state != CharacterManager.cState.insideThecar; i++) { run.Frames(5); }
		}

		/// <summary>
		/// A 1000-point shot at the character's own position is used as a certain kill.
		/// </summary>
		public static void Kill(MainCharacter c) { c.Shoot(c.transform.position, 1000, false, "test"); }

		public static string Text(string name) { return Engine.Objects.First(g => g.name == name).GetComponent<CartoonScoreBoard2D>().text; }

		/// <summary>
		/// A mission counts as offered only when it is both active and enabled.
		/// </summary>
		public static int[] Offered() { return Scenes.Missions.Values.Where(m => m.gameObject.activeSelf && m.missionEnabled).Select(m => m.index).ToArray(); }

		public static string Letter(int index) { return Scenes.Missions[index].indicator.GetComponentInChildren<TextMesh>().text; }

		public static void Paid(int cash, params int[] done)
		{
			ConfigParameters saved = new ConfigSaver().parameters;
			// A fresh saver reads the values back from disk, and the cash must equal the starting
			// 10000 plus the expected rewards.
			Assert.Equal(10000 + cash, saved.actualTotalCash);
			Assert.All(done, i => Assert.Equal(1, saved.listOfDoneMissions[i]));
		}
	}

	public class MissionTests
	{
		[Fact]
		public void LowestMissionIsOfferedStartedPaidSavedAndChainsItsLinkedMission()
		{
			using (Run run = Town.City())
			{
				// With nothing done, only mission 1 is offered, marked A, with its indicator
				// raised to height 400 above it.
				Assert.Equal(new[] { 1 }, Town.Offered());
				Assert.Equal("A", Town.Letter(1));
				Vector3 spot = Scenes.Missions[1].transform.position;
				Assert.Equal(new Vector3(spot.x, 400, spot.z), Scenes.Missions[1].indicator.transform.position);
				Town.Walk(run, Scenes.Missions[1].transform);
				Assert.Contains("ContractKillerText: Gangster Escobar has sent", run.Show());
				// Reaching the contact pauses time until the contract is taken.
				Assert.Equal(0, Time.timeScale);
				run.Do("click ContinueButton", "frames 2");
				Assert.Contains("RaceInformation: MISSION STARTED!", run.Show());
				Assert.Equal(1, Time.timeScale);

				MainCharacter assassin = ((Mission_1)Scenes.Missions[1]).enemyList[0];
				Assert.True(assassin.gameObject.activeSelf);
				Town.Kill(assassin);
				// 450 frames give the mission time to end and pay.
				run.Frames(450);
				Assert.Equal("You get 500$", Town.Text("RaceInformation"));
				Town.Paid(500, 1);
				Assert.Contains("ContractKillerText: KILL SOMETHING", run.Show());

				// The linked story mission finishes on its first working frame, then pays.
				run.Do("click ContinueButton", "frames 220");
				// Both missions are now saved as done with 1000 paid in all, and mission 3 is
				// offered next.
				Town.Paid(1000, 1, 2);
				Assert.Equal(new[] { 3 }, Town.Offered());
				run.NoErrors();
			}
		}

		[Fact]
		public void FailedOrDeadMissionIsOfferedAgain()
		{
			// Seeding the missions below 12 as done makes mission 12, marked L, the one offered.
			using (Run run = Town.City(12))
			{
				Assert.Equal(new[] { 12 }, Town.Offered());
				Assert.Equal("L", Town.Letter(12));
				Mission_12 m = (Mission_12)Town.Start(run, 12);
				Assert.Contains("MissionInformation: YOU HAVE 120 SECONDS LEFT!", run.Show());
				Assert.True(m.contactOrMoneyObject.activeSelf);
				City.Player.transform.position = Vector3.zero;

				// Fast forward through the 120 seconds with the game's own time-scale cap.
				SceneConnector.timeScaleLimiterCounter = 1e6f;
				SceneConnector.maxTimeScale = 50;
				run.Frames(125);
				SceneConnector.maxTimeScale = 1;
				run.Frames(2);
				Assert.Equal("MISSION FAILED!", Town.Text("RaceInformation"));
				Assert.Equal(GenericMission.cState.inactive, m.state);
				Assert.False(m.contactOrMoneyObject.activeSelf);
				Assert.Equal(new[] { 12 }, Town.Offered());

				// Dying during the mission also ends it; after the bail video it is offered again
				// and is still not saved as done.
				Town.Start(run, 12);
				Town.Kill(MainCharacter.MAIN_CHARACTER);
				run.Frames(2);
				Assert.False(m.contactOrMoneyObject.activeSelf);
				run.Do("click WatchVideoToGetBail", "frames 12");
				Assert.Equal(new[] { 12 }, Town.Offered());
				Assert.Equal(0, new ConfigSaver().parameters.listOfDoneMissions[12]);
				run.NoErrors();
			}
		}

		[Fact]
		public void TheContactWandersAroundHerOwnSpot()
		{
			using (Run run = Town.City(12))
			{
				GameObject katrina = ((Mission_12)Town.Start(run, 12)).contactOrMoneyObject;
				UnityEngine.AI.NavMeshAgent agent = katrina.GetComponent<UnityEngine.AI.NavMeshAgent>();
				// Waits up to 1500 frames for the contact's navigation agent to get a path.
				for (int i = 0; i < 1500 && !agent.hasPath; i++) { run.Frames(1); }
				// The destination must fall within 57 units of the point (-250, 0, 250).
				Assert.InRange(Vector3.Distance(new Vector3(-250, 0, 250), agent.destination), 0f, 57f);
			}
		}

		/// <summary>
		/// Mission 13 is finished by killing its enemies and mission 15 by deactivating them;
		/// either way it pays 500.
		/// </summary>
		[Theory]
		[InlineData(13, true)]
		[InlineData(15, false)]
		public void AssassinMissionEndsWhenEveryEnemyIsDeadOrGone(int index, bool kill)
		{
			using (Run run = Town.City(index))
			{
				GenericAssassinMission m = (GenericAssassinMission)Town.Start(run, index);
				// The start message counts the enemies in the mission's list.
				Assert.Contains(m.enemyList.Count + " ENEMIES STILL ALIVE!", run.Show());
				m.enemyList.ForEach(e => { if (kill) { Town.Kill(e); } else { e.gameObject.SetActive(false); } });
				run.Frames(450);
				Town.Paid(500, index);
				Assert.All(m.enemyList, e => Assert.False(e.gameObject.activeSelf));
				run.NoErrors();
			}
		}

		[Fact]
		public void FoundMoneyChainsThePoliceChaseWithTheSirenForced()
		{
			using (Run run = Town.City(10))
			{
				// Walking onto the money finishes mission 10 and offers the chained police chase.
				Mission_10 m10 = (Mission_10)Town.Start(run, 10);
				Town.Walk(run, m10.contactOrMoneyObject.transform);
				run.Frames(230);
				Town.Paid(500, 10);
				Assert.Contains("ContractKillerText: The police were watching", run.Show());

				Mission_11 m11 = (Mission_11)Town.Start(run, 11);
				// Taking mission 11 forces the siren situation, and finishing it clears the siren
				// again.
				Assert.True(CharacterManager.CHARACTER_MANAGER.specialSirenSituation);
				Assert.Contains("MissionInformation: 2 ASSASSINS STILL ALIVE!", run.Show());
				Assert.NotNull(GameObject.Find("StarLevel_3"));
				m11.enemyList.ForEach(Town.Kill);
				run.Frames(450);
				Assert.False(CharacterManager.CHARACTER_MANAGER.specialSirenSituation);
				Town.Paid(1000, 10, 11);
				run.NoErrors();
			}
		}

		[Fact]
		public void StolenCarMustBeDrivenAwayThenLeftBehind()
		{
			using (Run run = Town.City(14))
			{
				Mission_14 m = (Mission_14)Town.Start(run, 14);
				Assert.Contains("MissionInformation: FIND THE VEHICLE!", run.Show());
				Assert.True(m.CarPlaceIndicator.activeInHierarchy);
				Town.Drive(run, m.genericVehicle);
				run.Do("down Accel", "frames 100", "up Accel");
				// The distance shows as a whole number of metres with no leading zero.
				Assert.Matches("MissionInformation: [1-9][0-9]*m", run.Show());

				// Moving the vehicle 600 units along z meets the drive-away goal.
				m.genericVehicle.transform.position += new Vector3(0, 0, 600);
				run.Frames(60);
				Assert.Contains("MissionInformation: LEAVE THE VEHICLE!", run.Show());
				run.Do("down EnterOrGetOutOfTheCar", "frames 1", "up EnterOrGetOutOfTheCar", "frames 150");
				Assert.Contains("MissionInformation: RUN FROM VEHICLE!", run.Show());
				// Stepping 101 units away along x finishes the run-away stage, after which the
				// vehicle is removed and 500 is paid.
				City.Player.transform.position += new Vector3(101, 0, 0);
				run.Frames(220);
				Assert.False(m.genericVehicle.gameObject.activeSelf);
				Town.Paid(500, 14);
				run.NoErrors();
			}
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void PlaneMustStayAirborneForTwentyTwoSeconds(bool stayUp)
		{
			using (Run run = Town.City(3))
			{
				GenericMission m = Town.Start(run, 3);
				Town.Drive(run, UnityEngine.Object.FindObjectsOfType<AirController>().First(a => !a.weAreAnHelicopter));
				// Holding the climb axis with throttle lifts the plane and starts the flying
				// count.
				run.Do("axis VerticalAir 1", "down Accel", "frames 150");
				Assert.Contains(" SECONDS FLYING!", run.Show());
				if (stayUp)
				{
					// 1250 more frames keep the plane up long enough to pass the airborne
					// requirement.
					run.Frames(1250);
					Town.Paid(500, 3);
				}
				else
				{
					// Cutting the throttle and diving ends the flight, and the mission fails
					// within 100 frames.
					run.Do("up Accel", "axis VerticalAir -1", "frames 100");
					Assert.Equal("MISSION FAILED!", Town.Text("RaceInformation"));
					Assert.Equal(GenericMission.cState.inactive, m.state);
				}
				run.NoErrors();
			}
		}
	}
}
