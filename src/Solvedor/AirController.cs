/*
 * Flies a plane or helicopter by writing its rigidbody velocity and rotation directly each frame,
 * from keyboard or touch input, while driving is allowed and the main character is alive. Forward,
 * upward, heading and bank values persist between frames, and each one is changed by input and
 * then clamped. Grounding is a short downward raycast whose length is measured from the collider
 * in Start, so Start must run before the ground checks are meaningful. A four-step state machine
 * moves between grounded, take-off, flying and landing. A collision at speed after more than two
 * seconds aloft calls the character's Shoot method.
 */
using UnityEngine;
using MISANOR.OneClickCarCreator;
using UnityEngine.UI;

namespace Solvedor{
public class AirController : GenericVehicleController {
  public static int SELECTED_AIR_CONTROLLER;
  enum cState{
    landing,
    grounded,
    goToFly,
    flying
  };

  /// <summary>
  /// Start overwrites this from the first raycast; landing and goToFly each last exactly one frame
  /// before the next state.
  /// </summary>
  cState state = cState.grounded;

  /// <summary>
  /// Audio handling waits five seconds; the counter only counts down while it is still above zero.
  /// </summary>
  float soundCounter = 5;
  bool action_moveForward;
  bool action_moveBackward;
  bool action_moveRight;
  bool action_moveLeft;
  bool action_attack_1;

  /// <summary>
  /// Metres per second along world up, kept between -6 and 9.
  /// </summary>
  float upwardVelocity;
  /// <summary>
  /// Speed along transform.forward, capped at the per-type maximum and never below zero while
  /// airborne.
  /// </summary>
  float forwardVelocity;
  /// <summary>
  /// Yaw in degrees, taken from the placed heading in Start, wrapped into 0..360 and applied to the
  /// whole vehicle.
  /// </summary>
  float lateralRotation;
  /// <summary>
  /// Visual bank in degrees, applied only to the model; limited to ±25 in the air and zero on the
  /// ground.
  /// </summary>
  float glideRotation;
  
  float distToGround;

  public static AirController AIR_CONTROLLER = null;
  bool weWasFlying;
  /// <summary>
  /// Seconds spent airborne while driving is allowed, reset to zero on the ground.
  /// </summary>
  float flyingCounter;

  //The rigid body of this vehicle
  Rigidbody rigidBody;
  Transform Models;
  Transform CameraFocusPoint;
  AudioSource actualAudio;
  // Use this for initialization
  void Start () {
    // Assigning the static here means the most recently started AirController is the one it points
    // to.
    AIR_CONTROLLER = this;
    weAreAirPlane = true;
    rigidBody = gameObject.GetComponent<Rigidbody>();
    Models = BasicFunctions.GetTransformInChildsByName(transform, "body_main");
    CameraFocusPoint = BasicFunctions.GetTransformInChildsByName(transform, "CameraFocusPoint");
    // Half the collider's height, so a 2 m tall collider gives a ray length of 1.1 from the
    // transform position.
    distToGround = gameObject.GetComponent<Collider>().bounds.extents.y;
    lateralRotation = transform.eulerAngles.y;
    if(IsGrounded()){
      state = cState.grounded;
    } else {
      state = cState.flying;
    }
    actualAudio = gameObject.GetComponent<AudioSource>();
  }
  
  public override Transform GetCameraFocusPoint(){
    return CameraFocusPoint.transform;
  }
  
  public override bool GetAllWheelsInTheAir(){
    return !IsGrounded();
  }

  bool IsGrounded()
  {
    return Physics.Raycast(transform.position, -Vector3.up, distToGround + 0.1f);
  }
  
  void OnCollisionEnter(Collision col){
    // Colliders carrying SuperLimit never trigger the crash call.
    if(!col.collider.gameObject.GetComponent<SuperLimit>()){
      // For example, after 3 s aloft at forward speed 50 any hit qualifies, while a collider named
      // MainSea qualifies at any speed or state.
      if((driveAllowed && flyingCounter>2 && forwardVelocity>40) || col.collider.name == "MainSea"){
        Debug.Log(col.collider.name+" -> "+rigidBody.velocity+" -> "+forwardVelocity);
        MainCharacter.MAIN_CHARACTER.Shoot(Vector3.zero, 1000, false, "OnCollisionEnter -> AirController");
      }
    }
  }
  
  // Update is called once per frame
  void Update () {
    mainCharacterNearCounter -= Time.deltaTime;
    if(mainCharacterNearCounter<=0){
      mainCharacterNearCounter=0;
    }
    
    bool isGrounded = IsGrounded();
    // A parked aircraft on the ground is pinned each frame so it does not drift, while an airborne
    // one keeps falling under physics.
    if(!driveAllowed && isGrounded){
      rigidBody.velocity = Vector3.zero;
      rigidBody.angularVelocity = Vector3.zero;
    }
    
    if(driveAllowed && !isGrounded){
      flyingCounter += Time.deltaTime;
    } else {
      flyingCounter=0;
    }
    
    // Once the delay ends, the clip is restarted whenever it finishes and is stopped when driving
    // stops or the character dies.
    if(actualAudio && soundCounter <= 0){
      if(driveAllowed && MainCharacter.MAIN_CHARACTER && !MainCharacter.MAIN_CHARACTER.GetDied()){
        if(!actualAudio.isPlaying){
          actualAudio.Stop();
          actualAudio.Play();
        }
      } else {
        actualAudio.Stop();
      }
    } else {
      soundCounter -=Time.deltaTime;
    }

    if(driveAllowed && MainCharacter.MAIN_CHARACTER && !MainCharacter.MAIN_CHARACTER.GetDied()){
      float normalMaxForwardVelocity = 90f;
      float normalBackwardVelocity = 6;
      if(weAreAnHelicopter){
        normalMaxForwardVelocity = 30;
      }
    
      // An axis must pass ±0.5 to count, and the W, A, S and D keys work as alternatives.
      float sureValueNumber = 0.5f;
      action_moveForward = (CrossPlatformInputManager.GetAxis("VerticalAir")>sureValueNumber || Input.GetKey(KeyCode.W));
      action_moveBackward = (CrossPlatformInputManager.GetAxis("VerticalAir")<-sureValueNumber || Input.GetKey(KeyCode.S));
      action_moveRight = (CrossPlatformInputManager.GetAxis("HorizontalAir")>sureValueNumber || Input.GetKey(KeyCode.D));
      action_moveLeft = (CrossPlatformInputManager.GetAxis("HorizontalAir")<-sureValueNumber || Input.GetKey(KeyCode.A));
    
      action_attack_1 = CrossPlatformInputManager.GetButton("Accel");
    
      // A helicopter gets full lift of 9 at once. A plane needs forward speed above 10 and gets
      // lift in proportion to its speed, so at 45 of 90 it gets 4 × 0.5 = 2. Below that speed the
      // previous value is kept, and with the button released lift drains at 4 per second.
      if(action_attack_1){
        if(weAreAnHelicopter){
          upwardVelocity = 9f;
        } else {
          if(forwardVelocity>10){
            upwardVelocity = 4f*(forwardVelocity/normalMaxForwardVelocity);
          }
        }
      } else {
        upwardVelocity-=4f*Time.deltaTime;
      }
    
      // A plane accelerates at 10 per second on the ground and at 20 in the air, while a grounded
      // helicopter cannot taxi.
      if(action_moveForward){
        if(isGrounded){
          if(weAreAnHelicopter){
            forwardVelocity = 0;
          } else {
            forwardVelocity+=10f*Time.deltaTime;
          }
        } else {
          forwardVelocity+=20f*Time.deltaTime;
        }
      } else if(action_moveBackward){
        if(isGrounded){
          if(weAreAnHelicopter){
            forwardVelocity = 0;
          } else {
            forwardVelocity-=normalBackwardVelocity * Time.deltaTime;
          }
        } else {
          forwardVelocity-=normalBackwardVelocity * Time.deltaTime;
        }
      } else {
        // With no input a grounded plane brakes at 20 per second down to zero, while airborne
        // speed is held.
        if(isGrounded){
          if(weAreAnHelicopter){
            forwardVelocity = 0;
          } else {
            if(forwardVelocity>0){
              forwardVelocity-=20f*Time.deltaTime;
              if(forwardVelocity<0){
                forwardVelocity = 0;
              }
            }
          }
        }
      }

      // Turning is 60 degrees per second, but is blocked for a grounded helicopter and for a
      // grounded plane below speed 10.
      float normalMaxLateralRotation = 60f;
      if(isGrounded && weAreAnHelicopter){
        normalMaxLateralRotation = 0;
      }
      if(isGrounded && !weAreAnHelicopter && forwardVelocity<10){
        normalMaxLateralRotation = 0;
      }
      
      if(action_moveRight){
        glideRotation += 60f * Time.deltaTime;
        lateralRotation+=normalMaxLateralRotation * Time.deltaTime;
      } else if(action_moveLeft){
        glideRotation -= 60f * Time.deltaTime;
        lateralRotation-=normalMaxLateralRotation * Time.deltaTime;
      } else {
        if(glideRotation>0){
          glideRotation-=40 * Time.deltaTime;
          if(glideRotation<= 0){
            glideRotation=0;
          }
        }
        if(glideRotation<0){
          glideRotation+=40 * Time.deltaTime;
          if(glideRotation> 0){
            glideRotation=0;
          }
        }
      }
      
      if(upwardVelocity>9f){
        upwardVelocity=9f;
      }
      if(upwardVelocity<-6f){
        upwardVelocity=-6f;
      }
      
      if(isGrounded){
        if(forwardVelocity>normalMaxForwardVelocity){
          forwardVelocity=normalMaxForwardVelocity;
        }
        glideRotation = 0;
      } else {
        if(forwardVelocity>normalMaxForwardVelocity){
          forwardVelocity=normalMaxForwardVelocity;
        }
        if(forwardVelocity<0){
          forwardVelocity=0;
        }
        if(glideRotation>25){
          glideRotation=25;
        }
        if(glideRotation<= -25){
          glideRotation=-25;
        }
      }
      

      // This is a jump rather than a modulo, so 361 becomes 0 and -1 becomes 360, which is off by
      // at most one frame's turn.
      if(lateralRotation>360){
        lateralRotation=0;
      } else if(lateralRotation<0){
        lateralRotation=360;
      }
      
      // The velocity is replaced rather than added to, so gravity and collision impulses do not
      // build up while flying.
      rigidBody.velocity = forwardVelocity*transform.forward + upwardVelocity*Vector3.up;

      // Rebuilding from identity discards any pitch or roll that physics added, which keeps the
      // vehicle level with only its yaw.
      transform.localRotation = Quaternion.identity;
      transform.Rotate(new Vector3(0,lateralRotation,0), Space.World);
      
      // The bank goes on the child model only, about its own forward axis, so the collider and
      // the forward direction stay level.
      Models.localRotation = Quaternion.identity;
      Models.Rotate(new Vector3(0,0,-glideRotation), Space.Self);    
    
      // Each case uses a fresh raycast, so a take-off is detected on the frame after the aircraft
      // leaves the ground.
      switch(state){
        case cState.landing:
          state = cState.grounded;
        break;
        case cState.grounded:
          if(!IsGrounded()){
            state = cState.goToFly;
          }
        break;
        case cState.goToFly:
          state = cState.flying;
        break;
        case cState.flying:
          if(IsGrounded()){
            state = cState.landing;
          }
        break;
      }
    }
  }
}

}
