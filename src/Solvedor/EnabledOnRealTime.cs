/*
 * Activates every listed game object once when this component starts.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Solvedor{
  public class EnabledOnRealTime : MonoBehaviour {

    public List<GameObject> listOfObjectsToActivate = new List<GameObject> ();
    
    // Use this for initialization
    void Start () {
      for (int i = 0; i < this.listOfObjectsToActivate.Count; i++) {
        this.listOfObjectsToActivate[i].SetActive (true);
      }
    }
  }
}
