/*
 * Runs the player's on-foot and in-vehicle cycle, plus fuel, wanted level, police siren and fog,
 * from one per-frame Update driven by a static state machine. Start collects every vehicle
 * controller in the scene, sorted by index, and finds the cameras, sounds and UI buttons by name;
 * all later code assumes those lookups succeeded. Update handles entering and leaving through
 * nested sub-states that animate the door with OpenCarDoor and CloseCarDoor and move a cutscene
 * camera along a spline. At the end of each frame it sets which cameras, character and dog are
 * active from the state. NewKill raises starLevel and asks CrowdGenerator to spawn police, and
 * CrowdGenerator reads starLevel back through the static CHARACTER_MANAGER.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using MISANOR.OneClickCarCreator;

namespace Solvedor
{
    /// <summary>
    /// Scene singleton; CHARACTER_MANAGER is only set once Start has run, so other scripts must
    /// null-check it.
    /// </summary>
    public class CharacterManager : MonoBehaviour
    {
        public static CharacterManager CHARACTER_MANAGER = null;

        // Use this for initialization
        void Start()
        {
            CHARACTER_MANAGER = this;

            // Gathers every GenericVehicleController in the scene, traffic cars included;
            // driveAllowed is later set for all of them except traffic cars.
            List<Object> allCarList = Object.FindObjectsOfType(typeof(GenericVehicleController)).ToList();
            for (int i = 0; i < allCarList.Count; i++)
            {
                carList.Add(allCarList[i] as GenericVehicleController);
            }

            // Sorting by index fixes the scan order in Update, so when several cars qualify for
            // entry, the last one in index order is chosen.
            carList = carList.OrderBy(x => x.index).ToList();

            RaceCamera = BasicFunctions.GetTransformInChildsByName(this.transform, "RaceCamera").gameObject;
            MainCharacter = BasicFunctions.GetTransformInChildsByName(this.transform, "MainCharacter").gameObject;
            PlayerDog = BasicFunctions.GetTransformInChildsByName(this.transform, "PlayerDog").gameObject;
            // CharacterCamera is searched under MainCharacter, not under this object, so
            // MainCharacter must be resolved first.
            CharacterCamera = BasicFunctions.GetTransformInChildsByName(MainCharacter.transform, "CharacterCamera").gameObject;

            // GameObject.Find only returns active objects, so OpenTheDoorCamera and the three fuel
            // buttons must be active when the scene starts.
            OpenTheDoorCamera = GameObject.Find("OpenTheDoorCamera").gameObject;
            PoliceSiren = BasicFunctions.GetTransformInChildsByName(this.transform, "PoliceSiren").GetComponent<AudioSource>();
            CarDoorOpen = BasicFunctions.GetTransformInChildsByName(this.transform, "CarDoorOpen").GetComponent<AudioSource>();
            CarDoorClose = BasicFunctions.GetTransformInChildsByName(this.transform, "CarDoorClose").GetComponent<AudioSource>();

            // Expects six children named AgonySound_1 to AgonySound_6.
            for (int i = 1; i <= 6; i++)
            {
                AgonySoundList.Add(BasicFunctions.GetTransformInChildsByName(this.transform, "AgonySound_" + i).GetComponent<AudioSource>());
            }

            BrakeSound = BasicFunctions.GetTransformInChildsByName(this.transform, "BrakeSound").GetComponent<AudioSource>();

            BuyFuelButton = GameObject.Find("BuyFuelButton").gameObject;
            PlayVideoButtonSec = GameObject.Find("PlayVideoButtonSec").gameObject;
            PlayVideoButton = GameObject.Find("PlayVideoButton").gameObject;

            // The race camera stays off until Update turns it on once the player is inside a
            // vehicle.
            RaceCamera.SetActive(false);

            // Offsets that Update adds to the door camera position while entering and leaving; the
            // first and last points are both the zero offset.
            OpenTheDoorCameraSpline = new GenericSplineFunction();
            OpenTheDoorCameraSpline.AddPoint(new Vector3(0f, 0f, 0f), false);
            OpenTheDoorCameraSpline.AddPoint(new Vector3(1f, 0.5f, 1f), false);
            OpenTheDoorCameraSpline.AddPoint(new Vector3(2f, -0.5f, -1f), false);
            OpenTheDoorCameraSpline.AddPoint(new Vector3(1f, -0.5f, 2f), false);
            OpenTheDoorCameraSpline.AddPoint(new Vector3(-1f, -0.5f, -1f), false);
            OpenTheDoorCameraSpline.AddPoint(new Vector3(0f, 0f, 0f), true);
        }

        /// <summary>
        /// True only for air vehicles that also have the helicopter flag;
        /// GetActualDrivedCarIsAPlane covers the other air vehicles.
        /// </summary>
        public bool GetActualDrivedCarIsAnHelicopter()
        {
            if (actualDrivedCar)
            {
                if (
                    actualDrivedCar.weAreAirPlane
                    &&
                    actualDrivedCar.weAreAnHelicopter
                    )
                {
                    return true;
                }
            }

            return false;
        }

        public bool GetActualDrivedCarIsAPlane()
        {
            if (actualDrivedCar)
            {
                if (
                    actualDrivedCar.weAreAirPlane
                    &&
                    !actualDrivedCar.weAreAnHelicopter
                    )
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Only air vehicles can be reported as airborne; ground vehicles give false even when all
        /// wheels are off the ground.
        /// </summary>
        public bool GetActualDrivedCardIsOnTheAir()
        {
            if (actualDrivedCar)
            {
                if (
                    actualDrivedCar.weAreAirPlane
                    )
                {
                    return actualDrivedCar.GetAllWheelsInTheAir();
                }
            }

            return false;
        }

        public bool GetActualDrivedCarIsAirController()
        {
            if (actualDrivedCar)
            {
                if (
                    actualDrivedCar.weAreAirPlane
                    )
                {
                    return true;
                }
            }

            return false;
        }

        public bool GetActualDrivedCarHasASiren()
        {
            if (actualDrivedCar)
            {
                if (
                    actualDrivedCar.hasASiren
                    )
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Requires both the inside state and a current vehicle, so it is false while entering or
        /// leaving.
        /// </summary>
        public bool GetWeAreInsideAnAirVehicle()
        {
            return GetWeAreInsideThecar() && actualDrivedCar && actualDrivedCar.weAreAirPlane;
        }

        /// <summary>
        /// Picks one of the agony sounds at random and starts it only if it is not already playing,
        /// so a sound is never cut off and restarted.
        /// </summary>
        public void NewAgonySound()
        {
            int actualIndex = Random.Range(0, AgonySoundList.Count);
            if (actualIndex >= AgonySoundList.Count)
            {
                actualIndex = 0;
            }

            if (!AgonySoundList[actualIndex].isPlaying)
            {
                AgonySoundList[actualIndex].Stop();
                AgonySoundList[actualIndex].Play();
            }
        }

        /// <summary>
        /// Does nothing while policeStarLevelsEnabled is false. Kills map to levels at 5, 10 and 15
        /// (1, 2, 3). CrowdGenerator is told only when the level changes: going from 4 to 5 kills
        /// enables police 0, and from 9 to 10 enables police 1 and 2.
        /// </summary>
        public void NewKill()
        {
            if (policeStarLevelsEnabled)
            {
                float lastStarLevel = (float)starLevel;
                actualKills++;
                if (actualKills >= 15)
                {
                    starLevel = 3;
                }
                else if (actualKills >= 10)
                {
                    starLevel = 2;
                }
                else if (actualKills >= 5)
                {
                    starLevel = 1;
                }
                else
                {
                    starLevel = 0;
                }

                if (lastStarLevel != starLevel)
                {
                    CrowdGenerator.CROWD_GENERATOR.EnablePolicesByStarLevel(starLevel);
                }
            }
        }

        /// <summary>
        /// state is static, so it would otherwise carry its last value into the next scene
        /// instance; resetting it makes a new scene start on foot.
        /// </summary>
        void OnDestroy()
        {
            state = cState.outOfTheCar;
        }

        /// <summary>
        /// Gives 9999 when no vehicle is assigned, so callers comparing against a real vehicle
        /// index get no match.
        /// </summary>
        public int GetActualDrivedCarIndex()
        {
            if (actualDrivedCar)
            {
                return actualDrivedCar.index;
            }
            else
            {
                return 9999;
            }

        }

        /// <summary>
        /// Adds to the tank without any cap, so several refills can push actualFuel above 300.
        /// </summary>
        public void ReloadActualFuel(float f)
        {
            actualFuel += f;
        }

        /// <summary>
        /// Percentage of a 300-unit tank, truncated: 150 gives 50, and anything below 3 gives 0.
        /// </summary>
        public int GetRealFuel()
        {
            return (int)(100f * actualFuel / 300);
        }

        /// <summary>
        /// Center used for fog altitude and by CrowdGenerator for pedestrian activation: the
        /// vehicle while inside, otherwise the on-foot character, including during entering and
        /// leaving.
        /// </summary>
        public Transform GetActualMainCharacterTransform()
        {
            if (state == cState.insideThecar)
            {
                if (actualDrivedCar)
                {
                    return actualDrivedCar.transform;
                }
            }

            return MainCharacter.transform;
        }

        /// <summary>
        /// Eases the door's local Y angle toward 110 so it crosses 90 in a finite number of frames,
        /// then clamps it at 90. Returns true once the door is open; callers keep calling it each
        /// frame until then.
        /// </summary>
        bool OpenCarDoor()
        {
            float degrees = actualDrivedCar.Door.localRotation.eulerAngles.y;
            // Approximately tells whether the door was already clamped at 90 on an earlier call.
            bool wasOpen = Mathf.Approximately(degrees, 90f);
            degrees = Mathf.Lerp(degrees, 110f, 9f * Time.deltaTime);
            // The open sound plays only on the call that reaches 90, not while the door stays open.
            if (degrees >= 90)
            {
                if (!wasOpen)
                {
                    CarDoorOpen.Stop();
                    CarDoorOpen.Play();
                }
                degrees = 90f;
            }

            actualDrivedCar.Door.localRotation = Quaternion.Euler(degrees * Vector3.up);
            return degrees >= 90f;
        }

        /// <summary>
        /// Eases toward -20 so the angle crosses 0, then clamps to 0 and plays the close sound.
        /// Both callers leave their close step on the same call that returns true, so the sound
        /// plays once per sequence.
        /// </summary>
        bool CloseCarDoor()
        {
            float degrees = actualDrivedCar.Door.localRotation.eulerAngles.y;
            degrees = Mathf.Lerp(degrees, -20f, 9f * Time.deltaTime);
            if (degrees <= 0f)
            {
                CarDoorClose.Stop();
                CarDoorClose.Play();
                degrees = 0f;
            }

            actualDrivedCar.Door.localRotation = Quaternion.Euler(degrees * Vector3.up);
            return degrees <= 0f;
        }

        public bool GetWeAreInsideThecar()
        {
            return (state == CharacterManager.cState.insideThecar);
        }

        public bool GetWeAreOutOfTheCar()
        {
            return (state == CharacterManager.cState.outOfTheCar);
        }

        /// <summary>
        /// Same proximity and grounded test that the outOfTheCar step uses to allow entering a
        /// vehicle.
        /// </summary>
        public bool GetThereIsCarNear()
        {
            if (GetWeAreInsideThecar())
            {
                return true;
            }

            for (int i = 0; i < carList.Count; i++)
            {
                if (
                    carList[i].mainCharacterNearCounter > 0f
                    &&
                    !carList[i].GetAllWheelsInTheAir()
                    )
                {
                    return true;

                }
            }

            return false;
        }

        // Update is called once per frame
        void Update()
        {
            float altitudeValue = 0f;
            // Fog rises with height: y=34 gives (34-4)/60=0.5 and density 0.0035. The value is
            // clamped to 0..1, so below y=4 the density is 0.001 and above y=64 it is 0.006. An
            // exact y of 0 skips the formula and keeps 0.
            float mainCharacterYPosition = GetActualMainCharacterTransform().transform.position.y;
            if (mainCharacterYPosition != 0f)
            {
                altitudeValue = (mainCharacterYPosition - 4f) / 60.0f;
                if (altitudeValue > 1f)
                {
                    altitudeValue = 1f;
                }

                if (altitudeValue < 0f)
                {
                    altitudeValue = 0f;
                }
            }

            RenderSettings.fogDensity = 0.001f + 0.005f * altitudeValue;


            // Y registers five kills and T thirty, each through NewKill, so every star-level
            // threshold they cross notifies CrowdGenerator.
            if (Input.GetKeyDown(KeyCode.Y))
            {
                for (int k = 0; k < 5; k++)
                {
                    NewKill();
                }
            }

            if (Input.GetKeyDown(KeyCode.T))
            {
                for (int k = 0; k < 30; k++)
                {
                    NewKill();
                }
            }

            // Read once per frame and shared by the enter and exit checks, so one press is seen by
            // only one state.
            bool buttonInput = (CrossPlatformInputManager.GetButtonDown("EnterOrGetOutOfTheCar") || Input.GetKeyDown(KeyCode.F));

            switch (state)
            {
                case cState.outOfTheCar:
                    {
                        // The loop does not break, so if several nearby grounded cars qualify, the
                        // last one in index order becomes the driven car.
                        for (int i = 0; i < carList.Count; i++)
                        {
                            if (
                                buttonInput
                                &&
                                carList[i].mainCharacterNearCounter > 0
                                &&
                                !carList[i].GetAllWheelsInTheAir()
                                )
                            {
                                actualDrivedCar = carList[i];
                                RaceCamera.GetComponent<RaceCamera>().genericVehicleController = actualDrivedCar;
                                // Each entry restarts the sub-state machine at its first step.
                                enteringCarStates = cEnteringCarStates.putCharacterInCorrectPlace;
                                state = cState.enteringTheCar;
                            }
                        }
                    }
                    break;
                case cState.enteringTheCar:
                    {
                        // Places the cutscene camera from the vehicle's per-vehicle offset: x
                        // along forward, z against right, y up. It then adds the spline's current
                        // point and aims one unit behind the vehicle's center.
                        OpenTheDoorCamera.transform.position = actualDrivedCar.transform.position +
                        actualDrivedCar.specialCameraOffsetForOpenTheDoor.x * actualDrivedCar.transform.forward -
                        actualDrivedCar.specialCameraOffsetForOpenTheDoor.z * actualDrivedCar.transform.right +
                        actualDrivedCar.specialCameraOffsetForOpenTheDoor.y * Vector3.up +
                        OpenTheDoorCameraSpline.GetActualPoint();

                        OpenTheDoorCamera.transform.LookAt(actualDrivedCar.transform.position - 1f * actualDrivedCar.transform.forward);

                        // Copying the cutscene pose onto the race camera means the race camera
                        // starts from that view when it is activated after entering.
                        BasicFunctions.CopyTransformsRecurse(OpenTheDoorCamera.transform, RaceCamera.transform);

                        OpenTheDoorCameraSpline.Update(600f * Time.deltaTime);

                        switch (enteringCarStates)
                        {
                            case cEnteringCarStates.putCharacterInCorrectPlace:
                                {
                                    // Air vehicles have no door walk-in; the character is parked
                                    // far off at -99999 on every axis while the door animates.
                                    if (actualDrivedCar.weAreAirPlane)
                                    {
                                        MainCharacter.transform.position = -99999f * Vector3.one;
                                    }
                                    else
                                    {
                                        MainCharacter.transform.position = actualDrivedCar.CharacterPositionToOpenTheDoor.transform.position;
                                        MainCharacter.transform.rotation = actualDrivedCar.CharacterPositionToOpenTheDoor.transform.rotation;
                                    }

                                    // Mouse look is turned off for the whole sequence and only
                                    // turned back on at the end of leaving.
                                    MainCharacter.GetComponent<SmoothMouseLook>().enabled = false;

                                    if (OpenCarDoor())
                                    {
                                        // The flag passes the door animation on to MainCharacter;
                                        // this step then waits for its counterAnimatingDoors to
                                        // reach 1.5.
                                        MainCharacter.GetComponent<MainCharacter>().weAreOpeningTheDoor = true;
                                        enteringCarStates = cEnteringCarStates.openTheDoorAndEnter;
                                    }
                                }
                                break;
                            case cEnteringCarStates.openTheDoorAndEnter:
                                {
                                    if (actualDrivedCar.weAreAirPlane)
                                    {
                                        MainCharacter.transform.position = -99999f * Vector3.one;
                                    }
                                    else
                                    {
                                        Vector3 pos = MainCharacter.transform.position;
                                        // Only the height eases, at 2 per second of blend factor,
                                        // toward the door point plus the vehicle's entering height
                                        // offset, so the character rises or sinks into the seat.
                                        pos.y = Mathf.Lerp(pos.y, actualDrivedCar.CharacterPositionToOpenTheDoor.transform.position.y + actualDrivedCar.CharacterYPositionEnteringTheCar,
                                            2f * Time.deltaTime);
                                        MainCharacter.transform.position = pos;
                                    }

                                    if (MainCharacter.GetComponent<MainCharacter>().counterAnimatingDoors >= 1.5f)
                                    {
                                        enteringCarStates = cEnteringCarStates.closeTheDoor;
                                    }
                                }
                                break;
                            case cEnteringCarStates.closeTheDoor:
                                {
                                    if (CloseCarDoor())
                                    {
                                        MainCharacter.GetComponent<MainCharacter>().weAreOpeningTheDoor = false;
                                        // Stops this object's own AudioSource when the player
                                        // takes the seat.
                                        GetComponent<AudioSource>().Stop();
                                        state = cState.insideThecar;

                                        // Air vehicles get a fixed chase view: the race camera is
                                        // parented to the vehicle at specialCameraOffset, aimed 4
                                        // units ahead, with its RaceCamera script off. Ground
                                        // vehicles unparent the camera and let the RaceCamera
                                        // script follow the vehicle.
                                        if (actualDrivedCar.weAreAirPlane)
                                        {
                                            RaceCamera.GetComponent<RaceCamera>().enabled = false;
                                            RaceCamera.transform.parent = actualDrivedCar.transform;
                                            RaceCamera.transform.rotation = Quaternion.identity;
                                            RaceCamera.transform.localPosition = actualDrivedCar.specialCameraOffset;
                                            RaceCamera.transform.LookAt(actualDrivedCar.transform.position + 4f * actualDrivedCar.transform.forward);
                                        }
                                        else
                                        {
                                            RaceCamera.GetComponent<RaceCamera>().enabled = true;
                                            RaceCamera.transform.parent = null;
                                        }



                                        // Prepares the leaving sub-state so the next exit starts
                                        // from its first step.
                                        leavingCarStates = cLeavingCarStates.putCharacterInCorrectPlace;
                                    }
                                }
                                break;
                        }
                    }
                    break;
                case cState.insideThecar:
                    {
                        // Leaving is refused while all wheels are in the air, so the player cannot
                        // step out mid-air.
                        if (
                            buttonInput
                            &&
                            !actualDrivedCar.GetAllWheelsInTheAir()
                            )
                        {
                            state = cState.leavingTheCar;
                        }
                    }
                    break;
                case cState.leavingTheCar:
                    {
                        OpenTheDoorCamera.transform.position = actualDrivedCar.transform.position +
                        actualDrivedCar.specialCameraOffsetForOpenTheDoor.x * actualDrivedCar.transform.forward -
                        actualDrivedCar.specialCameraOffsetForOpenTheDoor.z * actualDrivedCar.transform.right +
                        actualDrivedCar.specialCameraOffsetForOpenTheDoor.y * Vector3.up +
                        OpenTheDoorCameraSpline.GetActualPoint();

                        OpenTheDoorCamera.transform.LookAt(actualDrivedCar.transform.position - 1f * actualDrivedCar.transform.forward);

                        // While leaving, the cutscene pose is copied to the character camera
                        // instead, which becomes active when the player is back on foot.
                        BasicFunctions.CopyTransformsRecurse(OpenTheDoorCamera.transform, CharacterCamera.transform);

                        OpenTheDoorCameraSpline.Update(600f * Time.deltaTime);

                        switch (leavingCarStates)
                        {
                            case cLeavingCarStates.putCharacterInCorrectPlace:
                                {
                                    // Zeroing the vehicle's velocity when leaving begins keeps it
                                    // from rolling away during the exit animation.
                                    actualDrivedCar.GetComponent<Rigidbody>().velocity = Vector3.zero;

                                    if (actualDrivedCar.weAreAirPlane)
                                    {
                                        MainCharacter.transform.position = -99999f * Vector3.one;
                                    }
                                    else
                                    {
                                        // Half a unit in front of the door point, with the height
                                        // then overridden by the vehicle's leaving offset. For air
                                        // vehicles only the height is overridden, so x and z stay
                                        // at -99999.
                                        MainCharacter.transform.position = actualDrivedCar.CharacterPositionToOpenTheDoor.transform.position + 0.5f * actualDrivedCar.CharacterPositionToOpenTheDoor.forward;
                                        MainCharacter.transform.rotation = actualDrivedCar.CharacterPositionToOpenTheDoor.transform.rotation;
                                    }

                                    Vector3 pos = MainCharacter.transform.position;
                                    pos.y = actualDrivedCar.CharacterPositionToOpenTheDoor.transform.position.y + actualDrivedCar.CharacterYPositionLeavingTheCar;
                                    MainCharacter.transform.position = pos;

                                    MainCharacter.GetComponent<MainCharacter>().weAreClosingTheDoor = true;
                                    // Resetting the counter restarts the 1.5 threshold that the
                                    // next step waits for.
                                    MainCharacter.GetComponent<MainCharacter>().counterAnimatingDoors = 0f;
                                    MainCharacter.GetComponent<Animator>().StopPlayback();

                                    leavingCarStates = cLeavingCarStates.openTheDoorAndLeave;
                                }
                                break;
                            case cLeavingCarStates.openTheDoorAndLeave:
                                {
                                    // The character only moves back toward the door point once the
                                    // door is fully open; until then the step just keeps opening
                                    // it.
                                    if (OpenCarDoor())
                                    {
                                        if (actualDrivedCar.weAreAirPlane)
                                        {
                                            MainCharacter.transform.position = actualDrivedCar.CharacterPositionToOpenTheDoor.transform.position;
                                        }
                                        else
                                        {
                                            Vector3 pos = MainCharacter.transform.position;
                                            pos = Vector3.Lerp(pos, actualDrivedCar.CharacterPositionToOpenTheDoor.transform.position,
                                                2f * Time.deltaTime);
                                            MainCharacter.transform.position = pos;
                                        }

                                        if (MainCharacter.GetComponent<MainCharacter>().counterAnimatingDoors >= 1.5f)
                                        {
                                            leavingCarStates = cLeavingCarStates.closeTheDoor;
                                        }
                                    }
                                }
                                break;
                            case cLeavingCarStates.closeTheDoor:
                                {
                                    if (CloseCarDoor())
                                    {
                                        MainCharacter.GetComponent<SmoothMouseLook>().enabled = true;
                                        MainCharacter.GetComponent<MainCharacter>().weAreClosingTheDoor = false;

                                        if (actualDrivedCar.weAreAirPlane)
                                        {
                                            MainCharacter.transform.position = actualDrivedCar.CharacterPositionToOpenTheDoor.transform.position;
                                        }
                                        else
                                        {
                                            // Ground vehicles drop the character at DoorDetector_1
                                            // and air vehicles at the door point. The dog is
                                            // placed 2 units to the left of and 2 units in front
                                            // of DoorDetector_1.
                                            MainCharacter.transform.position = actualDrivedCar.DoorDetector_1.transform.position;
                                        }

                                        PlayerDog.transform.position = actualDrivedCar.DoorDetector_1.transform.position
                                            -
                                            2f * actualDrivedCar.DoorDetector_1.right
                                            +
                                            2f * actualDrivedCar.DoorDetector_1.forward;

                                        // Clearing the vehicle here ends the cycle; the nested
                                        // switch reads actualDrivedCar without null checks, so it
                                        // must stay set through entering and leaving.
                                        actualDrivedCar = null;
                                        GetComponent<AudioSource>().Stop();
                                        state = cState.outOfTheCar;
                                    }
                                }
                                break;
                        }
                    }
                    break;
            }

            // Visibility follows the state every frame: race camera only inside, character camera
            // and dog only on foot, cutscene camera only while entering or leaving, and the
            // character hidden only while inside.
            RaceCamera.SetActive(state == cState.insideThecar);
            CharacterCamera.SetActive(state == cState.outOfTheCar);
            OpenTheDoorCamera.SetActive(state == cState.enteringTheCar || state == cState.leavingTheCar);
            MainCharacter.SetActive(state != cState.insideThecar);
            PlayerDog.SetActive(state == cState.outOfTheCar);
            // The character controller moves the player only on foot and only while alive.
            MainCharacter.GetComponent<CharacterController>().enabled = (
                state == cState.outOfTheCar
                && MainCharacter.GetComponent<MainCharacter>().GetDied() == false
                );

            if (state == cState.insideThecar)
            {
                // Fuel drains one unit per second of game time only while seated, so a full 300
                // lasts five minutes, and it stops at 0.
                actualFuel -= Time.deltaTime;
                if (actualFuel <= 0f)
                {
                    actualFuel = 0f;
                }
            }

            // The fuel buttons appear only when seated with an empty tank. With 500 or more cash,
            // the buy button and the secondary video button show; below 500, only the main video
            // button shows.
            if (ConfigSaver.CONFIG_SAVER != null)
            {
                BuyFuelButton.SetActive(state == cState.insideThecar && actualFuel <= 0f
               && ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash >= 500);
                PlayVideoButtonSec.SetActive(state == cState.insideThecar && actualFuel <= 0f
               && ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash >= 500);
                PlayVideoButton.SetActive(state == cState.insideThecar && actualFuel <= 0 && ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash < 500);




                // Buying refills to the full 300, takes 500 cash and saves the config straight
                // away.
                if (state == cState.insideThecar && actualFuel <= 0f
                    && ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash >= 500
                    && CrossPlatformInputManager.GetButtonDown("BuyFuelButton"))
                {
                    Debug.Log("BuyFuelButton A");
                    actualFuel = 300f;
                    ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash -= 500;
                    ConfigSaver.CONFIG_SAVER.SaveConfig();
                }

                if (state == cState.insideThecar && actualFuel <= 0f)
                {
                    // Either video button starts a rewarded video and sets AdsSettings.isRefill;
                    // no fuel is added here.
                    if (CrossPlatformInputManager.GetButtonDown("PlayVideo") || CrossPlatformInputManager.GetButtonDown("PlayVideoSec"))
                    {

                        AdsSettings.showRewardedVideoCombination();

                        AdsSettings.isRefill = true;
                    }
                }
            }

            // If the global Siren or the crowd generator's audio is playing, this object's own
            // AudioSource is stopped for the frame.
            bool aSirenIsPlaying = false;

            if (Siren.SIREN)
            {
                if (Siren.SIREN.GetComponent<AudioSource>().isPlaying)
                {
                    aSirenIsPlaying = true;
                }
            }

            if (CrowdGenerator.CROWD_GENERATOR)
            {
                if (CrowdGenerator.CROWD_GENERATOR.GetComponent<AudioSource>().isPlaying)
                {
                    aSirenIsPlaying = true;
                }
            }



            if (aSirenIsPlaying)
            {
                GetComponent<AudioSource>().Stop();
            }

            for (int i = 0; i < carList.Count; i++)
            {
                if (actualDrivedCar && actualDrivedCar == carList[i])
                {
                    // The driven car may move only while seated, alive and with GetRealFuel above
                    // 0, which means actualFuel of at least 3. Other non-traffic cars can drive
                    // only while counterAllowingDriveForAll is positive. Traffic cars are never
                    // changed here.
                    carList[i].driveAllowed = state == cState.insideThecar && GetRealFuel() > 0
                        && MainCharacter.GetComponent<MainCharacter>().GetDied() == false;
                }
                else if (!carList[i].trafficCar)
                {
                    carList[i].driveAllowed = counterAllowingDriveForAll > 0;
                }
            }

            // Counts down from its initial 0.1 and stays at 0, so non-driven cars are allowed to
            // drive only in roughly the first 0.1 seconds.
            counterAllowingDriveForAll -= Time.deltaTime;

            if (counterAllowingDriveForAll <= 0f)
            {
                counterAllowingDriveForAll = 0f;
            }

            // Counts active, living police the same way CrowdGenerator.Update does.
            int callingPolices = 0;

            if (CrowdGenerator.CROWD_GENERATOR)
            {
                for (int i = 0; i < CrowdGenerator.CROWD_GENERATOR.policeList.Count; i++)
                {
                    if (CrowdGenerator.CROWD_GENERATOR.policeList[i].gameObject.activeSelf)
                    {
                        if (!CrowdGenerator.CROWD_GENERATOR.policeList[i].GetDied())
                        {
                            callingPolices++;
                        }
                    }
                }
            }

            // The siren plays while wanted with at least one living police officer active, or
            // whenever specialSirenSituation is set. Starting it only when not playing avoids
            // restarting the clip each frame.
            if (
                (
                    starLevel >= 1 && callingPolices > 0
                )
                || specialSirenSituation
                )
            {
                if (!PoliceSiren.isPlaying)
                {
                    PoliceSiren.Stop();
                    PoliceSiren.Play();
                }

                // ChaseMode is turned on here but never turned off when the siren stops; only the
                // death check below clears it.
                ChaseMode = true;
            }
            else
            {
                PoliceSiren.Stop();
            }

            if (MainCharacter.GetComponent<MainCharacter>().GetDied())
            {
                // Death clears the star level and chase mode but leaves actualKills, so the next
                // kill recomputes the level from the old total.
                starLevel = 0;
                ChaseMode = false;
            }
        }

        /// <summary>
        /// Cycle order: outOfTheCar, enteringTheCar, insideThecar, leavingTheCar, then back to
        /// outOfTheCar.
        /// </summary>
        public enum cState
        {
            outOfTheCar,
            enteringTheCar,
            insideThecar,
            leavingTheCar
        }

        public enum cEnteringCarStates
        {
            putCharacterInCorrectPlace,
            openTheDoorAndEnter,
            closeTheDoor
        }

        public enum cLeavingCarStates
        {
            putCharacterInCorrectPlace,
            openTheDoorAndLeave,
            closeTheDoor
        }

        /// <summary>
        /// Static and public, so other scripts read the player's state without a CharacterManager
        /// reference.
        /// </summary>
        public static cState state;

        public bool policeStarLevelsEnabled = true;
        public bool randomRoundEnemiesEnabled = false;
        public bool ChaseMode = false;

        AudioSource PoliceSiren;
        AudioSource CarDoorOpen;
        AudioSource CarDoorClose;
        List<AudioSource> AgonySoundList = new List<AudioSource>();
        List<GenericVehicleController> carList = new List<GenericVehicleController>();
        public AudioSource BrakeSound;

        GameObject RaceCamera;
        GameObject MainCharacter;
        GameObject PlayerDog;
        GameObject CharacterCamera;
        GameObject OpenTheDoorCamera;

        GameObject BuyFuelButton = null;
        GameObject PlayVideoButtonSec = null;
        GameObject PlayVideoButton = null;

        /// <summary>
        /// Null while on foot; set when entering begins and cleared only at the end of leaving.
        /// </summary>
        GenericVehicleController actualDrivedCar;
        cEnteringCarStates enteringCarStates;
        cLeavingCarStates leavingCarStates;
        /// <summary>
        /// Advanced by 600 times deltaTime each frame while entering or leaving.
        /// </summary>
        GenericSplineFunction OpenTheDoorCameraSpline;
        float counterAllowingDriveForAll = 0.1f;

        /// <summary>
        /// 300 is a full tank, equal to 100 in GetRealFuel.
        /// </summary>
        public float actualFuel = 300f;

        public int actualKills;
        /// <summary>
        /// Ranges 0 to 3; raised by NewKill and reset by death here or by CrowdGenerator once level
        /// 3 has no living police left.
        /// </summary>
        public int starLevel;
        public bool specialSirenSituation;
    }
}
