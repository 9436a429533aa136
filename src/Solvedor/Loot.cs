/*
 * Declares an empty component with no fields or behaviour.
 */
using UnityEngine;

namespace Solvedor {
  public class Loot : MonoBehaviour {

  }
}
