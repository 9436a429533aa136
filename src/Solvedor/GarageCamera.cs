/*
 * Keeps the camera aimed at its parent. When animationSpline is set, it also moves the camera
 * along a small looping spline, offset from its starting local position.
 */
using UnityEngine;

namespace Solvedor
{
	public class GarageCamera : MonoBehaviour 
	{
		public bool animationSpline = false;
		
		private Vector3 originalPosition = Vector3.zero;

		private GenericSplineFunction splineCamera;
		
		// Use this for initialization
		void Start () 
		{
			this.originalPosition = transform.localPosition;	
			if ( this.animationSpline )
			{
				this.splineCamera = new GenericSplineFunction();
				// The path starts and ends at zero offset and passes four corners a quarter unit
				// out, so each loop brings the camera back to its start.
				this.splineCamera.AddPoint(new Vector3(0, 0, 0), false);
				this.splineCamera.AddPoint(0.25f * new Vector3(-1, 1, 0), false);
				this.splineCamera.AddPoint(0.25f * new Vector3(-1, -1, 0), false);
				this.splineCamera.AddPoint(0.25f * new Vector3(1, 1, 0), false);
				this.splineCamera.AddPoint(0.25f * new Vector3(1, -1, 0), false);
				this.splineCamera.AddPoint(new Vector3(0, 0, 0), true);
			}
		}
	
		// Update is called once per frame
		void Update () 
		{
			transform.LookAt ( transform.parent.transform);
			if ( this.animationSpline )
			{
				// The point is read before the spline is advanced by 200 times the frame time.
				transform.localPosition = this.originalPosition + this.splineCamera.GetActualPoint();
				this.splineCamera.Update( 200 * Time.deltaTime);
			}
		}
	}
}
