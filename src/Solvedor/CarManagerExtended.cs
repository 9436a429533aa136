/*
 * Collects the scene's player cars with their AI and stats components, plus the cash pickups, and
 * reads per-car prices and names from text assets. It also spawns one traffic car per waypoint.
 * Load builds the car lists in the same order, so position i in each refers to the same car, and
 * SELECTED_CAR_INDEX picks positions in them and in the price list. Unlocks and earned cash change
 * the saved config parameters and are written back with SaveConfig. Update checks traffic cars in
 * batches, keeps lock markers current in show mode, restores cash pickups after a new lap is seen,
 * and counts down the race timer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using MISANOR.OneClickCarCreator;

namespace Solvedor

{
    public class CarManagerExtended : CarManager
    {
        /// <summary>
        /// Static handle set in Load and null until then, so callers test it before use, as
        /// GetWeAreOnRaceOver and CarSelectionManager do.
        /// </summary>
        public static CarManagerExtended CAR_MANAGER_EXTENDED = null;

        /// <summary>
        /// Read only in Load, where each car receives its negation through SetSceneTimeType.
        /// </summary>
        public bool nighScene = false;
        /// <summary>
        /// When set, Update stops every player car from driving, disables its AI and keeps
        /// LockedObject components in step with the unlock list.
        /// </summary>
        public bool showMode = false;
        /// <summary>
        /// This flag and closedCircuitsAI are copied onto each car's CarAIControl in Load, so later
        /// changes here do not reach the cars.
        /// </summary>
        public bool advancedAIEnabled = false;
        public bool closedCircuitsAI = true;
        public Material LockedObjectMaterial;
        public Font objectNamerFont;
        public Material objectNamerFontMaterial;
        public TextAsset nameTextFile;
        public TextAsset priceTextFile;
        /// <summary>
        /// Needs at least one prefab whenever waypoints exist, since each waypoint picks an entry
        /// with Random.Range(0, Count).
        /// </summary>
        public List<CarController> trafficCarPrefabList = new List<CarController>();

        #region private and internal vars
        private List<CarController> trafficCarList = new List<CarController>();
        /// <summary>
        /// Seconds until the next traffic batch check. It starts at 0, so the first Update checks
        /// at once.
        /// </summary>
        private float timeBetweenTrafficCarsChecks = 0;
        /// <summary>
        /// Batch number and batch size. A check covers traffic cars from actualTrafficCarCheck * 20
        /// up to, but not including, the next multiple of 20.
        /// </summary>
        private int actualTrafficCarCheck = 0;
        private int jumpBetweenTrafficCarChecks = 20;
        private List<CarController> carControllerList = new List<CarController>();
        private List<CarAIControl> carAIControlList = new List<CarAIControl>();
        private List<CarStats> carStatsList = new List<CarStats>();
		private List<string> nameListForCars = new List<string>();
		private List<int> priceListForCars = new List<int>();
        public int actualKilledPeople = 0;
        public int actualKilledAnimals = 0;
        /// <summary>
        /// Counts down by frame time in Update and is clamped at 0.
        /// </summary>
        public float raceTimer = 999999;
        private List<CashGiver> cashGiversList = new List<CashGiver>();
        /// <summary>
        /// Set by GetActualCarLapsCounter on a lap increase and consumed by Update, so the pickups
        /// are restored in Update rather than inside the getter.
        /// </summary>
        private bool weHaveToResetAllCashGivers = false;
        private GenericCircuitConfigurator circuitConfigurator;
        #endregion

        /// <summary>
        /// Order matters here. The car list is filled and sorted before the AI and stats lists are
        /// built from it, and it must be ready before GetActualCarController is used for the
        /// low-quality step.
        /// </summary>
        protected override void Load()
        {
			CAR_MANAGER_EXTENDED = this;

			ConfigSaver.LoadIfNotExists ();
           

            List<UnityEngine.Object> objectList = FindObjectsOfType(typeof(CarController)).ToList();

            for (int i = 0; i < objectList.Count; i++)
            {
                carControllerList.Add(objectList[i] as CarController);
                carControllerList[i].GetCameraFocusPoint().localPosition = CarCamera.CAMERA_FOCUS_POINT_BASE;
                carControllerList[i].SetSceneTimeType(!nighScene);
            }

            // Sorting by index fixes the positions that SELECTED_CAR_INDEX addresses. For example,
            // cars found with index 2, 0, 1 end up in the order 0, 1, 2, and the lists built below
            // follow this order.
            carControllerList = carControllerList.OrderBy(x => x.index).ToList();

            for (int i = 0; i < carControllerList.Count; i++)
            {
                // Every car needs a CarAIControl component, since the next lines set fields on
                // whatever GetComponent returns.
                carAIControlList.Add(carControllerList[i].gameObject.GetComponent<CarAIControl>());
                carAIControlList[i].advancedAIEnabled = advancedAIEnabled;
                carAIControlList[i].closedCircuitsAI = closedCircuitsAI;
            }

            for (int i = 0; i < carControllerList.Count; i++)
            {
                carStatsList.Add(carControllerList[i].gameObject.GetComponent<CarStats>());
            }

			objectList = FindObjectsOfType(typeof(CashGiver)).ToList();

			for (int i = 0; i < objectList.Count; i++)
			{
				cashGiversList.Add(objectList[i] as CashGiver);
			}

            GetCarPriceListFromDisk();
            GetCarNameListFromDisk();

            // Stays null when the scene has no configurator, and GetActualTotalLaps then falls
            // back to 3 laps.
            circuitConfigurator = (GenericCircuitConfigurator)FindObjectOfType(typeof(GenericCircuitConfigurator));

            if (GameConfiguration.LOW_QUALITY_MODE)
            {
                // GetActualCarController brings an out-of-range SELECTED_CAR_INDEX back to 0 first.
                BasicFunctions.DisableAllShadowsForThisTransform(GetActualCarController().transform);
            }

            LoadTrafficCarList();
        }

        /// <summary>
        /// Creates one traffic car per waypoint, placed from that waypoint, parented under the
        /// _TRAFFIC container and given index 900 + i. For example, waypoint 2 gives index 902.
        /// </summary>
        private void LoadTrafficCarList()
        {
            GameObject cont = BasicFunctions.CreateContainerIfNotExists("_TRAFFIC");

            for (int i = 0; i < wayPointList.Count; i++)
            {
                CarController prefabToUse = trafficCarPrefabList[UnityEngine.Random.Range(0, trafficCarPrefabList.Count)];

                CarController newCarController = Instantiate(prefabToUse);
                newCarController.ForceActualCheckPoint(wayPointList[i]);
                newCarController.ReloadCarInLastCheckPoint();
                newCarController.index = 900 + i;

                newCarController.transform.parent = cont.transform;

                newCarController.SaveState();

                trafficCarList.Add(newCarController);
            }
        }

        /// <summary>
        /// Every 0.1 seconds, checks one batch of up to 20 traffic cars against the main
        /// character's transform. With 45 cars, the batches cover 0–19, 20–39 and 40–44. After the
        /// third batch the counter is 3, and 3 * 20 = 60 &gt; 45, so it returns to 0.
        /// </summary>
        private void UpdateTrafficCars()
        {
            if (timeBetweenTrafficCarsChecks <= 0 && trafficCarList.Count > 0)
            {
                timeBetweenTrafficCarsChecks = 0.1f;

                Transform mainCharacterTransform = CharacterManager.CHARACTER_MANAGER.GetActualMainCharacterTransform();

                for (int i = actualTrafficCarCheck * jumpBetweenTrafficCarChecks; i < (actualTrafficCarCheck + 1) * jumpBetweenTrafficCarChecks; i++)
                {
                    // The last batch can run past the end of the list.
                    if (i < trafficCarList.Count)
                    {
                        trafficCarList[i].CheckActivation(mainCharacterTransform);
                    }
                }

                actualTrafficCarCheck++;

                if (actualTrafficCarCheck * jumpBetweenTrafficCarChecks > trafficCarList.Count)
                {
                    actualTrafficCarCheck = 0;
                }
            }

            // Decremented every frame, even with no traffic, so a check fires as soon as the list
            // is non-empty.
            timeBetweenTrafficCarsChecks -= Time.deltaTime;
        }

		/// <summary>
		/// Every slot starts at 999999, so a car without a line in the price file keeps that price.
		/// Each line sets the price at the same position, and a line that does not parse gets
		/// 888888. int.TryParse ignores surrounding whitespace such as a trailing carriage return.
		/// Example: text "0\n500\nabc" gives prices 0, 500, 888888, 999999 and so on.
		/// </summary>
		private void GetCarPriceListFromDisk()
		{
			for (int i = 0; i < BasicDefines.MAX_SAVED_CARS; i++)
			{
				priceListForCars.Add(999999);
			}

            if (priceTextFile)
            {
                List<string> lst = priceTextFile.text.Split(new char[] { '\n' }).ToList();

                for (int i = 0; i < lst.Count; i++)
                {
                    int price;

                    if (!int.TryParse(lst[i], out price))
                    {
                        price = 888888;
                    }

                    priceListForCars[i] = price;
                }
            }
		}

		/// <summary>
		/// Names come one per line from the text asset. If fewer than 13 were read, the 13 built-in
		/// names are appended, then duplicates are dropped before BasicFunctions.Shuffle is called.
		/// For example, a 5-line file gives 18 entries before Distinct, and a name that appears
		/// both in the file and in the built-ins is kept once.
		/// </summary>
		private void GetCarNameListFromDisk()
		{
            if (nameTextFile)
            {
                List<string> lst = nameTextFile.text.Split(new char[] { '\n' }).ToList();

                for (int i = 0; i < lst.Count; i++)
                {
                    nameListForCars.Add(lst[i]);
                }
            }

            if (nameListForCars.Count < 13)
            {
				nameListForCars.Add("BLAZE");
                nameListForCars.Add("NOVA");
				nameListForCars.Add("RUSTY");
                nameListForCars.Add("ZOOM");
                nameListForCars.Add("SUPERB");
                nameListForCars.Add("DR WHO");
                nameListForCars.Add("SUPERMAN");
                nameListForCars.Add("SPIDER PORK");
                nameListForCars.Add("SPOCK");
                nameListForCars.Add("TURBO");
                nameListForCars.Add("MR CHICKEN");
                nameListForCars.Add("BANE");
                nameListForCars.Add("MAD MAX");
            }

            nameListForCars = nameListForCars.Distinct().ToList();
            BasicFunctions.Shuffle<string>(nameListForCars);
		}

        /// <summary>
        /// Reads the static instance rather than this one, and returns false while no instance has
        /// run Load.
        /// </summary>
        public bool GetWeAreOnRaceOver()
        {
            return CAR_MANAGER_EXTENDED && CAR_MANAGER_EXTENDED.GetRaceOver();
        }

        /// <summary>
        /// Reactivates the cash pickups found in Load, but only while GetRaceOver is false.
        /// </summary>
        public void ResetAllCashGivers()
        {
            if (GetWeAreOnRaceOver() == false)
            {
                for (int i = 0; i < cashGiversList.Count; i++)
                {
                    cashGiversList[i].gameObject.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Lap count from the previous call, used to detect a lap increase.
        /// </summary>
        private int lastLapCounter = 0;

        /// <summary>
        /// A lap is one pass over all waypoints, using integer division: with 12 waypoints and 30
        /// passed, the count is 2. A rise above the previous value flags the pickups for reset, so
        /// laps are only noticed when this getter is called.
        /// </summary>
        public int GetActualCarLapsCounter()
        {
            if (wayPointList.Count() > 0)
            {
                CarStats carStats = GetActualCarStats();

                int lapCount = carStats.numWayPointsPassed / wayPointList.Count();

                if (lapCount > lastLapCounter && lapCount > 0)
                {
                    weHaveToResetAllCashGivers = true;
                }

                lastLapCounter = lapCount;

                return lapCount;
            }

            return 0;
        }

        /// <summary>
        /// Falls back to 3 when Load found no GenericCircuitConfigurator.
        /// </summary>
        public int GetActualTotalLaps()
        {
            if (circuitConfigurator)
            {
                return circuitConfigurator.lapNumber;
            }

            return 3;
        }

        public int GetActualCarCount()
        {
            return carStatsList.Count;
        }

        /// <summary>
        /// Uses the same clamp as GetActualCarController: an index at or past the end of the list
        /// is written back to the shared static as 0.
        /// </summary>
        public CarStats GetActualCarStats()
        {
            if (GameConfigurationExtended.SELECTED_CAR_INDEX >= carControllerList.Count)
            {
                GameConfigurationExtended.SELECTED_CAR_INDEX = 0;
            }

            return carControllerList[GameConfigurationExtended.SELECTED_CAR_INDEX].gameObject.GetComponent<CarStats>();
        }

        public CarController GetActualCarController()
        {
            if (GameConfigurationExtended.SELECTED_CAR_INDEX >= carControllerList.Count)
            {
                GameConfigurationExtended.SELECTED_CAR_INDEX = 0;
            }

            return carControllerList[GameConfigurationExtended.SELECTED_CAR_INDEX];
        }

        /// <summary>
        /// Flags use 0 for locked and 1 for unlocked, indexed by list position. The price is
        /// subtracted and the flag set before a single SaveConfig writes both. Example: cash 1200
        /// and price 500 leave 700.
        /// </summary>
        public void UnlockActualCarController()
        {
            if (ConfigSaver.CONFIG_SAVER.parameters.listOfUnlockedCars[GameConfigurationExtended.SELECTED_CAR_INDEX] == 0)
            {
                ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash -= GetActualCarControllerPrice();
                ConfigSaver.CONFIG_SAVER.parameters.listOfUnlockedCars[GameConfigurationExtended.SELECTED_CAR_INDEX] = 1;

                ConfigSaver.CONFIG_SAVER.SaveConfig();
            }
        }

        /// <summary>
        /// True only when the car is locked and the saved cash covers its price. Equal amounts are
        /// enough: cash 500 and price 500 return true.
        /// </summary>
        public bool GetActualCarControllerIsUnLockable()
        {
            if(GetActualCarControllerIsLocked() == false)
            {
                return false;
            }

            if(ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash < GetActualCarControllerPrice())
            {
                return false;
            }

            return true;
        }

        public bool GetActualCarControllerIsLocked()
        {
            return (ConfigSaver.CONFIG_SAVER.parameters.listOfUnlockedCars[GameConfigurationExtended.SELECTED_CAR_INDEX] == 0);
        }

        public int GetActualCarControllerPrice()
        {
            return priceListForCars[GameConfigurationExtended.SELECTED_CAR_INDEX];
        }

        public bool GetActualCarControlledLocked()
        {
            return GetActualCarControlledLockedByIndex(GameConfigurationExtended.SELECTED_CAR_INDEX);
        }

        /// <summary>
        /// Same test as GetActualCarControllerIsLocked, but for any list position ind.
        /// </summary>
        public bool GetActualCarControlledLockedByIndex(int ind)
        {
            return (ConfigSaver.CONFIG_SAVER.parameters.listOfUnlockedCars[ind] == 0);
        }

        public int GetActualCarRacePosition()
        {
            return 1;
        }

        /// <summary>
        /// The race counts as over only when a main character exists and GetDied returns true.
        /// </summary>
        public bool GetRaceOver()
        {
            if(MainCharacter.MAIN_CHARACTER && MainCharacter.MAIN_CHARACTER.GetDied())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Compares carIndex with the selected car's index field, not its list position. So credits
        /// for other cars, such as traffic cars with index 900 and up, are ignored, and each
        /// accepted credit is saved at once.
        /// </summary>
        public void IncreaseCash(int newCash, int carIndex)
        {
			if (GetActualCarController ().index == carIndex) {
				ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash += newCash;

				ConfigSaver.CONFIG_SAVER.SaveConfig ();
			}
        }

        void Update()
        {
            UpdateTrafficCars();

            if (showMode)
            {
                // Runs every frame while showMode is on, so a purchase changes the lock markers on
                // the next frame.
                for (int i = 0; i < carControllerList.Count; i++)
                {
                    carControllerList[i].driveAllowed = false;
                    carAIControlList[i].enabled = false;

					// A price of 0 or less, for example a line "0" in the price file, marks the
					// car unlocked in the saved list. This runs before the lock test below, so
					// such a car loses its marker in the same frame.
					if (priceListForCars [i] <= 0) {
						ConfigSaver.CONFIG_SAVER.parameters.listOfUnlockedCars [i] = 1;
					}

					// LockedObject is added only when missing and removed once the car is
					// unlocked, so each car carries at most one. DestroyImmediate removes it
					// within this frame.
					if (GetActualCarControlledLockedByIndex (i)) {
						if (!carControllerList [i].gameObject.GetComponent<LockedObject> ()) {
							carControllerList [i].gameObject.AddComponent<LockedObject> ();
						}
					} else {
						if (carControllerList [i].gameObject.GetComponent<LockedObject> ()) {
							DestroyImmediate(carControllerList [i].gameObject.GetComponent<LockedObject> ());
						}
					}
                }
            }

            if (weHaveToResetAllCashGivers == true)
            {
                // The flag is cleared before the reset, and ResetAllCashGivers does nothing once
                // the race is over, so that lap's reset is then dropped.
                weHaveToResetAllCashGivers = false;
                ResetAllCashGivers();
            }

            raceTimer -= Time.deltaTime;

            if (raceTimer <= 0) raceTimer = 0;
        }
    }
}
