/*
 * Exercises life on foot in the city: pedestrians spawning, wandering and dying from kicks, cars
 * and shots; loot and its cash; police stars, chases and the siren; minimap arrows; drivable cars
 * going back to their spots. Each test opens the city through InCity, which seeds Random with 7 so
 * that spawns and loot amounts repeat. It then moves objects by hand, sends input through Run.Do
 * and advances frames before checking components found in Engine.Objects or by name. The helpers
 * read singletons such as CrowdGenerator.CROWD_GENERATOR and CharacterManager through City.
 */
using System.Collections.Generic;
using System.Linq;
using Example;
using MISANOR.OneClickCarCreator;
using BasicDefines = Solvedor.BasicDefines;
using Solvedor;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class CityLifeTests
	{
		static Run InCity()
		{
			// The seed is set in the setup action, before Reach(3) loads the city, and the ten
			// frames let the city run before a test begins.
			Run run = new Run(setup: () => Random.InitState(7));
			run.Reach(3);
			run.Frames(10);
			return run;
		}

		/// <summary>
		/// GetComponent gives null on objects without a pedestrian, and Where(c =&gt; c) drops
		/// those through Unity's bool conversion; inactive pedestrians stay in the list.
		/// </summary>
		static List<NewCityCrowd> Pedestrians() { return Engine.Objects.Select(g => g.GetComponent<NewCityCrowd>()).Where(c => c).ToList(); }
		/// <summary>
		/// The first active pedestrian in Engine.Objects order, not the one nearest the player.
		/// </summary>
		static NewCityCrowd Near() { return Pedestrians().First(c => c.gameObject.activeSelf); }
		/// <summary>
		/// Death is read from the disabled collider; a revived pedestrian has it enabled again.
		/// </summary>
		static bool Dead(NewCityCrowd c) { return !c.GetComponent<Collider>().enabled; }
		static List<MainCharacter> Police() { return CrowdGenerator.CROWD_GENERATOR.policeList; }
		static int ActivePolice() { return Police().Count(p => p.gameObject.activeSelf); }
		static string RaceInformation() { return GameObject.Find("RaceInformation").GetComponent<CartoonScoreBoard2D>().text; }
		static Transform Child(string container, int i) { return GameObject.Find(container).transform.GetChild(i); }

		[Fact]
		public void PedestriansSpawnWanderAndAKickKillsOneWithScreamBloodLootAndScore()
		{
			using (Run run = InCity())
			{
				// Exactly one pedestrian per spot in Scenes.PedestrianSpots, and no CrowdRespawner
				// exists in this city.
				Assert.Equal(Scenes.PedestrianSpots.Length, GameObject.Find("_CROWD_CONTAINER").transform.childCount);
				Assert.Null(Object.FindObjectOfType<CrowdRespawner>());
				NewCityCrowd victim = Near();
				run.Frames(100);
				// Wandering shows as an active pedestrian more than 0.5 from its basePosition
				// after 100 frames.
				Assert.Contains(Pedestrians(), c => c.gameObject.activeSelf && Vector3.Distance(c.transform.position, c.basePosition) > 0.5f);

				// 1.2 along z from the origin, where the player starts, puts the victim inside the
				// kick's reach; Action held for three frames lands the kick.
				victim.transform.position = new Vector3(0, 0, 1.2f);
				float timer = City.CarManager.raceTimer;
				run.Do("down Action", "frames 3", "up Action");
				Assert.True(Dead(victim));
				Assert.Contains(RaceInformation(), new[] { "That was amazing...", "Get away from me or Die... Haha", "Haha.. I am having fun", "Awesomeness..." });
				Assert.Contains("Killed People: 1", run.Show());
				Assert.Equal(1, City.CharacterManager.actualKills);
				// A kill adds close to ten seconds to the race timer; the 0.1 range allows for the
				// frames that pass during the kick.
				Assert.InRange(City.CarManager.raceTimer - timer, 9.9f, 10f);
				Assert.Single(Engine.Objects, g => g.GetComponent<Blood>() && g.activeSelf);
				Assert.Single(Engine.Objects, g => g.GetComponent<Loot>() && g.activeSelf);
				// The Hips rigidbody stops being kinematic, so the body falls as a ragdoll.
				Assert.False(victim.transform.Find("Hips").GetComponent<Rigidbody>().isKinematic);
				run.NoErrors();
			}
		}

		[Theory]
		[InlineData(true, false)]
		[InlineData(false, true)]
		public void APedestrianKillerThatLooksAtThePlayerKillsOnlyDuringABodyAttack(bool looks, bool dies)
		{
			using (Run run = InCity())
			{
				NewCityCrowd victim = Near();
				victim.transform.position = new Vector3(0, 0, 1.2f);
				GameObject kick = City.Player.transform.Find("KickDetector").gameObject;
				// With needsToLookCharacterState set, the kick detector kills only during a body
				// attack. Switching it on by hand without an attack leaves the victim alive, while
				// without the flag the same contact kills.
				kick.GetComponent<PedestrianKiller>().needsToLookCharacterState = looks;
				kick.SetActive(true);
				run.Frames(2);
				Assert.Equal(dies, Dead(victim));
			}
		}

		[Theory]
		[InlineData(10, false)]
		[InlineData(40, true)]
		public void TheDrivenCarKillsAPedestrianOnlyAboveSixSpeed(int accelFrames, bool dies)
		{
			using (Run run = InCity())
			{
				// The 200 frames give the player time to get into the car before Accel is held.
				// Ten frames of Accel stay at or below speed 6 and forty go above it, which the
				// first assert checks.
				run.Do("down EnterOrGetOutOfTheCar", "frames 1", "up EnterOrGetOutOfTheCar", "frames 200", "down Accel", "frames " + accelFrames);
				CarController car = City.Cars[0];
				Assert.Equal(dies, car.CurrentSpeed > 6);
				NewCityCrowd victim = Near();
				// 2.2 ahead of the car and 0.8 lower puts the victim in its path, so it is hit
				// within two frames.
				victim.transform.position = car.transform.position + 2.2f * car.transform.forward - 0.8f * Vector3.up;
				run.Frames(2);
				Assert.Equal(dies, Dead(victim));
				// CarManager keeps its own count of people killed by the car.
				Assert.Equal(dies ? 1 : 0, City.CarManager.actualKilledPeople);
			}
		}

		[Theory]
		[InlineData(50, false)]
		[InlineData(150, true)]
		public void APedestrianRunsScaredFromANearCarOnceTwoSecondsOld(int frames, bool scared)
		{
			using (Run run = InCity())
			{
				NewCityCrowd walker = Near();
				run.Frames(frames);
				// Forcing idle first makes a change to runScared visible.
				walker.state = NewCityCrowd.State.idle;
				// The car stands 4 units from the walker; whether it scares the walker depends
				// only on the walker's age, 50 frames being under two seconds and 150 over.
				City.Cars[0].transform.position = walker.transform.position + new Vector3(0, 0.8f, 4);
				run.Frames(2);
				Assert.Equal(scared, walker.state == NewCityCrowd.State.runScared);
				// It runs on the ground, whatever height its way away from the car has.
				run.Frames(500);
				Assert.Equal(0f, walker.transform.position.y, 2);
			}
		}

		[Fact]
		public void AShotKillsThePedestrianItHits()
		{
			using (Run run = InCity())
			{
				City.Player.transform.position = new Vector3(0, 0, -20);
				// ChangeWeapon and 20 frames put a gun in hand, so Action shoots instead of
				// kicking.
				run.Do("down ChangeWeapon", "frames 1", "up ChangeWeapon", "frames 20");
				Ray ray = Camera.main.ScreenPointToRay(new Vector2(0.5f * Screen.width, 0.5f * Screen.height));
				NewCityCrowd victim = Near();
				// A point 6 along the ray through the screen centre, dropped to the ground, is
				// where the shot goes.
				Vector3 spot = ray.origin + 6 * ray.direction;
				victim.transform.position = new Vector3(spot.x, 0, spot.z);
				run.Do("down Action", "frames 3", "up Action");
				Assert.True(Dead(victim));
				Assert.Equal(1, City.CharacterManager.actualKills);
			}
		}

		[Fact]
		public void FarCharactersAreSwitchedOffAndComeBackAlive()
		{
			using (Run run = InCity())
			{
				NewCityCrowd victim = Near();
				victim.Die(victim.transform.position, 40, false, "test");
				run.Frames(2);
				Assert.True(Dead(victim));
				// 300 units away every pedestrian is switched off within 20 frames; back at the
				// origin the killed one returns alive.
				City.Player.transform.position = new Vector3(0, 0, -300);
				run.Frames(20);
				Assert.DoesNotContain(Pedestrians(), c => c.gameObject.activeSelf);
				City.Player.transform.position = Vector3.zero;
				run.Frames(20);
				Assert.True(victim.gameObject.activeSelf);
				Assert.False(Dead(victim));
			}
		}

		[Fact]
		public void TouchingTheDroppedLootAddsCashAndSwitchesItOff()
		{
			using (Run run = InCity())
			{
				Near().transform.position = new Vector3(0, 0, 1.2f);
				run.Do("down Action", "frames 3", "up Action");
				GameObject loot = Engine.Objects.First(g => g.GetComponent<Loot>() && g.activeSelf);
				// Just below the loot, so the player overlaps it on the next frame.
				City.Player.transform.position = loot.transform.position - Vector3.up;
				run.Frames(2);
				Assert.False(loot.activeSelf);
				Assert.Contains(RaceInformation(), new[] { "You get 100$!", "You get 200$!", "You get 300$!", "GUAUUUUU, you get 500$!" });
				// The message names the amount, which equals the cash gained above the starting
				// 10000.
				Assert.Contains((ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash - 10000).ToString(), RaceInformation());
				Assert.True(City.Player.transform.Find("LootSound").GetComponent<AudioSource>().isPlaying);
			}
		}

		[Fact]
		public void LootGivesOneHundredTwoHundredThreeHundredOrFiveHundredWithTheMatchingMessage()
		{
			using (Run run = InCity())
			{
				HashSet<int> seen = new HashSet<int>();
				// Reuses the nine pooled _LOOT children (i % 9), putting each on the player, until
				// all four amounts have been seen or 300 tries are used. The cash gained in each
				// frame must match the amount in the message.
				for (int i = 0; i < 300 && seen.Count < 4; i++)
				{
					Transform loot = Child("_LOOT", i % 9);
					loot.position = City.Player.transform.position + Vector3.up;
					loot.gameObject.SetActive(true);
					int cash = ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash;
					run.Frames(1);
					int amount = ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash - cash;
					Assert.EndsWith("get " + amount + "$!", RaceInformation());
					seen.Add(amount);
				}
				Assert.Equal(new[] { 100, 200, 300, 500 }, seen.OrderBy(a => a));
			}
		}

		[Fact]
		public void KillsCallThePoliceWhoChaseDrawAndShootThePlayer()
		{
			using (Run run = InCity())
			{
				// Y raises the level to one star, which switches on the first police slot and
				// starts the siren.
				run.Do("key Y", "frames 1", "keyup Y", "frames 2");
				Assert.Equal(1, City.CharacterManager.starLevel);
				Assert.True(GameObject.Find("StarLevel_1") && !GameObject.Find("StarLevel_2"));
				Assert.True(Police()[0].gameObject.activeSelf);
				Assert.True(City.CharacterManager.transform.Find("PoliceSiren").GetComponent<AudioSource>().isPlaying);
				run.Frames(400);
				// After 400 frames the first police officer has closed in to 14 to 15.1 units,
				// drawn the remmington and hurt the player.
				Assert.InRange(Vector3.Distance(Police()[0].transform.position, City.Player.transform.position), 14, 15.1f);
				Assert.True(Police()[0].transform.Find("RightHand/remmington").gameObject.activeSelf);
				Assert.True(MainCharacter.MAIN_CHARACTER.GetLife() < 100);
				run.NoErrors();
			}
		}

		[Theory]
		[InlineData(4, 0, 0)]
		[InlineData(5, 1, 1)]
		[InlineData(10, 2, 3)]
		[InlineData(15, 3, 8)]
		public void StarsRiseAtFiveTenAndFifteenKillsAndCallTheirPoliceSlots(int kills, int stars, int police)
		{
			using (Run run = InCity())
			{
				// Kills are counted through NewKill directly, for example 10 kills give 2 stars
				// and 3 active police, and 15 give 3 stars and 8.
				for (int i = 0; i < kills; i++)
				{
					City.CharacterManager.NewKill();
				}
				Assert.Equal(stars, City.CharacterManager.starLevel);
				Assert.Equal(police, ActivePolice());
			}
		}

		[Theory]
		[InlineData("Y", 1)]
		[InlineData("T", 0)]
		public void OnlyThreeStarsResetOnceNoPoliceIsLeftAndTheSirenStops(string key, int stars)
		{
			using (Run run = InCity())
			{
				run.Do("key " + key, "frames 1", "keyup " + key, "frames 2");
				foreach (MainCharacter p in Police().Where(p => p.gameObject.activeSelf))
				{
					// Every active police officer is shot dead. With one star from Y the level
					// stays at 1, and with T it stays at 0. In both cases the siren stops once no
					// police is left, and specialSirenSituation starts it again on the next frame.
					p.Shoot(p.transform.position, 1000, false, "test");
				}
				run.Frames(2);
				Assert.Equal(stars, City.CharacterManager.starLevel);
				Assert.Equal(stars == 0 ? 0 : 5, City.CharacterManager.actualKills);
				Assert.False(City.CharacterManager.transform.Find("PoliceSiren").GetComponent<AudioSource>().isPlaying);
				City.CharacterManager.specialSirenSituation = true;
				run.Frames(1);
				Assert.True(City.CharacterManager.transform.Find("PoliceSiren").GetComponent<AudioSource>().isPlaying);
			}
		}

		[Fact]
		public void DeathClearsTheStarsAndContinueResurrectsAndReloadsTheCity()
		{
			using (Run run = InCity())
			{
				run.Do("key Y", "frames 1", "keyup Y", "frames 2");
				// The player's death clears the stars but keeps the kill count.
				MainCharacter.MAIN_CHARACTER.Shoot(Vector3.zero, 1000, false, "test");
				run.Frames(2);
				Assert.Equal(0, City.CharacterManager.starLevel);
				Assert.Equal(5, City.CharacterManager.actualKills);
				CharacterManager before = City.CharacterManager;
				// The bail click revives the player and clears the police and the kills at once.
				// Within ten frames City is reloaded, giving a new CharacterManager.
				run.Do("click WatchVideoToGetBail");
				Assert.False(MainCharacter.MAIN_CHARACTER.GetDied());
				Assert.Equal(0, ActivePolice());
				Assert.Equal(0, City.CharacterManager.actualKills);
				run.Frames(10);
				Assert.Equal("City", Application.loadedLevelName);
				Assert.NotSame(before, City.CharacterManager);
			}
		}

		[Fact]
		public void ThePoliceSirenButtonShowsOnlyInACarWithASirenAndSwitchesItWhileDriving()
		{
			using (Run run = InCity())
			{
				Transform button = City.HudInGame.Find("CarButtons/PoliceSiren");
				// Cars[1] has a Siren child and Cars[0] has none, which is why the button is only
				// shown in the first car.
				AudioSource siren = City.Cars[1].GetComponentInChildren<Siren>().GetComponent<AudioSource>();
				AudioSource own = City.CharacterManager.GetComponent<AudioSource>();
				City.Player.transform.position = City.Cars[1].transform.Find("DoorDetector_1").position - Vector3.up;
				run.Do("frames 60", "down EnterOrGetOutOfTheCar", "frames 1", "up EnterOrGetOutOfTheCar", "frames 200");
				Assert.True(City.CharacterManager.GetWeAreInsideThecar());
				Assert.NotEqual(BasicDefines.TOO_FAR_POSITION, button.localPosition);
				// Playing the manager's own source first shows that switching the car siren on
				// stops it.
				own.Play();
				run.Do("down PoliceSiren", "frames 2", "up PoliceSiren");
				Assert.True(siren.isPlaying);
				Assert.False(own.isPlaying);
				run.Do("down PoliceSiren", "frames 2", "up PoliceSiren");
				Assert.False(siren.isPlaying);
				// Switching the siren on and then leaving the car stops it.
				run.Do("down PoliceSiren", "frames 2", "up PoliceSiren", "down EnterOrGetOutOfTheCar", "frames 1", "up EnterOrGetOutOfTheCar", "frames 200");
				Assert.True(City.CharacterManager.GetWeAreOutOfTheCar());
				Assert.False(siren.isPlaying);

				City.Player.transform.position = City.Cars[0].transform.Find("DoorDetector_1").position - Vector3.up;
				run.Do("frames 60", "down EnterOrGetOutOfTheCar", "frames 1", "up EnterOrGetOutOfTheCar", "frames 200");
				Assert.Equal(0, City.CharacterManager.GetActualDrivedCarIndex());
				// A hidden button is parked at TOO_FAR_POSITION instead of being disabled.
				Assert.Equal(BasicDefines.TOO_FAR_POSITION, button.localPosition);
				run.NoErrors();
			}
		}

		[Fact]
		public void TheMiniMapFollowsThePlayerAndPutsPoliceArrowsOnTheRingOverThemOrFarAway()
		{
			using (Run run = InCity())
			{
				City.Player.transform.position = new Vector3(3, 0, -4);
				run.Do("key Y", "frames 1", "keyup Y", "frames 2");
				// The player marker sits 300 above the player, and the minimap camera follows the
				// player's x and z.
				Assert.Equal(new Vector3(3, 300, -4), Child("_MAIN_PLAYER_INDICATORS", 0).position);
				Assert.Equal(new Vector2(3, -4), new Vector2(City.MiniMapCamera.transform.position.x, City.MiniMapCamera.transform.position.z));
				Transform arrow = Child("_AI_INDICATORS", 0);
				MainCharacter police = Police()[0];
				Assert.Equal(Color.red, arrow.GetComponent<Renderer>().material.color);
				// A far officer's arrow lies on a ring of radius 25 around the player, at height
				// 400. For example, with the player at (3, 0, -4), it sits 25 units toward the
				// officer.
				Vector3 ring = new Vector3(3, 0, -4) + 25 * (police.transform.position - new Vector3(3, 0, -4)).normalized;
				Assert.True(Vector3.Distance(new Vector3(ring.x, 400, ring.z), arrow.position) < 0.5f);
				run.Frames(200);
				// After the officer has closed in, the arrow sits straight over them.
				Assert.True(Vector3.Distance(police.transform.position + 400 * Vector3.up, arrow.position) < 0.5f);
				police.Shoot(police.transform.position, 1000, false, "test");
				run.Frames(2);
				// A dead officer's arrow is parked at TOO_FAR_POSITION.
				Assert.Equal(BasicDefines.TOO_FAR_POSITION, arrow.position);
			}
		}

		[Fact]
		public void AContactGetsAYellowArrow()
		{
			using (Run run = InCity())
			{
				Police()[0].contactType = true;
				run.Do("key Y", "frames 1", "keyup Y", "frames 2");
				// contactType turns the arrow yellow instead of red.
				Assert.Equal(Color.yellow, Child("_AI_INDICATORS", 0).GetComponent<Renderer>().material.color);
			}
		}

		[Fact]
		public void ANamerStartedAfterAnotherIsGoneKeepsEveryLabelApart()
		{
			using (Run run = InCity())
			{
				System.Func<ObjectNamer> namer = () => new GameObject("Walker").AddComponent<ObjectNamer>();
				// One namer is destroyed before any frame, and a second is destroyed after another
				// has started. A namer started after that still gets exactly one label, as does
				// the first one.
				Object.Destroy(namer().gameObject);
				run.Frames(1);
				ObjectNamer first = namer(), gone = namer();
				run.Frames(1);
				Object.Destroy(gone.gameObject);
				run.Frames(1);
				ObjectNamer late = namer();
				run.Frames(1);
				Assert.Equal(1, first.transform.childCount);
				Assert.Equal(1, late.transform.childCount);
			}
		}

		[Fact]
		public void DrivableCarsGetGreenIconsAndGoBackToTheirSpotsBeyondTwoHundredUnits()
		{
			using (Run run = InCity())
			{
				Transform car = City.Cars[0].transform;
				Transform icon = Child("_DRIVABLE_CAR_INDICATORS", 0);
				Assert.Equal(Color.green, icon.GetComponent<Renderer>().material.color);
				Assert.Equal(new Vector3(car.position.x, 350, car.position.z), icon.position);
				Vector3 spot = car.position;
				// Waits as many frames as there are drivable cars, one pass over the list, before
				// each check.
				int round = City.DrivableVehicles.carList.Count;
				car.position = new Vector3(100, 0.8f, 0);
				run.Frames(round);
				// A car 100 away has its icon clamped to 25 from the player on the line toward it:
				// (25, 350, 0).
				Assert.True(Vector3.Distance(new Vector3(25, 350, 0), icon.position) < 0.1f);
				car.position = new Vector3(300, 0.8f, 0);
				run.Frames(round);
				// Beyond 200 units the car is put back on its spot, and after one more pass it is
				// still active.
				Assert.True(Vector3.Distance(spot, car.position) < 0.1f);
				run.Frames(round);
				Assert.True(car.gameObject.activeSelf);
			}
		}
	}
}
