    /*
     * Gathers every WayPoint in the scene on Start, orders them by index and builds the closed
     * loop of route points the cars follow. By default it fits a spline through them and clones
     * the first waypoint at evenly spaced positions along it, five per original and at most 1000.
     * It then destroys the originals and links each point to the next, with the last linked back
     * to the first. Cars look up their current waypoint by the index their controller reports.
     */
    using UnityEngine;
    using System.Collections.Generic;
    using System.Linq;


namespace MISANOR.OneClickCarCreator {
    public class CarManager : MonoBehaviour {

        /// <summary>
        /// Set in Start, so it stays null until this component's Start has run.
        /// </summary>
        public static CarManager CAR_MANAGER = null;

        public bool waypointsDebug;



        public bool createAccurarateWaypoints = true;

        protected List<WayPoint> wayPointList = new List<WayPoint>();

        // Use this for initialization
        void Start() {

            CAR_MANAGER = this;

            List<WayPoint> originalWayPointList = new List<WayPoint>();
            List<Object> wayPoints = Object.FindObjectsOfType(typeof(WayPoint)).ToList<Object>();
            for (int i = 0; i < wayPoints.Count; i++) {
                originalWayPointList.Add(wayPoints[i] as WayPoint);
            }

            // Waypoints are ordered by their index field; points sharing an index keep the order
            // FindObjectsOfType returned.
            originalWayPointList = originalWayPointList.OrderBy(x => x.index).ToList();

            this.BuildFinalWayPoints(originalWayPointList);


            this.Load();
        }

        void BuildFinalWayPoints(List<WayPoint> originalWayPointList) {
            // With smoothing off, or with no waypoints at all, the scene's waypoints are used as
            // they are; an empty scene gives an empty route.
            if (this.createAccurarateWaypoints && originalWayPointList.Count > 0) {
                GenericSplineFunction splineFunction = new GenericSplineFunction();

                for (int i = 0; i < originalWayPointList.Count; i++) {
                    originalWayPointList[i].transform.parent = null;
                    splineFunction.AddPoint(originalWayPointList[i].transform.position, (i == originalWayPointList.Count - 1));
                }
                splineFunction.Restart();

                Vector3 initialScale = originalWayPointList[0].transform.localScale;

                GameObject container = BasicFunctions.CreateContainerIfNotExists("_ACCURATE_WAYPOINTS");


                // Example: 40 waypoints give 200 route points, and 250 waypoints are capped at
                // 1000.
                int numberOfWaypoints = 5 * originalWayPointList.Count;

                if (numberOfWaypoints > 1000) {
                    numberOfWaypoints = 1000;
                }

                for (int i = 0; i < numberOfWaypoints; i++) {
                    GameObject newGameObject =
                                Object.Instantiate(originalWayPointList[0].gameObject);                    



                    // Clones keep only trigger colliders, so the route points can be detected but
                    // never collided with.
                    BasicFunctions.DestroyAllChildsCollidersThatNotAreTriggers(newGameObject.transform);

                    newGameObject.gameObject.name = "accurateWaypoint_" + i;
                    WayPoint point = newGameObject.GetComponent<WayPoint>();
                    point.index = i;
                    // Only the first route point is marked as a checkpoint.
                    point.isACheckPoint = (i == 0);

                    // Points sit at equal fractions of the spline's total length. Example: total
                    // length 500 and 200 points place point i at 2.5 × i, so the last sits at
                    // 497.5 and the loop is closed by the link back to point 0.
                    float divider = splineFunction.TotalLength / numberOfWaypoints;

                    

                    newGameObject.transform.localScale = initialScale;
                    newGameObject.transform.position =
                                splineFunction.GetPoint(i * divider);                                
                    newGameObject.transform.parent = container.transform;





                    // Reading the renderer's material gives each clone its own material instance,
                    // so the alpha change affects only that clone.
                    var materialColor = newGameObject.GetComponent<Renderer>().material.color;
                    materialColor.a = 0.25F;
                    newGameObject.GetComponent<Renderer>().material.color = materialColor;

                    this.wayPointList.Add(point);
                }

                for (int i = 0; i < originalWayPointList.Count; i++) {
                    // The originals are destroyed only after cloning, because every clone is
                    // instantiated from the first original.
                    Object.DestroyImmediate(originalWayPointList[i].gameObject);
                }

            } else {
                this.wayPointList = originalWayPointList.ToList();
            }            

            // Each point is linked to the next one, and the last is linked back to the first, so a
            // single waypoint links to itself.
            for (int i = 0; i < this.wayPointList.Count; i++) {
                if (i == this.wayPointList.Count - 1) {
                    this.wayPointList[i].SetNextWayPoint(this.wayPointList[0]);
                } else {
                    this.wayPointList[i].SetNextWayPoint(this.wayPointList[i + 1]);
                }
            }
        }


        protected virtual void Load() {
        }

        public List<WayPoint> GetWayPointList() {
            return this.wayPointList;
        }

        public WayPoint GetActualWayPointTargetByCarController(CarController carController) {
            // The index comes from the car controller and must lie within the list; a value
            // outside it makes the list indexer throw.
            return this.wayPointList[carController.GetActualWayPointIndex()];
        }

    } 
}
