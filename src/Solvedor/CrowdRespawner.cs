/*
 * Spawns pedestrians from randomly picked prefabs at its own position during Awake and parents
 * them under a shared container. It then destroys its own game object, so each placement spawns
 * only once.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Solvedor {
  public class CrowdRespawner : MonoBehaviour {

    /// <summary>
    /// Static, so every respawner reuses the one container found or created by the first to wake.
    /// </summary>
    private static GameObject CROWD_CONTAINER = null;

    public List<NewCityCrowd> possibleCrowdList = new List<NewCityCrowd>();

    private int numberOfPedestrians = 1;

    void Awake(){
      if (CROWD_CONTAINER == null) {
        CROWD_CONTAINER = BasicFunctions.CreateContainerIfNotExists ("_CROWD_CONTAINER");
      }
      if (possibleCrowdList.Count > 0) {
        for (int i = 0; i < this.numberOfPedestrians; i++) {
          int randIndex = UnityEngine.Random.Range (0, possibleCrowdList.Count);
          if (randIndex >= possibleCrowdList.Count) {
            randIndex = 0;
          }
          NewCityCrowd newGenericCrowd = Object.Instantiate (possibleCrowdList [randIndex]);
          UnityEngine.AI.NavMeshAgent tempNavMesh = newGenericCrowd.GetComponent<UnityEngine.AI.NavMeshAgent> ();
          // The agent is disabled and stops driving the transform while the pedestrian is moved;
          // updatePosition is restored afterwards, but the agent stays disabled here.
          tempNavMesh.enabled = false;
          tempNavMesh.updatePosition = false;
          // Each pedestrian is offset 2 units left per index; with numberOfPedestrians at 1 only i
          // = 0 runs, so the single spawn sits on this object.
          Vector3 finalPosition = (this.transform.position + (2 * i * Vector3.left));
          newGenericCrowd.transform.position = finalPosition;
          newGenericCrowd.basePosition = finalPosition;
          tempNavMesh.updatePosition = true;
          newGenericCrowd.transform.parent = CROWD_CONTAINER.transform;
        }
      } else {
        Debug.Log ("NOTE: You need to define city crowd in CrowdRespawner");
      }
      Destroy (this.gameObject);
    }
  }
}
