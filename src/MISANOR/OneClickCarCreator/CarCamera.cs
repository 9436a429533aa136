/*
 * Follows the vehicle in genericVehicleController each physics step. The camera eases toward a
 * place set by cameraType around the vehicle's camera focus point and looks at the point
 * focusPercetange of the way from the vehicle's origin to that focus point. The ChangeCamera
 * button steps cameraType through normal, lateral, flying and specialFixed, then back to normal.
 */
using UnityEngine;

namespace MISANOR.OneClickCarCreator
{
	public class CarCamera : MonoBehaviour
	{
		public enum CameraType
		{
			normal,
			lateral,
			flying,
			specialFixed
		}

		/// <summary>
		/// The camera that woke last.
		/// </summary>
		public static CarCamera CAR_CAMERA = null;

		/// <summary>
		/// Local position every car's camera focus point is given.
		/// </summary>
		public static Vector3 CAMERA_FOCUS_POINT_BASE = new Vector3(0, 1.5f, 0);

		public CameraType cameraType = CameraType.normal;
		public GenericVehicleController genericVehicleController;
		public float focusPercetange = 1;
		public float distance = 7;
		public float height = 2.5f;
		public float damping = 5;

		void Awake()
		{
			CAR_CAMERA = this;
		}

		void Start()
		{
			StartExtended();
		}

		protected virtual void StartExtended()
		{
		}

		void Update()
		{
			if (CrossPlatformInputManager.GetButtonDown("ChangeCamera"))
			{
				this.cameraType = (CameraType)(((int)this.cameraType + 1) % 4);
			}
		}

		protected virtual void FixedUpdate()
		{
			if (!this.genericVehicleController)
			{
				return;
			}

			Transform vehicle = this.genericVehicleController.transform;
			Vector3 focus = this.genericVehicleController.GetCameraFocusPoint().position;
			Vector3 desired;

			switch (this.cameraType)
			{
			case CameraType.lateral:
				desired = focus + this.distance * vehicle.right + 0.5f * this.height * Vector3.up;
				break;
			case CameraType.flying:
				desired = focus - 0.5f * this.distance * vehicle.forward + 2 * this.distance * Vector3.up;
				break;
			case CameraType.specialFixed:
				desired = vehicle.position + vehicle.rotation * this.genericVehicleController.specialCameraOffset;
				break;
			default:
				desired = focus - this.distance * vehicle.forward + this.height * Vector3.up;
				break;
			}
			desired += vehicle.rotation * this.genericVehicleController.CameraExtraOffset;

			this.transform.position = Vector3.Lerp(this.transform.position, desired, Mathf.Clamp01(this.damping * Time.fixedDeltaTime));
			this.transform.LookAt(Vector3.Lerp(vehicle.position, focus, this.focusPercetange));
		}
	}
}
