/*
 * Pulses the button's scale between its starting size and ten percent larger, sampling a spline
 * built in Start and advancing it each frame by 2000 times the frame time.
 */
using UnityEngine;

namespace Solvedor{
public class ButtonScaler : MonoBehaviour {

  GenericSplineFunction spline;

  // Use this for initialization
  void Start () {
    spline = new GenericSplineFunction();
    spline.AddPoint(transform.localScale,false);
    spline.AddPoint(1.1f*transform.localScale,false);
    spline.AddPoint(transform.localScale,true);
  }
  
  // Update is called once per frame
  void Update () {
    transform.localScale = spline.GetActualPoint();
    spline.Update(2000*Time.deltaTime);
  }
}
}
