/*
 * Passes any vehicle entering this trigger to the NewCityCrowd component on the parent object.
 * Colliders with no parent vehicle controller are ignored, and so is every hit when the parent has
 * no crowd component.
 */
using UnityEngine;
using MISANOR.OneClickCarCreator;

namespace Solvedor{
public class CarDetectorForCrowd : MonoBehaviour {

  NewCityCrowd newCityCrowd;

  void Start () {
    newCityCrowd = transform.parent.gameObject.GetComponent<NewCityCrowd>();
  }

  void OnTriggerEnter (Collider col) {
    if(newCityCrowd){
      GenericVehicleController vehicle = BasicFunctions.GetParentVehicleController(col.transform);
      if(vehicle){
        newCityCrowd.ThereIsAVehicleNear(vehicle);
      }
    }
  } 
}
}
