/*
 * Shared constants: project-relative asset paths for the default car, body, wheel, part, waypoint,
 * manager and camera prefabs and editor textures, plus a not-defined marker string and a far-off
 * position vector.
 */
using UnityEngine;

namespace MISANOR.OneClickCarCreator {
	// Almacena ciertos datos comunes a la mayoría de scripts
	public class BasicDefines {

		public static string VERSION = "1.0.3.5";

		// Rutas de archivos
		public static string MAIN_PATH = "Assets/GarteVia/OneClickCarCreator/";
		/// <summary>
		/// Each path is concatenated once, when static fields initialize, so reassigning MAIN_PATH
		/// later leaves these strings unchanged.
		/// </summary>
		public static string BASIC_CAR_PREFAB_PATH = MAIN_PATH + "Media/Prefabs/Car/Cars/BasicCar.prefab";
		public static string CAR_DEFAULTS_PREFAB_PATH = MAIN_PATH + "Media/Prefabs/Car/Cars/Default/";
		public static string CUSTOM_BODIES_PREFAB_PATH = MAIN_PATH + "Media/Prefabs/Car/CustomBodies/";
		public static string CUSTOM_WHEELS_PREFAB_PATH = MAIN_PATH + "Media/Prefabs/Car/CustomWheels/";
		public static string CUSTOM_PARTS_PREFAB_PATH = MAIN_PATH + "Media/Prefabs/Car/CustomParts/";
		public static string CUSTOM_WAYPOINTS_PREFAB_PATH = MAIN_PATH + "Media/Prefabs/CustomWayPoints/";
		/// <summary>
		/// Static initializers run in textual order. If CUSTOM_BODIES_PREFAB_PATH were declared
		/// below this line, it would still be null here, and the result would be just
		/// "Mustang.prefab".
		/// </summary>
		public static string BASIC_CAR_BODY_PREFAB_PATH = CUSTOM_BODIES_PREFAB_PATH + "Mustang.prefab";
		public static string BASIC_CAR_WHEEL_PREFAB_PATH = CUSTOM_WHEELS_PREFAB_PATH + "MustangWheel.prefab";
		public static string BASIC_CAR_PART_PREFAB_PATH = CUSTOM_PARTS_PREFAB_PATH + "Motor.prefab";
		public static string BASIC_WAYPOINT_PREFAB_PATH = CUSTOM_WAYPOINTS_PREFAB_PATH + "BasicWayPoint.prefab";
		public static string CAR_MANAGER_PREFAB_PATH = MAIN_PATH + "Media/Prefabs/Car/Other/CarManager.prefab";
		public static string CAR_CAMERA_PREFAB_PATH = MAIN_PATH + "Media/Prefabs/Car/Other/CarCamera.prefab";
		public static string EDITOR_BUTTONS_PATH = MAIN_PATH + "Media/Textures/Editor/";

		public static string NOT_DEFINED = "NOT_DEFINED";


		public static Vector3 TOO_FAR_POSITION = new Vector3 (99999, 99999, 99999);

	}
}
