/*
 * Stops the screen from ever sleeping, set once when the object awakes.
 */
using UnityEngine;

namespace Assets.AR_RPG.Scripts
{
	public class DontSleepScreen : MonoBehaviour 
	{
        private void Awake()
        {
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
        }
    }
}
