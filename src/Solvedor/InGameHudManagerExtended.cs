/*
 * Runs the in-game HUD for the player's car and character. It finds its child widgets once, then
 * each frame reads race, character and mission state from the singleton managers and writes it
 * into score boards, bars, sprites and button visibility. Update first settles the shared
 * GameConfigurationExtended.PAUSE_MODE flag and Time.timeScale. It then places the control groups
 * on or off screen and shows whichever pause, race-over or contract overlay the flag and manager
 * state select. A start countdown runs after a one-second delay and slides the scores panel in at
 * "go". Other components feed text and hit flashes in through ShowNewRaceInformation, NewHit and
 * the public MissionInformationText.
 */
using UnityEngine;
using System.Collections.Generic;
using MISANOR.OneClickCarCreator;
using UnityEngine.UI;
using Solvedor;


namespace Solvedor
{
    /// <summary>
    /// Everything beyond Load waits on CarManagerExtended.CAR_MANAGER_EXTENDED: until that
    /// singleton exists, Update only runs Load, so the countdown, timers and overlays stay frozen.
    /// </summary>
    public class InGameHudManagerExtended : InGameHudManager
    {
        /// <summary>
        /// Static handle to the live instance. It is assigned in Load, which first runs from
        /// Update, so it stays null until this component has updated once.
        /// </summary>
        public static InGameHudManagerExtended INGAME_HUD_MANAGER_EXTENDED = null;

        /// <summary>
        /// Audio clips and damage sprites are assigned from outside; of these, only the four damage
        /// sprites are read in this class, when the repair button icon is chosen.
        /// </summary>
        public AudioClip repairSound = null;
        public AudioClip slowMotionSound1 = null;
        public AudioClip slowMotionSound2 = null;
        public AudioClip blastSound = null;

        public Sprite carDamageTexture1 = null;
        public Sprite carDamageTexture2 = null;
        public Sprite carDamageTexture3 = null;
        public Sprite carDamageTexture4 = null;

		GameObject InGameContainer = null;
		GameObject ScoresContainer = null;

        //Actual content
        CartoonScoreBoard2D ActualLapsScore = null;
        CartoonScoreBoard2D ActualCarSpeed = null;
        CartoonScoreBoard2D ActualCarPositionScore = null;
        CartoonScoreBoard2D ActualDistanceToNextTarget = null;
        CartoonScoreBoard2D ActualDamageLevel = null;
        CartoonScoreBoard2D ActualEarnedCash = null;
        CartoonScoreBoard2D ActualKilledPeople = null;
        CartoonScoreBoard2D LifeBar = null;
        CartoonScoreBoard2D ActualKilledAnimals = null;
        CartoonScoreBoard2D ActualTimeLeft = null;
        Transform FuelBar = null;
        CartoonScoreBoard2D WrongWay = null;
        CartoonScoreBoard2D RaceInformation = null;
        /// <summary>
        /// Scales only the displayed speed number. For example, with 1.5 and a stored speed of 40
        /// the label reads "60 MPH"; the speed comparison still uses the unscaled value.
        /// </summary>
        public float visualSpeedMultiplier = 1;
		/// <summary>
		/// Shown every frame and wiped every 0.25 s by Update. A caller that wants a message to
		/// stay visible must keep writing it; text written since the last frame is displayed before
		/// the wipe happens.
		/// </summary>
		public string MissionInformationText = string.Empty;
        CartoonScoreBoard2D MissionInformation = null;
        /// <summary>
        /// Index 0 is the "go" image and 1 to 3 are the countdown digits. The index must line up
        /// with StartSoundList, because both lists are switched on by the same index.
        /// </summary>
        List<CartoonImage2D> StartIndicatorList = new List<CartoonImage2D>();

        CartoonScoreBoard2D RaceOverRacePosition = null;
        CartoonScoreBoard2D RaceOverKilledAnimals = null;
        CartoonScoreBoard2D RaceOverKilledPeople = null;
        CartoonScoreBoard2D RaceOverActualCash = null;
        CartoonScoreBoard2D RaceOverTotalCash = null;

        /// <summary>
        /// Starts at 0, so the first Update wipes MissionInformationText right after showing it,
        /// and later wipes follow every 0.25 s.
        /// </summary>
        private float MissionInformationCounter = 0;
        
        
        CartoonImage2D ContractKillerBG = null;
        CartoonScoreBoard2D ContractKillerText = null;

        CartoonImage2D PauseBG = null;
        CartoonImage2D HitBG = null;
      
        CartoonImage2D RaceOverBG = null;

        BackButton BackButton = null;
        ContinueButton ContinueButton = null;
        ContinueButton WatchVideoToGetBail = null;


        Image RepairButton = null;
        public Image Crosshair = null;
        GameObject EnterOrGetOutOfTheCar = null;
        /// <summary>
        /// Full-width scale captured at load. The fuel bar's x scale is derived from it every
        /// frame, so the prefab's original width stands for 100% fuel.
        /// </summary>
        Vector3 FuelBarScale = Vector3.zero;
        GameObject StarLevel_1 = null;
        GameObject StarLevel_2 = null;
        GameObject StarLevel_3 = null;

        Transform CharacterButtons = null;
        Transform CarButtons = null;
        Transform SteeringButtons = null;
        Transform MovementJoystickAir = null;
        /// <summary>
        /// Base positions captured at load so buttons parked at TOO_FAR_POSITION can be put back
        /// exactly where the prefab had them.
        /// </summary>
        Vector3 MovementJoystickAirBasePosition = Vector3.zero;
        Transform ExtraButtons = null;
        Transform PoliceSiren = null;
        Vector3 PoliceSirenBasePosition = Vector3.zero;
        Transform ChangeCamera = null;
        Vector3 ChangeCameraBasePosition = Vector3.zero;
        Transform BlastButton = null;
        Vector3 BlastButtonBasePosition = Vector3.zero;

		/// <summary>
		/// Seconds to wait before the countdown starts, decremented each Update and clamped at 0
		/// once spent.
		/// </summary>
		float timeBeforeStartAnything = 1;
		/// <summary>
		/// Countdown index: 3, 2, 1, 0 and then -1, where -1 means no indicator is shown and the
		/// start is over. It is a float but is only ever stepped by whole units.
		/// </summary>
		float startIndicatorIndex = 3;
		/// <summary>
		/// Seconds left on the current countdown step; reset to 1 each time the index steps down.
		/// </summary>
		float counterBetweenStartIndicators = 1;
		/// <summary>
		/// Race position frozen for the race-over screen. It starts at 99 and is refreshed only
		/// while the race is not over, so the final screen keeps the last in-race position.
		/// </summary>
		int lastPosition = 99;

        /// <summary>
        /// Seconds the RaceInformation board stays visible; set by ShowNewRaceInformation and
        /// counted down in Update.
        /// </summary>
        float raceInformationCounter = 0;
        /// <summary>
        /// Last integer speed written to the speed label; used to skip label updates for changes of
        /// less than 2.
        /// </summary>
        int lastSpeed = 0;

        /// <summary>
        /// World position of the crosshair at load. Each frame the crosshair is drawn at this point
        /// plus a small looping spline offset.
        /// </summary>
        Vector3 crosshairBasePosition = Vector3.zero;

        GenericSplineFunction crossHairSpline = null;

        /// <summary>
        /// Guards Load so the child lookups and list fills run once, even though Load is called
        /// every Update. Without it, the start indicator and sound lists would keep growing.
        /// </summary>
        bool haveToLoad = true;

        AudioSource sound_raceOver = null;

        /// <summary>
        /// Start sounds in the same index order as StartIndicatorList: "sound_go" at 0, then
        /// sound_1 to sound_3.
        /// </summary>
        List<AudioSource> StartSoundList = new List<AudioSource>();

        /// <summary>
        /// True once the countdown has gone past "go". With the default timings that is about five
        /// seconds of running Update: one second of delay plus one second for each of indicators 3,
        /// 2, 1 and 0.
        /// </summary>
        public override bool GetStartingIndicatorsOut()
        {
            return startIndicatorIndex < 0;
        }

        /// <summary>
        /// Shows a message for a number of seconds. Update hides the board once the counter reaches
        /// 0; calling this again replaces both the text and the remaining time.
        /// </summary>
        public void ShowNewRaceInformation(string text, float time)
        {
            RaceInformation.gameObject.SetActive(true);
            RaceInformation.SetText(text);
            raceInformationCounter = time;
        }

        /// <summary>
        /// One-time wiring of child widgets by name. Every lookup result is used directly, so each
        /// named child must exist under this transform or the first Update throws.
        /// </summary>
        void Load()
        {
            // Assigned on every call, so the static handle always points at the instance whose
            // Update ran most recently.
            INGAME_HUD_MANAGER_EXTENDED = this;

            if (haveToLoad)
            {
                haveToLoad = false;

				InGameContainer = BasicFunctions.GetTransformInChildsByName(transform,"InGameContainer").gameObject;
				ScoresContainer = BasicFunctions.GetTransformInChildsByName(transform,"ScoresContainer").gameObject;

		        // Parks the scores panel 600 units up. From there the countdown slides it down to
		        // 0 when "go" shows, and race over slides it back to 600.
		        ScoresContainer.transform.localPosition = new Vector3(0, 600, 0);

                PoliceSiren = BasicFunctions.GetTransformInChildsByName(transform, "PoliceSiren");
                PoliceSirenBasePosition = PoliceSiren.localPosition;
                ChangeCamera = BasicFunctions.GetTransformInChildsByName(transform, "ChangeCamera");
                ChangeCameraBasePosition = ChangeCamera.localPosition;
                BlastButton = BasicFunctions.GetTransformInChildsByName(transform, "BlastButton");
                BlastButtonBasePosition = BlastButton.localPosition;

                ContractKillerBG = BasicFunctions.GetTransformInChildsByName(transform, "ContractKillerBG").GetComponent<CartoonImage2D>();
                ContractKillerText = BasicFunctions.GetTransformInChildsByName(transform, "ContractKillerText").GetComponent<CartoonScoreBoard2D>();

		        ActualLapsScore = BasicFunctions.GetTransformInChildsByName(transform,"ActualLapsScore").GetComponent<CartoonScoreBoard2D>();
		        ActualCarSpeed = BasicFunctions.GetTransformInChildsByName(transform,"ActualCarSpeed").GetComponent<CartoonScoreBoard2D>();
		        ActualCarPositionScore = BasicFunctions.GetTransformInChildsByName(transform,"ActualCarPositionScore").GetComponent<CartoonScoreBoard2D>();
		        ActualDistanceToNextTarget = BasicFunctions.GetTransformInChildsByName(transform,"ActualDistanceToNextTarget").GetComponent<CartoonScoreBoard2D>();
		        ActualDamageLevel = BasicFunctions.GetTransformInChildsByName(transform,"ActualDamageLevel").GetComponent<CartoonScoreBoard2D>();
		        ActualEarnedCash = BasicFunctions.GetTransformInChildsByName(transform,"ActualEarnedCash").GetComponent<CartoonScoreBoard2D>();
		        ActualKilledPeople = BasicFunctions.GetTransformInChildsByName(transform,"ActualKilledPeople").GetComponent<CartoonScoreBoard2D>();
		        LifeBar = BasicFunctions.GetTransformInChildsByName(transform,"LifeBar").GetComponent<CartoonScoreBoard2D>();
		        ActualKilledAnimals = BasicFunctions.GetTransformInChildsByName(transform,"ActualKilledAnimals").GetComponent<CartoonScoreBoard2D>();
		        ActualTimeLeft = BasicFunctions.GetTransformInChildsByName(transform,"ActualTimeLeft").GetComponent<CartoonScoreBoard2D>();
		        FuelBar = BasicFunctions.GetTransformInChildsByName(transform,"FuelBar");
                FuelBarScale = FuelBar.GetComponent<RectTransform>().localScale;
		        WrongWay = BasicFunctions.GetTransformInChildsByName(transform,"WrongWay").GetComponent<CartoonScoreBoard2D>();
		        // WrongWay and RaceInformation start hidden; Update turns them on only when the
		        // car is going the wrong way or a message is pending.
		        WrongWay.gameObject.SetActive(false);
		        RaceInformation = BasicFunctions.GetTransformInChildsByName(transform,"RaceInformation").GetComponent<CartoonScoreBoard2D>();
		        RaceInformation.gameObject.SetActive(false);

                MissionInformation = BasicFunctions.GetTransformInChildsByName(transform, "MissionInformation").GetComponent<CartoonScoreBoard2D>();
                MissionInformation.SetText(string.Empty);

                // Indicators are added in index order 0 to 3 so that startIndicatorIndex picks the
                // matching image.
                StartIndicatorList.Add(BasicFunctions.GetTransformInChildsByName(transform, "StartIndicator_0 ").GetComponent<CartoonImage2D>());
                StartIndicatorList.Add(BasicFunctions.GetTransformInChildsByName(transform, "StartIndicator_1").GetComponent<CartoonImage2D>());
                StartIndicatorList.Add(BasicFunctions.GetTransformInChildsByName(transform, "StartIndicator_2").GetComponent<CartoonImage2D>());
                StartIndicatorList.Add(BasicFunctions.GetTransformInChildsByName(transform, "StartIndicator_3").GetComponent<CartoonImage2D>());

                RepairButton = BasicFunctions.GetTransformInChildsByName(transform, "RepairButton").GetComponent<Image>();
                Crosshair = BasicFunctions.GetTransformInChildsByName(transform, "Crosshair").GetComponent<Image>();
                EnterOrGetOutOfTheCar = BasicFunctions.GetTransformInChildsByName(transform, "EnterOrGetOutOfTheCar").gameObject;
                StarLevel_1 = BasicFunctions.GetTransformInChildsByName(transform, "StarLevel_1").gameObject;
                StarLevel_2 = BasicFunctions.GetTransformInChildsByName(transform, "StarLevel_2").gameObject;
                StarLevel_3 = BasicFunctions.GetTransformInChildsByName(transform, "StarLevel_3").gameObject;

                BackButton = BasicFunctions.GetTransformInChildsByName(transform, "BackButton").GetComponent<BackButton>();
                ContinueButton = BasicFunctions.GetTransformInChildsByName(transform, "ContinueButton").GetComponent<ContinueButton>();
                WatchVideoToGetBail = BasicFunctions.GetTransformInChildsByName(transform, "WatchVideoToGetBail").GetComponent<ContinueButton>();

                // Sounds are added in the same order as the indicators. Update activates only the
                // sound object at startIndicatorIndex.
                StartSoundList.Add(BasicFunctions.GetTransformInChildsByName(transform, "sound_go").GetComponent<AudioSource>());
				StartSoundList.Add (BasicFunctions.GetTransformInChildsByName(transform,"sound_1").GetComponent<AudioSource>());
				StartSoundList.Add (BasicFunctions.GetTransformInChildsByName(transform,"sound_2").GetComponent<AudioSource>());
				StartSoundList.Add (BasicFunctions.GetTransformInChildsByName(transform,"sound_3").GetComponent<AudioSource>());

                sound_raceOver = BasicFunctions.GetTransformInChildsByName(transform, "sound_raceOver").GetComponent<AudioSource>();

                // Every indicator starts hidden, with its image enabled and its scale animation
                // reset. Activating one during the countdown then shows it from the start of its
                // animation.
                for (int i = 0; i < StartIndicatorList.Count; ++i)
		        {
			        StartIndicatorList[i].RestartScaleAnimation();
			        StartIndicatorList[i].gameObject.SetActive(false);
			        StartIndicatorList[i].GetImageComponent().enabled = true;
		        }

		        PauseBG = BasicFunctions.GetTransformInChildsByName(transform,"PauseBG").GetComponent<CartoonImage2D>();
                HitBG = BasicFunctions.GetTransformInChildsByName(transform, "HitBG").GetComponent<CartoonImage2D>();
                HitBG.gameObject.SetActive(false);
                RaceOverBG = BasicFunctions.GetTransformInChildsByName(transform, "RaceOverBG").GetComponent<CartoonImage2D>();
                RaceOverKilledAnimals = BasicFunctions.GetTransformInChildsByName(transform, "RaceOverKilledAnimals").GetComponent<CartoonScoreBoard2D>();
                RaceOverKilledPeople = BasicFunctions.GetTransformInChildsByName(transform, "RaceOverKilledPeople").GetComponent<CartoonScoreBoard2D>();
                RaceOverRacePosition = BasicFunctions.GetTransformInChildsByName(transform, "RaceOverRacePosition").GetComponent<CartoonScoreBoard2D>();
                RaceOverActualCash = BasicFunctions.GetTransformInChildsByName(transform, "RaceOverActualCash").GetComponent<CartoonScoreBoard2D>();
                RaceOverTotalCash = BasicFunctions.GetTransformInChildsByName(transform, "RaceOverTotalCash").GetComponent<CartoonScoreBoard2D>(); 


                CharacterButtons = BasicFunctions.GetTransformInChildsByName(transform, "CharacterButtons");
                CarButtons = BasicFunctions.GetTransformInChildsByName(transform, "CarButtons");
                SteeringButtons = BasicFunctions.GetTransformInChildsByName(transform, "SteeringButtons");
                MovementJoystickAir = BasicFunctions.GetTransformInChildsByName(transform, "MovementJoystickAir");
                // The air joystick's local position is stored here and later compared with
                // TOO_FAR_POSITION to tell whether it is currently parked off screen.
                MovementJoystickAirBasePosition = MovementJoystickAir.GetComponent<RectTransform>().localPosition;
                ExtraButtons = BasicFunctions.GetTransformInChildsByName(transform, "ExtraButtons");

                // World position, read once. The crosshair's later offsets are added to this
                // value.
                crosshairBasePosition = Crosshair.transform.position;

                // Closed path of five points tracing a 2 by 0.4 rectangle from (-1,-0.2) back to
                // (-1,-0.2). Scaled by 5 in Update, it moves the crosshair up to 5 units sideways
                // and 1 unit vertically.
                crossHairSpline = new GenericSplineFunction();

                crossHairSpline.AddPoint(new Vector3(-1, -0.2f, 0), false);
                crossHairSpline.AddPoint(new Vector3(-1, 0.2f, 0), false);
                crossHairSpline.AddPoint(new Vector3(1, 0.2f, 0), false);
                crossHairSpline.AddPoint(new Vector3(1, -0.2f, 0), false);
                crossHairSpline.AddPoint(new Vector3(-1, -0.2f, 0), true);
            }
        }


        /// <summary>
        /// Flashes the hit overlay at full fade. Update lowers the fade by deltaTime and hides the
        /// overlay once it reaches 0, so one hit lasts about a second.
        /// </summary>
        public void NewHit()
        {
            HitBG.gameObject.SetActive(true);
            HitBG.SetFading(1);
        }



        /// <summary>
        /// Per-frame order matters. Pause input and time scale come first, then control placement,
        /// then forced pause overrides, then overlays, countdown, HUD values, crosshair, stars and
        /// vehicle buttons.
        /// </summary>
        void Update()
        {
            // Load is cheap after the first call because of haveToLoad, so it is safe to call
            // every frame.
            Load();

            if (CarManagerExtended.CAR_MANAGER_EXTENDED)
            {
                // Both flags are read once at the start of the frame and used for every overlay
                // decision below.
                bool weAreInRaceOver = CarManagerExtended.CAR_MANAGER_EXTENDED.GetWeAreOnRaceOver();
                bool weAreInContractKiller = MissionManager.MISSION_MANAGER && MissionManager.MISSION_MANAGER.GetWeAreShowingContract();

                // Escape toggles pause, while the "Pause" button only sets it. Race over, contract
                // display and the loading screen can override either one further down.
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    GameConfigurationExtended.PAUSE_MODE = !GameConfigurationExtended.PAUSE_MODE;
                }

                if (CrossPlatformInputManager.GetButtonDown("Pause"))
                {
                    GameConfigurationExtended.PAUSE_MODE = true;
                }
                else if (CrossPlatformInputManager.GetButtonDown("GunShop"))
                {
                    if (SceneConnector.SCENE_CONNECTOR)
                    {
						SceneConnector.SCENE_CONNECTOR.GoToLevel(4, 1f);
						AdsSettings.showInterstitialCombination();
                    }
                    else
                    {
                        print("ERROR -> SceneConnector not defined");
                    }
                }

                // Time scale is set here, before the race-over, contract and loading overrides
                // further down. A pause forced by those overrides reaches Time.timeScale only on
                // the next frame.
                if (GameConfigurationExtended.PAUSE_MODE)
                {
					if (Camera.main.GetComponent<Blur>())
                    {
						Camera.main.GetComponent<Blur>().enabled = true;
                    }

                    Time.timeScale = 0;
                }
                else
                {
					// Once the limiter counter has run out, maxTimeScale climbs by 2 per real
					// second up to 1. For example, from 0 it reaches full speed in 0.5 s; the
					// climb pauses while the counter is positive.
					if (SceneConnector.timeScaleLimiterCounter <= 0)
					{
						SceneConnector.timeScaleLimiterCounter = 0;
						SceneConnector.maxTimeScale += 2 * Time.deltaTime;

						if (SceneConnector.maxTimeScale >= 1)
						{
							SceneConnector.maxTimeScale = 1;
						}
					}

					// The counter keeps falling below zero and is reset to 0 only inside the
					// branch above, so it never drifts far negative.
					SceneConnector.timeScaleLimiterCounter -= Time.deltaTime;
					Time.timeScale = SceneConnector.maxTimeScale;

					if (Camera.main && Camera.main.GetComponent<Blur>())
                    {
						Camera.main.GetComponent<Blur>().enabled = false;
                    }
                }

                // Keeps the physics step proportional to game speed. For example, at timeScale 0.5
                // the step becomes 0.01 s. While paused at 0 the previous step is left in place.
                if (Time.timeScale > 0)
                {
                    Time.fixedDeltaTime = 0.02f * Time.timeScale;
                }

                // Control groups are shown by moving them to the origin and hidden by moving them
                // to TOO_FAR_POSITION. Character buttons appear only on foot and car buttons only
                // inside a car, and neither appears while paused.
                if (CharacterButtons)
                {
                    if (!GameConfigurationExtended.PAUSE_MODE && CharacterManager.state == CharacterManager.cState.outOfTheCar)
                    {
                        CharacterButtons.transform.position = Vector3.zero;
                    }
                    else
                    {
                        CharacterButtons.transform.position = BasicDefines.TOO_FAR_POSITION;
                    }
                }

                if (CarButtons)
                {
                    if (!GameConfigurationExtended.PAUSE_MODE && CharacterManager.state == CharacterManager.cState.insideThecar)
                    {
                        CarButtons.transform.position = Vector3.zero;
                    }
                    else
                    {
                        CarButtons.transform.position = BasicDefines.TOO_FAR_POSITION;
                    }
                }

                if (SteeringButtons)
                {
                    // On-screen steering is for ground vehicles only, with input index 0 selected.
                    // Air vehicles get MovementJoystickAir under the same conditions instead.
                    if (!CharacterManager.CHARACTER_MANAGER.GetWeAreInsideAnAirVehicle() && !GameConfigurationExtended.PAUSE_MODE && GameConfiguration.SELECTED_INPUT_INDEX == 0 && CharacterManager.state == CharacterManager.cState.insideThecar)
                    {
                        SteeringButtons.transform.position = Vector3.zero;
                    }
                    else
                    {
                        SteeringButtons.transform.position = BasicDefines.TOO_FAR_POSITION;
                    }
                }

                if (MovementJoystickAir)
                {
                    if (CharacterManager.CHARACTER_MANAGER.GetWeAreInsideAnAirVehicle() && !GameConfigurationExtended.PAUSE_MODE && GameConfiguration.SELECTED_INPUT_INDEX == 0 && CharacterManager.state == CharacterManager.cState.insideThecar)
                    {
                        // The joystick is restored to its base position only when it is parked.
                        // Otherwise its current position is left alone while it stays visible.
                        if (MovementJoystickAir.GetComponent<RectTransform>().localPosition == BasicDefines.TOO_FAR_POSITION)
                        {
                            MovementJoystickAir.GetComponent<RectTransform>().localPosition = MovementJoystickAirBasePosition;
                        }
                        
                    }
                    else
                    {
                        MovementJoystickAir.GetComponent<RectTransform>().localPosition = BasicDefines.TOO_FAR_POSITION;
                    }
                }

                if (ExtraButtons)
                {
                    // Extra buttons are both deactivated and moved away while paused.
                    ExtraButtons.gameObject.SetActive(!GameConfigurationExtended.PAUSE_MODE);

                    if (!GameConfigurationExtended.PAUSE_MODE)
                    {
                        ExtraButtons.transform.position = Vector3.zero;
                    }
                    else
                    {
                        ExtraButtons.transform.position = BasicDefines.TOO_FAR_POSITION;
                    }
                }

                // Race over and contract display force pause on every frame, so Escape or Continue
                // cannot leave them while those states last.
                if (weAreInRaceOver)
                {
                    GameConfigurationExtended.PAUSE_MODE = true;
                }

                if (weAreInContractKiller)
                {
                    GameConfigurationExtended.PAUSE_MODE = true;
                }

                // A visible loading screen beats both forced pauses, because this runs after them
                // and clears the flag.
                if (SceneConnector.SCENE_CONNECTOR && SceneConnector.SCENE_CONNECTOR.LoadingBG.gameObject.activeSelf)
                {
                    GameConfigurationExtended.PAUSE_MODE = false;
                }
                
                
                // From here on the overlays use the final PAUSE_MODE for this frame. Plain pause
                // shows PauseBG, while race over shows RaceOverBG and the race-over score boards;
                // the two backgrounds never show together.
                InGameContainer.SetActive(!GameConfigurationExtended.PAUSE_MODE);
                PauseBG.GetImageComponent().enabled = GameConfigurationExtended.PAUSE_MODE && !weAreInRaceOver;
		        RaceOverBG.GetImageComponent().enabled = GameConfigurationExtended.PAUSE_MODE && weAreInRaceOver;
		        RaceOverRacePosition.gameObject.SetActive(GameConfigurationExtended.PAUSE_MODE && weAreInRaceOver);
		        RaceOverKilledAnimals.gameObject.SetActive(GameConfigurationExtended.PAUSE_MODE && weAreInRaceOver);
		        RaceOverKilledPeople.gameObject.SetActive(GameConfigurationExtended.PAUSE_MODE && weAreInRaceOver);
		        RaceOverActualCash.gameObject.SetActive(GameConfigurationExtended.PAUSE_MODE && weAreInRaceOver);
		        RaceOverTotalCash.gameObject.SetActive(GameConfigurationExtended.PAUSE_MODE && weAreInRaceOver);

                // Ordinal suffix from the frozen position. For example, 1 becomes "1st", 2 "2nd",
                // 3 "3rd", and 4 or 12 become "4th" or "12th".
                RaceOverRacePosition.SetText(lastPosition + (lastPosition == 1 ? "st" : lastPosition == 2 ? "nd" : lastPosition == 3 ? "rd" : "th"));
                RaceOverKilledAnimals.SetText("Killed animals: " + CarManagerExtended.CAR_MANAGER_EXTENDED.actualKilledAnimals);
                RaceOverKilledPeople.SetText("Killed people: " + CarManagerExtended.CAR_MANAGER_EXTENDED.actualKilledPeople);
                RaceOverActualCash.SetText(string.Empty);
                RaceOverTotalCash.SetText("Total Killing Pts " + ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash.ToString() + "$");
				
		        // The position is refreshed only outside race over, so the race-over screen keeps
		        // showing where the car stood when the race ended.
		        if (!weAreInRaceOver)
		        {
			        lastPosition = CarManagerExtended.CAR_MANAGER_EXTENDED.GetActualCarRacePosition();
		        }
				
		        // Button table. Plain pause shows Back and Continue; race over shows Back and
		        // WatchVideoToGetBail but not Continue; contract shows Continue but not Back.
		        this.BackButton.gameObject.SetActive(GameConfigurationExtended.PAUSE_MODE && !weAreInContractKiller);
                this.ContinueButton.gameObject.SetActive(GameConfigurationExtended.PAUSE_MODE && !weAreInRaceOver);
				WatchVideoToGetBail.gameObject.SetActive(GameConfigurationExtended.PAUSE_MODE && weAreInRaceOver && !weAreInContractKiller);
                // The race-over sound object is active exactly while race over lasts, whether or
                // not pause is on.
                sound_raceOver.gameObject.SetActive(weAreInRaceOver);

		        ContractKillerBG.gameObject.SetActive(weAreInContractKiller);
		        ContractKillerText.gameObject.SetActive(weAreInContractKiller);

		        if (weAreInContractKiller)
		        {
			        ContractKillerText.SetText(MissionManager.MISSION_MANAGER.GetActualMissionText());
		        }

    			// Countdown steps once the initial delay has passed. For example, the index goes
    			// from 3 to 2 after about a second and keeps stepping each second until it clamps
    			// at -1. Only the indicator and sound at the current index are active.
    			if (timeBeforeStartAnything <= 0)
		        {
			        timeBeforeStartAnything = 0;

			        if (counterBetweenStartIndicators <= 0)
			        {
				        counterBetweenStartIndicators = 1;
				        startIndicatorIndex--;

				        if (startIndicatorIndex <= -1)
				        {
					        startIndicatorIndex = -1;
				        }
			        }

			        counterBetweenStartIndicators -= Time.deltaTime;

			        for (int i = 0; i < StartIndicatorList.Count; ++i)
			        {
				        StartIndicatorList[i].gameObject.SetActive(i == startIndicatorIndex);
				        StartSoundList[i].gameObject.SetActive(i == startIndicatorIndex);
			        }

			        // From "go" (index 0) onwards the scores panel moves. It slides down at 600
			        // units/s from 600 to 0 in about a second, and on race over it slides up at
			        // 1800 units/s back to 600 in about a third of a second. Each move is clamped
			        // at its end.
			        if (startIndicatorIndex <= 0)
			        {
				        Vector3 scoresPosition = ScoresContainer.transform.localPosition;

				        if (weAreInRaceOver)
				        {
					        if (scoresPosition.y < 600)
					        {
						        scoresPosition.y += 1800 * Time.deltaTime;
					        }
					        else
					        {
						        scoresPosition.y = 600;
					        }
				        }
				        else
				        {
					        if (scoresPosition.y > 0)
					        {
						        scoresPosition.y -= 600 * Time.deltaTime;
					        }
					        else
					        {
						        scoresPosition.y = 0;
					        }
				        }

				        ScoresContainer.transform.localPosition = scoresPosition;
			        }
		        }

                // This check repeats the outer one, which already holds here.
                if (CarManagerExtended.CAR_MANAGER_EXTENDED)
                {
                    // Lap, position, distance and damage labels update only while there is a
                    // current car controller.
                    if (CarManagerExtended.CAR_MANAGER_EXTENDED.GetActualCarController())
                    {
                        ActualLapsScore.SetText("Lap " + CarManagerExtended.CAR_MANAGER_EXTENDED.GetActualCarLapsCounter() + "/" + CarManagerExtended.CAR_MANAGER_EXTENDED.GetActualTotalLaps());
                        ActualCarPositionScore.SetText(CarManagerExtended.CAR_MANAGER_EXTENDED.GetActualCarRacePosition() + "/" + CarManagerExtended.CAR_MANAGER_EXTENDED.GetActualCarCount());
                        ActualDistanceToNextTarget.SetText((int)CarManagerExtended.CAR_MANAGER_EXTENDED.GetActualCarController().GetComponent<CarStats>().GetDistanceToNextTarget() + " m");
                        ActualDamageLevel.SetText((int)CarManagerExtended.CAR_MANAGER_EXTENDED.GetActualCarController().GetDamageLevel() + "%");
                    }

                    ActualEarnedCash.SetText(ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash.ToString() + "$");
                    ActualKilledPeople.SetText("Killed People: " + CarManagerExtended.CAR_MANAGER_EXTENDED.actualKilledPeople);
                    LifeBar.SetText("Life " + MainCharacter.MAIN_CHARACTER.GetLife() + "%");
                    ActualKilledAnimals.SetText("Killed Animals: " + CarManagerExtended.CAR_MANAGER_EXTENDED.actualKilledAnimals);

                    // Time left is split into whole minutes and seconds, with negatives clamped to
                    // 0 and seconds padded to two digits. For example, 125.7 s gives "2:05" and -3
                    // s gives "0:00".
                    int raceTimerMinutes = (int)(CarManagerExtended.CAR_MANAGER_EXTENDED.raceTimer / 60);
                    int raceTimerSeconds = (int)(CarManagerExtended.CAR_MANAGER_EXTENDED.raceTimer % 60);
                    if (raceTimerMinutes <= 0)
                    {
                        raceTimerMinutes = 0;
                    }

                    string TimerOfMinutes = raceTimerMinutes.ToString();

                    if (raceTimerSeconds <= 0)
                    {
                        raceTimerSeconds = 0;
                    }


                    string timerOfSeconds = raceTimerSeconds.ToString();

                    if (raceTimerSeconds < 10)
                    {
                        timerOfSeconds = "0" + timerOfSeconds;
                    }

                    ActualTimeLeft.SetText(TimerOfMinutes + ":" + timerOfSeconds);
                    // The wrong-way warning shows only once the car has been going the wrong way
                    // for more than the 2 seconds passed here.
                    WrongWay.gameObject.SetActive(CarManagerExtended.CAR_MANAGER_EXTENDED.GetActualCarController().GetComponent<CarStats>().GetWrongWayMoreThanXSeconds(2));
                    
                    // The hide check runs before the decrement, so a message set for t seconds
                    // stays up for about t seconds plus one frame.
                    if(raceInformationCounter <= 0)
                    {
                        raceInformationCounter = 0;
                        RaceInformation.gameObject.SetActive(false);
                    }

                    raceInformationCounter -= Time.deltaTime;

                    // Integer speeds are compared, so the label changes only on a jump of at least
                    // 2. For example, with 50 shown, 51.7 (read as 51) keeps "50" and 52.3 (read
                    // as 52) updates it. This stops the number flickering.
                    int speedChange = Mathf.Abs((int)CarManagerExtended.CAR_MANAGER_EXTENDED.GetActualCarController().CurrentSpeed - lastSpeed);

                    if (speedChange > 1.9f)
                    {
                        lastSpeed = (int)CarManagerExtended.CAR_MANAGER_EXTENDED.GetActualCarController().CurrentSpeed;
                        ActualCarSpeed.SetText((visualSpeedMultiplier * lastSpeed).ToString() + " MPH");
                    }

                    // Bar width is proportional to fuel out of 100 and floored at 0.01, so it
                    // never collapses to zero. For example, with a base width of 2 and 40 fuel the
                    // width is 0.8, and with 0 fuel it is 0.01.
                    float newFuelScale = FuelBarScale.x * CharacterManager.CHARACTER_MANAGER.GetRealFuel() / 100;

                    if (newFuelScale < 0.01f)
                    {
                        newFuelScale = 0.01f;
                    }

                    FuelBar.GetComponent<RectTransform>().localScale = new Vector3(newFuelScale, FuelBarScale.y, FuelBarScale.z);

                    // Repair icon by damage band: up to 25, 26 to 50, 51 to 75 and above 75 choose
                    // textures 1 to 4 in turn. For example, 60 selects texture 3.
                    if (CarManagerExtended.CAR_MANAGER_EXTENDED.GetActualCarController().GetDamageLevel() <= 25)
                    {
                        RepairButton.sprite = carDamageTexture1;
                    }
                    else if (CarManagerExtended.CAR_MANAGER_EXTENDED.GetActualCarController().GetDamageLevel() <= 50)
                    {
                        RepairButton.sprite = carDamageTexture2;
                    }
                    else if (CarManagerExtended.CAR_MANAGER_EXTENDED.GetActualCarController().GetDamageLevel() <= 75)
                    {
                        RepairButton.sprite = carDamageTexture3;
                    }
                    else
                    {
                        RepairButton.sprite = carDamageTexture4;
                    }
                }

		        // The start delay counts down here, whether or not there is a car controller.
		        timeBeforeStartAnything -= Time.deltaTime;

                // The current text is shown before any wipe below, so a message written since the
                // last frame always appears at least once.
                MissionInformation.SetText(MissionInformationText);

                if (MissionInformationCounter <= 0)
                {
                    MissionInformationCounter = 0.25f;
                    MissionInformationText = string.Empty;
                }

                MissionInformationCounter -= Time.deltaTime;

                if (CharacterManager.CHARACTER_MANAGER) 
		        {
			        EnterOrGetOutOfTheCar.SetActive(CharacterManager.CHARACTER_MANAGER.GetThereIsCarNear());
		        }

                Color myUIColor = this.Crosshair.color;

                // Crosshair alpha fades in at 100 per second and out at 400 per second within 0 to
                // 1. At 60 fps either change completes in one frame, so the crosshair effectively
                // snaps on with a weapon and off without one or when paused.
                if (MainCharacter.MAIN_CHARACTER && MainCharacter.MAIN_CHARACTER.GetWeHaveAWeapon() && !GameConfigurationExtended.PAUSE_MODE)
                {
                    myUIColor.a += 100 * Time.deltaTime;

                    if (myUIColor.a >= 1)
                    {
                        myUIColor.a = 1;
                    }
                }
                else
                {
                    myUIColor.a -= 400 * Time.deltaTime;

                    if (myUIColor.a <= 0)
                    {
                        myUIColor.a = 0;
                    }
                }

                this.Crosshair.color = myUIColor;
                // The crosshair is drawn at its base point plus five times the spline's current
                // point, and the spline then advances by 2000 times deltaTime for the next frame.
                Crosshair.transform.position = crosshairBasePosition + 5 * crossHairSpline.GetActualPoint();
                crossHairSpline.Update(2000 * Time.deltaTime);

                if (CharacterManager.CHARACTER_MANAGER)
                {
                    // Star n shows when starLevel is at least n, or in the special siren
                    // situation, where all three show.
                    StarLevel_1.gameObject.SetActive(CharacterManager.CHARACTER_MANAGER.specialSirenSituation || !(CharacterManager.CHARACTER_MANAGER.starLevel < 1));
                    StarLevel_2.gameObject.SetActive(CharacterManager.CHARACTER_MANAGER.specialSirenSituation || !(CharacterManager.CHARACTER_MANAGER.starLevel < 2));
                    StarLevel_3.gameObject.SetActive(CharacterManager.CHARACTER_MANAGER.specialSirenSituation || !(CharacterManager.CHARACTER_MANAGER.starLevel < 3));

                    // Hidden stars have their scale animation reset every frame, so each star
                    // replays its pop-in whenever it becomes visible.
                    if (!StarLevel_1.activeSelf)
                    {
                        StarLevel_1.GetComponent<CartoonImage2D>().RestartScaleAnimation();
                    }

                    if (!StarLevel_2.activeSelf)
                    {
                        StarLevel_2.GetComponent<CartoonImage2D>().RestartScaleAnimation();
                    }

                    if (!StarLevel_3.activeSelf)
                    {
                        StarLevel_3.GetComponent<CartoonImage2D>().RestartScaleAnimation();
                    }
                }

		        if (CharacterManager.CHARACTER_MANAGER) 
		        {
			        // Ground vehicles restore the camera and blast buttons to their base positions
			        // and show the siren button only when the car has a siren. Air controllers
			        // park all three off screen.
			        if (!CharacterManager.CHARACTER_MANAGER.GetActualDrivedCarIsAirController()) 
			        {
				        ChangeCamera.transform.localPosition = ChangeCameraBasePosition;
				        BlastButton.transform.localPosition = BlastButtonBasePosition;

				        if (CharacterManager.CHARACTER_MANAGER.GetActualDrivedCarHasASiren()) 
				        {
					        PoliceSiren.transform.localPosition = PoliceSirenBasePosition;
				        }
				        else 
				        {
					        PoliceSiren.transform.localPosition = BasicDefines.TOO_FAR_POSITION;
				        }
			        }
			        else 
			        {
				        ChangeCamera.transform.localPosition = BasicDefines.TOO_FAR_POSITION;
				        BlastButton.transform.localPosition = BasicDefines.TOO_FAR_POSITION;
				        PoliceSiren.transform.localPosition = BasicDefines.TOO_FAR_POSITION;
			        }
		        }

                // The fade is checked before it is lowered, so the overlay is deactivated on the
                // first frame that starts with the fade at or below 0.
                if (HitBG.gameObject.activeSelf) 
		        {
			        if (HitBG.GetFading() <= 0)
			        {
				        HitBG.gameObject.SetActive(false);
			        }

                    HitBG.DecreaseFading(Time.deltaTime);
		        }
	        }

        }
    }
}
