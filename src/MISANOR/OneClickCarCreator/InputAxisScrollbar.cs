/*
 * Maps a UI scrollbar's value onto the named virtual input axis.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MISANOR.OneClickCarCreator {

	// This class is used in conjunction with a UI scrollbar control to
	// Control a particular virtual input axis, such as "Horizontal" for example
    public class InputAxisScrollbar : MonoBehaviour
    {
        public string axis;

		void Update(){

		}

        public void HandleInput(float value)
        {
            // Rescales 0..1 to -1..1, so 0 gives -1, 0.5 gives 0 and 1 gives 1.
            CrossPlatformInputManager.SetAxis(axis, (value*2) - 1);
        }
        
    }

}
