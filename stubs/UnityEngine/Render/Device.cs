// Stand-in for the Unity engine's device and player settings: Screen, SystemInfo, QualitySettings,
// Handheld and TextAsset. They report plain values of a phone held upright and keep what is set.
using System;
using System.IO;

namespace UnityEngine
{
    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }
    public enum DeviceType { Unknown, Handheld, Console, Desktop }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1080;
        public static int height { get; private set; } = 1920;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
        public static bool autorotateToPortrait { get; set; } = true;
        public static bool autorotateToPortraitUpsideDown { get; set; } = true;
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

        /// <summary>
        /// The fullscreen flag is ignored here, and only the reported size changes, whereas Unity
        /// also switches the fullscreen mode.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
    }

    public static class SystemInfo
    {
        static string deviceId;

        /// <summary>Kept in a file of the run's data folder, so the device stays the same from launch to launch.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (deviceId != null) return deviceId;
                string path = Path.Combine(Application.persistentDataPath, "DeviceId.txt");
                if (File.Exists(path)) deviceId = File.ReadAllText(path).Trim();
                if (string.IsNullOrEmpty(deviceId)) { deviceId = Guid.NewGuid().ToString("N"); File.WriteAllText(path, deviceId); }
                return deviceId;
            }
            // This setter exists only in this stub; Unity's deviceUniqueIdentifier is read-only.
            set { deviceId = value; }
        }
        /// <summary>
        /// These values are settable and fixed here, whereas Unity's SystemInfo members are
        /// read-only and report the real device.
        /// </summary>
        public static string deviceModel { get; set; } = "Stand-in Phone";
        public static string deviceName { get; set; } = "Stand-in Phone";
        public static DeviceType deviceType { get; set; } = DeviceType.Handheld;
        public static string operatingSystem { get; set; } = "Android OS 9 / API-28";
        public static int systemMemorySize { get; set; } = 4096;
        public static int graphicsShaderLevel { get; set; } = 45;
        public static bool supportsGyroscope { get; set; } = true;
        public static bool supportsLocationService { get; set; } = true;
        public static bool supportsVibration { get; set; } = true;
    }

    public static class QualitySettings
    {
        static int level = 2;
        public static string[] names { get; set; } = { "Low", "Medium", "High" };
        public static int vSyncCount { get; set; } = 1;
        public static int GetQualityLevel() { return level; }
        public static void SetQualityLevel(int index) { SetQualityLevel(index, true); }
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { if (index >= 0 && index < names.Length) level = index; }
    }

    public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }
    public enum FullScreenMovieScalingMode { None, AspectFit, AspectFill, Fill }

    public static class Handheld
    {
        /// <summary>
        /// Nothing plays here and true is returned at once, whereas Unity plays the movie full
        /// screen on the device.
        /// </summary>
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode) { return true; }
    }

    public class TextAsset : Object
    {
        string content;
        public TextAsset(string text) { content = text ?? ""; }
        public string text { get { return content; } }
        public override string ToString() { return content; }
    }
}
