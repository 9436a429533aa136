/*
 * Drives one humanoid character, either the player or an AI-controlled one, through a per-frame
 * Update that refreshes its minimap marker, life bar and enabled components, then runs either the
 * living or the dead logic. While alive, keyboard, joystick or UpdateAI fill a shared set of
 * action flags, and UpdateWeAreAlive turns those flags into weapon changes, attacks, shots and an
 * Animator state name that is cross-faded in. Damage arrives through Shoot, from gunfire and from
 * OnTriggerEnter contacts with cars and killer objects, and Die marks the character dead. The dead
 * path restores the bone pose saved in Start, switches the body to ragdoll physics and pushes it
 * away from the killing hit, and Resurrect reverses all of this.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using MISANOR.OneClickCarCreator;


namespace Solvedor
{
    /// <summary>
    /// One component serves both the player and AI characters; weAreAI selects input or UpdateAI,
    /// and Resurrect overrides the GenericCharacter version.
    /// </summary>
    public class MainCharacter : GenericCharacter
    {
        /// <summary>
        /// Set in Start by whichever non-AI instance starts; AI logic, shooting and the trigger
        /// checks read it as the player. It stays null until such an instance has started, and with
        /// several non-AI instances the last one to run Start wins.
        /// </summary>
        public static MainCharacter MAIN_CHARACTER = null;

        /// <summary>
        /// Name of the Animator state most recently requested. WeAreOnBodyAttack compares it with
        /// the attack names, and it is the default for any frame in which nothing new is chosen,
        /// such as during a weapon change or while an attack is still counting down; its initial
        /// value is none of the names below.
        /// </summary>
        private string lastAnimationName = "NO_ANIMATION";
        /// <summary>
        /// Each of these strings is an Animator state name passed to CrossFade and compared with
        /// IsName, so it must match a state in the controller exactly; some states are shared, such
        /// as strafe walking and strafe running.
        /// </summary>
        private string normal_idleAnimationName = "vincent@idlelook_pose";
        private string normal_runAnimationName = "Run";
        private string normal_strafeLeftRunningAnimationName = "strafeLeft";
        private string normal_strafeRightRunningAnimationName = "strafeRight";
        private string normal_walkAnimationName = "walking";
        private string normal_backwardAnimationName = "RunBackward";
        private string normal_strafeLeftWalkingAnimationName = "strafeLeft";
        private string normal_strafeRighWalkingtAnimationName = "strafeRight";
        private string normal_kickAnimationName = "vincent@kick";
        private string normal_punchAnimationName = "vincent@a cross punch - loop";
        private string changeWeaponAnimationName = "EquipRifle";
        private string weapon_idleAnimationName = "Rifle_Idle";
        private string weapon_walkAnimationName = "Rifle_WalkFwdLoop";
        private string weapon_backwardAnimationName = "Rifle_WalkBwdLoop";
        private string weapon_strafeLeftWalkingAnimationName = "Rifle_StrafeLeftLoop";
        private string weapon_strafeRighWalkingtAnimationName = "Rifle_StrafeRightLoop";
        private string weapon_runAnimationName = "Rifle_SprintLoop";
        private string weapon_strafeLeftRunningAnimationName = "Rifle_StrafeLeftLoop";
        private string weapon_strafeRightRunningAnimationName = "Rifle_StrafeRightLoop";
        private string weapon_shootAnimationName_1 = "Rifle_ShootGrenade";
        private string weapon_shootAnimationName_2 = "Rifle_ShootLoop_Additive";
        private string weapon_kickAnimationName = "Rifle_Melee_Kick";
        private string weapon_meleeAnimationName = "Rifle_Melee_Hard";

        /// <summary>
        /// Played instead of every other animation while weAreOpeningTheDoor or weAreClosingTheDoor
        /// is set; opening takes precedence when both are set.
        /// </summary>
        private string normal_enterTheCar = "InLeftCar";
        private string normal_leaveTheCar = "OutLeftCar";

        private AudioSource baseAudio;

        /// <summary>
        /// When true, this AI chases and attacks the player even while the global ChaseMode of
        /// CharacterManager is off, and shooting it does not switch the global mode on.
        /// </summary>
        public bool playerOwnChaseMode = false;

        public GameObject sparkParticle;

        public Animator animator;

        GameObject playerIndicator;

        /// <summary>
        /// Where the character stood at Start; AI wandering picks points around it, and AI
        /// characters walk back to it when chase mode ends.
        /// </summary>
        Vector3 basePosition = Vector3.zero;
        CharacterController controller;
        GameObject KickDetector;
        GameObject PunchDetector;
        Collider baseCollider;

        /// <summary>
        /// The integer order of these values matters: weapon cycling adds one and wraps, AI
        /// characters use only the first two (hands and shootgun), and the index is passed to
        /// WeaponManager to ask whether that weapon is locked.
        /// </summary>
        enum cSelectedWeapon
        {
            hands,
            shootgun,
            assaultRifle,
            submachinegun
        };
        private cSelectedWeapon selectedWeapon;
        /// <summary>
        /// True from the frame a weapon change starts until its animation has ended; while it is
        /// set, attacks, half turns and new movement animations are not chosen, and the weapon
        /// models are swapped only when it is cleared.
        /// </summary>
        private bool changingWeapon = false;
        public bool weAreOpeningTheDoor = false;
        public bool weAreClosingTheDoor = false;
        /// <summary>
        /// Counts seconds spent in the current door animation and is reset to zero on the first
        /// living frame in which neither door flag is set.
        /// </summary>
        public float counterAnimatingDoors = 0f;

        GameObject CharacterCamera;
        GameObject CameraFocus;
        GameObject remmington;
        GameObject SC_Assault_Rifle;
        GameObject UMG_Submachinegun;
        GameObject WeaponFlash;
        Vector3 WeaponFlashBaseScale = Vector3.zero;

        /// <summary>
        /// Seconds left for the muzzle flash; a landed shot sets it, and EnableOrDisableBasics
        /// shows WeaponFlash only while it is above zero and a weapon model is active.
        /// </summary>
        float flashEnabledCounter = 0f;

        /// <summary>
        /// Cooldown in seconds before the next shot may be attempted; it is decremented on living
        /// frames outside door animations and may go negative.
        /// </summary>
        float timeBetweenShoots = 0f;
        /// <summary>
        /// While above zero, no new attack or movement animation is chosen and the kick and punch
        /// detectors stay as they were last set; a kick or punch sets it to one second.
        /// </summary>
        float attackingCounter = 0f;

        /// <summary>
        /// Set by EnableMegaRotating to start a half turn; actualRotationToDo holds how many
        /// degrees of that turn are already done.
        /// </summary>
        bool megaRotating = false;
        float actualRotationToDo = 0f;

        /// <summary>
        /// Ranges from 100 down to 0; Shoot clamps it at 0 and calls Die, and Resurrect sets it
        /// back to 100.
        /// </summary>
        private float life = 100f;
        /// <summary>
        /// Divides incoming damage in Shoot: with an ownStrength of 2, a hit of 100 costs 50 life.
        /// </summary>
        public float ownStrength = 1f;

        AudioSource LootSound;

        /// <summary>
        /// Per-frame intents: the player branch of UpdateWeAreAlive overwrites them from input, AI
        /// characters get them from UpdateAI, and the rest of UpdateWeAreAlive reads them in the
        /// same frame.
        /// </summary>
        private bool action_moveForward = false;
        private bool action_moveBackward = false;
        private bool action_moveRight = false;
        private bool action_moveLeft = false;
        private bool action_run = false;
        private bool action_attack_1 = false;
        private bool action_attack_2 = false;
        private bool action_attack_3 = false;
        private bool action_changeWeapon = false;


        //AI-------------------------------------------------
        public bool weAreAI = false;
        /// <summary>
        /// A contactType character takes no damage from Shoot, is held in the idle state by
        /// UpdateAI, and gets a yellow minimap marker instead of a red one.
        /// </summary>
        public bool contactType = false;
        /// <summary>
        /// A runnerType AI always runs from the player; UpdateAI checks it after contactType, so it
        /// wins when both are set.
        /// </summary>
        public bool runnerType = false;
        /// <summary>
        /// Only AI characters that are pedestrianType join CrowdGenerator.AICharacterList and count
        /// as a kill through CharacterManager.NewKill when they die.
        /// </summary>
        public bool pedestrianType = true;

        /// <summary>
        /// Seconds until the next idle or walking decision in UpdateAI; it keeps counting down in
        /// every state and may go negative.
        /// </summary>
        float counterBetweenAIStates = 0f;

        NavMeshAgent agent;

        /// <summary>
        /// States of the AI loop. During chase mode UpdateAI picks chasing or attackingFar from the
        /// distance to the player; otherwise idle and walking alternate on random timers.
        /// </summary>
        private enum cAIState
        {
            idle,
            walking,
            runningFromMainChar,
            chasing,
            attackingFar,
            attackingClose
        };
        cAIState AIState;
        //AI-------------------------------------------------


        bool weAreDied = false;
        /// <summary>
        /// Ragdoll countdown: Die sets it to 1, the next UpdateWeAreDied drops it to 0 and builds
        /// the ragdoll in that same call, after which it stays negative and keeps falling on each
        /// dead frame; Resurrect sets it back to 0.
        /// </summary>
        int weHaveToDie = 0;
        private ObjectNamer lifeBar;

        /// <summary>
        /// Saved by Die from the killing hit; UpdateWeAreDied scales the ragdoll push by
        /// lastHitStrength and aims it away from lastHitPosition.
        /// </summary>
        private float lastHitStrength = 0f;
        private Vector3 lastHitPosition = Vector3.zero;

        void Awake()
        {
        }

        public float GetLife()
        {
            return life;
        }

        /// <summary>
        /// World pose of this transform and of every descendant, captured once in Start; Resurrect
        /// and UpdateWeAreDied write it back so the bones return to their starting pose.
        /// </summary>
        private List<StoreTransform> boneTransforms = new List<StoreTransform>();

        /// <summary>
        /// Walks the hierarchy depth first, adding a parent before its children, so src itself is
        /// the first entry; calling it a second time would add every transform again.
        /// </summary>
        public void GetAllBoneTransforms( Transform src)
        {
            boneTransforms.Add(src.SaveWorld());
            foreach ( Transform child in src)
                 GetAllBoneTransforms(child);
        }

        // Use this for initialization
        void Start()
        {
            //We need to know every base transform to be restored our character model (for run animation), and to import also when character die

            //To do this, we need to know every priginal position and rotation per child object.
            GetAllBoneTransforms(this.transform);
            // Saved before the AI agent moves anything, so it is the home point used for
            // wandering.
            basePosition = transform.position;

            // Any non-AI instance claims the static player reference; AI characters never write
            // it.
            if (!weAreAI)
            {
                MAIN_CHARACTER = this;
            }

            if (weAreAI && pedestrianType)
            {

                // Registers pedestrian AI characters in the crowd list shared through
                // CrowdGenerator.
                CrowdGenerator.AICharacterList.Add(this);


            }



            animator = GetComponent<Animator>();
            baseAudio = GetComponent<AudioSource>();

            agent = gameObject.GetComponent<NavMeshAgent>();


            // The NavMeshAgent steers only AI characters; on the player it is disabled so that the
            // CharacterController alone moves it.
            if (agent)
            {
                if (weAreAI)
                    agent.enabled = true;
                else agent.enabled = false;
            }




            // Each lookup's result is used at once, so the model must carry children with these
            // exact names; the three weapon models start hidden because every character starts
            // with hands.
            controller = GetComponent<CharacterController>();
            remmington = BasicFunctions.GetTransformInChildsByName(transform, "remmington").gameObject;
            remmington.SetActive(false);

            SC_Assault_Rifle = BasicFunctions.GetTransformInChildsByName(transform, "SC_Assault_Rifle").gameObject;
            SC_Assault_Rifle.SetActive(false);

            UMG_Submachinegun = BasicFunctions.GetTransformInChildsByName(transform, "UMG_Submachinegun").gameObject;
            UMG_Submachinegun.SetActive(false);

            WeaponFlash = BasicFunctions.GetTransformInChildsByName(transform, "WeaponFlash").gameObject;
            // Saved so that each muzzle flash can be drawn at a random 70 to 100 percent of this
            // scale.
            WeaponFlashBaseScale = WeaponFlash.transform.localScale;

            CameraFocus = BasicFunctions.GetTransformInChildsByName(transform, "CameraFocus").gameObject;
            // The focus object is only a target for the camera and is never drawn; the camera
            // itself stays active only on the player.
            CameraFocus.GetComponent<Renderer>().enabled = false;
            CharacterCamera = BasicFunctions.GetTransformInChildsByName(transform, "CharacterCamera").gameObject;
            CharacterCamera.SetActive(!weAreAI);

            KickDetector = BasicFunctions.GetTransformInChildsByName(transform, "KickDetector").gameObject;
            PunchDetector = BasicFunctions.GetTransformInChildsByName(transform, "PunchDetector").gameObject;
            LootSound = BasicFunctions.GetTransformInChildsByName(transform, "LootSound").GetComponent<AudioSource>();

            // Limbs start without active physics so the Animator drives them; UpdateWeAreDied
            // switches them on for the ragdoll.
            BasicFunctions.DesactivateChildsRigidBody(transform);
            baseCollider = gameObject.GetComponent<Collider>();
            lifeBar = gameObject.GetComponent<ObjectNamer>();
        }

        /// <summary>
        /// Starts a half turn from zero degrees; UpdateWeAreAlive advances it over the following
        /// frames.
        /// </summary>
        void EnableMegaRotating()
        {
            megaRotating = true;
            actualRotationToDo = 0f;
        }

        /// <summary>
        /// True whenever the selected weapon is not hands, even while the change animation is still
        /// playing and the model is not yet shown.
        /// </summary>
        public bool GetWeHaveAWeapon()
        {
            return (selectedWeapon != cSelectedWeapon.hands);
        }

        /// <summary>
        /// Brings a dead character back: it restores full life, clears the death state, puts every
        /// saved bone back to its starting world pose, and places the character at its current spot
        /// or at forcedPosition. The agent is disabled and kept from driving the transform while
        /// bones and position are rewritten, and is re-enabled afterwards.
        /// </summary>
        public override void Resurrect(bool forcePosition, Vector3 forcedPosition)
        {
            if (agent && weAreAI)
                agent.enabled = false;

            if (agent)
                agent.updatePosition = false;

            // This local hides the basePosition field, so the AI home point stays where Start put
            // it.
            Vector3 basePosition = transform.position;
            if (forcePosition)
            {
                basePosition = forcedPosition;
            }

            if (animator)
                animator.StopPlayback();
            BasicFunctions.DesactivateChildsRigidBody(transform);

            life = 100f;
            weAreDied = false;
            weHaveToDie = 0;
     

            // Loading the saved world poses gathers the scattered ragdoll limbs; the root is moved
            // again right after, because its own saved pose is the start position.
            for (int i = 0; i < boneTransforms.Count; i++)
            {
                boneTransforms[i].transform.LoadWorld(boneTransforms[i]);
            }

            transform.position = basePosition;
            selectedWeapon = cSelectedWeapon.hands;

            if (agent && weAreAI)
                agent.enabled = true;

            // Clears the kinematic flag that UpdateWeAreDied set on the root body.
            GetComponent<Rigidbody>().isKinematic = false;
            if (animator)
                animator.enabled = true;

            if (agent)
                agent.updatePosition = true;
        }

        /// <summary>
        /// Applies one hit: damage is hitStrength divided by ownStrength, life is clamped at zero,
        /// and Die runs once it reaches zero. Hitting an AI turns on the global chase mode unless
        /// that AI chases on its own, while hitting the player notifies the HUD. Blood appears half
        /// a unit below the hit point, and its second argument is true only for the hit that kills
        /// an AI, because wasDeadBefore excludes later hits on a corpse. Contact-type characters
        /// ignore every hit.
        /// </summary>
        public void Shoot(Vector3 lastHit, float hitStrength,bool showMessages,string zone)
        {

            if (!contactType)
            {
                bool wasDeadBefore = weAreDied;

                if (weAreAI)
                {
                    if (!playerOwnChaseMode)
                        CharacterManager.CHARACTER_MANAGER.ChaseMode = true;
                }
                else
                {
                    InGameHudManagerExtended.INGAME_HUD_MANAGER_EXTENDED.NewHit();
                }

                // Example: a hit of 100 on an ownStrength of 1 takes 100 life and kills from full
                // life; a hit of 20 with an ownStrength of 2 takes 10.
                life -= hitStrength/ownStrength;
                if (life <= 0f)
                {
                    life = 0f;
                    Die(lastHit, hitStrength, showMessages, zone);
                }

                CrowdGenerator.CROWD_GENERATOR.ShowNewBlood(lastHit - 0.5f * Vector3.up, !wasDeadBefore && weAreDied && weAreAI);
            }
        }

        public bool GetDied()
        {
            return weAreDied;
        }
        /// <summary>
        /// Runs its body only the first time, guarded by weAreDied. It counts a kill for pedestrian
        /// AI, snaps the Animator to the walk state, saves the hit data for the ragdoll push and
        /// starts the countdown in weHaveToDie. AI characters trigger an agony sound, and the
        /// player's death resets the mission through MissionManager. The ragdoll itself is built
        /// later by UpdateWeAreDied.
        /// </summary>
        void Die(Vector3 lastHit, float hitStrength, bool showMessages, string zone)
        {
            if (!weAreDied)
            {
                if (weAreAI && pedestrianType)
                {
                    CharacterManager.CHARACTER_MANAGER.NewKill();
                    
                }

                animator.CrossFade(normal_walkAnimationName, 0f);

                weAreDied = true;
                weHaveToDie = 1;
                lastHitPosition = lastHit;
                lastHitStrength = hitStrength;

                if (weAreAI)
                {
                    CharacterManager.CHARACTER_MANAGER.NewAgonySound();
                }
                else
                {
                    MissionManager.MISSION_MANAGER.Reset();
                }
            }



        }

        /// <summary>
        /// Reports whether the latest requested animation is a kick, punch or melee move;
        /// OnTriggerEnter uses the player's answer to decide whether a PedestrianKiller with
        /// needsToLookCharacterState harms an AI. It returns false when the Animator is missing or
        /// disabled, as it is after death.
        /// </summary>
        public bool WeAreOnBodyAttack()
        {
            if (animator && animator.enabled)
            {
                return (lastAnimationName == normal_kickAnimationName || lastAnimationName == normal_punchAnimationName || lastAnimationName == weapon_kickAnimationName || lastAnimationName == weapon_meleeAnimationName);
            }
            else
                return false;
        }




        void GetInCar()
        {
        }

        /// <summary>
        /// Starts a half turn on the Y key, or when the first touch moves in the upper right
        /// quarter of the screen; on a 1920 by 1080 screen, for example, the touch must be right of
        /// x 960 and above y 540, since touch y grows upward.
        /// </summary>
        void DetectScrollMovement()
        {
            if (Input.GetKeyDown(KeyCode.Y))
            {
                EnableMegaRotating();
            }

            if (Input.touchCount > 0)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Moved)
                {
                    if (Input.GetTouch(0).position.x > Screen.width / 2)
                    {
                        if (Input.GetTouch(0).position.y > Screen.height / 2)
                        {
                            EnableMegaRotating();
                        }
                    }
                }
            }
        }

        void LateUpdate()
        {
        }


        /// <summary>
        /// Handles trigger contacts. Loot is collected by any character that touches it, not only
        /// the player, and adds to the saved total cash. For AI characters only, a car moving
        /// faster than 6 deals a hit of 100; otherwise a PedestrianKiller does the same, unless it
        /// requires the player to be in a body attack and the player is not.
        /// </summary>
        void OnTriggerEnter(Collider col)
        {

            Loot loot = col.GetComponent<Loot>();

            if (loot)
            {
                // The integer overload returns 0 to 99, so the cases below have chances of 50, 30,
                // 15 and 5 percent; for example, a roll of 87 falls in the third band and pays
                // 300.
                float lootAmountRand = Random.Range(0, 100);
                int amountToLoot = 100;
                // Without the HUD manager the roll is not used, and the fixed 100 is paid with no
                // message.
                if (InGameHudManagerExtended.INGAME_HUD_MANAGER_EXTENDED)
                {
                    if (lootAmountRand < 50)
                    {
                        amountToLoot = 100;
                        InGameHudManagerExtended.INGAME_HUD_MANAGER_EXTENDED.ShowNewRaceInformation("You get 100$!", 2f);
                    }
                    else
                    if (lootAmountRand < 80)
                    {
                        amountToLoot = 200;
                        InGameHudManagerExtended.INGAME_HUD_MANAGER_EXTENDED.ShowNewRaceInformation("You get 200$!", 2f);
                    }
                    else
                    if (lootAmountRand < 95)
                    {
                        amountToLoot = 300;
                        InGameHudManagerExtended.INGAME_HUD_MANAGER_EXTENDED.ShowNewRaceInformation("You get 300$!", 2f);
                    }
                    else
                    {
                        amountToLoot = 500;
                        InGameHudManagerExtended.INGAME_HUD_MANAGER_EXTENDED.ShowNewRaceInformation("GUAUUUUU, you get 500$!", 2f);
                    }
                }

                ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash += amountToLoot;
                // Deactivating the loot keeps it from being collected twice.
                col.gameObject.SetActive(false);
                // The sound is not restarted while an earlier pickup is still playing it.
                if (!LootSound.isPlaying)
                    LootSound.Play();
            }
            else
            if (weAreAI)
            {
                CarController carController = col.transform.GetParentVehicleController() as CarController;

                // Only a CurrentSpeed above 6 counts as a hit; slower cars fall through to the
                // PedestrianKiller check.
                if (carController && carController.CurrentSpeed > 6f)
                {
                    // showMessages is true only when the car is the one the player drives.
                    bool hitByPlayerCar = (carController == CarManagerExtended.CAR_MANAGER_EXTENDED.GetActualCarController());

                    Shoot(carController.transform.position, 100f, hitByPlayerCar, "OnTriggerEnter -> MainCharacter A");
                }
                else
                {
                    PedestrianKiller pedestrianKiller = col.GetComponent<PedestrianKiller>();
                    if (pedestrianKiller)
                    {
                        // The empty branch means no hit: the killer was touched while the player
                        // was not kicking or punching.
                        if (pedestrianKiller.needsToLookCharacterState && MAIN_CHARACTER  && !MAIN_CHARACTER.WeAreOnBodyAttack())
                        { 
                        }
                        else
                        {
                            if (pedestrianKiller.GetComponent<AudioSource>())
                                pedestrianKiller.GetComponent<AudioSource>().Play();
                            Shoot(pedestrianKiller.transform.position, 100f, false, "OnTriggerEnter -> MainCharacter B");
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Clears all action flags, then sets them from the AI state; agent.speed is set from
        /// targetSpeed.
        /// </summary>
        void UpdateAI()
        {
            action_moveForward = false;
            action_moveBackward = false;
            action_moveRight = false;
            action_moveLeft = false;
            action_run = false;
            action_attack_1 = false;
            action_attack_2 = false;
            action_attack_3 = false;
            action_changeWeapon = false;
            // Without an agent, the manager or a player, every flag stays cleared and the
            // character stands still, logging a note every frame.
            if (agent && CharacterManager.CHARACTER_MANAGER && MAIN_CHARACTER)
            {
                float targetSpeed = 0f;

                float distanceToMainCharacter = Vector3.Distance(MAIN_CHARACTER.transform.position, transform.position);
                if (CharacterManager.CHARACTER_MANAGER.ChaseMode || playerOwnChaseMode)
                {
                    if (distanceToMainCharacter <= 0f)
                        AIState = cAIState.attackingClose;
                    else
                        if (distanceToMainCharacter < 15f)
                        AIState = cAIState.attackingFar;
                    else
                    {
                        AIState = cAIState.chasing;
                    }
                }

                // These overrides run after the chase choice, so contact and runner types ignore
                // chase mode; runnerType wins when both are set.
                if (contactType)
                {
                    AIState = cAIState.idle;
                }

                if (runnerType)
                {
                    AIState = cAIState.runningFromMainChar;
                }

                switch (AIState)
                {
                    case cAIState.idle:
                        // Idle puts the weapon away: any non-hands weapon triggers a change, and
                        // because AI cycling only toggles between hands and shootgun, one change
                        // is enough.
                        if (!changingWeapon && selectedWeapon != cSelectedWeapon.hands)
                        {
                            action_changeWeapon = true;
                        }
                        targetSpeed = 0f;
                        if (counterBetweenAIStates <= 0f)
                        {
                            // The integer overload gives 4 to 8 seconds before the next decision,
                            // and each decision has an even chance of starting a walk.
                            counterBetweenAIStates = Random.Range(4, 9);
                            if (Random.Range(0, 100) < 50)
                            {
                                // Wander target is up to 40 units from basePosition, the spot
                                // where the character started, on each axis (integer range -40 to 39).
                                Vector3 differencesPoint = new Vector3(Random.Range(-40, 40), 0f, Random.Range(-40, 40));
                                    agent.SetDestination(basePosition + differencesPoint);
                                AIState = cAIState.walking;
                            }
                        }
                        break;
                    case cAIState.walking:
                        if (!changingWeapon && selectedWeapon != cSelectedWeapon.hands)
                        {
                            action_changeWeapon = true;
                        }
                        // Walking moves at agent speed 2 toward the wander point until a later
                        // coin flip sends the character home and back to idle.
                        targetSpeed = 2f;

                        action_moveForward = true;
                        if (counterBetweenAIStates <= 0f)
                        {
                            counterBetweenAIStates = Random.Range(4, 9);
                            if (Random.Range(0, 100) < 50)
                            {
                                agent.SetDestination(basePosition);
                                AIState = cAIState.idle;
                            }
                        }
                        break;
                    case cAIState.runningFromMainChar:
                        // Fleeing sets a new destination offset from the player's position on
                        // every frame and runs at speed 4.
                        targetSpeed = 4f;
                        
                        action_moveForward = true;
                        action_run = true;
                        Vector3 fleeTarget = MAIN_CHARACTER.transform.position;
                        fleeTarget.x += Random.Range(400, -400);
                        fleeTarget.z += Random.Range(400, -400);
                        agent.SetDestination(fleeTarget);
                        
                        break;

                    case cAIState.chasing:
                        if (!changingWeapon && selectedWeapon != cSelectedWeapon.hands)
                        {
                            action_changeWeapon = true;
                        }

                        // Speed 20 lets a chaser more than 80 units away catch up; nearer, it runs
                        // at 4.
                        if (distanceToMainCharacter > 80f)
                        {
                            targetSpeed = 20f;
                        }
                        else
                        {
                            targetSpeed = 4f;
                        }

                        action_run = true;
                        action_moveForward = true;
                        agent.SetDestination(MAIN_CHARACTER.transform.position);

                        // Once neither chase flag is on, the chaser walks home and goes idle; the
                        // same check ends both attack states.
                        if (!CharacterManager.CHARACTER_MANAGER.ChaseMode && !playerOwnChaseMode)
                        {
                            agent.SetDestination(basePosition);
                            AIState = cAIState.idle;
                        }

                        break;
                    case cAIState.attackingFar:
                        // Far attacks need a weapon, so here the change runs only when hands are
                        // selected, the opposite of the other states.
                        if (!changingWeapon && selectedWeapon == cSelectedWeapon.hands)
                        {
                            action_changeWeapon = true;
                        }
                        targetSpeed = 0f;

                        // attack_1 makes UpdateWeAreAlive fire; the agent keeps the player as its
                        // destination, but speed 0 holds it still while LookAt turns it to face
                        // the player.
                        action_attack_1 = true;
                        agent.SetDestination(MAIN_CHARACTER.transform.position);
                        agent.transform.LookAt(MAIN_CHARACTER.transform);

                        if (!CharacterManager.CHARACTER_MANAGER.ChaseMode && !playerOwnChaseMode)
                        {
                            agent.SetDestination(basePosition);
                            AIState = cAIState.idle;
                        }

                        break;
                    case cAIState.attackingClose:
                        if (!changingWeapon && selectedWeapon != cSelectedWeapon.hands)
                        {
                            action_changeWeapon = true;
                        }
                        targetSpeed = 0f;

                        // attack_2 selects the punch in UpdateWeAreAlive, or the kick when a
                        // weapon is held.
                        action_attack_2 = true;
                        agent.SetDestination(MAIN_CHARACTER.transform.position);
                        agent.transform.LookAt(MAIN_CHARACTER.transform);

                        if (!CharacterManager.CHARACTER_MANAGER.ChaseMode && !playerOwnChaseMode)
                        {
                            agent.SetDestination(basePosition);
                            AIState = cAIState.idle;
                        }
                        break;
                }


                agent.speed = targetSpeed;

                // One timer serves every state, so time spent chasing also counts toward the next
                // idle decision.
                counterBetweenAIStates -= Time.deltaTime;
            }
            else
                Debug.Log("NOTE: You need to setup an agent");
        }


        /// <summary>
        /// Shows life as up to four dots: above 75 gives four, above 50 three, above 25 two, above
        /// 0 one, and nothing at 0; for example, life 60 shows three dots.
        /// </summary>
        void UpdateLifeBar()
        {
            if (lifeBar)
            {

                //UPDATE LIFEBARS
                if (life > 75f)
                    lifeBar.nameToShow = "....";
                else
                if (life > 50f)
                    lifeBar.nameToShow = "...";
                else
                if (life > 25f)
                    lifeBar.nameToShow = "..";
                else
                if (life > 0f)
                    lifeBar.nameToShow = ".";
                else
                    lifeBar.nameToShow = string.Empty;
            }
        }

        /// <summary>
        /// Runs every frame before the alive or dead logic. The Animator, and an AI's agent, are on
        /// only while alive, so they don't fight the ragdoll; the player's collider is also off
        /// while CharacterManager reports the player inside a car.
        /// </summary>
        void EnableOrDisableBasics()
        {
            animator.enabled = !weAreDied;
            bool colliderActivation = true;
            if (weAreDied)
                colliderActivation = false;

            if(!weAreAI && CharacterManager.CHARACTER_MANAGER && !CharacterManager.CHARACTER_MANAGER.GetWeAreOutOfTheCar())
                colliderActivation = false;

            baseCollider.enabled = colliderActivation;

            if (agent && weAreAI)
                agent.enabled = !weAreDied;


            // A dead body hides every weapon model, which also keeps the flash off below.
            if (weAreDied)
            {

                remmington.SetActive(false);
                SC_Assault_Rifle.SetActive(false);
                UMG_Submachinegun.SetActive(false);
            }

            bool weaponActivation = true;
            // The flash needs a visible weapon and time left on flashEnabledCounter; at 60 frames
            // per second, a counter of 0.1 keeps it lit for about six frames.
            if (!remmington.activeSelf && !SC_Assault_Rifle.activeSelf && !UMG_Submachinegun.activeSelf)
                weaponActivation = false;
            if(flashEnabledCounter <=0f)
            {
                flashEnabledCounter = 0f;
                weaponActivation = false;
            }

            // Subtracted after the check, so the counter dips just below zero for one frame before
            // being reset to zero.
            flashEnabledCounter -= Time.deltaTime;

            // A new random scale is chosen only when the flash switches on, so one flash keeps its
            // size.
            if (weaponActivation && !WeaponFlash.activeSelf)
                WeaponFlash.transform.localScale = Random.Range(0.7f, 1f) * WeaponFlashBaseScale;
            WeaponFlash.SetActive(weaponActivation);
        }

        /// <summary>
        /// Runs each frame while dead. The body-attack detectors are kept off, and on the single
        /// frame where the countdown reaches zero the saved pose is restored, limb physics are
        /// switched on and every limb body is pushed away from the last hit. Pressing R resurrects
        /// the character in place; each dead instance checks the key, so one press revives every
        /// dead character.
        /// </summary>
        void UpdateWeAreDied()
        {
            
            KickDetector.gameObject.SetActive(false);
            PunchDetector.gameObject.SetActive(false);

            weHaveToDie--;

            if (weHaveToDie == 0)
            {

                //If you comment this line, you will see the character model in ragdoll state with his original position ;)
                Vector3 lastPosition = transform.position;

                for (int i = 0; i < boneTransforms.Count; i++)
                {
                    boneTransforms[i].transform.LoadWorld(boneTransforms[i]);
                }

                transform.position = lastPosition;


            }


            // Set to -1 at once, so this block runs a single time; later decrements keep the
            // counter below zero.
            if (weHaveToDie == 0)
            {
                weHaveToDie = -1;


                BasicFunctions.ActivateChildsRigidBody(transform);
                // The root body is made kinematic so that it does not move with the falling limbs;
                // Resurrect clears this.
                GetComponent<Rigidbody>().isKinematic = true;


                KickDetector.gameObject.SetActive(false);
                PunchDetector.gameObject.SetActive(false);
                remmington.SetActive(false);
                SC_Assault_Rifle.SetActive(false);
                UMG_Submachinegun.SetActive(false);

                //If you comment this line, you will see the character model in ragdoll state with his original position ;)
                Vector3 lastPosition = transform.position;

                for (int i = 0; i < boneTransforms.Count; i++)
                {
                    boneTransforms[i].transform.LoadWorld(boneTransforms[i]);
                }

                transform.position = lastPosition;

                // Direction from the last hit to the body; Die keeps the killing hit's position
                // and strength.
                Vector3 forceToApply =  (transform.position - lastHitPosition).normalized;
                Rigidbody[] arrayRigidbodies = transform.GetComponentsInChildren<Rigidbody>();
                foreach (Rigidbody rigidbody_i in arrayRigidbodies)
                {
                    // Each limb gets 40 times the hit strength along that direction, so a hit of
                    // 100 pushes with a force of 4000. A hit at the body's exact position gives a
                    // zero direction and no push.
                    rigidbody_i.AddForce(40f*lastHitStrength* forceToApply);
                }


            }



            if (Input.GetKeyDown(KeyCode.R))
            {
                Resurrect(false, Vector3.zero);
            }
        }


        
        /// <summary>
        /// Living frame logic in a fixed order: the door animation, which returns early; actions
        /// from input or AI; the weapon change; then either the change animation, the half turn, or
        /// the attack and movement choice; the Animator cross-fade and speed; the player's camera
        /// focus; and finally the timers.
        /// </summary>
        void UpdateWeAreAlive()
        {

            if (!weAreAI)
                DetectScrollMovement();

            // CharacterController.SimpleMove ignores the vertical part of its argument and applies
            // gravity itself, so this call keeps an airborne character falling.
            if (controller && !controller.isGrounded)
            {

               
                controller.SimpleMove(gameObject.transform.up * -9.8f * Time.deltaTime);
            }
            

            // The state info is read before any CrossFade this frame, so the IsName checks compare
            // against the state that was already playing.
            AnimatorStateInfo animState = animator.GetCurrentAnimatorStateInfo(0);
            // Starting from the previous name means a frame that chooses nothing new keeps
            // requesting the same animation.
            string animationName = lastAnimationName;
            float animationSpeed = 1.5f;

            if (weAreOpeningTheDoor || weAreClosingTheDoor)
            {
                if (weAreOpeningTheDoor)
                {
                    animationName = normal_enterTheCar;
                }
                else
                if (weAreClosingTheDoor)
                {
                    animationName = normal_leaveTheCar;
                }
                animator.speed = animationSpeed;
                // A new cross-fade starts only when the Animator is not mid-transition or the
                // wanted name has changed, and never when that state is already playing.
                if (!animator.IsInTransition(0) || lastAnimationName != animationName)
                {
                    if (!animState.IsName(animationName))
                        animator.CrossFade(animationName, 0.02f);
                }

                lastAnimationName = animationName;

                counterAnimatingDoors += Time.deltaTime;

                // Door animations force hands and hide the weapons, and the early return skips
                // input, AI, attacks and timer countdowns for these frames.
                remmington.SetActive(false);
                SC_Assault_Rifle.SetActive(false);
                UMG_Submachinegun.SetActive(false);
                selectedWeapon = cSelectedWeapon.hands;
                return;
            }
            else
            {
                counterAnimatingDoors = 0f;
            }

            if (weAreAI)
            {
                UpdateAI();
            }
            else
            {
                // Stick values beyond half deflection count as a direction. Running needs more
                // than 0.7 forward or Left Shift, so a hard forward push both moves forward and
                // runs.
                float joystickThreshold = 0.5f;
                action_moveForward = CrossPlatformInputManager.GetAxis("Vertical") > joystickThreshold || Input.GetKey(KeyCode.W);
                action_moveBackward = CrossPlatformInputManager.GetAxis("Vertical") < -joystickThreshold || Input.GetKey(KeyCode.S);
                action_moveRight = CrossPlatformInputManager.GetAxis("Horizontal") > joystickThreshold || Input.GetKey(KeyCode.D);
                action_moveLeft = CrossPlatformInputManager.GetAxis("Horizontal") < -joystickThreshold || Input.GetKey(KeyCode.A);
                action_run = CrossPlatformInputManager.GetAxis("Vertical") > 0.7f || Input.GetKey(KeyCode.LeftShift);
                action_attack_1 = CrossPlatformInputManager.GetButton("Action");
                action_attack_2 = CrossPlatformInputManager.GetButton("Jump");
                action_attack_3 = false;
                // GetButtonDown fires once per press, so holding the button changes weapon only
                // once.
                action_changeWeapon = CrossPlatformInputManager.GetButtonDown("ChangeWeapon");

            }

            // Cycles to the next weapon index. AI characters wrap above 1, toggling between hands
            // and shootgun; the player wraps above 3 and keeps stepping while WeaponManager
            // reports the index locked. Example: from assaultRifle (2) with the submachinegun
            // locked, the loop tries 3, then wraps to 0 and settles on hands if hands is unlocked.
            if (action_changeWeapon && !changingWeapon)
            {
                bool changeAgain = true;
                while (changeAgain)
                {
                    changeAgain = false;
                    
                    selectedWeapon = (cSelectedWeapon)((int)selectedWeapon + 1);
                    if (weAreAI)
                    {
                        if (((int)(selectedWeapon)) > 1)
                        {
                            selectedWeapon = cSelectedWeapon.hands;
                        }
                    }
                    else
                    {
                        if (((int)(selectedWeapon)) > 3)
                        {
                            selectedWeapon = cSelectedWeapon.hands;
                        }

                        //change again if weapon locked...
                        if (WeaponManager.WEAPON_MANAGER && WeaponManager.WEAPON_MANAGER.GetActualWeaponLockedByIndex((int)selectedWeapon))
                        {
                            changeAgain = true;
                        }
                    }
                }

                // The change animation starts now; the matching weapon model appears only when it
                // ends.
                changingWeapon = true;

                animationName = changeWeaponAnimationName;
                animator.CrossFade(animationName, 0.05f);
            }

            // Weapon changes play at four times speed and block the attack and turn logic; once
            // the Animator is neither transitioning nor in the requested state, the selected
            // weapon's model is shown and the others are hidden.
            if (changingWeapon)
            {
                animationSpeed = 4f;
                if (!animState.IsName(animationName) && !animator.IsInTransition(0))
                {
                    changingWeapon = false;

                    remmington.SetActive(selectedWeapon == cSelectedWeapon.shootgun);
                    SC_Assault_Rifle.SetActive(selectedWeapon == cSelectedWeapon.assaultRifle);
                    UMG_Submachinegun.SetActive(selectedWeapon == cSelectedWeapon.submachinegun);
                }
            }
            else
            {
                // The half turn lasts 0.5 seconds at 360 degrees per second and is clamped at 180;
                // each step of the angle turns the character.
                if (megaRotating)
                {
                    float rotationDone = actualRotationToDo;
                    actualRotationToDo += 360f * Time.deltaTime;
                    if (actualRotationToDo >= 180f)
                    {
                        actualRotationToDo = 180f;
                        megaRotating = false;
                    }
                    transform.Rotate(0f, actualRotationToDo - rotationDone, 0f);
                }
                else
                {

                    // A new animation is chosen only after the previous attack's counter has run
                    // out; until then the last name is kept, and the detectors stay on for the
                    // rest of a body attack.
                    if (attackingCounter <= 0f)
                    {
                        KickDetector.gameObject.SetActive(false);
                        PunchDetector.gameObject.SetActive(false);

                        switch (selectedWeapon)
                        {
                            // Unarmed priority is kick, then punch, then backward, forward, left
                            // and right; each body attack lasts one second with both detectors
                            // active.
                            case cSelectedWeapon.hands:
                                animationName = normal_idleAnimationName;
                                //ataques
                                if (action_attack_1)
                                {
                                    attackingCounter = 1f;
                                    animationName = normal_kickAnimationName;

                                    KickDetector.gameObject.SetActive(true);
                                    PunchDetector.gameObject.SetActive(true);
                                }
                                else
                                if (action_attack_2)
                                {
                                    attackingCounter = 1f;
                                    animationName = normal_punchAnimationName;

                                    KickDetector.gameObject.SetActive(true);
                                    PunchDetector.gameObject.SetActive(true);
                                }
                                else
                                //movimiento
                                if (action_moveBackward)
                                {
                                    animationName = normal_backwardAnimationName;
                                }
                                else
                                if (action_moveForward)
                                {
                                    if (action_run)
                                    {
                                        animationName = normal_runAnimationName;
                                    }
                                    else
                                    {
                                        animationName = normal_walkAnimationName;
                                    }
                                }
                                else
                                if (action_moveLeft)
                                {
                                    if (action_run)
                                    {
                                        animationName = normal_strafeLeftRunningAnimationName;
                                    }
                                    else
                                    {
                                        animationName = normal_strafeLeftWalkingAnimationName;
                                    }
                                }
                                else
                                if (action_moveRight)
                                {
                                    if (action_run)
                                    {
                                        animationName = normal_strafeRightRunningAnimationName;
                                    }
                                    else
                                    {
                                        animationName = normal_strafeRighWalkingtAnimationName;
                                    }
                                }
                                break;
                            case cSelectedWeapon.shootgun:
                            case cSelectedWeapon.assaultRifle:
                            case cSelectedWeapon.submachinegun:
                                animationName = weapon_idleAnimationName;
                                //ataques
                                if (action_attack_1)
                                {
                                    // Set only when something reacts to the shot; an attempt that
                                    // hits nothing still uses up the cooldown but plays no sound
                                    // and shows no flash.
                                    bool shotLanded = false;
                                    if (timeBetweenShoots <= 0f)
                                    {
                                        if (weAreAI)
                                        {
                                            // The integer overload of Random.Range(1, 2) returns
                                            // 1, so AI characters wait one second between
                                            // attempts.
                                            timeBetweenShoots = Random.Range(1, 2);
                                        }
                                        else
                                        if (selectedWeapon == cSelectedWeapon.shootgun)
                                        {
                                            timeBetweenShoots = 0.2f;
                                        }
                                        else
                                        if (selectedWeapon == cSelectedWeapon.assaultRifle)
                                        {
                                            timeBetweenShoots = 0.2f;
                                        }
                                        else
                                        if (selectedWeapon == cSelectedWeapon.submachinegun)
                                        {
                                            timeBetweenShoots = 0.1f;
                                        }

                                        if (weAreAI)
                                        {
                                            // An AI has a 50 percent chance per attempt to hit a
                                            // player within 25 units, for 1 to 9 damage from the
                                            // integer overload.
                                            if (Vector3.Distance(transform.position, MAIN_CHARACTER.transform.position) < 25f && Random.Range(0, 100) < 50)
                                            {
                                                MAIN_CHARACTER.Shoot(MAIN_CHARACTER.transform.position, Random.Range(1,10),false, "UpdateWeAreAlive A");
                                                shotLanded = true;
                                            }
                                        }
                                        else
                                        if(InGameHudManagerExtended.INGAME_HUD_MANAGER_EXTENDED)
                                        {
                                            // The player aims at the screen centre of Camera.main.
                                            // The first collider hit decides the effect, checked
                                            // in this order: a character, a car on the collider or
                                            // a parent vehicle, a city pedestrian, and otherwise a
                                            // spark if a prefab is set.
                                            Ray ray = Camera.main.ScreenPointToRay(new Vector2(0.5f * Screen.width, 0.5f * Screen.height));
                                            RaycastHit hit;
                                            if (Physics.Raycast(ray, out hit))
                                            {
                                                MainCharacter mc = hit.collider.GetComponent<MainCharacter>();
                                                if (mc)
                                                {
                                                    // Player shots deal 20 to 199 damage, from the
                                                    // integer overload.
                                                    mc.Shoot(hit.transform.position, Random.Range(20,200), !weAreAI, "UpdateWeAreAlive B");
                                                    shotLanded = true;
                                                }
                                                else
                                                {
                                                    CarController carController = hit.collider.GetComponent<CarController>();
                                                    if (!carController)
                                                        carController = hit.collider.transform.GetParentVehicleController() as CarController;

                                                    if (carController)
                                                    {
                                                        carController.Shoot();
                                                        shotLanded = true;
                                                    }
                                                    else
                                                    {

                                                        NewCityCrowd hitPedestrian = hit.collider.GetComponent<NewCityCrowd>();
                                                        if (!hitPedestrian)
                                                            hitPedestrian = hit.collider.transform.GetParentNewCityCrowd();
                                                        if (hitPedestrian)
                                                        {
                                                            // City pedestrians are passed straight to their Die
                                                            // with a strength of 90 and the shooter's position.
                                                            hitPedestrian.Die(transform.position, 90f, true, "cSelectedWeapon.shootgun");
                                                            shotLanded = true;
                                                        }
                                                        else
                                                        if (sparkParticle)
                                                        {
                                                            Vector3 sparkJitter = new Vector3(0.15f * Random.Range(-1f, 1f), 0.15f * Random.Range(-1f, 1f), 0.15f * Random.Range(-1f, 1f));
                                                            // The spark is offset by up to 0.15 on each axis, is
                                                            // oriented along the surface normal, and is
                                                            // destroyed after half a second.
                                                            GameObject particle = Instantiate(sparkParticle, hit.point + sparkJitter, Quaternion.FromToRotation(Vector3.up, hit.normal));
                                                            Destroy(particle, 0.5f);
                                                            shotLanded = true;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                     
                                    }

                                    // Sound, flash time, attack lock and animation depend on the
                                    // weapon: shootgun and AI shots lock for 0.5 seconds and flash
                                    // for 0.1, the rifle locks for 0.02 and flashes for 0.02, and
                                    // the submachinegun locks for 0.01 and flashes for 0.005.
                                    if (shotLanded)
                                    {

                                        if (selectedWeapon == cSelectedWeapon.shootgun)
                                        {
                                            remmington.GetComponent<AudioSource>().Play();
                                        }
                                        else
                                        if (selectedWeapon == cSelectedWeapon.assaultRifle)
                                        {
                                            SC_Assault_Rifle.GetComponent<AudioSource>().Play();
                                        }
                                        else
                                        if (selectedWeapon == cSelectedWeapon.submachinegun)
                                        {
                                            UMG_Submachinegun.GetComponent<AudioSource>().Play();
                                        }

                                        if (weAreAI)
                                        {
                                            attackingCounter = 0.5f;
                                            flashEnabledCounter = 0.1f;
                                            animationName = weapon_shootAnimationName_1;
                                        }
                                        else
                                        if (selectedWeapon == cSelectedWeapon.shootgun)
                                        {
                                            attackingCounter = 0.5f;
                                            flashEnabledCounter = 0.1f;
                                            animationName = weapon_shootAnimationName_1;
                                        }
                                        else
                                        if (selectedWeapon == cSelectedWeapon.assaultRifle)
                                        {
                                            attackingCounter = 0.02f;
                                            flashEnabledCounter = 0.02f;
                                            animationName = weapon_shootAnimationName_2;
                                        }
                                        else
                                        if (selectedWeapon == cSelectedWeapon.submachinegun)
                                        {
                                            attackingCounter = 0.01f;
                                            flashEnabledCounter = 0.005f;
                                            animationName = weapon_shootAnimationName_2;
                                        }
                                    }
                                }
                                else
                                if (action_attack_2)
                                {
                                    // With a weapon, the secondary attack is a kick lasting one
                                    // second with both detectors active.
                                    attackingCounter = 1f;
                                    animationName = weapon_kickAnimationName;

                                    KickDetector.gameObject.SetActive(true);
                                    PunchDetector.gameObject.SetActive(true);
                                }
                                else
                                if (action_attack_3)
                                {
                                    attackingCounter = 1f;
                                    animationName = weapon_meleeAnimationName;

                                    KickDetector.gameObject.SetActive(true);
                                    PunchDetector.gameObject.SetActive(true);
                                }
                                else
                                //movimiento
                                if (action_moveBackward)
                                {
                                    animationName = weapon_backwardAnimationName;
                                }
                                else
                                if (action_moveForward)
                                {
                                    if (action_run)
                                    {
                                        animationName = weapon_runAnimationName;
                                    }
                                    else
                                    {
                                        animationName = weapon_walkAnimationName;
                                    }
                                }
                                else
                                if (action_moveLeft)
                                {
                                    if (action_run)
                                    {
                                        animationName = weapon_strafeLeftRunningAnimationName;
                                    }
                                    else
                                    {
                                        animationName = weapon_strafeLeftWalkingAnimationName;
                                    }
                                }
                                else
                                if (action_moveRight)
                                {
                                    if (action_run)
                                    {
                                        animationName = weapon_strafeRightRunningAnimationName;
                                    }
                                    else
                                    {
                                        animationName = weapon_strafeRighWalkingtAnimationName;
                                    }
                                }
                                break;
                        }
                    }
                }

                // Cross-fades over 0.05 seconds, with the same transition guard as the door
                // branch.
                if (!animator.IsInTransition(0) || lastAnimationName != animationName)
                {
                    if (!animState.IsName(animationName))
                    {
                        animator.CrossFade(animationName, 0.05f);
                    }
                }

                lastAnimationName = animationName;
            }


            // Running plays at normal speed, while every other animation except the weapon change
            // plays at 1.5.
            if (animationName == normal_runAnimationName || animationName == weapon_runAnimationName)
            {
                animationSpeed = 1f;
            }

            animator.speed = animationSpeed;

            // For the player only, the camera focus eases toward a shoulder position when armed:
            // local (1, 1, 1), turned 24 degrees left about the vertical axis, against (0, 1, 0)
            // when unarmed.
            if (!weAreAI)
            {

                Vector3 CameraFocusLocalPosition = new Vector3(0f, 1f, 0f);
                Vector3 CameraFocusLocalRotation = new Vector3(0f, 0f, 0f);

                if (selectedWeapon != cSelectedWeapon.hands)
                {
                    this.CharacterCamera.transform.parent = transform;

                    CameraFocusLocalPosition.x = 1f;
                    CameraFocusLocalPosition.z = 1f;
                    CameraFocusLocalRotation = new Vector3(0f, -24f, 0f);
                }

                // A factor of 4 times deltaTime closes about 6.7 percent of the remaining gap per
                // frame at 60 frames per second, so the focus eases in rather than snapping.
                CameraFocus.transform.localPosition = Vector3.Lerp(CameraFocus.transform.localPosition, CameraFocusLocalPosition, 4f * Time.deltaTime);
                CameraFocus.transform.localRotation = Quaternion.Lerp(CameraFocus.transform.localRotation, Quaternion.Euler(CameraFocusLocalRotation), 4f * Time.deltaTime);
            }


            // Both timers run down only on living frames that reach this point, and may go
            // negative.
            timeBetweenShoots -= Time.deltaTime;
            attackingCounter -= Time.deltaTime;
        }

        /// <summary>
        /// Keeps a minimap arrow for each AI character. The first call creates it under a shared
        /// _AI_INDICATORS container and links it to this character, yellow for contact types and
        /// red otherwise. Later calls aim it along the character's heading turned 180 degrees and
        /// place it 400 units above the character's height.
        /// </summary>
        void UpdateMiniMap()
        {
            if (weAreAI && MiniMap.MINI_MAP)
            {
                if (playerIndicator == null)
                {
                    playerIndicator = GameObject.Instantiate(MiniMap.MINI_MAP.GenericMiniMapArrowForEnemiesPrefab);

                    GameObject indicatorsContainer = BasicFunctions.CreateContainerIfNotExists("_AI_INDICATORS");
                    playerIndicator.transform.parent = indicatorsContainer.transform;

                    AIMiniMapIndicator aiMiniMapIndicator = playerIndicator.AddComponent<AIMiniMapIndicator>();
                    aiMiniMapIndicator.linkedCharacter = this; //this es MainCharacter, que es también GenericCharacter
                    
                    if (contactType)
                    {

                        playerIndicator.GetComponent<Renderer>().material.color = Color.yellow;

                    }
                    else
                        playerIndicator.GetComponent<Renderer>().material.color = Color.red;
                }
                else
                {

                    Transform mainCharacterTransform = CharacterManager.CHARACTER_MANAGER.GetActualMainCharacterTransform();
                    playerIndicator.transform.rotation = Quaternion.Euler(0f, -180f + transform.eulerAngles.y, 0f);
                    float minDistanceTohide = 25f;
                    // Within 25 units the arrow sits above the character; farther away it is
                    // pinned to a 25-unit circle around the player, in the character's direction.
                    // Example: an AI 100 units east of the player shows an arrow 25 units east of
                    // the player.
                    if (Vector3.Distance(transform.position, mainCharacterTransform.position) < minDistanceTohide)
                    {
                        playerIndicator.transform.position = transform.position + 400f * Vector3.up;
                    }
                    else
                    {
                        Vector3 vectorMeToCharacter = (transform.position - mainCharacterTransform.position).normalized;
                            Vector3 minimapEnemyIndicatorToShield = mainCharacterTransform.position + minDistanceTohide * vectorMeToCharacter;
                        minimapEnemyIndicatorToShield.y = transform.position.y + 400f;
                        playerIndicator.transform.position = minimapEnemyIndicatorToShield;
                    }
                }
            }
        }

        

        /// <summary>
        /// Minimap, life bar and component switches run every frame, dead or alive, before the
        /// state-specific logic; Die does not build the ragdoll itself, so the ragdoll starts on
        /// the character's next Update.
        /// </summary>
        void Update()
        {
            UpdateMiniMap();
            UpdateLifeBar();
            EnableOrDisableBasics();
            if (weAreDied)
            {
                UpdateWeAreDied();
            }
            else
            {
                UpdateWeAreAlive();
            }
        }
    }

}
