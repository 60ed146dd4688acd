/*
 * Switches device orientation between two modes. The labyrinth mode allows only the two landscape
 * orientations and sets LandscapeLeft; the map mode allows only the two portrait ones and sets
 * Portrait. Each call sets all four autorotate flags, so one mode fully replaces the other.
 */
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Utils
{
    public class SwitchAutoRotation
    {
        public static void SwitchToLabyrinth()
        {
            Screen.autorotateToPortrait = false;
            Screen.autorotateToPortraitUpsideDown = false;

            Screen.autorotateToLandscapeLeft = true;
            Screen.autorotateToLandscapeRight = true;

            Screen.orientation = ScreenOrientation.LandscapeLeft;
        }

        public static void SwitchToMap()
        {
            Screen.autorotateToPortrait = true;
            Screen.autorotateToPortraitUpsideDown = true;

            Screen.autorotateToLandscapeLeft = false;
            Screen.autorotateToLandscapeRight = false;

            Screen.orientation = ScreenOrientation.Portrait;
        }
    }
}
