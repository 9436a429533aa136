// Scene 3, the city, missions part: the mission triggers (a box the player walks into, lettered on
// the minimap by index) with their enemies, contacts, target car and markers. MissionManager and
// the marker prefab come from the core part; the enemies are built like the police officers.
using System.Collections.Generic;
using MISANOR.OneClickCarCreator;
using Solvedor;
using UnityEngine;

namespace Example
{
	public static partial class Scenes
	{
		/// <summary>The missions by index, for tests (set on every load of the city).</summary>
		public static Dictionary<int, GenericMission> Missions = new Dictionary<int, GenericMission>();

		static void BuildCityMissions()
		{
			Missions = new Dictionary<int, GenericMission>();

			// 1: one assassin; when he is dead the story mission follows on its own.
			Mission_1 m1 = Mission<Mission_1>(1, new Vector3(0, 0, 15));
			m1.enemyList.Add(PoliceOfficer("Assassin_1", new Vector3(0, 0, 55)));
			GenericSimpleStoryMission story = Mission<GenericSimpleStoryMission>(2, new Vector3(15, 0, 20));
			m1.linkedMission = story;

			// 3: fly the plane (from the on-foot part) for 22 seconds in one go.
			Mission<GenericDriveSomethingMission>(3, new Vector3(-50, 0, -95));

			// 10: find Quintero's money; the police of 11 are on its way out.
			Mission_10 m10 = Mission<Mission_10>(10, new Vector3(-15, 0, 25));
			GameObject money = Obj("QuinteroMoney", null, new Vector3(150, 0, 150));
			Add<MeshRenderer>(money);
			m10.contactOrMoneyObject = money;
			Contact("QuinteroMoneyTrigger", m10, money);
			Mission_11 m11 = Mission<Mission_11>(11, new Vector3(140, 0, 140));
			m11.enemyList.Add(PoliceOfficer("Agent_11_0", new Vector3(150, 0, 190)));
			m11.enemyList.Add(PoliceOfficer("Agent_11_1", new Vector3(110, 0, 150)));
			m10.linkedMission = m11;

			// 12: meet Katrina at the beach.
			Mission_12 m12 = Mission<Mission_12>(12, new Vector3(20, 0, -20));
			MainCharacter katrina = PoliceOfficer("Katrina", new Vector3(-250, 0, 250));
			katrina.contactType = true;
			m12.contactOrMoneyObject = katrina.gameObject;
			Contact("KatrinaTrigger", m12, katrina.gameObject);

			// 13: three assassins.
			Mission_13 m13 = Mission<Mission_13>(13, new Vector3(-20, 0, -25));
			for (int i = 0; i < 3; i++)
			{
				m13.enemyList.Add(PoliceOfficer("Assassin_13_" + i, new Vector3(-60 + 20 * i, 0, -60)));
			}

			// 14: the sports car near the beach, with its marker.
			Mission_14 m14 = Mission<Mission_14>(14, new Vector3(25, 0, 25));
			m14.genericVehicle = CityCar("SportsCar_4", 4, new Vector3(-230, 0.8f, 240), 90, false);
			m14.CarPlaceIndicator = Obj("CarPlaceIndicator", m14.genericVehicle.transform, new Vector3(0, 4, 0));
			Add<MeshRenderer>(m14.CarPlaceIndicator);

			// 15: the corrupt cop.
			Mission_15 m15 = Mission<Mission_15>(15, new Vector3(-25, 0, 25));
			m15.enemyList.Add(PoliceOfficer("CorruptCop_15", new Vector3(-25, 0, 70)));
		}

		/// <summary>A mission trigger: the mission script with its index, a box the player walks into and its renderer.</summary>
		static T Mission<T>(int index, Vector3 position) where T : GenericMission
		{
			GameObject go = Obj(typeof(T).Name + (typeof(T).Name.StartsWith("Mission_") ? "" : "_" + index), null, position + new Vector3(0, 1, 0));
			Add<MeshRenderer>(go);
			TriggerBox(go, new Vector3(3, 2, 3));
			T m = Add<T>(go, x => x.index = index);
			Missions[index] = m;
			return m;
		}

		/// <summary>The trigger that follows a contact (or the money) and tells its mission when the player reaches it.</summary>
		static void Contact(string name, GenericMission mission, GameObject linked)
		{
			GameObject go = Obj(name, null, linked.transform.position);
			TriggerBox(go, new Vector3(3, 2, 3), new Vector3(0, 1, 0));
			Add<ContactTrigger>(go, c => { c.linkedMission = mission; c.linkedObject = linked; });
		}
	}
}
