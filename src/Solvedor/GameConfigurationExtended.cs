/*
 * Adds static settings for the selected scene, the selected car position and pause state on top of
 * GameConfiguration.
 */
using MISANOR.OneClickCarCreator;

namespace Solvedor
{
    public class GameConfigurationExtended : GameConfiguration
    {
        public static int SELECTED_SCENE_INDEX = 0;

        public static int SELECTED_CAR_INDEX = 0;
        public static bool PAUSE_MODE = false;
    }
}
