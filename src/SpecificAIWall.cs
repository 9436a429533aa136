/*
 * Empty marker component that the closed-circuit car AI treats as a wall, slowing for it ahead and
 * steering away from it at its sides.
 */
using UnityEngine;

public class SpecificAIWall : MonoBehaviour {	
	void Start () {
	
	}
	
	void Update () {
	
	}
}
