/*
 * Sizes of the saved lists (cars, tracks, weapons, missions) and the far-off position used to hide
 * objects, the same vector as MISANOR.OneClickCarCreator.BasicDefines.
 */
using UnityEngine;

namespace Solvedor
{
	public class BasicDefines
	{
		// Changing a size shifts every later value in the saved file.
		public static int MAX_SAVED_CARS = 30;
		public static int MAX_SAVED_TRACKS = 10;
		public static int MAX_SAVED_WEAPONS = 10;
		public static int MAX_SAVED_MISSIONS = 20;

		public static Vector3 TOO_FAR_POSITION
		{
			get { return MISANOR.OneClickCarCreator.BasicDefines.TOO_FAR_POSITION; }
		}
	}
}
