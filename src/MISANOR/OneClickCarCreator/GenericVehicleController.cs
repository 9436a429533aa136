/*
 * Base vehicle component that, on wake, first runs the AwakeExtended subclass hook, then looks up
 * named child transforms and finally runs the Load subclass hook. The lookups find the two door
 * detectors, the door, the point where a character stands to open the door, the car body and the
 * body. Subclasses override the virtual camera focus, the all-wheels-airborne check, the speed and
 * the two hooks. The base versions return the vehicle's own transform, false and a constant 20.
 */
namespace MISANOR.OneClickCarCreator {
    using UnityEngine;

    public class GenericVehicleController : MonoBehaviour {
        public int index = -1;
        public bool debug;
        public bool weAreAirPlane;
        public bool weAreAnHelicopter = true;
        public bool hasASiren;
        public Vector3 specialCameraOffset = new Vector3(0, 3.5F, -10);
        public Vector3 specialCameraOffsetForOpenTheDoor = new Vector3(5.0F, 2.0F, 1.0F);
        public float CharacterYPositionEnteringTheCar = -0.9F;
        public float CharacterYPositionLeavingTheCar = -0.77F;
        public float mainCharacterNearCounter;
        public Transform DoorDetector_1;
        public Transform DoorDetector_2;
        public Transform CharacterPositionToOpenTheDoor;
        public Transform Door;
        public Transform bodyTransform;
        public bool driveAllowed = true;
        public Vector3 CameraExtraOffset = Vector3.zero;
        public float specialBrakeCounter = 0.0F;
        public GameObject CarBody;
        public bool trafficCar = false;

        void Awake() {
            // AwakeExtended runs before the child lookups below, so an override cannot read the
            // door or body fields yet; Load runs after them and can.
            AwakeExtended();

            this.DoorDetector_1 = BasicFunctions.GetTransformInChildsByName(this.transform, "DoorDetector_1");
            this.DoorDetector_2 = BasicFunctions.GetTransformInChildsByName(this.transform, "DoorDetector_2");
            this.CharacterPositionToOpenTheDoor = BasicFunctions.GetTransformInChildsByName(this.transform, "CharacterPositionToOpenTheDoor");
            this.Door = BasicFunctions.GetTransformInChildsByName(this.transform, "Door");
            this.CarBody = BasicFunctions.GetTransformInChildsByName(this.transform, "CarBody").gameObject;
            // The door stand point is only used as a position, so its renderer is switched off to
            // keep it invisible while playing.
            this.CharacterPositionToOpenTheDoor.GetComponent<Renderer>().enabled = false;
            this.bodyTransform = BasicFunctions.GetTransformInChildsByName(this.transform, "Body");
            
            Load();
        }


        public virtual Transform GetCameraFocusPoint() {
            return this.transform;
        }

        public virtual bool GetAllWheelsInTheAir() {
            return false;
        }

        public virtual float CurrentSpeed {
            get {
                // Fixed speed of 20, returned unless a subclass overrides it.
                return 20;
            }
        }

        protected virtual void Load() {            
        }

        protected virtual void AwakeExtended() {
        }
    }
}
