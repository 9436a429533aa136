/*
 * Shows the selected input mode as a colored label: index 0 is BUTTONS and index 1 is
 * ACCELEROMETER. Any other index, or a missing manager, leaves the label unchanged.
 */
using UnityEngine;
namespace Solvedor {
	public class InputSelectionHud : MonoBehaviour
	{
		CartoonScoreBoard2D ActualSelectedInputText;
		
		void Start(){
			ActualSelectedInputText = BasicFunctions.GetTransformInChildsByName(transform ,"ActualSelectedInputText").GetComponent<CartoonScoreBoard2D>();
		}
		
		void Update(){
			if ( InputSelectionManager.INPUT_SELECTION_MANAGER ) { 
				switch( InputSelectionManager.INPUT_SELECTION_MANAGER.GetEnabledIndex() ) {
				case 0 :
					ActualSelectedInputText.SetText ( "BUTTONS" );
					ActualSelectedInputText.SetColor( Color.cyan );
					break;
				case 1 :
					ActualSelectedInputText.SetText ( "ACCELEROMETER" );
					ActualSelectedInputText.SetColor( Color.blue );
					break;
				
				}
			}
		}
		
	}
}
