    /*
     * Drives a car by feeding steering, throttle and brake values into its controller on each
     * physics step, the same kind of input a player gives. FixedUpdate takes the controller's
     * current target and reverses for a while if the car has been stuck. Otherwise it either
     * follows a nav-mesh agent or runs capsule-cast checks to the sides and front, which set brake
     * counters, a speed limiter and a short-lived lateral path offset. It then caps speed by the
     * brake condition, adds Perlin-noise wander to the aim point and the throttle, and turns the
     * local angle to the aim point into steering. Update rescales torque and the speed multiplier
     * every frame from the selected difficulty.
     */
    using UnityEngine;

    namespace MISANOR.OneClickCarCreator {
        [RequireComponent(typeof(CarController))]
    public class CarAIControl : MonoBehaviour {
        /// <summary>
        /// Gates the side and front scans and the speed-limiter update; the crazy-state check and
        /// stuck detection in HandleAdvancedAI run either way.
        /// </summary>
        public bool advancedAIEnabled = true;
        /// <summary>
        /// Picks one of two behaviours. On closed circuits the car slows behind AI cars and
        /// SpecificAIWall objects and steers off them at its sides. Otherwise it randomly dodges
        /// other cars or tries to ram them.
        /// </summary>
        public bool closedCircuitsAI = true;


        /// <summary>
        /// Position from the previous HandleFreezedPosition call, used to measure how far the car
        /// moved since then.
        /// </summary>
        private Vector3 lastPosition = Vector3.zero;
        private float timeInTheSamePosition = 0;
        /// <summary>
        /// Seconds of forced reversing left; FixedUpdate spends it before doing anything else.
        /// </summary>
        private float counterToGoBackBecauseWeWasFreezed = 0;
        /// <summary>
        /// While positive, HandleObstacle ignores new obstacles, so a hard dodge cannot be
        /// overridden for its 2 seconds.
        /// </summary>
        float timeInSpecialAvoid = 0;

        /// <summary>
        /// Upper bound of the random draws that decide dodging and ramming, so larger values make
        /// frontal forced dodges rarer. With 50, a frontal car is force-dodged when the draw is
        /// below 1 (about 1 in 50 decisions), and a side car is dodged when below 9 (18%). The side
        /// ram branch needs a draw above 75, so it can only trigger when this is above 75.
        /// </summary>
        public float agressivityFactor = 50;
           /// <summary>
           /// Percentage chance, compared with a 0 to 100 draw, that a chosen ram attempt is
           /// actually carried out.
           /// </summary>
           public float insanityFactor = 10.0f;

        /// <summary>
        /// Runs only when the nav-mesh agent is not steering. The flag and the extra limiter are
        /// cleared before the scans because the scans set them again during this same step.
        /// </summary>
        void HandleAdvancedAI() {
            // In crazy state the brake counter is zeroed and every scan is skipped, including
            // stuck detection.
            if (this.carController.GetCrazyState()) {
                if (this.debug) {
                    Debug.Log("Crazy State");
                }
                this.carController.specialBrakeCounter = 0;
                return;
            }

            HandleFreezedPosition();

            if (this.advancedAIEnabled) {
                aminorate = false;
                this.carController.extraSpeedLimiter = 0;
                HandleLateralObstacles();
                HandleFrontalObstacles();

                // A requested slowdown sets the limiter at once to 1 plus the extra. With no
                // request it decays by 1 per second down to the floor of 1. Example: extra 1.2
                // gives a limiter of 2.2, which returns to 1 after 1.2 seconds without further
                // requests.
                if (aminorate) {
                    this.carController.speedLimiter = 1 + carController.extraSpeedLimiter;
                } else {
                    this.carController.speedLimiter -= 1 * Time.deltaTime;
                }
                if (this.carController.speedLimiter <= 1) {
                    this.carController.speedLimiter = 1;
                }
            }
           

            timeInSpecialAvoid -= Time.deltaTime;
        }
        
        /// <summary>
        /// Accumulates time while the car moves less than 0.01 units between calls. After more than
        /// 2 seconds it arms 2 seconds of reversing. During the reverse this method is not called,
        /// so the first sample afterwards is compared with the position from before the reverse.
        /// </summary>
        void HandleFreezedPosition() {
            var distanceTraveledSinceLastSample = Vector3.Distance(this.carController.transform.position, lastPosition);
            lastPosition = this.carController.transform.position;

            if (distanceTraveledSinceLastSample < 0.01F) {
                timeInTheSamePosition += Time.deltaTime;
            } else {
                timeInTheSamePosition = 0;
            }

            if (timeInTheSamePosition > 2) {
                counterToGoBackBecauseWeWasFreezed = 2;
            }
        }

        /// <summary>
        /// A positive action steers away from the obstacle and -1 steers toward it. The offset
        /// grows with distance and points opposite to the obstacle's side in the car's local frame
        /// (positive Atan2 means right). Example: obstacle 5 units away on the right, action 1,
        /// LateralWanderDistance 3: the offset is 1 × 5 × 3 × -1 = -15. FixedUpdate then shifts the
        /// aim point 15 units along the negative of the target's right axis.
        /// </summary>
        void HandleObstacle(Transform obstacle, int action) {
            if (timeInSpecialAvoid > 0) {
                return;
            }

            float distance = Vector3.Distance(this.carController.transform.position, obstacle.transform.position);

            float distanceMultiplier = distance;

            if (action == 1) {
                // A close obstacle approached at more than 40% of top speed doubles the offset and
                // locks out new obstacle handling for 2 seconds.
                if (distance < 15 && carController.CurrentSpeed > 0.4F * carController.TopSpeed) {
                    distanceMultiplier = 2 * distance;

                    timeInSpecialAvoid = 2;
                }

            }
           

            // Opens a one-second window during which FixedUpdate applies the slowdown and the
            // offset in place of the normal wander.
            AvoidOtherCarTime = Time.time + 1;

            // An obstacle in the front half-space halves the speed cap; one behind leaves the
            // speed alone.
            if (Vector3.Angle(transform.forward, obstacle.transform.position - transform.position) < 90) {
                AvoidOtherCarSlowdown = 0.5f;
            } else {
                AvoidOtherCarSlowdown = 1;
            }
            var localTarget = transform.InverseTransformPoint(obstacle.transform.position);
            float angle = Mathf.Atan2(localTarget.x, localTarget.z);
            AvoidPathOffset = action * distanceMultiplier * LateralWanderDistance * -Mathf.Sign(angle);
        }


        private float timeBetweenTrafficCarDecisions = 0;
        private float timeBetweenFrontalDecisions = 0;
        float timeSinceLastForceAvoid = 0;
        Transform frontalShape = null;
        /// <summary>
        /// Traffic cars only set brake counters by what is ahead, with decisions spaced by at least
        /// half a second. Closed-circuit cars match the speed of an AI car ahead and slow for
        /// walls. Open-road cars avoid unmarked obstacles and sometimes other cars, at random 0.2
        /// to 0.4 second intervals.
        /// </summary>
        void HandleFrontalObstacles() {

            if (this.carController.trafficCar && timeBetweenTrafficCarDecisions <= 0 ) {
                timeBetweenTrafficCarDecisions = 0.5F;
                

                RaycastHit hit;
                float radius = 2;

                if (debugShapes) {
                    BasicFunctions.RenderVolume(
                                ref frontalShape,
                                carController.transform.position,
                                carController.transform.position + 2 * carController.transform.forward,
                                radius,
                                carController.transform.forward,
                                6
                            );
                }
                // The capsule runs from the car's centre to 4 units ahead with radius 2 and is
                // swept 6 units forward; only the first hit is classified.
                if (Physics.CapsuleCast(carController.transform.position, carController.transform.position + 4 * carController.transform.forward, radius, carController.transform.forward, out hit, 6)) {

                    // Colliders named like the door detectors are skipped, so door triggers on
                    // cars never cause braking.
                    if (hit.collider.name != "DoorDetector_1" && hit.collider.name != "DoorDetector_2") {

                        // The checks run in a fixed order and only the first parent type found
                        // counts: crowd member, main character, dog, then car.
                        Solvedor.NewCityCrowd crowd = Solvedor.BasicFunctions.GetParentNewCityCrowd(hit.collider.transform);
                        if (crowd) {
                            this.carController.specialBrakeCounter = 4;
                            if (this.debug) {
                                Debug.Log("newCityCrowd detected");
                            }
                        } else {
                            Solvedor.MainCharacter mainCharacter = Solvedor.BasicFunctions.GetParentMainCharacter(hit.collider.transform);
                            if (mainCharacter) {
                                // The main character gets a shorter brake count (1) than crowds,
                                // dogs and cars (4).
                                this.carController.specialBrakeCounter = 1;
                                if (this.debug) {
                                    Debug.Log("mainCharacter detected");
                                }
                            } else {
                                Solvedor.DogControl dog = Solvedor.BasicFunctions.GetParentDogControl(hit.collider.transform);
                                if (dog) {
                                    this.carController.specialBrakeCounter = 4;
                                    if (this.debug) {
                                        Debug.Log("dogControl detected");
                                    }
                                } else {
                                    CarController otherCar = BasicFunctions.GetParentVehicleController(hit.collider.transform) as CarController;
                                    if (otherCar) {
                                        this.carController.specialBrakeCounter = 4;
                                        if (this.debug) {
                                            Debug.Log("otherCarAI detected");
                                        }
                                    }
                                }
                            }
                        }

                    }
                    
                    
                }
               

            } else if (timeBetweenFrontalDecisions <= 0) {

                if (this.closedCircuitsAI) {
                    RaycastHit hit;
                    float radius = 2;
                    if (debugShapes) {
                        BasicFunctions.RenderVolume(
                                    ref frontalShape,
                                    carController.transform.position,
                                    carController.transform.position + 4 * carController.transform.forward,
                                    radius,
                                    carController.transform.forward,
                                    6
                                );
                    }
                    if (Physics.CapsuleCast(carController.transform.position, carController.transform.position + 4 * carController.transform.forward, radius, carController.transform.forward, out hit, 6)) {

                        CarController otherCar = BasicFunctions.GetParentVehicleController(hit.collider.transform) as CarController;
                        CarAIControl otherAIControl = null;
                        if (otherCar) {
                            otherAIControl = otherCar.gameObject.GetComponent<CarAIControl>();
                        }
                        // Only a car whose own CarAIControl is enabled counts, because its
                        // speedLimiter is only maintained by that component.
                        if (otherCar && otherAIControl && otherAIControl.enabled) {
                            aminorate = true;
                            // Following a car whose limiter is 1.5 gives 0.8 × 1.5 = 1.2 extra, so
                            // this car's limiter becomes 2.2 and its speed multiplier drops below
                            // the leader's.
                            carController.extraSpeedLimiter = 0.8F * otherCar.speedLimiter;

                            if (this.carController.extraSpeedLimiter <= 0) {
                                this.carController.extraSpeedLimiter = 0;
                            }
                        }
                    }

                    // A second, longer 20-unit sweep looks only for SpecificAIWall objects, so
                    // walls cause slowing earlier than cars do; a wall asks for at least 1 extra,
                    // which halves the speed multiplier.
                    if (Physics.CapsuleCast(carController.transform.position, carController.transform.position + 4 * carController.transform.forward, 2, carController.transform.forward, out hit, 20)) {
                        SpecificAIWall wall = hit.collider.GetComponent<SpecificAIWall>();
                        if (wall) {
                            aminorate = true;
                            carController.extraSpeedLimiter = Mathf.Max(carController.extraSpeedLimiter, 1);
                        }
                    }
                    
                } else {

                    if (debugShapes) {
                        BasicFunctions.RenderVolume(
                                ref frontalShape,
                                carController.transform.position,
                                carController.transform.position + 2 * carController.transform.forward,
                                2,
                                carController.transform.forward,
                                20
                            );
                    }

                    RaycastHit hit;
                    if (Physics.CapsuleCast(
                        carController.transform.position,
                        carController.transform.position + 2 * carController.transform.forward,
                        2,
                        carController.transform.forward,
                        out hit,
                        20)) {

                        // A random interval keeps cars from all deciding on the same step.
                        timeBetweenFrontalDecisions = Random.Range(0.2F, 0.4F);

                        InvissibleObjectForAI invissible = hit.collider.transform.GetComponent<InvissibleObjectForAI>();
                        WayPoint wayPoint = hit.collider.transform.GetComponent<WayPoint>();
                        WayPointDetector detector = hit.collider.transform.GetComponent<WayPointDetector>();
                        // This local hides the field of the same name: it is the car that was hit,
                        // not this car's own controller.
                        CarController carController = BasicFunctions.GetParentVehicleController(hit.collider.transform) as CarController;

                        bool decideToForceToAvoid = false;

                        if (carController && timeSinceLastForceAvoid <= 0 && Random.Range(0, agressivityFactor) < 1) {
                            //avoid crash with cars

                            decideToForceToAvoid = true;
                            // Random.Range with integers returns 1, 2 or 3, so forced car dodges
                            // are spaced by 1 to 3 seconds.
                            timeSinceLastForceAvoid = Random.Range(1, 4);

                        }

                        // Anything that is not a waypoint, a waypoint detector, an invisible
                        // marker or a car is always avoided; cars are avoided only when the forced
                        // dodge was drawn.
                        if (decideToForceToAvoid || (invissible == null && wayPoint == null && detector == null && carController == null)) {
                            AvoidObstacle(hit.transform);
                        }
                       
                    }
                }
            }

            timeBetweenTrafficCarDecisions -= Time.deltaTime;
            // These countdowns keep running every step, so a timer can reach zero while no scan is
            // being made.
            timeBetweenFrontalDecisions -= Time.deltaTime;
            timeSinceLastForceAvoid -= Time.deltaTime;

        }

        /// <summary>
        /// Same steering as HandleObstacle, but aimed at the hit point and always away from it. It
        /// opens the same one-second avoidance window, but skips the lock-out check and does not
        /// set the lock-out.
        /// </summary>
        void HandleWall(RaycastHit hit) {

            float distance = Vector3.Distance(this.carController.transform.position, hit.point);

            AvoidOtherCarTime = Time.time + 1;

            if (Vector3.Angle(transform.forward, hit.point - transform.position) < 90) {
                AvoidOtherCarSlowdown = 0.5f;
            } else {
                AvoidOtherCarSlowdown = 1;
            }
            var localTarget = transform.InverseTransformPoint(hit.point);
            float angle = Mathf.Atan2(localTarget.x, localTarget.z);
            AvoidPathOffset = distance * LateralWanderDistance * -Mathf.Sign(angle);
        }

        /// <summary>
        /// On closed circuits, cars and walls at the sides always cause steering away. On open
        /// roads only cars count, and a random draw decides between dodging, trying to ram or doing
        /// nothing.
        /// </summary>
        void HandleLateralDetection(RaycastHit hit, string sideName) {
            if (closedCircuitsAI) {
                CarController carController = BasicFunctions.GetParentVehicleController(hit.collider.transform) as CarController;
                SpecificAIWall wall = hit.collider.GetComponent<SpecificAIWall>();
                if (carController || wall) {
                    HandleWall(hit);
                }
            } else {
                CarController carController = BasicFunctions.GetParentVehicleController(hit.collider.transform) as CarController;
                if (carController != null) {

                    float decision = Random.Range(0, agressivityFactor);
                    if (decision < 9) {
                        AvoidObstacle(hit.transform);
                    } else if (decision > 75 && timeBetweenTryintToHitAnObstacle <= 0) {
                        // Integer Random.Range gives 0 to 5, so the next ram attempt may be
                        // allowed at once or up to 5 seconds later.
                        timeBetweenTryintToHitAnObstacle = Random.Range(0, 6);
                        if (Random.Range(0, 100) < insanityFactor) {
                            HitObstacle(hit.transform, sideName);
                        }
                    }
                }
            }
        }

        Transform rightShape = null;
        Transform leftShape = null;
        float timeBetweenTryintToHitAnObstacle = 0.0F;
        float timeBetweenLateralDecisions = 0;
        /// <summary>
        /// The right side is checked first, and the left side only when the right is clear, so a
        /// car boxed in on both sides reacts only to its right. Each capsule has radius 2 and runs
        /// from the centre to 1 unit sideways, then is swept 2 units outward.
        /// </summary>
        void HandleLateralObstacles() {
            if (timeBetweenLateralDecisions <= 0) {
                timeBetweenLateralDecisions = 0.0F;

                float magnitude = 2;
                if (closedCircuitsAI) {
                    magnitude = 2;
                }
                if (debugShapes) {
                    BasicFunctions.RenderVolume(ref rightShape,
                                carController.transform.position,
                                carController.transform.position + carController.transform.right,
                                2, carController.transform.right, magnitude);

                    BasicFunctions.RenderVolume(ref leftShape,
                                carController.transform.position,
                                carController.transform.position - carController.transform.right,
                                2, -carController.transform.right, magnitude);
                }

                RaycastHit hit;
                float radius = 2;
                if (Physics.CapsuleCast(carController.transform.position, carController.transform.position + carController.transform.right, radius, carController.transform.right, out hit, magnitude)) {
                    HandleLateralDetection(hit, "Right");
                } else if (Physics.CapsuleCast(carController.transform.position, carController.transform.position - carController.transform.right, radius, -carController.transform.right, out hit, magnitude)) {
                    HandleLateralDetection(hit, "Left");
                }

            }
            timeBetweenLateralDecisions -= Time.deltaTime;
            timeBetweenTryintToHitAnObstacle -= Time.deltaTime;
        }
        


        void HitObstacle(Transform obstacle, string sideName) {
            // sideName is not used; the -1 action flips the offset toward the obstacle.
            HandleObstacle(obstacle, -1);
        }


        void AvoidObstacle(Transform obstacle) {
            HandleObstacle(obstacle, 1);
        }

        


        public enum BrakeConditionType {
            NeverBrake,                    // the car simply accelerates at full throttle
            TargetDirectionDifference,     // the car will brake according to the upcoming change in direction of the target. Useful for route-based AI, slowing for corners
            TargetDistance,                // the car will brake as it approaches its target, regardless of the target's direction. Useful if you want the car to
            // head for a stationary target and come to rest when it arrives
        }

        // This script provides input to the car controller in the same way that the user control script does.
        // As such, it is really 'driving' the car, with no special physics or code.
        // Therefore, if you wanted, you could almost certainly
        // base your own AI scripts on this script to get you started, whatever unique stuff you
        // need the AI to do, should work just in the same way a player would controlling the car:
        // constantly provide a throttle, steering and, if needed, braking input.

        bool aminorate = false;

        public bool usingNavMeshAllowed = false;
        /// <summary>
        /// Seconds left during which the nav-mesh agent supplies the aim point.
        /// </summary>
        float counterUsingNavMesh = 0;
        /// <summary>
        /// The agent lives on its own GameObject under the CAR_AGENTS container rather than on the
        /// car. Only its next position is read as an aim point.
        /// </summary>
        private GameObject goForAgent;        
        private UnityEngine.AI.NavMeshAgent agent;

        public bool debug = false;
        public bool debugShapes = false;
        public bool Driving = false;
        public bool staticCar = false;
        public float CautiousSpeedFactor = 0.05f;
        public float CautiousMaxAngle = 50f;
        public float CautiousMaxDistance = 100f;
        public float CautiousAngularVelocityFactor = 30f;
        public float SteerSensitivity = 0.05f;
        public float AccelSensitivity = 0.04f;
        public float BrakeSensitivity = 1f;
        public float LateralWanderDistance = 3f;
        public float LateralWanderSpeed = 0.1f;
        public float AccelWanderAmount = 0.1f;
        public float AccelWanderSpeed = 0.1f;
        public BrakeConditionType BrakeCondition = BrakeConditionType.TargetDistance;                 // what should the car check to brake for?
        public bool StopWhenTargetReached = false;                 // should we stop driving when we reach the target?
        public float ReachTargetThreshold = 2;                     // proximity to target to consider we 'reached' it, and stop driving.

        private float RandomPerlin;             // Used for the Perlin noise equation
        private CarController carController;                     // the acutal car controller object
        private Transform targetShape = null;

        // to avoid crash like players...
        float AvoidOtherCarTime = 0;
        /// <summary>
        /// Speed-cap factor applied during the avoidance window: 0.5 for obstacles ahead, 1 for
        /// those behind.
        /// </summary>
        float AvoidOtherCarSlowdown = 0;
        /// <summary>
        /// Signed distance along the target's right axis added to the aim point during the
        /// avoidance window.
        /// </summary>
        float AvoidPathOffset = 0;

        private Rigidbody Rigidbody;


        /// <summary>
        /// Does nothing unless nav-mesh use is allowed, and reuses an existing agent object or
        /// component instead of adding a second one.
        /// </summary>
        private void CreateAIAgent() {
            if (this.usingNavMeshAllowed) {
                GameObject container = BasicFunctions.CreateContainerIfNotExists("CAR_AGENTS");
                if (!this.goForAgent) {
                    this.goForAgent = new GameObject("goForAgent");
                    this.goForAgent.transform.parent = container.transform;
                }

                this.agent = goForAgent.GetComponent<UnityEngine.AI.NavMeshAgent>();
                if (!this.agent) {
                    this.agent = goForAgent.AddComponent<UnityEngine.AI.NavMeshAgent>();
                }
            }


        }

        /// <summary>
        /// Called on every reversing step, so the agent is moved onto the car and rearmed for 4
        /// seconds each time. Its 4 seconds therefore run from the last reversing step.
        /// </summary>
        private void EnableAIAgentHandle() {
            if (this.usingNavMeshAllowed && this.agent && this.agent.isOnNavMesh) {
                counterUsingNavMesh = 4;
                this.agent.transform.position = this.transform.position;
            }
        }

        /// <summary>
        /// While armed, the aim point becomes the agent's next position, and the caller skips
        /// HandleAdvancedAI. So during nav-mesh following there are no scans and no stuck
        /// detection. Returns false when not allowed, when there is no agent, when the agent is off
        /// the mesh or when time has run out.
        /// </summary>
        private bool HandleAIAgent(Transform realTarget, ref Vector3 finalTargetPosition) {
            if (this.usingNavMeshAllowed && this.agent && this.agent.isOnNavMesh && counterUsingNavMesh > 0) {
                this.agent.speed = 4;
                this.agent.destination = realTarget.position;
                finalTargetPosition = this.agent.nextPosition;
                if (debug) {
                    // The debug marker is created once and afterwards only moved to the aim point.
                    if (!targetShape) {
                        BasicFunctions.RenderVolume(
                                    ref targetShape,
                                    Vector3.zero,
                                    4 * Vector3.up,
                                    2,
                                    carController.transform.up,
                                    10
                                );
                    }

                    targetShape.transform.position = finalTargetPosition;
                }
                counterUsingNavMesh -= Time.deltaTime;
                return true;
            }

            return false;
        }


        private void Awake() {

            // get the car controller
            carController = GetComponent<CarController>();
            // Per-car offset between 0 and 100 into the Perlin noise, so cars do not wander or
            // vary throttle in step with each other.
            RandomPerlin = Random.value*100;
            Rigidbody = GetComponent<Rigidbody>();

            CreateAIAgent();
        }


        /// <summary>
        /// Reapplied every frame, so these values override anything set in the inspector. Torque
        /// scales by 1, 1, 3, 5, 7 or 9 with the index, and the speed multiplier is 1 (easy) or
        /// 1.25 divided by the limiter. Example: normal with a limiter of 2.2 gives 1.25 / 2.2 ≈
        /// 0.57. An index outside 0 to 5 leaves everything as it was.
        /// </summary>
        public void Update() {
            switch (GameConfiguration.SELECTED_DIFFICULTY_INDEX) {
                case 0: //easy
                    this.carController.FullTorqueOverAllWheels = 1.0F * this.carController.BaseMaxTorque; //1.0 is the difficulty. donT change it
                    this.carController.SpecialSpeedMultiplier = 1f/this.carController.speedLimiter;
                    break;
                case 1: //normal
                    this.carController.FullTorqueOverAllWheels = 1.0F * this.carController.BaseMaxTorque;
                    this.carController.SpecialSpeedMultiplier = 1.25f/ this.carController.speedLimiter;

                    // Zero cautious speed makes full caution lerp the speed cap toward 0. Zero max
                    // distance makes InverseLerp(0, 0, d) return 0, which switches off distance
                    // braking.
                    this.CautiousSpeedFactor = 0;
                    this.CautiousMaxDistance = 0;
                    break;
                case 2: //normal
                    this.carController.FullTorqueOverAllWheels = 3.0F * this.carController.BaseMaxTorque;
                    this.carController.SpecialSpeedMultiplier = 1.25f/ this.carController.speedLimiter;

                    this.CautiousSpeedFactor = 0;
                    this.CautiousMaxDistance = 0;
                    break;
                case 3: //hard
                    this.carController.FullTorqueOverAllWheels = 5.0F * this.carController.BaseMaxTorque;
                    this.carController.SpecialSpeedMultiplier = 1.25f/ this.carController.speedLimiter;

                    this.CautiousSpeedFactor = 0f;
                    this.CautiousMaxDistance = 0f;
                    break;
                case 4: //insane
                    this.carController.FullTorqueOverAllWheels = 7.0F * this.carController.BaseMaxTorque;
                    this.carController.SpecialSpeedMultiplier = 1.25f/ this.carController.speedLimiter;

                    this.CautiousSpeedFactor = 0f;
                    this.CautiousMaxDistance = 0f;
                    break;
                case 5: //insane
                    this.carController.FullTorqueOverAllWheels = 9.0F * this.carController.BaseMaxTorque;
                    this.carController.SpecialSpeedMultiplier = 1.25f/ this.carController.speedLimiter;

                    this.CautiousSpeedFactor = 0f;
                    this.CautiousMaxDistance = 0f;
                    break;
            }
        }

        public CarController GetCarController() {
            return this.carController;
        }
        
        private void FixedUpdate()
        {
            Transform target = this.carController.GetActualTarget();
            // Static cars, cars without a target and cars not set to drive get neutral input on
            // every physics step.
            if (this.staticCar || !target || !this.Driving)
            {
                // no target, so just do nothing
                carController.Move(0, 0, 0, 1, this.gameObject.name + " -> FixedUpdate A");
            }
            else
            {
                // if we have a concrete target to drive to, calculate the relative position of that target
                Vector3 finalTargetPosition = target.position;
                Vector3 finalTargetDirection = target.forward;
                // The target's right axis is the lateral direction along which both avoidance
                // offsets and wander shift the aim point.
                Vector3 finalTargetRight = target.right;

                // While the reverse countdown runs, the car reverses and the step ends early, so
                // no braking logic, scans or steering happen.
                if (counterToGoBackBecauseWeWasFreezed > 0) {
                    carController.Move(0, -1, -1, -1, this.gameObject.name + " -> FixedUpdate B");

                    EnableAIAgentHandle();


                    counterToGoBackBecauseWeWasFreezed -= Time.deltaTime;
                    return;
                }

                if (!HandleAIAgent(target, ref finalTargetPosition)) {
                    this.HandleAdvancedAI();
                }


                var forward = transform.forward;
                // Above 10% of max speed the direction of travel replaces the facing, so a sliding
                // car judges corners by where it is actually moving.
                if (Rigidbody.velocity.magnitude > carController.MaxSpeed*0.1F)
                {
                    forward = Rigidbody.velocity;
                }
                float finalMaxSpeed = carController.MaxSpeed;
                switch (BrakeCondition)
                {
                    case BrakeConditionType.TargetDirectionDifference:
                        {
                            // The car will brake according to the upcoming change in direction of the target. Useful for route-based AI, slowing for corners.

                            // check out the angle of our target compared to the current direction of the car
                            float approachingCornerAngle = Vector3.Angle(finalTargetDirection, forward);

                            // also consider the current amount we're turning, important for cars with smaller wheel articulation
                            float spinningAngle = Rigidbody.angularVelocity.magnitude*CautiousAngularVelocityFactor;

                            // if both of those angles are high, slow the car preemptively as if current cornering speed is too high
                            float cautiousnessRequired = Mathf.InverseLerp(0, CautiousMaxAngle,
                                                                         Mathf.Max(spinningAngle, approachingCornerAngle));
                            // Example: with CautiousMaxAngle 50, a 25 degree corner gives caution
                            // 0.5, so the cap is Lerp(Max, 0.05 Max, 0.5) = 0.525 Max.
                            finalMaxSpeed = Mathf.Lerp(carController.MaxSpeed, carController.MaxSpeed*CautiousSpeedFactor,
                                                      cautiousnessRequired);
                            break;
                        }

                    case BrakeConditionType.TargetDistance:
                        {
                            // The car will brake as it approaches its target, regardless of the target's direction. Useful if you want the car to
                            // head for a stationary target and come to rest when it arrives.

                            // check out the distance to target
                            Vector3 delta = finalTargetPosition - transform.position;
                            // Example: with CautiousMaxDistance 100 and the target 30 units away,
                            // the factor is 0.7. The cap then becomes Max − 0.95 × 0.7 × Max =
                            // 0.335 Max.
                            float distanceCautiousFactor = Mathf.InverseLerp(CautiousMaxDistance, 0, delta.magnitude);

                            // also consider the current amount we're turning, important for cars with smaller wheel articulation
                            float spinningAngle = Rigidbody.angularVelocity.magnitude*CautiousAngularVelocityFactor;

                            // if both factors are high, slow the car preemptively as if current cornering speed is too high
                            float cautiousnessRequired = Mathf.Max(
                                                                  Mathf.InverseLerp(0, CautiousMaxAngle, spinningAngle),
                                                                  distanceCautiousFactor);
                            finalMaxSpeed = Mathf.Lerp(carController.MaxSpeed, carController.MaxSpeed*CautiousSpeedFactor,
                                                      cautiousnessRequired);
                            break;
                        }

                    case BrakeConditionType.NeverBrake:
                        break;
                }



                // use different sensitivity depending on whether accelerating or braking:
                Vector3 offsetTargetPos = finalTargetPosition;
                
                // Inside the avoidance window the avoidance offset replaces wander. Outside it,
                // Perlin noise mapped to the range -1 to 1 moves the aim point up to
                // ±LateralWanderDistance (3 by default) along the target's right axis.
                if (Time.time < AvoidOtherCarTime) {
                    finalMaxSpeed *= AvoidOtherCarSlowdown;
                    offsetTargetPos += finalTargetRight * AvoidPathOffset;
                } else {
                    offsetTargetPos += finalTargetRight*
                                  (Mathf.PerlinNoise(Time.time*LateralWanderSpeed, RandomPerlin)*2 - 1)*LateralWanderDistance;
                }

                // Being over the cap uses the strong brake sensitivity. Example: cap 20 and speed
                // 25 give (20 − 25) × 1 = −5, clamped to −1. Cap 20 and speed 10 give 10 × 0.04 =
                // 0.4.
                float sensitivity = finalMaxSpeed < carController.CurrentSpeed
                                    ? BrakeSensitivity
                                    : AccelSensitivity;

                // decide the actual amount of accel/brake input to achieve the desired speed.
                float accel = Mathf.Clamp((finalMaxSpeed - carController.CurrentSpeed)*sensitivity, -1, 1);

                // add acceleration 'wander', which also prevents AI from constantly nudging the accelerator, 
                // which can be problematic in ice, where gently nudging the accelerator can result in a spin
                accel *= (1 - AccelWanderAmount) +
                          (Mathf.PerlinNoise(Time.time*AccelWanderSpeed, RandomPerlin)*AccelWanderAmount);

                // calculate the local-relative position of the target, to steer towards
                Vector3 localTarget = transform.InverseTransformPoint(offsetTargetPos);

                // work out the local angle towards the target
                float angle = Mathf.Atan2(localTarget.x, localTarget.z)*Mathf.Rad2Deg;

                // get the amount of steer needed to aim the car towards the target
                var steer = Mathf.Clamp(angle*SteerSensitivity, -1, 1)*Mathf.Sign(carController.CurrentSpeed);

                
                // pass the input to the car!
                carController.Move(steer, accel, accel, 0f, this.gameObject.name + " -> FixedUpdate C");

                // Reaching the target only stops the car when StopWhenTargetReached is set;
                // Driving then stays false until something sets it again.
                if (StopWhenTargetReached && localTarget.magnitude < ReachTargetThreshold)
                {
                    Driving = false;
                }
            }
            
        }
    }
}
