/*
 * Shows the selected difficulty as a colored label. The difficulty manager supplies an index each
 * frame, and indices 0 to 5 map to names from VERY EASY to IMPOSSIBLE. Any other index, or a
 * missing manager, leaves the label as it was.
 */
using UnityEngine;
namespace Solvedor {
	public class DifficultySelectionHud : MonoBehaviour
	{
		CartoonScoreBoard2D ActualSelectedDifficultyText;
		
		
		void Start(){
			ActualSelectedDifficultyText = BasicFunctions.GetTransformInChildsByName(transform ,"ActualSelectedDifficultyText").GetComponent<CartoonScoreBoard2D>();
		}
		
		void Update(){
			if ( DifficultySelectionManager.DIFFICULTY_SELECTION_MANAGER ) { 
				switch( DifficultySelectionManager.DIFFICULTY_SELECTION_MANAGER.GetEnabledIndex() ) {
				case 0 :
					ActualSelectedDifficultyText.SetText ( "VERY EASY" );
					ActualSelectedDifficultyText.SetColor( Color.cyan );
					break;
				case 1 :
					ActualSelectedDifficultyText.SetText ( "EASY" );
					ActualSelectedDifficultyText.SetColor( Color.blue );
					break;
				case 2 :
					ActualSelectedDifficultyText.SetText ( "NORMAL" );
					ActualSelectedDifficultyText.SetColor( Color.yellow );
					break;
				case 3 :
					ActualSelectedDifficultyText.SetText ( "HARD" );
					ActualSelectedDifficultyText.SetColor( Color.green );
					break;
				case 4 :
					ActualSelectedDifficultyText.SetText ( "VERY HARD" );
					ActualSelectedDifficultyText.SetColor( Color.magenta );
					break;
				case 5 :
					ActualSelectedDifficultyText.SetText ( "IMPOSSIBLE" );
					ActualSelectedDifficultyText.SetColor( Color.red );
					break;
				}
			}
		}
		
	}
}
