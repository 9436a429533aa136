/*
 * Drives one pedestrian that wanders around basePosition on a NavMesh, flees from vehicles and
 * becomes a ragdoll when killed. Awake records the world transform of every bone, and Start
 * registers with CrowdGenerator and picks a first target. Update rethinks the wander state at most
 * every 0.2 s and uses CatchAnimationsAndPlayerSpeed to turn that state into an agent speed and a
 * clip. A PedestrianKiller or a fast car calls Die through OnTriggerEnter; Die scores the kill and
 * flags death. Update then restores the saved pose, enables the child rigidbodies and pushes them
 * away from the hit point; Resurrect undoes this.
 */
using System.Collections.Generic;
using UnityEngine;
using MISANOR.OneClickCarCreator;

namespace Solvedor
{
	public class NewCityCrowd : GenericCharacter 
	{
		protected enum CrowdType
		{
			animal = 0,
			people
		}
		
		
		public enum State
		{
			idle = 0,
			walk,
			run,
			runScared
		}
		private GameObject Shadow = null;
		private Collider baseCollider = null;
		
		private UnityEngine.AI.NavMeshAgent meshAgent = null;
		
		public List<AudioClip> screamList = new List<AudioClip>();
		
		public State state = State.idle;
		public Vector3 basePosition = Vector3.zero;
		/// <summary>
		/// CatchAnimationsAndPlayerSpeed overwrites this before the agent first receives it, so the
		/// initial 50 is never applied to meshAgent.
		/// </summary>
		protected float agentSpeed = 50;
		
		protected Animator actualAnimator = null;
		/// <summary>
		/// Empty means no clip is requested, and the CrossFade blocks then skip it.
		/// </summary>
		protected string actualAnimationName = string.Empty;
		
		Vector3 actualTarget = Vector3.zero;
		
		/// <summary>
		/// Seconds until the next wander decision; starting at 0 makes the first decision happen on
		/// the first throttled tick.
		/// </summary>
		protected float counterBetweenStateChanges = 0;
		protected float scaredCounter = 0;
		/// <summary>
		/// Throttle for the decision block in Update: the block runs once this reaches 0 and then
		/// waits another 0.2 s.
		/// </summary>
		protected float timeBetweenUpdates = 0.0f;
		
		protected CrowdType crowdType = CrowdType.people;
		/// <summary>
		/// Grace period in seconds after spawn during which ThereIsAVehicleNear is ignored; Update
		/// counts it down and holds it at 0.
		/// </summary>
		protected float timeBeforeBeScared = 2.0f;
		
		public bool disableForever = false;
		private float lastHitStrength;
		private Vector3 lastHitPosition = Vector3.zero;
		
		private bool weAreDied = false;
		/// <summary>
		/// Frames to wait after death before the ragdoll starts; Die sets it to 1, so the ragdoll
		/// starts on the first Update after the kill.
		/// </summary>
		private int haveToDie = 4;
		/// <summary>
		/// Seconds left before the child rigidbodies are switched off again; Update sets it to 100
		/// when the ragdoll starts.
		/// </summary>
		private float counterBeforeDisablingRagdoll = 1.0f;

		/// <summary>
		/// World-space snapshots of the whole bone hierarchy, used to put the body back into its
		/// captured pose.
		/// </summary>
		List <StoreTransform> boneTransforms = new List <StoreTransform>();
		
		void Awake()
		{
			this.crowdType = CrowdType.people;

			// The pose is captured here, before Start or physics moves anything.
			GetAllBoneTransforms(this.transform);
		}
		
		/// <summary>
		/// Depth-first with the parent before its children, so on replay each parent is placed
		/// before its children and their world positions come out right.
		/// </summary>
		public void GetAllBoneTransforms(Transform src)
		{
			this.boneTransforms.Add (src.SaveWorld());
			
			foreach(Transform child in src)
			{ 
				GetAllBoneTransforms(child);
			}
		}

		void Start() 
		{
			CrowdGenerator.AICharacterList.Add (this);

			this.Shadow = BasicFunctions.GetTransformInChildsByName(this.transform, "BlobShadowProjector").gameObject;
			this.baseCollider = this.gameObject.GetComponent<Collider>();
			
			this.actualAnimator = this.GetComponent<Animator>();
			this.meshAgent = GetComponent<UnityEngine.AI.NavMeshAgent>();
			
			Vector3 scaleVector = this.transform.localScale;
			// Random.Range on ints returns 0 to 99, so about half the pedestrians are mirrored on
			// x.
			if (Random.Range (0, 100) < 50)
			{
				scaleVector.x = -scaleVector.x;
			}
			this.transform.localScale = scaleVector;
			
			// The ragdoll bodies stay off while the pedestrian is alive, so the animator and the
			// NavMeshAgent drive the rig.
			BasicFunctions.DesactivateChildsRigidBody(this.transform);
			this.baseCollider.enabled = true;

			this.GenerateRandomTarget(50);
			

			counterBetweenStateChanges = 0.0f;
		}
		
		private void GenerateRandomTarget(float radius)
		{
			// The offset is applied along the (1,0,1) diagonal, so targets lie on one line through
			// basePosition: a draw of 10 with radius 50 gives basePosition + (10, 0, 10).
			this.actualTarget = this.basePosition + (new Vector3(1.0f, 0.0f, 1.0f))*Random.Range (-radius, radius);
		}

		void OnTriggerEnter (Collider col)
		{
			// Dead pedestrians and the two door detector colliders are ignored.
			if (this.weAreDied == false)
			{
				if ((col.name != "DoorDetector_1") && (col.name != "DoorDetector_2"))
				{
					PedestrianKiller pedestrianKiller = col.GetComponent <PedestrianKiller>();
					if (pedestrianKiller != null)
					{
						// A killer that checks character state does nothing while the main
						// character exists and is not in a body attack; otherwise it kills with
						// strength 90 and with messages.
						if (pedestrianKiller.needsToLookCharacterState)
						{
							if ((MainCharacter.MAIN_CHARACTER != null) && (!MainCharacter.MAIN_CHARACTER.WeAreOnBodyAttack()))
							{
								return;
							}
						}

						if (pedestrianKiller.GetComponent<AudioSource>())
						{
							pedestrianKiller.GetComponent<AudioSource>().Play ();
						}
						
						this.Die (pedestrianKiller.transform.position, 90.0f, true, "OnTriggerEnter A");
					}
					else
					{
						// Any other collider counts only when it belongs to a vehicle moving
						// faster than 6; messages and scoring apply only when that vehicle is the
						// car being driven.
						GenericVehicleController carController = col.transform.GetParentVehicleController();
						if ((carController != null) && (carController.CurrentSpeed > 6.0f))
						{
							bool messageCondition = carController.index == CharacterManager.CHARACTER_MANAGER.GetActualDrivedCarIndex();
							this.Die (carController.transform.position, 40.0f, messageCondition, "OnTriggerEnter B");
						}
					}
				}
			}
		}
		
		public void Die (Vector3 lastHit, float hitStrength, bool showMessages, string zone)
		{
			// A second call while already dead does nothing. The scream and the death flag do not
			// depend on CrowdGenerator, but blood, messages and scoring do.
			if (this.weAreDied == false)
			{
				if (this.screamList.Count > 0)
				{
					this.GetComponent<AudioSource>().PlayOneShot (this.screamList [Random.Range (0, this.screamList.Count)]);
				}

				if (CrowdGenerator.CROWD_GENERATOR)
				{
					CrowdGenerator.CROWD_GENERATOR.ShowNewBlood (this.transform.position-0.5f*Vector3.up, true);
					
					if (showMessages)
					{
						// Range(0, 4) on ints yields 0 to 3, one case per message.
						switch (Random.Range (0, 4))
						{
							case 0:
								InGameHudManagerExtended.INGAME_HUD_MANAGER_EXTENDED.ShowNewRaceInformation("That was amazing...", 2.0f);
							break;
								
							case 1:
								InGameHudManagerExtended.INGAME_HUD_MANAGER_EXTENDED.ShowNewRaceInformation("Get away from me or Die... Haha", 2.0f);
							break;
								
							case 2:
								InGameHudManagerExtended.INGAME_HUD_MANAGER_EXTENDED.ShowNewRaceInformation("Haha.. I am having fun", 2.0f);
							break;
								
							case 3:
								InGameHudManagerExtended.INGAME_HUD_MANAGER_EXTENDED.ShowNewRaceInformation("Awesomeness...", 2.0f);
							break;
						}
						
						ConfigParameters parameters = ConfigSaver.CONFIG_SAVER.parameters;
						parameters.actualTotalCash = parameters.actualTotalCash;
						
						// Each scored kill adds 10 seconds to the race timer and raises the
						// counter for this crowd type.
						CarManagerExtended.CAR_MANAGER_EXTENDED.raceTimer += 10.0f;

						switch (this.crowdType)
						{
							case CrowdType.people:
								CarManagerExtended.CAR_MANAGER_EXTENDED.actualKilledPeople ++;
							break;
								
							case CrowdType.animal:
								CarManagerExtended.CAR_MANAGER_EXTENDED.actualKilledAnimals ++;
							break;
						}

						CharacterManager.CHARACTER_MANAGER.NewKill();
					}
				}

				// Setting haveToDie to 1 hands the rest of the death to Update, which starts the
				// ragdoll with the stored hit position and strength.
				this.weAreDied = true;
				this.haveToDie = 1;
				this.lastHitPosition = lastHit;
				this.lastHitStrength = hitStrength;
				this.counterBeforeDisablingRagdoll = 1.0f;
			}
		}
		
		public override void Resurrect(bool forcePosition, Vector3 forcedPosition)
		{
			// The agent stays disabled while the transforms are rewritten and is enabled again at
			// the end.
			this.meshAgent.enabled = false;

			Vector3 originalPosition = this.transform.position;

			this.actualAnimator.StopPlayback();
			BasicFunctions.DesactivateChildsRigidBody(this.transform);
			this.gameObject.GetComponent<Collider>().enabled = true;
			this.Shadow.SetActive(true);
			this.weAreDied = false;

			for (int i = 0; i < this.boneTransforms.Count; i++)
			{
				this.boneTransforms[i].transform.LoadWorld(this.boneTransforms[i]);
			}

			// The saved pose is replayed from spawn, and then the root is moved back to where the
			// body lay, so the pedestrian stands up in place, idle, with a fresh target.
			this.transform.position = originalPosition;
			this.state = State.idle;
			this.GenerateRandomTarget(50);
			
			this.meshAgent.enabled = true;
			this.actualAnimator.enabled = true;
		}
		
		public void ThereIsAVehicleNear (GenericVehicleController carController)
		{
			if (this.weAreDied == false)
			{
				if (this.timeBeforeBeScared <= 0.0f)
				{
					state = State.runScared;
					Vector3 dirVector = (carController.transform.position-this.transform.position).normalized;
					
					// The dirVector points from the pedestrian to the car, so the flee target is
					// 50 units from basePosition on the side away from the car.
					this.actualTarget = this.basePosition-50*dirVector;
					
					// Int Range gives 9 to 21 seconds of fleeing.
					this.scaredCounter = Random.Range (9, 22);
				}
			}
		}
					
		void Update() 
		{
			if (this.weAreDied == true)
			{
				this.actualAnimator.cullingMode = AnimatorCullingMode.AlwaysAnimate;
			}
			else
			{
				this.actualAnimator.cullingMode = AnimatorCullingMode.CullCompletely;
			}
			
			
			// Every frame the animator, collider, agent and shadow follow the alive flag; the
			// agent also needs meshAgentActivable.
			this.actualAnimator.enabled 		   = (this.weAreDied == false);
			this.gameObject.GetComponent<Collider>().enabled  = (this.weAreDied == false);
			this.meshAgent.enabled  			   = ((this.weAreDied == false) && (this.meshAgentActivable));
			this.Shadow.SetActive								  (this.weAreDied == false);

			if (this.weAreDied == true)
			{
				if (Input.GetKeyDown (KeyCode.R))
				{
					this.Resurrect(false, Vector3.zero);
				}

				
				// haveToDie reaches 0 only once per death, so the ragdoll setup below runs a
				// single time; later frames only push the value below 0.
				this.haveToDie --;
				if (this.haveToDie == 0)
				{
					this.gameObject.GetComponent<Collider>().enabled = false;	
					// The saved pose is restored first so the rigidbodies start from the captured
					// rig, and then the root goes back to where it fell.
					Vector3 originalPosition = this.transform.position;

					for (int i = 0; i < this.boneTransforms.Count; i++)
					{
						this.boneTransforms[i].transform.LoadWorld(this.boneTransforms[i]);
					}
					
					this.transform.position = originalPosition;
					
					BasicFunctions.ActivateChildsRigidBody(this.transform);
				}

				if (this.haveToDie == 0)
				{
					// Each child rigidbody gets a force of 40 times strength away from the hit
					// point: a car hit (strength 40) gives 1600, a PedestrianKiller (strength 90)
					// gives 3600.
					Vector3 hitVector = (this.transform.position-this.lastHitPosition).normalized;
		
					foreach(Rigidbody rigidbody in this.transform.GetComponentsInChildren<Rigidbody>())
					{
						rigidbody.mass = 10;
						rigidbody.AddForce (40*this.lastHitStrength*hitVector);
					}
					// From here the ragdoll stays physical for about 100 seconds before its
					// rigidbodies are switched off.
					this.counterBeforeDisablingRagdoll = 100;
				}
				
				if (this.counterBeforeDisablingRagdoll <= 0.0f)
				{
					BasicFunctions.DesactivateChildsRigidBody(this.transform);
				}
				
				this.counterBeforeDisablingRagdoll -= Time.deltaTime;
				
				return;
			}
			
			if (Input.GetKeyDown (KeyCode.K))
			{
				// The hit point is 2 units in front, so the body is pushed backwards.
				this.Die (this.transform.position+2.0f*this.transform.forward, 40.0f, true, "KeyCode K");
			}
		
			AnimatorStateInfo animationInformation = this.actualAnimator.GetCurrentAnimatorStateInfo(0);

			if (this.timeBetweenUpdates <= 0.0f)
			{
				this.timeBetweenUpdates = 0.2f;
				if ((this.actualAnimator) && (this.meshAgent.isActiveAndEnabled == true))
				{
					CatchAnimationsAndPlayerSpeed();
				
					// A new state is picked when the timer ends, or when the agent has no path or
					// has arrived.
					bool needsRecalc = ((!this.meshAgent.hasPath) || (this.meshAgent.remainingDistance <= this.meshAgent.stoppingDistance));
					if ((this.counterBetweenStateChanges <= 0) || (needsRecalc))
					{
						this.counterBetweenStateChanges = Random.Range (4, 10);
						
						// A runScared pedestrian keeps its flee target when only the timer
						// expires; just the timer is reset.
						if ((this.state == State.idle) || (this.state == State.walk) || (this.state == State.run) || (needsRecalc))
						{
							
							// Int Range gives 0 to 99: 0 to 39 selects idle and 40 to 99 selects
							// walk.
							float newStateProbability = Random.Range (0, 100);
							if (newStateProbability < 40)
							{
								this.state = State.idle;
							}
							else
							if (newStateProbability < 100)
							{
								this.state = State.walk;
							}
							else
							{
								this.state = State.run;
							}
							
							this.GenerateRandomTarget(50);
						}
					}
					
					// The destination is applied again on every tick, but only while the agent
					// sits on a NavMesh.
					if ((this.meshAgent.isOnNavMesh) && (this.meshAgent.isActiveAndEnabled))
					{
						this.meshAgent.updateRotation = true;
						this.meshAgent.updatePosition = true;
						this.meshAgent.speed = agentSpeed;
						
						this.meshAgent.SetDestination(this.actualTarget);
					}
					
					if (this.actualAnimationName.Length > 0)
					{
						// The CrossFade runs only when no blend is in progress and the wanted clip
						// is not already current, so a running crossfade is not restarted on each
						// tick.
						if (this.actualAnimator.IsInTransition(0) == false)
						{
							if (animationInformation.IsName(actualAnimationName) == false)
							{
								this.actualAnimator.CrossFade (actualAnimationName, 0.2f);
							}
						}
					}
				}
				else
				{
					// Without an animator or an active agent, the pedestrian is forced to stand
					// idle.
					this.agentSpeed = 0.0f;
					this.actualAnimationName = "Idle_Combat_Base";
					this.state = State.idle;
					if (this.actualAnimationName.Length > 0)
					{
						if (this.actualAnimator.IsInTransition(0) == false)
						{
							if (animationInformation.IsName(actualAnimationName) == false)
							{
								this.actualAnimator.CrossFade (actualAnimationName, 0.2f);
							}
						}
					}
				}
			}
		
			this.counterBetweenStateChanges -= Time.deltaTime;
			this.timeBetweenUpdates -= Time.deltaTime;
			this.scaredCounter -= Time.deltaTime;
			
			this.timeBeforeBeScared -= Time.deltaTime;
			// Clamped at 0, so the grace period stays over once it has ended.
			if (this.timeBeforeBeScared <= 0.0f)
			{
				this.timeBeforeBeScared = 0.0f;
			}
		}

		/// <summary>
		/// Maps state to agent speed and clip name; runScared drops back to run once scaredCounter
		/// runs out, and the decision logic can then replace it.
		/// </summary>
		protected void CatchAnimationsAndPlayerSpeed()
		{
			switch (this.state)
			{
				case State.idle:
					this.agentSpeed = 0;
					this.actualAnimationName = "Idle_Combat_Base";
					break;
					
				case State.walk:
					this.agentSpeed = 1;
					this.actualAnimationName = "Move_Walk225";
					break;
					
				case State.run:
					this.agentSpeed = 6;
					this.actualAnimationName = "Move_Sprint450";
					break;
					
				case State.runScared:
					this.agentSpeed = 6;
					this.actualAnimationName = "Move_Sprint450";
					if (this.scaredCounter <= 0)
					{
						this.state = State.run;
						this.scaredCounter = 0;
					}
					break;
			}
		}
	}
}
