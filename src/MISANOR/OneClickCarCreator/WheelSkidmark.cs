/*
 * Draws skid marks under one wheel every physics step. Awake removes the component from traffic
 * cars. Start finds the WheelCollider, instantiates the Skidmark prefab under a shared _SKIDMARKS
 * scene object and looks for an optional child named SkidMarkCreator. FixedUpdate then calls
 * DoSkidmarks, which reads the wheel's ground hit and decides whether the wheel is slipping. While
 * it slips, each point goes to Skidmark.AddSkidMark, and the returned index is fed back in on the
 * next call.
 */
using UnityEngine;

namespace MISANOR.OneClickCarCreator
{
    public class WheelSkidmark : MonoBehaviour
    {

        public Skidmark skidmarksPrefab;

        //If force manual value is disabled, the skidmarks will be drawn when the vehicle slip passes the value setted on the car controller, else it will be drawn when it passes the startSlipValue
        public bool forceManualValues = false;
        public float startSlipValue = 1f;

        //Private values

        Skidmark skidmarks;
        WheelCollider wheel_col;
        CarController parentCarController; //for getting the slip limits
        Transform SkidMarkCreator; //for getting the best place to create skidmarks if its needed

        CarController carController;

        void Awake()
        {
            // The component destroys itself on traffic cars, so it never draws marks for them.
            carController = BasicFunctions.GetParentVehicleController(transform) as CarController;
            if (carController && carController.trafficCar)
            {
                Destroy(this);
            }
        }



        void Start()
        {
            wheel_col = GetComponent<WheelCollider>();

            //Create a new skidmarks object to keep all this in order, like a boss
            if (skidmarksPrefab)
            {
                // Every wheel shares one _SKIDMARKS object; the first wheel that finds none
                // creates it.
                GameObject skidmarksObject = GameObject.Find("_SKIDMARKS");

                if (skidmarksObject == null)
                {
                    skidmarksObject = new GameObject("_SKIDMARKS");
                }

                //Create a new Skidmarks object
                skidmarks = Instantiate(skidmarksPrefab);
                skidmarks.transform.parent = skidmarksObject.transform; //Oh la la, so chick! :D
            }
            else
            {
                Debug.Log("No skidmarks object found. Skidmarks will not be drawn");
            }

            ////Get the parent car for getting the values
            parentCarController = BasicFunctions.GetParentVehicleController(transform) as CarController;


            //try to find the SkidMarkCreator for using their position instead of the raycast,
            //it looks much better when the wheel is perfectly rounded

            SkidMarkCreator = BasicFunctions.GetTransformInChildsByName(transform, "SkidMarkCreator");
            if (SkidMarkCreator)
            {
                if (SkidMarkCreator.GetComponent<Renderer>())
                {
                    // The renderer is hidden so the marker object only supplies a position.
                    SkidMarkCreator.GetComponent<Renderer>().enabled = false; //I REVOKE YOUR PENSIONED VISIBILITY
                }
            }
            else
            {
                Debug.Log("NOTE: There is no SkidMarkCreator, you can create them for more accuracy");
            }
        }

        //Last skidmark index
        private int lastSkidmark = -1;

        public void DoSkidmarks()
        {
            // Nothing is drawn without a parent CarController or a skidmarks instance, for example
            // when no prefab was assigned.
            if (parentCarController && !parentCarController.trafficCar && skidmarks)
            {
                WheelHit GroundHit;
                wheel_col.GetGroundHit(out GroundHit);

                Vector3 pos = GroundHit.point;

                // Only the height comes from the contact point; x and z come from the wheel's own
                // position.
                pos.x = transform.position.x;
                pos.z = transform.position.z;

                float AbsoluteSlip = Mathf.Abs(GroundHit.sidewaysSlip);

                bool thereIsSkidding = false;

                if (forceManualValues)
                {
                    // In manual mode only sideways slip is tested, and it must be strictly above
                    // startSlipValue.
                    thereIsSkidding = AbsoluteSlip > startSlipValue;
                }
                else
                {
                    // With a SlipLimit of 0.4, a sideways slip of -0.5 counts as skidding, because
                    // the absolute value is compared.
                    thereIsSkidding = Mathf.Abs(GroundHit.forwardSlip) >= 3.0f || Mathf.Abs(GroundHit.sidewaysSlip) >= parentCarController.SlipLimit;
                }



                //If it has to create skidmarks
                if (thereIsSkidding)
                {
                    if (SkidMarkCreator)
                    {
                        // When present, this position replaces the ground-hit point entirely.
                        pos = SkidMarkCreator.transform.position;
                    }

                    // The index returned by the previous call is passed back in. Intensity is
                    // always the sideways slip over 25, even when forward slip caused the skid, so
                    // a slip of 5 gives 0.2.
                    lastSkidmark = skidmarks.AddSkidMark(pos, GroundHit.normal, AbsoluteSlip / 25f, lastSkidmark);

                }
                else
                {
                    // While not skidding, the index is reset, so the next skid passes -1 instead
                    // of an older index.
                    lastSkidmark = -1;
                }
            }
        }


        void FixedUpdate()
        {
            DoSkidmarks();
        }



    }
}
