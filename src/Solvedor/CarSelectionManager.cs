/*
 * Runs a car picker: it gathers the scene's cars sorted by index, shows only the selected one and
 * stores its list position in GameConfigurationExtended.SELECTED_CAR_INDEX, which the car
 * manager's price, lock and unlock methods read. ToLeft and ToRight step the selection with
 * wraparound and play a sound. Update passes a held UnlockCar button on to the car manager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using MISANOR.OneClickCarCreator;

namespace Solvedor

{
    public class CarSelectionManager : MonoBehaviour
    {
        private List<CarController> carUserControlList = new List<CarController>();
        private List<Vector3> originalCarPositionList = new List<Vector3>();
        /// <summary>
        /// List position of the shown car. It can briefly be -1 or Count until ThereIsAChange wraps
        /// it.
        /// </summary>
        private int enabledIndex = 0;
        private AudioSource sound_selectionChange;

        /// <summary>
        /// Ends with ThereIsAChange, so only the first sorted car is visible and the shared index
        /// is set before any input.
        /// </summary>
        void Start()
        {
            List<UnityEngine.Object> objectList = FindObjectsOfType(typeof(CarController)).ToList();

            for(int i = 0; i < objectList.Count; i++)
            {
				if (GameConfiguration.LOW_QUALITY_MODE) {
					BasicFunctions.DisableAllShadowsForThisTransform (((CarController)objectList [i]).transform);
				}

                carUserControlList.Add(objectList[i] as CarController);
            }

            carUserControlList = carUserControlList.OrderBy(x => x.index).ToList();
            // Recorded after the sort, so originalCarPositionList[i] belongs to carUserControlList[i].
            originalCarPositionList = carUserControlList.Select(x => x.transform.position).ToList();

            sound_selectionChange = BasicFunctions.GetTransformInChildsByName(transform, "sound_selectionChange").GetComponent<AudioSource>();

            ThereIsAChange();
        }

        /// <summary>
        /// Wraps at both ends: with 4 cars, stepping left from 0 gives 3 and right from 3 gives 0.
        /// Hidden cars go back to their starting positions, while the shown car keeps its own.
        /// </summary>
        private void ThereIsAChange()
        {
            if (enabledIndex < 0)
            {
                enabledIndex = carUserControlList.Count - 1;
            }

            if(enabledIndex > carUserControlList.Count - 1)
            {
                enabledIndex = 0;
            }

            for(int i = 0; i < carUserControlList.Count; i++)
            {
                carUserControlList[i].gameObject.SetActive(i == enabledIndex);

                if(i != enabledIndex)
                {
                    carUserControlList[i].transform.position = originalCarPositionList[i];
                }
            }

            GameConfigurationExtended.SELECTED_CAR_INDEX = enabledIndex;
        }

        public void ToLeft()
        {
            sound_selectionChange.Play();

            enabledIndex--;
            ThereIsAChange();
        }

        public void ToRight()
        {
            sound_selectionChange.Play();

            enabledIndex++;

            ThereIsAChange();
        }

		void Update(){
			if (CrossPlatformInputManager.ButtonExists ("UnlockCar")) {
				// GetButton is true on every frame the button is held, so the call repeats while
				// it is held. UnlockActualCarController only changes a car that is still locked.
				if (CrossPlatformInputManager.GetButton ("UnlockCar")) {
					Debug.Log ("UnlockCar");

					if (CarManagerExtended.CAR_MANAGER_EXTENDED) {
						CarManagerExtended.CAR_MANAGER_EXTENDED.UnlockActualCarController ();
					}
				}
			}
		}
    }
}
