/*
 * Empty marker component; the open-road car AI's frontal scan never steers away from colliders
 * that carry it.
 */
using UnityEngine;

public class InvissibleObjectForAI : MonoBehaviour {	
	void Start () {
	
	}
	
	void Update () {
	
	}
}
