using UnityEngine;

/// <summary>
/// Keeps this object alive across scene loads, from its first Start onward.
/// </summary>
public class DontDestroyOnLoad : MonoBehaviour {

  // Use this for initialization
  void Start () {
    DontDestroyOnLoad (this.gameObject);
  }
}
