/*
 * Keeps the camera behind and above a target. Update lets the vertical look axis move the aim
 * point. LateUpdate runs after the target has moved, eases the camera's yaw and height toward the
 * target's, and places the camera a set horizontal distance behind along that eased yaw.
 */
using UnityEngine;
using MISANOR.OneClickCarCreator;

[AddComponentMenu("Camera-Control/Smooth Follow CSharp")]
public class SmoothFollowCsharp : MonoBehaviour {

	// The target we are following
	public Transform target;
	// The distance in the x-z plane to the target
	public float distance = 10.0f;
	// the height we want the camera to be above the target
	public float height = 5.0f;
	public float heightDamping = 2.0f;
	public float rotationDamping = 3.0f; 
  
  /// <summary>
  /// Only y changes. It stays within 0.2..1.2 and is added to the target position when aiming, so
  /// the look point sits up to 1.2 above the target.
  /// </summary>
  Vector3 targetOffset = Vector3.zero;
  
  void Update(){
    targetOffset.y += 0.05f* CrossPlatformInputManager.GetAxis("Mouse Y");
    if(targetOffset.y <= 0.2f){
      targetOffset.y = 0.2f;
    }
    if(targetOffset.y > 1.2f){
      targetOffset.y = 1.2f;
    }
  }

	// Only move the camera after everything else has been updated
	void LateUpdate () {
		// Early out if we don't have a target
		if (!target)
			return;

		// Calculate the current rotation angles
		float wantedRotationAngle = target.eulerAngles.y;
		float wantedHeight = target.position.y + height;
		
		// With rotationDamping 3 at 60 fps, t is 0.05, so each frame closes 5% of the remaining
		// angle; LerpAngle takes the short way across 0/360.
		float currentRotationAngle = transform.eulerAngles.y;
		float currentHeight = transform.position.y;

		// Damp the rotation around the y-axis
		currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);

		// Damp the height
		currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);

		// Convert the angle into a rotation
		var currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);
		
		// Set the position of the camera on the x-z plane to:
		// distance meters behind the target
		transform.position = target.position;
		// This offset is purely horizontal, because the next line replaces the height with the
		// damped value.
		transform.position -= currentRotation * Vector3.forward * distance;
	
		// Set the height of the camera
		transform.position = new Vector3(transform.position.x,currentHeight,transform.position.z);
		
		// Always look at the target
		transform.LookAt (target.position + targetOffset);
	}
}
