/*
 * Drives a full city run through scripted button presses and frame steps, then checks the in-game
 * HUD. It covers pausing and resuming, the start countdown, the race-over screen, the live boards
 * and which control groups are moved out of view. Each test boots through Town.City, acts through
 * Run.Do or by setting game fields directly, and advances frames so the HUD's per-frame updates
 * run. Each test ends with Run.NoErrors. Get and Far look objects up by name under the HUD, so
 * these tests rely on those names picking out the intended object.
 */
using System.Collections.Generic;
using System.Linq;
using Example;
using MISANOR.OneClickCarCreator;
using Solvedor;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	public class HudTests
	{
		/// <summary>
		/// Searches inactive children too, because several tested objects are asserted to be
		/// hidden; First throws when no child has the name, and the first match wins when names
		/// repeat.
		/// </summary>
		static GameObject Get(string name) { return City.Hud.GetComponentsInChildren<Transform>(true).First(t => t.name == name).gameObject; }

		/// <summary>
		/// Some control groups are hidden by moving them to the shared far-away position rather
		/// than by deactivating them, so visibility is judged by position, not by activeSelf.
		/// </summary>
		static bool Far(string name) { return Get(name).transform.position == Solvedor.BasicDefines.TOO_FAR_POSITION; }

		[Fact]
		public void PauseStopsTimeContinueResumesAndBackLeaves()
		{
			using (Run run = Town.City())
			{
				// A press needs a down frame and an up frame, and the frame after each lets the
				// HUD read that input state.
				run.Do("down Pause", "frames 1", "up Pause", "frames 1");
				Assert.Equal(0, Time.timeScale);
				Assert.False(City.HudInGame.gameObject.activeSelf);
				Assert.True(Get("PauseBG").GetComponent<Image>().enabled);
				Assert.True(Get("BackButton").activeSelf);

				run.Do("click ContinueButton", "frames 10");
				Assert.Equal(1, Time.timeScale);
				Assert.True(City.HudInGame.gameObject.activeSelf);
				// Continue only resumes play; the level must still be the city.
				Assert.Equal("City", Application.loadedLevelName);

				// Escape toggles the pause: the first press stops time and the second restores it.
				run.Do("key Escape", "frames 1", "keyup Escape", "frames 1");
				Assert.Equal(0, Time.timeScale);
				run.Do("key Escape", "frames 1", "keyup Escape", "frames 1");
				Assert.Equal(1, Time.timeScale);

				// Back in the pause menu leaves the city, and eight frames are enough to reach the
				// main menu.
				run.Do("down Pause", "frames 1", "up Pause", "frames 1", "click BackButton", "frames 8");
				Assert.Equal("Main Menu", Application.loadedLevelName);
				run.NoErrors();
			}
		}

		[Fact]
		public void CountdownShowsThreeTwoOneGoOnceThenTheScoresSlideIn()
		{
			// settle false skips the wait for the loading screen, so the countdown is watched from
			// its very first frame.
			using (Run run = Town.City(settle: false))
			{
				// The scores panel starts off-screen at y 600 and must slide to 0 only after the
				// countdown ends.
				Assert.Equal(600, Get("ScoresContainer").transform.localPosition.y);
				List<string> shown = new List<string>();
				for (int i = 0; i < 350; i++)
				{
					run.Frames(1);
					// Each frame joins the names of the active countdown images and their sounds
					// into one string, in the order the engine lists them.
					string now = string.Join(",", Engine.Objects.Where(g => g.activeInHierarchy && (g.name.StartsWith("StartIndicator_") || g.name.StartsWith("sound_"))).Select(g => g.name.Trim()));
					// Only changes are kept, so each stage appears once; a flicker or a replayed
					// stage would add an extra entry and break the exact match below.
					if (shown.Count == 0 || shown.Last() != now) { shown.Add(now); }
				}
				// The list is empty before and after, and each number is paired with its sound, in
				// order; 350 frames must cover the whole sequence.
				Assert.Equal(new[] { "", "StartIndicator_3,sound_3", "StartIndicator_2,sound_2", "StartIndicator_1,sound_1", "StartIndicator_0,sound_go", "" }, shown);
				Assert.Equal(0, Get("ScoresContainer").transform.localPosition.y);
				run.NoErrors();
			}
		}

		[Fact]
		public void RaceOverShowsKillsAndCashWithTheBailButton()
		{
			using (Run run = Town.City())
			{
				// Killing the main character ends the race, and two frames let the race-over
				// screen fill in its texts.
				Town.Kill(MainCharacter.MAIN_CHARACTER);
				run.Frames(2);
				string screen = run.Show();
				Assert.Contains("RaceOverKilledPeople: Killed people: 0", screen);
				Assert.Contains("RaceOverTotalCash: Total Killing Pts 10000$", screen);
				Assert.True(Get("RaceOverBG").GetComponent<Image>().enabled);
				Assert.True(Get("WatchVideoToGetBail").activeSelf);
				// With the player dead, the bail button is offered in place of Continue.
				Assert.False(Get("ContinueButton").activeSelf);
				run.NoErrors();
			}
		}

		[Fact]
		public void BoardsFollowTheGame()
		{
			using (Run run = Town.City())
			{
				// Timers drop their fraction and show as minutes and two-digit seconds: 125.7
				// gives 2:05, 9.5 gives 0:09 and 600.5 gives 10:00.
				string[] times = { "2:05", "0:09", "10:00" };
				float[] timers = { 125.7f, 9.5f, 600.5f };
				for (int i = 0; i < times.Length; i++)
				{
					City.CarManager.raceTimer = timers[i];
					run.Frames(1);
					Assert.Equal(times[i], Town.Text("ActualTimeLeft"));
				}
				Assert.Equal("Lap 0/3", Town.Text("ActualLapsScore"));
				// The position board reads first out of however many cars the car manager counts.
				Assert.Equal("1/" + City.CarManager.GetActualCarCount(), Town.Text("ActualCarPositionScore"));

				City.CharacterManager.starLevel = 2;
				run.Frames(1);
				// Star level 2 lights exactly the first two stars.
				Assert.Equal(new[] { true, true, false }, new[] { 1, 2, 3 }.Select(i => Get("StarLevel_" + i).activeSelf));
				// The forced-siren case lights the third star even though the level is still 2.
				City.CharacterManager.specialSirenSituation = true;
				run.Frames(1);
				Assert.True(Get("StarLevel_3").activeSelf);

				// A shot at the player flashes the hit overlay, which must clear again within 60
				// frames.
				MainCharacter.MAIN_CHARACTER.Shoot(Vector3.zero, 1, false, "test");
				run.Frames(1);
				Assert.True(Get("HitBG").activeSelf);
				run.Frames(60);
				Assert.False(Get("HitBG").activeSelf);

				// Mission text is shown briefly and must be empty again 15 frames later.
				City.Hud.MissionInformationText = "HELLO";
				run.Frames(1);
				Assert.Equal("HELLO", Town.Text("MissionInformation"));
				run.Frames(15);
				Assert.Equal("", Town.Text("MissionInformation"));

				// Damage bands: 0-25, 26-50, 51-75, above 75.
				DestructibleObject damage = City.CarManager.GetActualCarController().GetComponent<DestructibleObject>();
				InGameHudManagerExtended h = City.Hud;
				Sprite[] bands = { h.carDamageTexture1, h.carDamageTexture2, h.carDamageTexture2, h.carDamageTexture3, h.carDamageTexture3, h.carDamageTexture4 };
				// Damage adds up step by step to 25, 26, 50, 51, 75 and 76, so each step lands on
				// one side of a band edge and the sprite must change exactly at 26, 51 and 76.
				float[] steps = { 25, 1, 24, 1, 24, 1 };
				for (int i = 0; i < steps.Length; i++)
				{
					damage.Hit(1, steps[i], "test");
					run.Frames(1);
					Assert.Same(bands[i], Get("RepairButton").GetComponent<Image>().sprite);
				}
				// The summed damage of 76 is shown as a whole percent.
				Assert.Equal("76%", Town.Text("ActualDamageLevel"));
				run.NoErrors();
			}
		}

		/// <summary>
		/// Runs once with a car and once with a plane; the plane is found as an air controller that
		/// is not a helicopter.
		/// </summary>
		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void ControlGroupsShowForTheCurrentState(bool plane)
		{
			using (Run run = Town.City())
			{
				// The speed board follows the garage's car: say the police car (index 1) was chosen.
				GameConfigurationExtended.SELECTED_CAR_INDEX = 1;
				// On foot the character buttons are in view and the car buttons are parked far
				// away.
				Assert.False(Far("CharacterButtons"));
				Assert.True(Far("CarButtons"));

				Town.Drive(run, plane ? (Component)Object.FindObjectsOfType<AirController>().First(a => !a.weAreAnHelicopter) : City.Cars[1]);
				run.Do("down Accel", "frames 40", "up Accel");
				Assert.True(Far("CharacterButtons"));
				Assert.False(Far("CarButtons"));
				// In a plane the steering buttons, the camera switch and the siren are parked and
				// the air joystick is shown; in a car it is the other way round.
				Assert.Equal(plane, Far("SteeringButtons"));
				Assert.Equal(!plane, Far("MovementJoystickAir"));
				Assert.Equal(plane, Far("ChangeCamera"));
				Assert.Equal(plane, Far("PoliceSiren"));
				// Only ground vehicles show their speed in MPH.
				Assert.Equal(!plane, Town.Text("ActualCarSpeed").EndsWith(" MPH"));

				// Pausing while driving parks the car buttons and hides the extra buttons.
				run.Do("down Pause", "frames 1", "up Pause", "frames 1");
				Assert.True(Far("CarButtons"));
				Assert.False(Get("ExtraButtons").activeSelf);
				run.NoErrors();
			}
		}
	}
}
