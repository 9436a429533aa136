/*
 * A track node linked to the next node. When a detector reports an enabled CarController, the node
 * hands itself to that car through ChangeWayPoint. SetNextWayPoint caches the unit direction
 * toward the next node. Start shows the mesh in waypoint debug mode or for visible checkpoints.
 */
using UnityEngine;

namespace MISANOR.OneClickCarCreator {
	public class WayPoint : MonoBehaviour {
		
		private WayPoint nextWayPoint;
		public int index = -1;
		private Vector3 realDirection = Vector3.zero;

		public bool isACheckPoint = false;
		public bool hideAnyway = false;
		public bool showAnyway = false;

		public void NewObjectDetected(GameObject detectedObject){

			CarController controller = detectedObject.GetComponent<CarController> ();
			if (controller != null && controller.enabled) {
				NewControlledCarDetected (controller);
			}

		}

		public Vector3 GetDirectionToNextWaypoint(){

			// Points from the next node back toward this one, the reverse of GetRealDirection, and
			// throws if no next node has been set.
			return (this.transform.position - nextWayPoint.transform.position).normalized;
		}

		public Transform GetNextwaypoint(){

			return nextWayPoint.transform;

		}

		public void SetNextWayPoint(WayPoint wp){


			nextWayPoint = wp;

			if (nextWayPoint != null) {

				// When wp is null, realDirection keeps its previous value, which starts as zero.
				realDirection = (nextWayPoint.transform.position - this.transform.position).normalized;
			
			}
		}

		public Vector3 GetRealDirection(){

			return realDirection;
		}

	
		void NewControlledCarDetected(CarController car){

			car.ChangeWayPoint (this);
		}

		void Start(){

			// && binds tighter than ||, so the mesh shows if debug is on, or if this is a
			// checkpoint that isn't hidden, or if showAnyway is set.
			this.GetComponent<MeshRenderer>().enabled = (CarManager.CAR_MANAGER != null) && CarManager.CAR_MANAGER.waypointsDebug || (isACheckPoint && hideAnyway == false ||showAnyway == true);

		}
	}
}
