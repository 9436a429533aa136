/*
 * Records each drivable car's start pose and gives it a green minimap indicator at Start, then
 * handles one car per frame in round-robin order. Far cars are reset and hidden, near ones shown,
 * and each indicator is placed around the main character.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine;

namespace Solvedor {
	public class DrivableVehicleManager : MonoBehaviour {
	
		public List<GameObject> carList = new List<GameObject> ();
		/// <summary>
		/// Index-aligned with carList and indicatorList; all three are filled together in Start.
		/// </summary>
		private List<Vector3> basePositionList = new List<Vector3>();
		private List<Quaternion> baseRotationList = new List<Quaternion>();
		public GameObject GenericMiniMapIconForDrivableCarsPrefab;
		private List<GameObject> indicatorList = new List<GameObject> ();

		// Use this for initialization
		void Start () {
			for (int i = 0; i < this.carList.Count; i++) {
				this.basePositionList.Add (this.carList [i].transform.position);
				this.baseRotationList.Add (this.carList [i].transform.rotation);
				GameObject tempIndicator = Object.Instantiate (this.GenericMiniMapIconForDrivableCarsPrefab);
				tempIndicator.transform.parent = BasicFunctions.CreateContainerIfNotExists ("_DRIVABLE_CAR_INDICATORS").transform;
				tempIndicator.GetComponent<Renderer> ().material.color = Color.green;
				this.indicatorList.Add (tempIndicator);
			}
		}

		/// <summary>
		/// Next car to process; wraps to 0 past the end, so with 4 cars the order is 0, 1, 2, 3, 0.
		/// </summary>
		private int actualHandledCarIndex = 0;
		private float counterBetweenHandle = 0;

		// Update is called once per frame
		void Update () {
			// The counter is set to 0 here and lowered by deltaTime afterwards, so this branch
			// runs every frame.
			if (this.counterBetweenHandle <= 0) {
				this.counterBetweenHandle = 0;
				float maxShowDist = 25;
				if (CharacterManager.CHARACTER_MANAGER != null && this.carList.Count > 0) {
					Transform mainCharTransform = CharacterManager.CHARACTER_MANAGER.GetActualMainCharacterTransform ();
					int tempHandledCarIndex = this.actualHandledCarIndex;
					this.actualHandledCarIndex++;
					if (this.actualHandledCarIndex >= this.carList.Count) {
						this.actualHandledCarIndex = 0;
					}
					// Beyond 200 units the car is moved back to its start pose only if it has
					// moved, then deactivated.
					if (Vector3.Distance (mainCharTransform.position, this.carList [tempHandledCarIndex].transform.position) > 200) {
						if (this.carList [tempHandledCarIndex].transform.position != this.basePositionList [tempHandledCarIndex]) {
							this.carList [tempHandledCarIndex].transform.position = this.basePositionList [tempHandledCarIndex];
							this.carList [tempHandledCarIndex].transform.rotation = this.baseRotationList [tempHandledCarIndex];
						}
						this.carList [tempHandledCarIndex].gameObject.SetActive (false);
					} else {
						this.carList [tempHandledCarIndex].gameObject.SetActive (true);
					}
					if (Vector3.Distance (this.carList [tempHandledCarIndex].transform.position, mainCharTransform.position) < maxShowDist) {
						Vector3 finalPosition = this.carList [tempHandledCarIndex].transform.position;
						finalPosition.y = 350;
						this.indicatorList [tempHandledCarIndex].transform.position = finalPosition;
					} else {
						// Example: a car 40 units east of the character gives an east direction,
						// so its icon is clamped 25 units east at height 350.
						Vector3 dir = (this.carList [tempHandledCarIndex].transform.position - mainCharTransform.position).normalized;
						Vector3 finalTargetPos = mainCharTransform.position + (dir * maxShowDist);
						finalTargetPos.y = 350;
						this.indicatorList [tempHandledCarIndex].transform.position = finalTargetPos;
					}
					// The icon's yaw follows the minimap camera's yaw, offset by 180 degrees.
					this.indicatorList [tempHandledCarIndex].transform.rotation = Quaternion.Euler (0.0f, (-180.0f + MissionManager.MISSION_MANAGER.MiniMapCamera.transform.eulerAngles.y), 0.0f);
				}
			}
			this.counterBetweenHandle -= Time.deltaTime;
		}
	}
}
