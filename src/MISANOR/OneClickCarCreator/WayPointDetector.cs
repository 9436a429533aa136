/*
 * A trigger placed under a WayPoint. When a collider enters, it finds the owning vehicle
 * controller and, if that is a CarController, passes the car to the parent WayPoint.
 */
using UnityEngine;

namespace MISANOR.OneClickCarCreator {
	public class WayPointDetector : MonoBehaviour {


		private WayPoint wayPoint;

		// Use this for initialization
		void Start () {
		
			wayPoint = transform.parent.GetComponent<WayPoint> ();
		}
		
		void OnTriggerEnter (Collider col) {

			CarController car = BasicFunctions.GetParentVehicleController (col.transform) as CarController;

			if (car != null && wayPoint != null) {

				wayPoint.NewObjectDetected(car.gameObject);
			}
		
		}
	}
}
