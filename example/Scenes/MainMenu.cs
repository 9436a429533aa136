// Scene 1, "Main Menu": the menu buttons and the garage, where the car, track, difficulty and
// control selection screens sit side by side. The car HUD's ContinueButton is the play button.
using System;
using System.IO;
using MISANOR.OneClickCarCreator;
using Solvedor;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	public static partial class Scenes
	{
		/// <summary>The garage's cars, one per car index (as many as the price list has lines).</summary>
		public const int GarageCarCount = 5;

		/// <summary>The garage's price list: one integer a line, by car index.</summary>
		static string CarPriceFile { get { return Path.Combine(AppContext.BaseDirectory, "Data", "CarPrices.txt"); } }

		static void BuildMainMenu()
		{
			Transform menu = Obj("MainMenu").transform;

			GameObject sound = Obj("MainMenuSound", menu);
			Add<AudioSource>(sound, a => a.clip = new AudioClip { name = "MenuJingle" });
			Add<MainMenuSound>(sound);

			// The SceneConnector reads PlayButton, HowToPlayButton and ExitButton; ButtonHandler
			// itself opens the links of RateUsButton, Game1Button, Game2Button and ADS, and
			// CLOSEAD hides its panel.
			VirtualButton("HowToPlayButton", menu);
			VirtualButton("ExitButton", menu);
			VirtualButton("RateUsButton", menu);
			VirtualButton("Game1Button", menu);
			VirtualButton("Game2Button", menu);
			GameObject adPanel = Obj("AdPanel", menu);
			VirtualButton("ADS", adPanel.transform);
			VirtualButton("CLOSEAD", adPanel.transform, adPanel);

			BuildGarage(menu);
		}

		static void BuildGarage(Transform menu)
		{
			Transform garage = Obj("Garage", menu).transform;
			Add<BoxCollider>(Obj("GarageFloor", garage, new Vector3(0, -0.5f, 0)), b => b.size = new Vector3(20, 1, 20));
			Add<LightBlinking>(Add<Light>(Obj("GarageLight", garage, new Vector3(-3, 4, 0))).gameObject);
			Add<LightBlinking>(Add<Light>(Obj("GarageLight2", garage, new Vector3(3, 4, 0))).gameObject, l => l.inverse = true);

			// The camera circles the car spot and keeps looking at it.
			GameObject pivot = Obj("GaragePivot", garage, new Vector3(0, 1, 0));
			Add<RotatorY>(pivot, r => r.rotationSpeed = 10);
			GameObject cam = Obj("GarageCamera", pivot.transform, new Vector3(0, 1.5f, -7));
			cam.tag = "MainCamera";
			Add<Camera>(cam);
			Add<GarageCamera>(cam, g => g.animationSpline = true);

			// Every car stands on the same spot; the selection shows one at a time. The cars and
			// their manager come before the car selection, whose Start hides all cars but one.
			for (int i = 0; i < GarageCarCount; i++)
			{
				GarageCar(i, garage);
			}
			Add<CarManagerExtended>(Obj("CarManager", garage), m =>
			{
				m.showMode = true;
				m.LockedObjectMaterial = new Material { name = "LockedCar" };
				m.priceTextFile = new TextAsset(File.ReadAllText(CarPriceFile)) { name = "CarPrices" };
			});

			// Car selection: stats, cash, price, locked overlay, unlock and play.
			GameObject cars = SelectionScreen<CarSelectionManager>("CarSelection", garage, out CarSelectionManager carSelection);
			Add<CarSelectionHud>(cars);
			Arrows("Car", cars.transform, carSelection.ToLeft, carSelection.ToRight);
			foreach (string board in new[] { "SpeedValue", "AccelValue", "ControlValue", "ResistanceValue", "ActualTotalCash", "ActualCarPrice" })
			{
				Board(board, cars.transform);
			}
			GameObject play = Obj("ContinueButton", cars.transform);
			Add<ButtonHandler>(play, b => b.Name = "PlayButton");
			Add<ButtonScaler>(play);
			Add<Image>(Obj("LockedCar", cars.transform));
			VirtualButton("UnlockCar", cars.transform).name = "UnlockButton";

			// Track selection: the picture of each track, dimmed and with a share button while locked.
			GameObject tracks = SelectionScreen<SceneSelectionManager>("TrackSelection", garage, out SceneSelectionManager trackSelection, m =>
			{
				foreach (string track in new[] { "TrackCity", "TrackHarbour", "TrackHills" })
				{
					m.selectableSceneList.Add(new Sprite { name = track });
				}
			});
			Add<SceneSelectionHud>(tracks);
			Arrows("Track", tracks.transform, trackSelection.ToLeft, trackSelection.ToRight);
			Add<CartoonImage2D>(Obj("ActualSelectedScene", tracks.transform));
			Add<Image>(Obj("ContinueButton", tracks.transform));
			Add<Image>(Obj("LockedTrack", tracks.transform));
			VirtualButton("ShareOnFacebook", tracks.transform).name = "FacebookButton";

			GameObject difficulty = SelectionScreen<DifficultySelectionManager>("DifficultySelection", garage, out DifficultySelectionManager difficultySelection);
			Add<DifficultySelectionHud>(difficulty);
			Arrows("Difficulty", difficulty.transform, difficultySelection.ToLeft, difficultySelection.ToRight);
			Board("ActualSelectedDifficultyText", difficulty.transform);

			GameObject input = SelectionScreen<InputSelectionManager>("InputSelection", garage, out InputSelectionManager inputSelection);
			Add<InputSelectionHud>(input);
			Arrows("Input", input.transform, inputSelection.ToLeft, inputSelection.ToRight);
			Board("ActualSelectedInputText", input.transform);
		}

		/// <summary>A selection screen: its manager and the click sound it plays on every step.</summary>
		static GameObject SelectionScreen<T>(string name, Transform parent, out T manager, Action<T> init = null) where T : Component
		{
			GameObject screen = Obj(name, parent);
			manager = Add<T>(screen, init);
			Add<AudioSource>(Obj("sound_selectionChange", screen.transform));
			return screen;
		}

		/// <summary>The two arrow buttons of a selection screen, e.g. CarLeft and CarRight.</summary>
		static void Arrows(string prefix, Transform parent, UnityEngine.Events.UnityAction left, UnityEngine.Events.UnityAction right)
		{
			UIButton(prefix + "Left", parent, left);
			UIButton(prefix + "Right", parent, right);
		}

		/// <summary>
		/// A garage car: the body, the points and lights the controller looks up, and four wheel
		/// hubs with their wheels. Its AI and stats sit beside the controller, as on every car.
		/// </summary>
		static GameObject GarageCar(int index, Transform parent)
		{
			GameObject car = Obj("GarageCar_" + index, parent);
			Add<Rigidbody>(car, r => r.mass = 1000);
			Add<CarAIControl>(car);
			car.GetComponent<CarController>().index = index;
			Add<CarStats>(car);

			Add<MeshRenderer>(Obj("CarBody", car.transform, new Vector3(0, 1, 0)), r => r.sharedMaterial = new Material { name = "CarPaint_" + index });
			Obj("CameraFocusPoint", car.transform, new Vector3(0, 1.5f, 0));
			Add<Light>(Obj("HeadlightLeftSpot", car.transform, new Vector3(-0.6f, 1, 2)));
			Add<Light>(Obj("HeadlighRightSpot", car.transform, new Vector3(0.6f, 1, 2)));
			Add<MeshRenderer>(Obj("CharacterPositionToOpenTheDoor", car.transform, new Vector3(-1.5f, 0, 0)));

			Transform hubs = Obj("WheelsHubs", car.transform).transform;
			string[] wheels = { "FrontRight", "FrontLeft", "RearRight", "RearLeft" };
			for (int w = 0; w < 4; w++)
			{
				Vector3 at = new Vector3(w % 2 == 0 ? 0.8f : -0.8f, 0.5f, w < 2 ? 1.3f : -1.3f);
				GameObject hub = Obj("WheelHub" + wheels[w], hubs, at);
				Add<WheelCollider>(hub);
				Add<WheelEffects>(hub);
				Add<MeshRenderer>(Obj("CarWheel" + wheels[w], hub.transform));
			}
			return car;
		}
	}
}
