/*
 * Cash on the track. The first time the selected car touches it, its cash is credited through
 * CarManagerExtended.IncreaseCash and it switches itself off; other cars pass through it. The car
 * manager switches every cash giver back on when a new lap starts.
 */
using UnityEngine;
using MISANOR.OneClickCarCreator;

namespace Solvedor
{
	public class CashGiver : MonoBehaviour
	{
		public int cash = 100;

		void OnTriggerEnter(Collider col)
		{
			CarController car = BasicFunctions.GetParentVehicleController(col.transform) as CarController;
			// Several colliders of one car may enter in the same step; only the first one pays.
			if (this.gameObject.activeSelf && car && CarManagerExtended.CAR_MANAGER_EXTENDED && CarManagerExtended.CAR_MANAGER_EXTENDED.GetActualCarController().index == car.index)
			{
				CarManagerExtended.CAR_MANAGER_EXTENDED.IncreaseCash(this.cash, car.index);
				this.gameObject.SetActive(false);
			}
		}
	}
}
