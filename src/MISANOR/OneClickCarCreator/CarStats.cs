    /*
     * Keeps, for each car, the distance to its controller's current target and a counter of
     * seconds flagged as wrong-way, which callers compare against a threshold in seconds. The
     * counter only builds up while the car's CarAIControl component is disabled. It drops to zero
     * on any frame when the flag is off or the AI is enabled. Callers can reset the saved baseline
     * distance, optionally one unit short of the current distance.
     */
    using UnityEngine;


namespace MISANOR.OneClickCarCreator {
    public class CarStats : MonoBehaviour {
        private CarController carController;

        float wrongWayCounter = 0;

        public int numWayPointsPassed = -1;

        private float lastDistanceToTargetSaved = 999999;

        // Use this for initialization
        void Start() {
            this.carController = this.gameObject.GetComponent<CarController>();
        }

        /// <summary>
        /// The special reset saves one unit less than the current distance, so the car already
        /// counts as one unit farther than the baseline.
        /// </summary>
        public void ResetLastDistanceToTargetSaved(bool special) {
            if (special) {
                this.lastDistanceToTargetSaved = this.GetDistanceToNextTarget() - 1;
            } else {
                this.lastDistanceToTargetSaved = this.GetDistanceToNextTarget();
            }            
        }

        public bool GetWrongWayMoreThanXSeconds(float x) {
            return this.wrongWayCounter > x;
        }

        bool GetWrongWay() {
            return this.lastDistanceToTargetSaved < this.GetDistanceToNextTarget();
        }

        public float GetDistanceToNextTarget() {
            if (this.carController && this.carController.GetActualTarget()) {
                return Vector3.Distance(transform.position, this.carController.GetActualTarget().position);
            } else {
                // With no controller or no target the distance is 0.
                return 0;
            }
        }

        public void Update() {
            // The car must carry a CarAIControl, since its enabled flag is read every frame.
            if (this.carController.GetComponent<CarAIControl>().enabled == false) {
                if (GetWrongWay()) {
                    this.wrongWayCounter += Time.deltaTime;

                    this.wrongWayCounter = Mathf.Clamp(this.wrongWayCounter, 0.0F, 1000.0F);

                } else {
                    this.wrongWayCounter = 0;
                }
            } else {
                this.wrongWayCounter = 0;
            }
        }
    }

}
