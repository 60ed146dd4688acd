/*
 * Saves a single screenshot named Screen.png when the component starts.
 */
using UnityEngine;

namespace Assets.AR_RPG.Scripts
{
    public class ScreenShot : MonoBehaviour
    {
        void Start()
        {
            ScreenCapture.CaptureScreenshot("Screen.png");
        }
    }
}
