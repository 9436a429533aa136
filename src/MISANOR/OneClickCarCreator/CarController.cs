/*
 * Drives a Unity car every frame. Update runs Load once to find the wheel colliders, meshes and
 * effects, then picks a waypoint target. When AI control is off, it reads button or tilt input and
 * sends it through Move into InternalMove, which steers, applies drive and brakes, caps speed,
 * updates revs and gears, and adds downforce and traction control. A DestructibleObject supplies
 * the damage level used for smoke and repairs. Paid repair and jump act only on the car the
 * character manager reports as driven. Passing waypoints advances actualWayPointIndex, retargets
 * the AI and moves the restore point used by the reload button.
 */
using System;
using System.Collections.Generic;
using MISANOR.OneClickCarCreator;
using Solvedor;
using UnityEngine;
using Random = UnityEngine.Random;

namespace MISANOR.OneClickCarCreator
{
    [RequireComponent(typeof(CarController))]
    public class CarController : GenericVehicleController
    {
        public GameObject skidmarkSmokePrefab;
        public GameObject carDamageSmokePrefab;
        public GameObject carDamageFirePrefab;
        public float MaxHandbrakeTorque;
        public SpeedType SpeedType;
        public bool lockedTo2D = false;
        public bool alternateAxis = false;
        public bool manual2DRotationAllowedIn = false;

        /// <summary>
        /// Last player steering and throttle, after the optional axis swap; h also sets the in-air
        /// pitch torque.
        /// </summary>
        private float h;
        private float v;
        /// <summary>
        /// Always reset to 0 for the player before Move, so the player path never applies the
        /// handbrake.
        /// </summary>
        private float handbrake;
        /// <summary>
        /// Seconds left of fast traffic mode. Shoot sets it, and UpdateTrafficCar counts it down
        /// with Time.deltaTime.
        /// </summary>
        private float crazyTrafficCounter;

        /// <summary>
        /// Pose used by ReloadCarInLastCheckPoint. It starts as the spawn pose in AwakeExtended and
        /// is moved by ForceActualCheckPoint and ChangeWayPoint.
        /// </summary>
        private Vector3 lastRestorePosition = Vector3.zero;
        private Vector3 lastRestoreDirection = Vector3.zero;

        private GameObject WheelsHubs;

        /// <summary>
        /// Created in Load only when a smoke prefab and a DestructibleObject both exist; Update
        /// skips it while null.
        /// </summary>
        EllipsoidParticleEmitter carDamageSmoke;
        private Quaternion[] WheelMeshLocalRotations;
        private Vector3[] WheelMeshLocalPositions;

        private float SteerAngle;
        /// <summary>
        /// Ranges from 0 to NoOfGears - 1 and moves at most one step up and one step down per
        /// GearChanging call.
        /// </summary>
        private int GearNum;
        /// <summary>
        /// Smoothed position, from 0 to 1, of the current speed inside the current gear's speed
        /// band.
        /// </summary>
        private float GearFactor;
        /// <summary>
        /// Yaw from the last HandleSteerHelper run that had all four wheels grounded.
        /// </summary>
        private float OldRotation;
        /// <summary>
        /// Torque budget kept by AdjustTorque. It is never raised above FullTorqueOverAllWheels,
        /// and ApplyDrive splits it across the driven wheels.
        /// </summary>
        private float CurrentTorque;
        private Rigidbody Rigidbody;
        private const float k_ReversingThreshold = 0.01f;
        public bool Skidding { get; private set; }
        public float BrakeInput { get; private set; }
        public float CurrentSteerAngle { get { return SteerAngle; } }
        /// <summary>
        /// Always converts metres per second to miles per hour, whatever SpeedType is. It reads 0
        /// until Load has set Rigidbody.
        /// </summary>
        public override float CurrentSpeed { get { if (Rigidbody) return Rigidbody.velocity.magnitude * 2.2369363f; else return 0; } }
        /// <summary>
        /// The speed cap used by CapSpeed and the scale for the gear bands. For example, multiplier
        /// 1 and TopSpeed 100 give 100.
        /// </summary>
        public float MaxSpeed { get { return SpecialSpeedMultiplier * TopSpeed; } }
        public float Revs { get; private set; }
        public float AccelInput { get; private set; }

        private Transform CameraFocusPoint;
        private GameObject HeadlightLeftSpot;
        private GameObject HeadlightRightSpot;

        private Transform Target;
        private int actualWayPointIndex;

        private CarAIControl carAIControl;
        
        // Car settings
        public CarDriveType carDriveType = CarDriveType.FourWheelDrive;
        public Vector3 CentreOfMassOffset = Vector3.zero;
        public float MaximumSteerAngle = 10;
        public float SteerHelper = 1;                   // 0 is raw physics , 1 the car will grip in the direction it is facing
        public float TractionControl = 1;               // 0 is no traction control, 1 is full interference
        public float TopSpeed = 100;
        public float FullTorqueOverAllWheels = 2500;
        public float ReverseTorque = 500;
        public float BrakeTorque = 20000;
        public float Downforce = 100;
        public int NoOfGears = 5;
        public float RevRangeBoundary = 1f;
        public float SlipLimit = 0.3f;

        // Wheels and Meshes
        private WheelCollider[] WheelColliders = new WheelCollider[4];
        private GameObject[] WheelMeshes = new GameObject[4];
        private WheelEffects[] WheelEffects = new WheelEffects[4];

        /// <summary>
        /// Captured from FullTorqueOverAllWheels in AwakeExtended. Every player-driven frame copies
        /// it back, so any other change to the torque lasts at most until the next such frame.
        /// </summary>
        public float BaseMaxTorque;



        /// <summary>
        /// Handled in step with WheelMeshes by index: DestroyCar shows the entries at the mesh
        /// poses, and RestoreCar hides them.
        /// </summary>
        private List<GameObject> fakeWheelList = new List<GameObject>();

        /// <summary>
        /// Makes Load run its setup only once, on the first Update.
        /// </summary>
        private bool haveToLoad = true;

        public float extraSpeedLimiter;

        /// <summary>
        /// Snapshot written by SaveState and read back by RestoreState.
        /// </summary>
        private Vector3 savedPosition;
        private Quaternion savedOrientation;
        private int savedWaypointIndex;

        /// <summary>
        /// Steering size produced by the Left and Right buttons.
        /// </summary>
        private float directionalInputSentitity = 1f;

        /// <summary>
        /// Multiplies TopSpeed into MaxSpeed. Player-driven frames reset it to 1.
        /// </summary>
        public float SpecialSpeedMultiplier = 1f;

        public float speedLimiter = 1f;

        public bool GetCrazyState()
        {
            // True only while the fast traffic countdown is still positive.
            return crazyTrafficCounter > 0;
        }

        public void Shoot()
        {
            Debug.Log("Shoot car");
            // Starts 9 seconds of fast traffic mode, which UpdateTrafficCar applies only to
            // traffic cars.
            crazyTrafficCounter = 9;
        }

        /// <summary>
        /// Turns the car on only within 100 units of the given transform. When the car has just
        /// been switched off, it is fully repaired and put back at the SaveState pose, 2 units
        /// lower.
        /// </summary>
        public void CheckActivation(Transform mainCharTransform)
        {
            float deactivationMaxDistance = 100;

            bool actualState=gameObject.activeSelf;

            gameObject.SetActive(Vector3.Distance(transform.position,mainCharTransform.position)<deactivationMaxDistance);

            // The check compares against the state before SetActive, so the repair and restore run
            // once on the active-to-inactive change and not on every call while the car is far
            // away.
            if (gameObject.activeSelf == false && (actualState != gameObject.activeSelf))
            {

                RestoreCar(100);
				RestoreState(-2*Vector3.up);
            }

        }

        public void ReloadCarInLastCheckPoint()
        {

            // Places the car 2 units above the stored point, facing the stored direction. It then
            // clears both velocities so no speed or spin carries over after the reload.
            transform.position = lastRestorePosition + 2*Vector3.up;
            transform.forward = lastRestoreDirection;

            Rigidbody.velocity = Vector3.zero;
            Rigidbody.angularVelocity = Vector3.zero;
        }

        /// <summary>
        /// Traffic cars switch between TopSpeed 100 while the countdown runs and 10 otherwise. For
        /// example, after Shoot the counter goes 9 to 0 over nine seconds; on the next frame it is
        /// reset to 0, TopSpeed drops to 10, and the counter then dips slightly below zero after
        /// the decrement. GetCrazyState stays false because of that.
        /// </summary>
        void UpdateTrafficCar()
        {
            if (trafficCar)
            {
                if (crazyTrafficCounter > 0)
                {
                    TopSpeed = 100;
                }
                else
                {
                    crazyTrafficCounter = 0;
                    TopSpeed = 10;
                }

                crazyTrafficCounter -= Time.deltaTime;
            }
        }

     



        void Update()
        {
            // Load has to come first, because FindTarget and the movement code use the wheel
            // arrays and the Rigidbody that it fills.
            Load();

            FindTarget();

            HandleMovementAndOthers();

			if (carDamageSmoke) {
				// Smoke appears from damage level 50 upward. Its world velocity is a tenth of the
				// car's velocity, reversed, so the particles drift back relative to the car.
				carDamageSmoke.emit = (GetDamageLevel () >= 50);
				carDamageSmoke.worldVelocity = -0.1f * GetComponent<Rigidbody> ().velocity;
			}

            Handle2DLock();

			// Countdown timers held at zero once they expire. While specialBrakeCounter is
			// positive, Move replaces all input with a full handbrake.
			mainCharacterNearCounter -= Time.deltaTime;
			if (mainCharacterNearCounter <= 0) {
				mainCharacterNearCounter = 0;
			}

            UpdateTrafficCar();

            specialBrakeCounter -= Time.deltaTime;
            if (specialBrakeCounter <= 0)
            {
                specialBrakeCounter = 0;
            }
        }

        bool GetAIEnabled()
        {
            return (carAIControl && carAIControl.enabled);
        }

        /// <summary>
        /// Handles player input only when AI control is off and driving is allowed. When driving is
        /// not allowed, the car is held with the handbrake. When the AI is on and driving is
        /// allowed, this method moves nothing.
        /// </summary>
        void HandleMovementAndOthers()
        {

            

            if (GetAIEnabled()==false && driveAllowed)
            {
                FullTorqueOverAllWheels = BaseMaxTorque;
                SpecialSpeedMultiplier = 1f;

                float hinput = 0;
                float vinput = 0;

                // Input index 0 reads the on-screen Left and Right buttons, with Left taking
                // priority. Index 1 reads the device tilt on its x axis.
                switch (GameConfiguration.SELECTED_INPUT_INDEX)
                {
                    case 0:
                        if (CrossPlatformInputManager.ButtonExists("Left") && CrossPlatformInputManager.GetButton("Left"))
                        {
                            hinput -= directionalInputSentitity;
                        }
                        else if (CrossPlatformInputManager.ButtonExists("Right") && CrossPlatformInputManager.GetButton("Right"))
                        {
                            hinput = directionalInputSentitity;
                        }
                        break;

                    case 1:


                        {
                            // hinput is still 0 at this point, so the tilt value is always used.
                            // It can exceed 1, and the clamp below limits it to the range -1 to 1.
                            if(hinput==0)
                            {
                                hinput = Input.acceleration.x;
                            }
                        }
                        break;
                }


                // Accel wins over Brake when both are held. Brake gives -1, which Move later turns
                // into footbrake or reverse.
                if (CrossPlatformInputManager.ButtonExists("Accel") && CrossPlatformInputManager.GetButton("Accel"))
                {
                    vinput = 1;
                }
                else if (CrossPlatformInputManager.ButtonExists("Brake") && CrossPlatformInputManager.GetButton("Brake"))
                {
                    vinput = -1;
                    // The brake sound plays only above 40 mph and is not restarted while it is
                    // already playing.
                    if (CurrentSpeed > 40)
                    {
                        if (CharacterManager.CHARACTER_MANAGER)
                        {
                            if (!CharacterManager.CHARACTER_MANAGER.BrakeSound.isPlaying)
                            {
                                CharacterManager.CHARACTER_MANAGER.BrakeSound.Play();
                            }
                        }
                    }
                }

                hinput = Mathf.Clamp(hinput, -1f, 1f);

                // With alternateAxis on, the throttle buttons steer and the steering input drives
                // throttle and brake.
                if (alternateAxis)
                {
                    h = vinput;
                    v = hinput;
                }
                else
                {
                    h = hinput;
                    v = vinput;
                }

                handbrake = 0;

                if (CrossPlatformInputManager.GetButtonDown("ReloadCar"))
                {
                    ReloadCarInLastCheckPoint();
                }

                if (CrossPlatformInputManager.GetButton("SlowMotion"))
                {

                    if (InGameHudManagerExtended.INGAME_HUD_MANAGER_EXTENDED && CrossPlatformInputManager.GetButtonDown("SlowMotion"))
                    {
                        // On the press, picks one of two slow-motion sounds with equal odds: 0 to
                        // 49 gives the first, 50 to 99 the second.
                        int r = Random.Range(0, 100);

                        if (r < 50)
                        {
                            InGameHudManagerExtended.INGAME_HUD_MANAGER_EXTENDED.GetComponent<AudioSource>().PlayOneShot(InGameHudManagerExtended.INGAME_HUD_MANAGER_EXTENDED.slowMotionSound1);
                        }
                        else
                        {
                            InGameHudManagerExtended.INGAME_HUD_MANAGER_EXTENDED.GetComponent<AudioSource>().PlayOneShot(InGameHudManagerExtended.INGAME_HUD_MANAGER_EXTENDED.slowMotionSound2);    
                        }
                    }

                    // Held every frame the button is down. It sets the shared time scale limits to
                    // 0.2.
                    SceneConnector.maxTimeScale = 0.2f;
                    SceneConnector.timeScaleLimiterCounter = 0.2f;
                }

                if (CharacterManager.CHARACTER_MANAGER)
                {
                    
                      // Repair and jump apply only to the car whose index matches the one the
                      // character manager says is being driven.
                      if (CharacterManager.CHARACTER_MANAGER.GetActualDrivedCarIndex() == index)
                    {
                        if (CrossPlatformInputManager.GetButtonDown("Repair"))
                        {

                            // A repair costs 100 and runs only when the cash covers it. For
                            // example, 150 becomes 50 and the car is restored by 5. With 80,
                            // nothing is bought, but the clamp and save below still run.
                            if ((ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash - 100) >= 0)
                            {

                                if (InGameHudManagerExtended.INGAME_HUD_MANAGER_EXTENDED)
                                {
                                    InGameHudManagerExtended.INGAME_HUD_MANAGER_EXTENDED.GetComponent<AudioSource>().PlayOneShot(InGameHudManagerExtended.INGAME_HUD_MANAGER_EXTENDED.repairSound);
                                }

                                ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash -= 100;

                                RestoreCar(5);
                            }

                            if (ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash <= 0)
                            {
                                ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash = 0;
                            }

                            ConfigSaver.CONFIG_SAVER.SaveConfig();

                        }

                        // Jumping needs at least one wheel on the ground. Random.Range with int
                        // arguments excludes the maximum, so 60 to 99 is added to the upward
                        // velocity.
                        if (CrossPlatformInputManager.GetButtonDown("Blast") && !GetAllWheelsInTheAir())
                        {

                            if (InGameHudManagerExtended.INGAME_HUD_MANAGER_EXTENDED)
                            {
                                InGameHudManagerExtended.INGAME_HUD_MANAGER_EXTENDED.GetComponent<AudioSource>().PlayOneShot(InGameHudManagerExtended.INGAME_HUD_MANAGER_EXTENDED.blastSound);
                            }

                            Rigidbody r = GetComponent<Rigidbody>();

                            r.velocity += Random.Range(60, 100) * Vector3.up;
                        }
                    }
                }
                
                // In 2D lock, steering is zeroed. v is passed as both accel and footbrake:
                // InternalMove clamps accel to 0..1 and footbrake to -1..0, so +1 accelerates and
                // -1 brakes or reverses.
                float stardardLockedH = h;
                if (lockedTo2D)
                {
                    stardardLockedH = 0;
                }

                Move(stardardLockedH, v, v, handbrake, name + " -> HandleMovementAndOthers");

                // In 2D lock, when no wheel is grounded, steering input pitches the car around the
                // X axis by 2 * h * deltaTime per frame.
                if ((lockedTo2D) && (manual2DRotationAllowedIn))
                {
                    bool applyTorque = true;
                    foreach (WheelCollider w in WheelColliders)
                    {
                        if (w.isGrounded)
                        {
                            applyTorque = false;
                        }
                    }

                    if (applyTorque)
                    {
                        Rigidbody r = GetComponent<Rigidbody>();

                        if (r)
                        {
                            float torqueAngle = 2 * h * Time.deltaTime;

                            r.angularVelocity += new Vector3(torqueAngle, 0, 0);
                        }
                    }
                }
            }
            else
            {
                if (!driveAllowed)
                {
                    // Handbrake 1 with zero steering, throttle and brake holds the car while
                    // driving is not allowed.
                    InternalMove(0, 0, 0, 1, "HandleMovementAndOthers -> Move X -> ");
                }
            }
        }

        /// <summary>
        /// Runs only while there is no target and the waypoint list is not empty. It uses the
        /// carAIControl fetched in AwakeExtended.
        /// </summary>
        void FindTarget()
        {
            if ((CarManager.CAR_MANAGER) && (CarManager.CAR_MANAGER.GetWayPointList().Count>0))
            {
                if (Target == null)
                {
                    carAIControl.CautiousSpeedFactor = 0.5f;
                    SetTarget(CarManager.CAR_MANAGER.GetActualWayPointTargetByCarController(this).transform);
                }
            }
        }

        void Handle2DLock()
        {
            if (lockedTo2D)
            {
                Rigidbody r = GetComponent<Rigidbody>();

                if (r)
                {
                    // Keeps the car in the Y-Z plane and allows pitch only around X. Assigning
                    // constraints replaces any other constraints the Rigidbody had.
                    r.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
                }
            }
        }

        // this is used to add more grip in relation to speed
        void AddDownForce()
        {
            // Downforce grows linearly with speed: Downforce 100 at 20 m/s pushes down with 2000.
            // It is skipped while the hubs are inactive, which means the car is destroyed.
            if (WheelsHubs.activeSelf)
            {
                WheelColliders[0].attachedRigidbody.AddForce(-transform.up * Downforce * WheelColliders[0].attachedRigidbody.velocity.magnitude);
            }
        }

      



        // checks if the wheels are spinning and is so does two things
        // 1) emits particles
        // 2) plays tiure skidding sounds
        // these effects are controlled through the WheelEffects class
        private void CheckForWheelSpin()
        {
            // loop through all wheels
            for (int i = 0; i < 4; i++)
            {
                WheelHit wheelHit;
                WheelColliders[i].GetGroundHit(out wheelHit);

                // is the tire slipping above the given threshhold
                if (Mathf.Abs(wheelHit.forwardSlip) >= 3 || Mathf.Abs(wheelHit.sidewaysSlip) >= SlipLimit)
                {
                    WheelEffects[i].EmitTyreSmoke();

                    // avoiding all four tires screeching at the same time
                    // if they do it can lead to some strange audio artefacts
                    if (!AnySkidSoundPlaying())
                    {
                        WheelEffects[i].PlayAudio();
                    }
                    continue;
                }

                // if it wasnt slipping stop all the audio
                if (WheelEffects[i].PlayingAudio)
                {
                    WheelEffects[i].StopAudio();
                }
            }
        }


        // this is used to add more precise handling
        // and slip control to the car, otherwise the car will behave like a 
        // ice skater when braking on skidpan..
        private void HandleTractionControl()
        {
            // Only the driven wheels feed traction control, so four-wheel drive calls AdjustTorque
            // four times per frame and the two-wheel drives call it twice.
            switch (carDriveType)
            {
                case CarDriveType.FourWheelDrive:
                    // loop through all wheels
                    for (int i = 0; i < 4; i++)
                    {
                        WheelHit wheelHit;
                        WheelColliders[i].GetGroundHit(out wheelHit);

                        AdjustTorque(wheelHit.forwardSlip);
                    }
                    break;


                case CarDriveType.RearWheelDrive:
                    WheelHit wheelHit2;

                    WheelColliders[2].GetGroundHit(out wheelHit2);
                    AdjustTorque(wheelHit2.forwardSlip);

                    WheelColliders[3].GetGroundHit(out wheelHit2);
                    AdjustTorque(wheelHit2.forwardSlip);
                    break;

                case CarDriveType.FrontWheelDrive:
                    WheelColliders[0].GetGroundHit(out wheelHit2);
                    AdjustTorque(wheelHit2.forwardSlip);

                    WheelColliders[1].GetGroundHit(out wheelHit2);
                    AdjustTorque(wheelHit2.forwardSlip);
                    break;
            }
        }


        /// <summary>
        /// Each call moves CurrentTorque by 10 * TractionControl. For example, with TractionControl
        /// 1, slip at or above SlipLimit takes 2500 to 2490, and no slip adds 10, capped at
        /// FullTorqueOverAllWheels. Once torque is below zero the else branch runs, so it drops at
        /// most one step below zero.
        /// </summary>
        private void AdjustTorque(float forwardSlip)
        {
            if (forwardSlip >= SlipLimit && CurrentTorque >= 0)
            {
                CurrentTorque -= 10 * TractionControl;
            }
            else
            {
                CurrentTorque += 10 * TractionControl;
                if (CurrentTorque > FullTorqueOverAllWheels)
                {
                    CurrentTorque = FullTorqueOverAllWheels;
                }
            }
        }


        private bool AnySkidSoundPlaying()
        {
            for (int i = 0; i < 4; i++)
            {
                if (WheelEffects[i].PlayingAudio)
                {
                    return true;
                }
            }
            return false;
        }



        /// <summary>
        /// Splits the speed ratio into NoOfGears equal bands. For example, with 5 gears in gear 1,
        /// the shift-up limit is 0.4 and the shift-down limit is 0.2; a ratio of 0.45 moves to gear
        /// 2.
        /// </summary>
        private void GearChanging()
        {
            float speedRatio = Mathf.Abs(CurrentSpeed / MaxSpeed);
            float upgearlimit = (1 / (float)NoOfGears) * (GearNum + 1);
            float downgearlimit = (1 / (float)NoOfGears) * GearNum;

            if (GearNum > 0 && speedRatio < downgearlimit)
            {
                GearNum--;
            }

            if (speedRatio > upgearlimit && (GearNum < (NoOfGears - 1)))
            {
                GearNum++;
            }
        }



        // simple function to add a curved bias towards 1 for a value in the 0-1 range
        private static float CurveFactor(float factor)
        {
            // For example, 0.5 becomes 0.75, and 0 and 1 stay the same.
            return 1 - (1 - factor) * (1 - factor);
        }


        // unclamped version of Lerp, to allow value to exceed the from-to range 
        private static float ULerp(float from, float to, float value)
        {
            // For example, from 0 to 1 at value 1.5 gives 1.5, where Mathf.Lerp would clamp to 1.
            return (1.0f - value) * from + value * to;
        }

        /// <summary>
        /// Looks up the child named Parts. AwakeExtended hides it, and Load shows it again at the
        /// end of setup.
        /// </summary>
        void SetPartsEnabled(bool enable)
        {

            if (BasicFunctions.GetTransformInChildsByName(transform, "Parts"))
            {

                BasicFunctions.GetTransformInChildsByName(transform, "Parts").gameObject.SetActive(enable);
            }
            
        }

        void CalculateGearFactor()
        {
            float gearBandSize = (1 / (float)NoOfGears);

            // Position of the speed ratio inside the current gear's band. For example, with 5
            // gears in gear 1, a ratio of 0.3 gives 0.5. The next line eases GearFactor toward it
            // at rate 5 per second.
            var targetGearFactor = Mathf.InverseLerp(gearBandSize * GearNum, gearBandSize * (GearNum + 1), Mathf.Abs(CurrentSpeed / MaxSpeed));

            GearFactor = Mathf.Lerp(GearFactor, targetGearFactor, Time.deltaTime * 5f);
        }

        /// <summary>
        /// For example, with 5 gears in gear 2, RevRangeBoundary 1 and GearFactor 0.5,
        /// gearNumFactor is 0.4. The minimum is CurveFactor(0.4), which is 0.64, the maximum is 1,
        /// and Revs is 0.82.
        /// </summary>
        void CalculateRevs()
        {

            CalculateGearFactor();
            var gearNumFactor = GearNum / (float)NoOfGears;
            var revsRangeMin = ULerp(0f, RevRangeBoundary, CurveFactor(gearNumFactor));
            var revsRangeMax = ULerp(RevRangeBoundary, 1f, gearNumFactor);
            Revs = ULerp(revsRangeMin, revsRangeMax, GearFactor);
        }

        /// <summary>
        /// Turns the velocity by the yaw change since the last grounded call times SteerHelper. For
        /// example, a 2 degree turn with SteerHelper 1 turns the velocity 2 degrees, so the car
        /// keeps moving where it faces.
        /// </summary>
        private void HandleSteerHelper()
        {
            for (int i = 0; i < 4; i++)
            {
                WheelHit wheelhit;

                WheelColliders[i].GetGroundHit(out wheelhit);

                // A zero normal means the wheel has no ground hit. Returning here also leaves
                // OldRotation unchanged.
                if (wheelhit.normal == Vector3.zero)
                    return; // wheels arent on the ground so dont realign the rigidbody velocity
            }

            // this if is needed to avoid gimbal lock problems that will make the car suddenly shift direction
            if (Mathf.Abs(OldRotation - transform.eulerAngles.y) < 10f)
            {
                var turnadjust = (transform.eulerAngles.y - OldRotation) * SteerHelper;
                Quaternion velRotation = Quaternion.AngleAxis(turnadjust, Vector3.up);
                Rigidbody.velocity = velRotation * Rigidbody.velocity;
            }

            OldRotation = transform.eulerAngles.y;
        }

        /// <summary>
        /// Repairs by d through DestructibleObject when present. It reactivates the hubs, which
        /// clears GetDestroyed, and hides the fake wheels.
        /// </summary>
        public void RestoreCar(float d)
        {
            DestructibleObject dObj = GetComponent<DestructibleObject>();

            if (dObj)
            {
                dObj.Restore(d);
            }

            CreateFakeWheels();

            WheelsHubs.SetActive(true);

            for (int j = 0; j < fakeWheelList.Count; j++)
            {
                fakeWheelList[j].gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Runs only once per destruction, since it checks the hub state first. Hiding the hubs
        /// marks the car destroyed and stops downforce, and each fake wheel takes the pose and
        /// scale of the wheel mesh at the same index.
        /// </summary>
        public void DestroyCar()
        {
            if (GetDestroyed() == false)
            {
                CreateFakeWheels();
                WheelsHubs.SetActive(false);

                for (int j = 0; j < fakeWheelList.Count; j++)
                {
                    fakeWheelList[j].gameObject.SetActive(true);
                    fakeWheelList[j].transform.position = WheelMeshes[j].transform.position;
                    fakeWheelList[j].transform.rotation = WheelMeshes[j].transform.rotation;

                    fakeWheelList[j].transform.localScale = WheelMeshes[j].transform.localScale;
                }
            }
        }

        /// <summary>
        /// Makes the loose wheels once, as hidden copies of the wheel meshes placed under the car.
        /// </summary>
        void CreateFakeWheels()
        {
            if (fakeWheelList.Count == 0)
            {
                for (int i = 0; i < WheelMeshes.Length; i++)
                {
                    GameObject fakeWheel = GameObject.Instantiate(WheelMeshes[i]);
                    fakeWheel.name = WheelMeshes[i].name + "_fake";
                    fakeWheel.transform.parent = transform;
                    fakeWheel.SetActive(false);
                    fakeWheelList.Add(fakeWheel);
                }
            }
        }

        /// <summary>
        /// Destroyed is derived only from the hubs' active state; no separate flag exists.
        /// </summary>
        bool GetDestroyed()
        {
            return WheelsHubs.activeSelf == false;
        }

        /// <summary>
        /// The parameter h hides the steering field h within this method.
        /// </summary>
        void ForceHit(float h)
        {
            
            DestructibleObject dObj = GetComponent<DestructibleObject>();

            if (dObj)
            {
                dObj.Hit(1, h, "ForceHit");
            }
            
        }

        /// <summary>
        /// Returns 0 without a DestructibleObject, so the damage smoke never emits for such cars.
        /// </summary>
        public float GetDamageLevel()
        {
            DestructibleObject dObj=GetComponent<DestructibleObject>();

            if (dObj)
            {
                return dObj.GetDamageLevel();
            }

            return 0;
        }


        /// <summary>
        /// If driving is not allowed or the special brake timer is running, all inputs are replaced
        /// with a full handbrake. zone is only a label added to the text passed down.
        /// </summary>
        public void Move(float steering, float accel, float footbrake, float handbrake, string zone)
        {
            if ((driveAllowed) && (specialBrakeCounter <= 0))
            {
                InternalMove(steering,accel,footbrake,handbrake,"Move B -> "+zone);
            }
            else
            {
                InternalMove(0, 0, 0, 1, "Move A -> " + zone);
            }
        }

        void InternalMove(float steering, float accel, float footbrake, float handbrake, string zone)
        {


            // Does nothing until Load has filled the collider array.
            if (WheelColliders[0])
            {

                // Moves each visible wheel mesh to its collider's simulated pose.
                for (int i = 0; i < 4; i++)
                {
                    Quaternion quat;
                    Vector3 position;
                    WheelColliders[i].GetWorldPose(out position, out quat);
                    WheelMeshes[i].transform.position = position;
                    WheelMeshes[i].transform.rotation = quat;
                }
                //clamp input values
                steering = Mathf.Clamp(steering, -1, 1);
                AccelInput = accel = Mathf.Clamp(accel, 0, 1);
                // Flips brake input to a positive amount: -1 becomes 1, and any positive value
                // becomes 0.
                BrakeInput = footbrake = -1 * Mathf.Clamp(footbrake, -1, 0);
                handbrake = Mathf.Clamp(handbrake, 0, 1);

                //Set the steer on the front wheels.
                //Assuming that wheels 0 and 1 are the front wheels.
                SteerAngle = steering * MaximumSteerAngle;
                // For example, steering 0.5 with MaximumSteerAngle 10 turns both front wheels 5
                // degrees.
                WheelColliders[0].steerAngle = SteerAngle;
                WheelColliders[1].steerAngle = SteerAngle;

                HandleSteerHelper();
                ApplyDrive(accel, footbrake);
                CapSpeed();

                //Set the handbrake.
                //Assuming that wheels 2 and 3 are the rear wheels.
                // A pressed footbrake without the handbrake keeps what ApplyDrive set on them.
                if (handbrake > 0 || footbrake <= 0)
                {
                    float handBrakeTorque = handbrake*MaxHandbrakeTorque;
                    WheelColliders[2].brakeTorque = handBrakeTorque;
                    WheelColliders[3].brakeTorque = handBrakeTorque;
                }
                //General functions
                CalculateRevs();
                GearChanging();

                AddDownForce();
                CheckForWheelSpin();
                HandleTractionControl();
            }
        }

        /// <summary>
        /// Rescales the velocity to the cap and keeps its direction. For example, in MPH with
        /// MaxSpeed 100, 50 m/s is 111.8 mph, so the velocity becomes about 44.7 m/s. SpeedType
        /// values other than these two are not capped.
        /// </summary>
        void CapSpeed()
        {
            float speed = Rigidbody.velocity.magnitude;
            switch (SpeedType)
            {
                case SpeedType.MPH:

                    speed *= 2.2369363f;
                    if (speed > MaxSpeed)
                        Rigidbody.velocity = (MaxSpeed / 2.2369363f) * Rigidbody.velocity.normalized;
                    break;

                case SpeedType.KPH:
                    speed *= 3.6f;
                    if (speed > MaxSpeed)
                        Rigidbody.velocity = (MaxSpeed / 3.6f) * Rigidbody.velocity.normalized;
                    break;
            }
            
        }

        /// <summary>
        /// Splits CurrentTorque over the driven wheels. For example, 2500 with four-wheel drive at
        /// full throttle gives 625 per wheel.
        /// </summary>
        void ApplyDrive(float accel, float footbrake)
        {

            float thrustTorque;
            switch (carDriveType)
            {
                case CarDriveType.FourWheelDrive:
                    thrustTorque = accel * (CurrentTorque / 4f);
                    for (int i = 0; i < 4; i++)
                    {
                        WheelColliders[i].motorTorque = thrustTorque;
                    }
                    break;

                case CarDriveType.FrontWheelDrive:
                    thrustTorque = accel * (CurrentTorque / 2f);
                    WheelColliders[0].motorTorque = WheelColliders[1].motorTorque = thrustTorque;
                    break;

                case CarDriveType.RearWheelDrive:
                    thrustTorque = accel * (CurrentTorque / 2f);
                    WheelColliders[2].motorTorque = WheelColliders[3].motorTorque = thrustTorque;
                    break;
            }

            for (int i = 0; i < 4; i++)
            {
                // Above 5 mph and moving within 50 degrees of the facing direction, footbrake
                // brakes. Otherwise a pressed footbrake releases the brakes and sets reverse
                // torque on all four wheels, whatever the drive type.
                if (CurrentSpeed > 5 && Vector3.Angle(transform.forward, Rigidbody.velocity) < 50f)
                {
                    WheelColliders[i].brakeTorque = BrakeTorque * footbrake;
                }
                else if (footbrake > 0)
                {

                    WheelColliders[i].brakeTorque = 0f;
                    WheelColliders[i].motorTorque = -ReverseTorque * footbrake;
                }
            }
        }

        public Transform GetActualTarget()
        {
            return Target;
        }

        public override bool GetAllWheelsInTheAir()
        {

            // Any single grounded collider makes this false.
            foreach (WheelCollider w in WheelColliders)
            {
                if (w.isGrounded)
                {
                    return false;
                }

            }

            return true;
        }

        public override Transform GetCameraFocusPoint()
        {
            return CameraFocusPoint;
        }

        public void SetSceneTimeType(bool day)
        {
            // Headlights are on only when day is false.
            HeadlightLeftSpot.gameObject.SetActive(day == false);
            HeadlightRightSpot.gameObject.SetActive(day == false);
        }

        public void SetTarget(Transform target)
        {
            Target = target;

            // Any new target also switches the AI into driving.
            carAIControl.Driving = true;
        }

        protected override void AwakeExtended()
        {
            weAreAirPlane = false;
            weAreAnHelicopter = false;

            // The spawn pose is the first reload point. BaseMaxTorque is captured here, before any
            // player frame copies it back into FullTorqueOverAllWheels.
            lastRestorePosition = transform.position;
            lastRestoreDirection = transform.forward;

            carAIControl = gameObject.GetComponent<CarAIControl>();

            BaseMaxTorque = FullTorqueOverAllWheels;

            SetPartsEnabled(false);

            CameraFocusPoint = BasicFunctions.GetTransformInChildsByName(transform, "CameraFocusPoint");

            if (!CameraFocusPoint)
            {
                print("ERROR -> CameraFocusPoint not defined");
            }

            HeadlightLeftSpot = BasicFunctions.GetTransformInChildsByName(transform, "HeadlightLeftSpot").gameObject;
            // The right spot is found by the child name exactly as written here.
            HeadlightRightSpot = BasicFunctions.GetTransformInChildsByName(transform, "HeadlighRightSpot").gameObject;
        }

        void OnCollisionEnter (Collision col)
        {
            // Only a player-drivable car that is allowed to drive reacts to touching the collider
            // named MainSea, by calling the main character's Shoot with 1000.
            if (trafficCar == false)
            {
                if (driveAllowed)
                {
                    if (col.collider.name == "MainSea")
                    {
                        MainCharacter.MAIN_CHARACTER.Shoot(Vector3.zero, 1000, false,
                            "CarController -> OnCollisionEnter -> " + gameObject.name);
                    }
                }
            }
        }

        protected override void Load()
        {
            // pseudo constructor
            if (haveToLoad)
            {
                haveToLoad = false;

                if (index == -1)
                {
                    print("ERROR -> car index is " + index);
                }

                // Children are found by name. The array order is front right, front left, rear
                // right, rear left, and the steering (0, 1), the handbrake (2, 3) and the drive
                // types depend on it.
                WheelsHubs = BasicFunctions.GetTransformInChildsByName(transform, "WheelsHubs").gameObject;

                WheelColliders[0] = BasicFunctions.GetTransformInChildsByName(transform, "WheelHubFrontRight").GetComponent<WheelCollider>();
                WheelColliders[1] = BasicFunctions.GetTransformInChildsByName(transform, "WheelHubFrontLeft").GetComponent<WheelCollider>();
                WheelColliders[2] = BasicFunctions.GetTransformInChildsByName(transform, "WheelHubRearRight").GetComponent<WheelCollider>();
                WheelColliders[3] = BasicFunctions.GetTransformInChildsByName(transform, "WheelHubRearLeft").GetComponent<WheelCollider>();

                WheelEffects[0] = WheelColliders[0].GetComponent<WheelEffects>();
                WheelEffects[1] = WheelColliders[1].GetComponent<WheelEffects>();
                WheelEffects[2] = WheelColliders[2].GetComponent<WheelEffects>();
                WheelEffects[3] = WheelColliders[3].GetComponent<WheelEffects>();

                WheelEffects[0].Load(skidmarkSmokePrefab);
                WheelEffects[1].Load(skidmarkSmokePrefab);
                WheelEffects[2].Load(skidmarkSmokePrefab);
                WheelEffects[3].Load(skidmarkSmokePrefab);


                WheelMeshes[0] = BasicFunctions.GetTransformInChildsByName(WheelColliders[0].transform, "CarWheelFrontRight").gameObject;
                WheelMeshes[1] = BasicFunctions.GetTransformInChildsByName(WheelColliders[1].transform, "CarWheelFrontLeft").gameObject;
                WheelMeshes[2] = BasicFunctions.GetTransformInChildsByName(WheelColliders[2].transform, "CarWheelRearRight").gameObject;
                WheelMeshes[3] = BasicFunctions.GetTransformInChildsByName(WheelColliders[3].transform, "CarWheelRearLeft").gameObject;

                WheelMeshLocalRotations = new Quaternion[4];
                WheelMeshLocalPositions = new Vector3[4];

                for (int i = 0; i < 4; i++)
                {
                    WheelMeshLocalRotations[i] = WheelMeshes[i].transform.localRotation;
                    WheelMeshLocalPositions[i] = WheelMeshes[i].transform.localPosition;
                }

                // Sets the Rigidbody centre of mass, in its local space, to the offset.
                WheelColliders[0].attachedRigidbody.centerOfMass = CentreOfMassOffset;

                // Replaces any inspector value, so the handbrake torque is always float.MaxValue
                // times the input.
                MaxHandbrakeTorque = float.MaxValue;

                Rigidbody = GetComponent<Rigidbody>();
                // Starting torque is the full torque times (1 - TractionControl). With
                // TractionControl 1 it starts at 0 and rises 10 per AdjustTorque call; with 0 it
                // starts at full and AdjustTorque never changes it.
                CurrentTorque = FullTorqueOverAllWheels - (TractionControl * FullTorqueOverAllWheels);


                if (carDamageSmokePrefab)
                {
                    if (GetComponent<DestructibleObject>())
                    {
                        // The smoke is parented at the car's origin and turned 180 degrees around
                        // Y, and named after the prefab and the car index.
                        GameObject go = GameObject.Instantiate(carDamageSmokePrefab);
                        carDamageSmoke = go.GetComponent<EllipsoidParticleEmitter>();
                        carDamageSmoke.emit = false;
                        carDamageSmoke.transform.parent = transform;
                        carDamageSmoke.transform.localPosition = Vector3.zero;
                        carDamageSmoke.transform.localRotation = Quaternion.identity;
                        carDamageSmoke.transform.Rotate(new Vector3(0, 180, 0));
                        carDamageSmoke.name = carDamageSmokePrefab.name + "_" + index;
                    }
                }

                SetPartsEnabled(true);
            }
        }

        public void SaveState()
        {
            // Stores the pose and waypoint index that RestoreState and CheckActivation put back.
            savedPosition = this.transform.position;
            savedOrientation = this.transform.rotation;
            savedWaypointIndex = actualWayPointIndex;
        }

        public void RestoreState(Vector3 positionOffset)
        {
            // Restores the pose with the given offset and the waypoint index, and ends any fast
            // traffic mode.
            this.transform.position = savedPosition + positionOffset;
            this.transform.rotation = savedOrientation;

            actualWayPointIndex = savedWaypointIndex;

            crazyTrafficCounter = 0;
        }

        public void SetActualWayPointIndex(int i)
        {
            actualWayPointIndex = i;
        }

        public int GetActualWayPointIndex()
        {
            return actualWayPointIndex;
        }

        public void ForceActualCheckPoint(WayPoint wp)
        {
            // Jumps straight to the given waypoint and makes it the AI target and the reload
            // point. The restore height keeps the car's current y.
            actualWayPointIndex = wp.index;
            SetTarget(wp.transform);

            lastRestorePosition = wp.transform.position;
            lastRestorePosition.y = transform.position.y;
            lastRestoreDirection = wp.GetRealDirection();
        }

        /// <summary>
        /// Every waypoint passed is counted. Only the waypoint matching the current target advances
        /// the index, which wraps: with 5 waypoints, index 4 goes to 0. Any other waypoint only
        /// resets the stored distance, with true.
        /// </summary>
        public void ChangeWayPoint(WayPoint actualWayPoint)
        {
            CarStats carStats = this.gameObject.GetComponent<CarStats>();

            carStats.numWayPointsPassed++;

            // The match uses the target for the index before the increment below.
            if (actualWayPoint == CarManager.CAR_MANAGER.GetActualWayPointTargetByCarController(this))
            {
                actualWayPointIndex++;

                if (actualWayPointIndex >= CarManager.CAR_MANAGER.GetWayPointList().Count)
                {
                    actualWayPointIndex = 0;
                }

                SetTarget(CarManager.CAR_MANAGER.GetActualWayPointTargetByCarController(this).transform);

                carStats.ResetLastDistanceToTargetSaved(false);

                // The waypoint just passed becomes the reload point, at the car's current height,
                // facing the waypoint's real direction.
                lastRestorePosition = actualWayPoint.transform.position;
                lastRestorePosition.y = transform.position.y;
                lastRestoreDirection = actualWayPoint.GetRealDirection();
            }
            else
            {
                carStats.ResetLastDistanceToTargetSaved(true);
            }
        }
    }   
} 
