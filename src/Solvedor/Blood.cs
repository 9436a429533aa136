/*
 * Shows an effect object for about one second: Show activates it and restarts the timer, and
 * Update deactivates it once the timer runs out.
 */
using UnityEngine;

namespace Solvedor{
public class Blood : MonoBehaviour {
  
  float counterBeforeDisableBlood = 1;
  
  public void Show(){
    gameObject.SetActive(true);
    counterBeforeDisableBlood = 1;
  }
  // Update is called once per frame
  void Update () {
    if(counterBeforeDisableBlood<=0){
      gameObject.SetActive(false);
      counterBeforeDisableBlood = 0;
    }
    
    counterBeforeDisableBlood-=Time.deltaTime;
  }
}
}
