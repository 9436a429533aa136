/*
 * Walks the menu scenes from boot onward: the loading screen, the main menu's track, car,
 * difficulty and input pickers, the link buttons, the weapon shop, and the level connector's back
 * and reload paths. Each test starts a Run, reaches a level with Run.Reach, and presses buttons
 * through Run.Do or the input manager. Results are read from the saved configuration, from scene
 * objects and from the text dump of Run.Show. Purchases are checked both in memory through Saved
 * and from disk, by building a new ConfigSaver or a second Run over the same folder.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using MISANOR.OneClickCarCreator;
using Solvedor;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	public class MenuTests
	{
		/// <summary>
		/// Looks up the named screen first and then the named object under it, because several
		/// screens reuse child names such as ContinueButton and BackButton.
		/// </summary>
		static GameObject Child(string screen, string name)
		{
			return Solvedor.BasicFunctions.GetTransformInChildsByName(Engine.Objects.First(g => g.name == screen).transform, name).gameObject;
		}

		/// <summary>
		/// These are the live parameters of the shared saver; tests set the cash here to make items
		/// affordable or not.
		/// </summary>
		static ConfigParameters Saved { get { return ConfigSaver.CONFIG_SAVER.parameters; } }

		/// <summary>
		/// One press: down for a frame, then up for a frame.
		/// </summary>
		static void Press(Run run, string button) { run.Do("down " + button, "frames 1", "up " + button, "frames 1"); }

		[Fact]
		public void BootShowsLoadingThenMenuThenPlayGoesToShopAndContinueToCity()
		{
			using (Run run = new Run())
			{
				// The host reports a line it cannot carry out and goes on to the next.
				StringWriter printed = new StringWriter();
				TextWriter console = System.Console.Out;
				// The host prints its complaints to the console, so the output is captured here
				// and the real console is put back in finally even if Play throws.
				System.Console.SetOut(printed);
				// Each of the first three lines fails in its own way: an unknown button, a frame
				// count that is not a number, and an unknown command.
				try { Example.Host.Play(new StringReader("down NoSuchButton\nframes abc\njump\nframes 3")); }
				finally { System.Console.SetOut(console); }
				Assert.Contains("no button named NoSuchButton", printed.ToString());
				Assert.Contains("'abc'", printed.ToString());
				Assert.Contains("unknown command: jump", printed.ToString());
				CartoonImage2D loading = SceneConnector.SCENE_CONNECTOR.LoadingBG;
				// Before any frame has run, the loading screen is fully opaque and the level is
				// still Boot.
				Assert.True(loading.gameObject.activeSelf && loading.GetFading() == 1f);
				Assert.Equal("Boot", Application.loadedLevelName);
				// One frame is enough to load the main menu, but the loading image stays up past
				// 90 frames and is gone by 130.
				run.Frames(1);
				Assert.Equal("Main Menu", Application.loadedLevelName);
				run.Frames(90);
				Assert.True(loading.gameObject.activeSelf);
				run.Frames(40);
				Assert.False(loading.gameObject.activeSelf);
				// Menu audio is on in the menus and is switched off once the city loads.
				Assert.True(SceneConnector.SCENE_CONNECTOR.GetComponent<AudioSource>().enabled);

				Press(run, "PlayButton");
				run.Frames(5);
				Assert.Equal("WeaponSelection", Application.loadedLevelName);
				// The shop shows the starting cash of 10000.
				Assert.Contains("ActualTotalCash: Killing pts 10000", run.Show());
				run.NoErrors();

				run.Do("click ContinueButton", "frames 6");
				Assert.Equal("City", Application.loadedLevelName);
				Assert.False(SceneConnector.SCENE_CONNECTOR.GetComponent<AudioSource>().enabled);
			}
		}

		[Fact]
		public void BackToMenuSkipsTheLoadingScreenAndBackShowsOnlyAfterTheMenu()
		{
			using (Run run = new Run())
			{
				// Level 4 is the weapon shop; when it is reached from the menu, its Back button is
				// shown.
				run.Reach(4);
				Assert.True(Child("WeaponSelectionHud", "BackButton").activeSelf);
				// ReloadScene reloads the shop, whose previous level is then the shop itself.
				CrossPlatformInputManager.SetButtonDown("ReloadScene");
				run.Frames(7);
				Assert.Equal("WeaponSelection", Application.loadedLevelName);
				Assert.Equal(4, SceneConnector.SCENE_CONNECTOR.previousLevel);
				// After the reload the previous level is the shop itself, not the menu, so Back is
				// hidden.
				Assert.False(Child("WeaponSelectionHud", "BackButton").activeSelf);

				// Passing through level 1 and then level 4 makes the menu the previous level
				// again.
				SceneConnector.SCENE_CONNECTOR.GoToLevel(1, 0);
				run.Frames(6);
				SceneConnector.SCENE_CONNECTOR.GoToLevel(4, 0);
				run.Frames(6);
				// The loading screen is checked on the same frame as the press, and the menu must
				// be loaded four frames later.
				Press(run, "BackToMenu");
				Assert.False(SceneConnector.SCENE_CONNECTOR.LoadingBG.gameObject.activeSelf);
				run.Frames(4);
				Assert.Equal("Main Menu", Application.loadedLevelName);
				run.NoErrors();
			}
		}

		[Fact]
		public void ExitButtonQuits()
		{
			using (Run run = new Run())
			{
				run.Reach(1);
				Press(run, "ExitButton");
				Assert.True(Engine.QuitRequested && run.Logged("Quit"));
			}
		}

		/// <summary>
		/// Each link button must log an OpenURL line that starts with its expected prefix; the
		/// close button logs nothing and hides the ad panel.
		/// </summary>
		[Theory]
		[InlineData("RateUsButton", "OpenURL: https://play.google.com/store/apps/details?id=")]
		[InlineData("Game1Button", "OpenURL: https://play.google.com/store/apps/developer?id=")]
		[InlineData("Game2Button", "OpenURL: https://play.google.com/store/apps/developer?id=")]
		[InlineData("ADS", "OpenURL: http://api.greedygame.com/")]
		[InlineData("CLOSEAD", null)]
		public void MenuLinkButtonsOpenTheirLinksAndCloseAdHidesThePanel(string button, string logged)
		{
			using (Run run = new Run())
			{
				run.Reach(1);
				// Only the down is sent, so the button still reads as held when it is checked.
				run.Do("down " + button);
				Assert.True(CrossPlatformInputManager.GetButton(button));
				// The ad panel must be inactive in the close case and active in every other case.
				Assert.Equal(logged == null, !Engine.Objects.First(g => g.name == "AdPanel").activeSelf);
				// A null expected line skips the log check.
				Assert.True(logged == null || run.Logged(logged));
				run.NoErrors();
			}
		}

		[Fact]
		public void TrackSelectionWrapsDimsLockedTracksAndTheShareButtonUnlocksOnce()
		{
			using (Run run = new Run())
			{
				run.Reach(1);
				Image picture = Child("TrackSelection", "ActualSelectedScene").GetComponent<Image>();
				// The first track starts unlocked, so Continue shows and the picture is undimmed.
				Assert.True(Child("TrackSelection", "ContinueButton").activeSelf && picture.color == Color.white);
				Assert.False(SceneSelectionManager.SCENE_SELECTION_MANAGER.GetFacebookButtonPressed());

				// Left from index 0 wraps to the last track, index 2, which is locked: its picture
				// is dimmed to a quarter grey, the lock shows and Continue is hidden.
				run.Do("click TrackLeft", "frames 1");
				Assert.Equal(2, GameConfigurationExtended.SELECTED_SCENE_INDEX);
				Assert.Equal("TrackHills", picture.sprite.name);
				Assert.Equal(new Color(.25f, .25f, .25f, 1f), picture.color);
				Assert.True(Child("TrackSelection", "LockedTrack").activeSelf && !Child("TrackSelection", "ContinueButton").activeSelf);

				// The share button unlocks the track at once and hides itself.
				Press(run, "ShareOnFacebook");
				Assert.True(Child("TrackSelection", "ContinueButton").activeSelf && !Child("TrackSelection", "FacebookButton").activeSelf && picture.color == Color.white);
				// The unlock flag is read from the saved file at line index 1 + MAX_SAVED_CARS +
				// 2.
				string file = System.IO.Path.Combine(Application.persistentDataPath, "SACC_Config_0009.txt");
				Assert.Equal("1", File.ReadAllLines(file)[1 + Solvedor.BasicDefines.MAX_SAVED_CARS + 2]);
				// With the file deleted, unlocking the same track again must not write the file
				// back, so a repeat unlock does nothing.
				File.Delete(file);
				SceneSelectionManager.SCENE_SELECTION_MANAGER.UnlockStageByIndex(2);
				Assert.False(File.Exists(file));

				// Right from the last track wraps back to index 0.
				run.Do("click TrackRight", "frames 1");
				Assert.Equal(0, GameConfigurationExtended.SELECTED_SCENE_INDEX);
				run.NoErrors();
			}
		}

		[Fact]
		public void CarSelectionShowsOneCarAndBuysALockedCarOnceAndTheSaveLasts()
		{
			// Declared outside the using so that the second run can reuse its save folder after
			// this one is disposed.
			Run run = new Run();
			using (run)
			{
				run.Reach(1);
				// 4999 is one short of the 5000 price, so the unlock button must stay hidden.
				Saved.actualTotalCash = 4999;
				GameObject[] cars = Enumerable.Range(0, 5).Select(i => Engine.Objects.First(g => g.name == "GarageCar_" + i)).ToArray();
				Vector3 spot = cars[1].transform.position;
				// Left from car 0 wraps to 4, and two rights wrap 4 to 0 and then to 1.
				run.Do("click CarLeft", "frames 1");
				Assert.Equal(4, GameConfigurationExtended.SELECTED_CAR_INDEX);
				run.Do("click CarRight", "click CarRight", "frames 2");
				Assert.Equal(1, GameConfigurationExtended.SELECTED_CAR_INDEX);
				Assert.Equal(new[] { false, true, false, false, false }, cars.Select(c => c.activeSelf));
				// Car 4, shown earlier, was placed on the display spot that car 1 started at.
				Assert.Equal(spot, cars[4].transform.position);
				Renderer body = Child("GarageCar_1", "CarBody").GetComponent<Renderer>();
				// A locked car is drawn with the car manager's shared locked material.
				Assert.Same(CarManagerExtended.CAR_MANAGER_EXTENDED.LockedObjectMaterial, body.sharedMaterial);
				Assert.True(Child("CarSelection", "LockedCar").activeSelf && !Child("CarSelection", "ContinueButton").activeSelf);
				Assert.Contains("ActualCarPrice: 5000", run.Show());
				Assert.False(Child("CarSelection", "UnlockButton").activeSelf);

				// With 6000 cash the unlock button appears after a frame; holding it for three
				// frames buys the car, leaving 1000 and restoring the car's own paint.
				Saved.actualTotalCash = 6000;
				run.Frames(1);
				run.Do("down UnlockCar", "frames 3", "up UnlockCar", "frames 1");
				Assert.Equal(1000, Saved.actualTotalCash);
				Assert.Equal("CarPaint_1", body.sharedMaterial.name);
				Assert.True(Child("CarSelection", "ContinueButton").activeSelf && !Child("CarSelection", "ActualCarPrice").activeSelf);
				run.NoErrors();
			}

			// A fresh run over the same folder must load the spent cash and the unlocked car 1.
			using (Run again = new Run(folder: run.Folder))
			{
				again.Reach(1);
				again.Do("click CarRight", "frames 1");
				Assert.Contains("ActualTotalCash: Killing pts 1000", again.Show());
				Assert.True(Child("CarSelection", "ContinueButton").activeSelf);
			}
		}

		[Fact]
		public void CarSelectionPutsAHiddenCarBackAtItsOwnSpotWhenCarsAreFoundOutOfIndexOrder()
		{
			// The private scene builder is called from the setup so the menu can be built and then
			// changed before its first frame.
			MethodInfo build = typeof(Example.Scenes).GetMethod("BuildMainMenu", BindingFlags.NonPublic | BindingFlags.Static);
			GameObject Car(int i) { return Engine.Objects.First(g => g.name == "GarageCar_" + i); }
			Vector3 spot = Vector3.zero;
			// Swaps the index fields of the first two garage cars and moves car 0 aside, so the
			// order in which the cars are found no longer matches their index.
			using (Run run = new Run(setup: () => Engine.RegisterScene(1, "Main Menu", () =>
				{
					build.Invoke(null, null);
					Car(0).GetComponent<CarController>().index = 1;
					Car(1).GetComponent<CarController>().index = 0;
					Car(0).transform.position += Vector3.right * 10;
					spot = Car(1).transform.position;
				})))
			{
				run.Reach(1);
				run.Do("click CarRight", "frames 1");
				// After one step right, car 1 must stand at the spot recorded for it, not at car
				// 0's.
				Assert.Equal(spot, Car(1).transform.position);
				run.NoErrors();
			}
		}

		[Fact]
		public void PriceListLinesThatAreNotNumbersOrMissingCostMostAndZeroOrLessIsFree()
		{
			using (Run run = new Run())
			{
				run.Frames(4);
				Object.FindObjectOfType<CarManagerExtended>().priceTextFile = new TextAsset("0\n-5\nabc");
				run.Frames(2);
				CarManagerExtended cars = CarManagerExtended.CAR_MANAGER_EXTENDED;
				// Car 1's line is -5, and zero or less counts as free, so car 1 is saved as
				// unlocked.
				Assert.Equal(1, Saved.listOfUnlockedCars[1]);
				GameConfigurationExtended.SELECTED_CAR_INDEX = 2;
				// The non-number line and the missing line each give the fixed price asserted
				// here.
				Assert.Equal(888888, cars.GetActualCarControllerPrice());
				GameConfigurationExtended.SELECTED_CAR_INDEX = 3;
				Assert.Equal(999999, cars.GetActualCarControllerPrice());
				run.NoErrors();
			}
		}

		[Fact]
		public void WeaponShopCyclesPastHandsAndBuysAnAffordableWeaponOnce()
		{
			using (Run run = new Run())
			{
				// In the shop, list index 1 is the weapon shown first and it is already owned.
				run.Reach(4);
				Saved.actualTotalCash = 9999;
				GameObject[] weapons = WeaponSelectionManager.WEAPON_SELECTION_MANAGER.weaponList.ToArray();
				Assert.Equal(new[] { false, true, false, false }, weapons.Select(w => w.activeSelf));
				Assert.False(Child("WeaponSelectionHud", "LockedCar").activeSelf);
				// Left from index 1 skips index 0 and wraps to the last weapon, priced 20000; two
				// rights then reach index 2, priced 10000.
				run.Do("click WeaponLeft", "frames 1");
				Assert.Contains("ActualCarPrice: 20000", run.Show());
				run.Do("click WeaponRight", "frames 1");
				Assert.True(weapons[1].activeSelf);
				run.Do("click WeaponRight", "frames 1");
				Assert.Contains("ActualCarPrice: 10000", run.Show());
				Assert.True(Child("WeaponSelectionHud", "LockedCar").activeSelf);
				// With 9999 cash the unlock button is parked far away rather than hidden.
				Assert.Equal(Solvedor.BasicDefines.TOO_FAR_POSITION, Child("WeaponSelectionHud", "UnlockButton").transform.position);

				Saved.actualTotalCash = 15000;
				run.Frames(1);
				// At 15000 the button returns to view; buying leaves 5000, and a freshly loaded
				// saver sees weapon 2 as unlocked.
				Assert.Equal(Vector3.zero, Child("WeaponSelectionHud", "UnlockButton").transform.position);
				run.Do("down UnlockCar", "frames 3", "up UnlockCar", "frames 1");
				Assert.Equal(5000, Saved.actualTotalCash);
				Assert.Equal(1, new ConfigSaver().parameters.listOfUnlockedWeapons[2]);
				Assert.False(Child("WeaponSelectionHud", "LockedCar").activeSelf);
				run.NoErrors();
			}
		}

		/// <summary>
		/// Difficulty starts at index 2 and cycles through six entries: four rights give 2 + 4 = 6,
		/// which wraps to 0, and three lefts give -1, which wraps to 5. Input starts at 0 and
		/// cycles through two entries.
		/// </summary>
		[Theory]
		[InlineData("DifficultyRight", 1, "HARD", "green", 3)]
		[InlineData("DifficultyRight", 4, "VERY EASY", "cyan", 0)]
		[InlineData("DifficultyLeft", 1, "EASY", "blue", 1)]
		[InlineData("DifficultyLeft", 3, "IMPOSSIBLE", "red", 5)]
		[InlineData("InputRight", 1, "ACCELEROMETER", "blue", 1)]
		[InlineData("InputRight", 2, "BUTTONS", "cyan", 0)]
		[InlineData("InputLeft", 1, "ACCELEROMETER", "blue", 1)]
		public void DifficultyAndControlSelectionWrapAndSetTheSelectedIndex(string arrow, int clicks, string text, string color, int index)
		{
			using (Run run = new Run())
			{
				run.Reach(1);
				for (int i = 0; i < clicks; i++) { run.Do("click " + arrow); }
				run.Frames(1);
				bool difficulty = arrow.StartsWith("Difficulty");
				CartoonScoreBoard2D board = Child(difficulty ? "DifficultySelection" : "InputSelection", difficulty ? "ActualSelectedDifficultyText" : "ActualSelectedInputText").GetComponent<CartoonScoreBoard2D>();
				Assert.Equal(text, board.text);
				// The colour name is looked up as a static property of Color, such as Color.green.
				Assert.Equal((Color)typeof(Color).GetProperty(color).GetValue(null), board.color);
				Assert.Equal(index, difficulty ? GameConfiguration.SELECTED_DIFFICULTY_INDEX : GameConfiguration.SELECTED_INPUT_INDEX);
				run.NoErrors();
			}
		}
	}
}
