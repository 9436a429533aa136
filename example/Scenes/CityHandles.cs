// Handles the city's builder parts share: set by BuildCityCore (City.Core.cs) on every load of
// scene 3, read by the later parts (traffic, life, missions, scenery) and by tests.
using System.Collections.Generic;
using MISANOR.OneClickCarCreator;
using Solvedor;
using UnityEngine;

namespace Example
{
	public static class City
	{
		/// <summary>The ground box everything stands and drives on (top at y = 0).</summary>
		public static GameObject Ground;

		/// <summary>CharacterManager's object; RaceCamera, MainCharacter, PlayerDog and the sounds are its children.</summary>
		public static CharacterManager CharacterManager;
		/// <summary>The player: the object named MainCharacter (MainCharacter, Animator, CharacterController, Rigidbody, SmoothMouseLook).</summary>
		public static GameObject Player;
		public static GameObject PlayerDog;
		/// <summary>The on-foot camera (child of the player, SmoothFollowCsharp on CameraFocus).</summary>
		public static GameObject CharacterCamera;
		/// <summary>The driving camera (RaceCamera, a CarCamera), child of CharacterManager.</summary>
		public static GameObject RaceCamera;
		public static GameObject OpenTheDoorCamera;

		/// <summary>The HUD root (InGameHudManagerExtended) and its containers.</summary>
		public static InGameHudManagerExtended Hud;
		public static Transform HudInGame;
		public static Transform HudPauseMenu;

		/// <summary>The player's drivable cars, one per garage car, by index (Cars[1] is a police car with a Siren).</summary>
		public static List<CarController> Cars = new List<CarController>();
		/// <summary>The drivable vehicle manager; vehicles added to its carList get minimap icons.</summary>
		public static DrivableVehicleManager DrivableVehicles;

		/// <summary>CarManagerExtended; its trafficCarPrefabList starts with one plain traffic car (Scenes.CityCar).</summary>
		public static CarManagerExtended CarManager;
		/// <summary>The scene's original waypoints (CarManager turns them into the route and destroys them at Start).</summary>
		public static List<WayPoint> WayPoints = new List<WayPoint>();

		public static MissionManager MissionManager;
		public static MiniMap MiniMap;
		public static Camera MiniMapCamera;
		/// <summary>Prefab of the mission minimap marker (renderer + TextIndicator text mesh).</summary>
		public static GameObject MissionIndicatorPrefab;
	}
}
