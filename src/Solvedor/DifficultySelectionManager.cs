/*
 * Lets the player step through difficulty levels 0 to 5 with wraparound, stores the choice in
 * GameConfiguration.SELECTED_DIFFICULTY_INDEX and exposes this instance through a static field.
 */
using UnityEngine.UI;
using UnityEngine;
using MISANOR.OneClickCarCreator;

namespace Solvedor

{
    public class DifficultySelectionManager : MonoBehaviour
    {
        public static DifficultySelectionManager DIFFICULTY_SELECTION_MANAGER = null;

        /// <summary>
        /// Starts from the stored difficulty when the component is created, so the menu shows the
        /// earlier choice.
        /// </summary>
        private int enabledIndex = GameConfiguration.SELECTED_DIFFICULTY_INDEX;
        private AudioSource sound_selectionChange;

        void Start()
        {
            DIFFICULTY_SELECTION_MANAGER = this;

            sound_selectionChange = BasicFunctions.GetTransformInChildsByName(transform, "sound_selectionChange").GetComponent<AudioSource>();

            ThereIsAChange();
        }

        public int GetEnabledIndex()
        {
            return enabledIndex;
        }

        /// <summary>
        /// Wraps around: left from 0 gives 5 and right from 5 gives 0, and the result goes to the
        /// shared static at once.
        /// </summary>
        private void ThereIsAChange()
        {
            if (enabledIndex < 0)
            {
                enabledIndex = 5;
            }

            if(enabledIndex > 5)
            {
                enabledIndex = 0;
            }

            GameConfiguration.SELECTED_DIFFICULTY_INDEX = enabledIndex;
        }

        public void ToLeft()
        {
            sound_selectionChange.Play();

            enabledIndex--;
            ThereIsAChange();
        }

        public void ToRight()
        {
            sound_selectionChange.Play();

            enabledIndex++;

            ThereIsAChange();
        }

        void Update()
        {

        }
    }
}
