/*
 * Drives the car selection screen from the shared car manager and the saved settings. Start loads
 * the settings if needed, finds its child score boards and objects by name, and hides the
 * continue, locked and unlock objects. Each frame, Update then shows or hides them for the car now
 * on display.
 */
using UnityEngine;
namespace Solvedor {
	public class CarSelectionHud : MonoBehaviour
	{
		CartoonScoreBoard2D SpeedValue;
		CartoonScoreBoard2D AccelValue;
		CartoonScoreBoard2D ControlValue;
		CartoonScoreBoard2D ResistanceValue;
		GameObject ContinueButton;
		GameObject LockedCar;
		CartoonScoreBoard2D ActualTotalCash;
		CartoonScoreBoard2D ActualCarPrice;
		GameObject UnlockButton;

		/// <summary>
		/// The settings must be loaded here because Update reads the cash from the shared settings
		/// object on every frame.
		/// </summary>
		void Start(){
			ConfigSaver.LoadIfNotExists();
			SpeedValue = BasicFunctions.GetTransformInChildsByName(transform ,"SpeedValue").GetComponent<CartoonScoreBoard2D>();
			AccelValue = BasicFunctions.GetTransformInChildsByName(transform ,"AccelValue").GetComponent<CartoonScoreBoard2D>();
			ControlValue = BasicFunctions.GetTransformInChildsByName(transform ,"ControlValue").GetComponent<CartoonScoreBoard2D>();
			ResistanceValue = BasicFunctions.GetTransformInChildsByName(transform ,"ResistanceValue").GetComponent<CartoonScoreBoard2D>();
			ContinueButton  = BasicFunctions.GetTransformInChildsByName(transform ,"ContinueButton").gameObject;
			// The continue, locked and unlock objects start hidden, so until a car manager exists
			// the player cannot continue.
			ContinueButton.SetActive( false );
			ActualTotalCash = BasicFunctions.GetTransformInChildsByName(transform ,"ActualTotalCash").GetComponent<CartoonScoreBoard2D>();
			ActualCarPrice = BasicFunctions.GetTransformInChildsByName(transform ,"ActualCarPrice").GetComponent<CartoonScoreBoard2D>();
			LockedCar = BasicFunctions.GetTransformInChildsByName(transform , "LockedCar" ).gameObject;
			LockedCar.SetActive(false);
			UnlockButton = BasicFunctions.GetTransformInChildsByName(transform , "UnlockButton" ).gameObject;
			UnlockButton.SetActive(false);
		}

		void Update(){
			// The four stat boards are set to "0" on every frame, whether or not a car manager
			// exists.
			SpeedValue.SetText( "0" );
			AccelValue.SetText( "0" );
			ControlValue.SetText( "0" );
			ResistanceValue.SetText( "0" );
			if ( CarManagerExtended.CAR_MANAGER_EXTENDED ) {
				// Continue and the locked marker are opposites: exactly one of the two is shown.
				bool isLocked = CarManagerExtended.CAR_MANAGER_EXTENDED.GetActualCarControlledLocked();
				ContinueButton.SetActive( ! isLocked );
				LockedCar.SetActive( isLocked );

				ActualTotalCash.SetText( "ERROR" );
				ActualTotalCash.SetText( "Killing pts " + ConfigSaver.CONFIG_SAVER. parameters.actualTotalCash.ToString());
				ActualCarPrice.SetText(CarManagerExtended.CAR_MANAGER_EXTENDED.GetActualCarControllerPrice().ToString());
				// The price board is shown only while the current car is locked.
				ActualCarPrice.gameObject.SetActive( CarManagerExtended.CAR_MANAGER_EXTENDED.GetActualCarControllerIsLocked());
				UnlockButton.SetActive( CarManagerExtended.CAR_MANAGER_EXTENDED.GetActualCarControllerIsUnLockable() );
			}

		}

	}
}
