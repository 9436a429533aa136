/*
 * Each frame eases the camera toward a point height above and distance behind the target in its
 * local space, or in front of it when followBehind is off. It then either slerps to face the
 * target or snaps to it with LookAt.
 */
using UnityEngine;

public class cameraFollow : MonoBehaviour {
	public Transform target;

	public float distance =3.0f;
	public float height = 3.0f;
	public float damping = 5.0f;
	public bool smoothRotation =true;
	public bool followBehind = true;
	public float rotationDamping = 10.0f;
		
	// Update is called once per frame
	void Update () {
		Vector3 wannaBePosition;
		if(followBehind)
		{
			wannaBePosition= target.TransformPoint (0,height,-distance);
		}
		else
		{
			wannaBePosition= target.TransformPoint (0,height,distance);
		}


		// With damping 5 at 50 fps, each frame covers a tenth of the remaining gap.
		transform.position = Vector3.Lerp (transform.position,wannaBePosition,Time.deltaTime * damping);

		if(smoothRotation)
		{
			Quaternion wannaBeRotation= Quaternion.LookRotation (target.position -transform.position,target.up);
			transform.rotation = Quaternion.Slerp (transform.rotation,wannaBeRotation,Time.deltaTime * rotationDamping);
		}
		else
		{
			transform.LookAt (target, target.up);
		}

	}
}
