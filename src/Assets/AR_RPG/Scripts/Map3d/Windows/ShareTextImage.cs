using System.Collections;
using System.IO;
using Assets.AR_RPG.Scripts.Localization;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Map3d.Windows
{
    /// <summary>
    /// Shares a screenshot of the game with a text through the device's share sheet: one text for
    /// a share from the map, another for a share from a power place.
    /// </summary>
    public class ShareTextImage : MonoBehaviour
    {
        public LString textMainScene;
        public LString textPowerPlace;

        private const string fileNameScreenshot = "share_screenshot.png";

        public void ShareFromMainScene()
        {
            StartCoroutine(ShareScreenshot(textMainScene));
        }

        public void ShareFromPowerPlace()
        {
            StartCoroutine(ShareScreenshot(textPowerPlace));
        }

        /// <summary>
        /// The screenshot is taken at the end of the frame, once the screen has been drawn, and
        /// saved to a file for the share sheet.
        /// </summary>
        private IEnumerator ShareScreenshot(string text)
        {
            yield return new WaitForEndOfFrame();

            var screenshot = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
            screenshot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
            screenshot.Apply();

            var imagePath = Application.persistentDataPath + "/" + fileNameScreenshot;
            File.WriteAllBytes(imagePath, screenshot.EncodeToPNG());
            Destroy(screenshot);

            ShareToDevice(text, imagePath);
        }

        /// <summary>
        /// Hands the text and the screenshot to the device's share sheet (the native share plug-in).
        /// </summary>
        private void ShareToDevice(string text, string imagePath)
        {
            new NativeShare().AddFile(imagePath).SetText(text).Share();
        }
    }
}
