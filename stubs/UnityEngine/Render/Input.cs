// Stand-in for the Unity engine's input: touches, mouse, keys, axes, location, gyroscope and compass.
// Nothing comes from a device; the Player or a test feeds them through the Set* members, and the
// location service reports the setting GAME_GPS ("lat,lon", default 55.75,37.62).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, KeypadEnter = 271, UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        LeftShift = 304, Mouse0 = 323, Mouse1, Mouse2,
    }

    public enum LocationServiceStatus { Stopped, Initializing, Running, Failed }

    public struct LocationInfo
    {
        public float latitude { get; internal set; }
        public float longitude { get; internal set; }
        public float altitude { get; internal set; }
        public float horizontalAccuracy { get; internal set; }
        public float verticalAccuracy { get; internal set; }
    }

    public class LocationService
    {
        LocationInfo data;
        bool positionSet;

        /// <summary>Whether the user allows location (settable, to play a user who turned it off).</summary>
        public bool isEnabledByUser { get; set; } = true;
        /// <summary>Settable, to play a service that is still starting or failed.</summary>
        public LocationServiceStatus status { get; set; } = LocationServiceStatus.Stopped;

        public LocationInfo lastData
        {
            get
            {
                if (!positionSet)
                {
                    float lat = 55.75f, lon = 37.62f;
                    var setting = Environment.GetEnvironmentVariable("GAME_GPS");
                    var parts = string.IsNullOrEmpty(setting) ? new string[0] : setting.Split(',');
                    float a, b;
                    if (parts.Length == 2 && float.TryParse(parts[0].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out a)
                        && float.TryParse(parts[1].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out b)) { lat = a; lon = b; }
                    SetLocation(lat, lon);
                }
                return data;
            }
        }

        public void Start() { Start(10f, 10f); }
        public void Start(float desiredAccuracyInMeters) { Start(desiredAccuracyInMeters, 10f); }
        public void Start(float desiredAccuracyInMeters, float updateDistanceInMeters)
        {
            status = isEnabledByUser ? LocationServiceStatus.Running : LocationServiceStatus.Failed;
        }
        public void Stop() { status = LocationServiceStatus.Stopped; }

        /// <summary>Moves the device to a position (instead of the setting GAME_GPS).</summary>
        public void SetLocation(float latitude, float longitude, float altitude = 0f, float accuracy = 5f)
        {
            positionSet = true;
            data = new LocationInfo { latitude = latitude, longitude = longitude, altitude = altitude, horizontalAccuracy = accuracy, verticalAccuracy = accuracy };
        }
    }

    public class Gyroscope
    {
        public bool enabled { get; set; }
        /// <summary>Settable, to turn the device.</summary>
        public Quaternion attitude { get; set; } = Quaternion.identity;
    }

    public class Compass
    {
        public bool enabled { get; set; }
    }

    public static class Input
    {
        static Touch[] touchList = new Touch[0];
        static Vector3 mouse;
        static readonly Dictionary<KeyCode, int> keysDown = new Dictionary<KeyCode, int>();
        static readonly Dictionary<KeyCode, int> keysUp = new Dictionary<KeyCode, int>();
        static readonly Dictionary<string, int> buttonsDown = new Dictionary<string, int>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static LocationService location { get; private set; } = new LocationService();
        public static Gyroscope gyro { get; private set; } = new Gyroscope();
        public static Compass compass { get; private set; } = new Compass();
        /// <summary>Settable, to play a device without a touch screen (the scripts then read the mouse).</summary>
        public static bool touchSupported { get; set; } = true;

        public static int touchCount { get { return touchList.Length; } }
        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= touchList.Length) throw new ArgumentException("Index out of bounds.");
            return touchList[index];
        }
        public static Vector3 mousePosition { get { return mouse; } }

        // A press or release fed between frames shows in GetKeyDown/GetKeyUp during the next frame only.
        static int NextFrame { get { return Time.frameCount + 1; } }

        public static bool GetKey(KeyCode key) { return keysDown.ContainsKey(key); }
        public static bool GetKeyDown(KeyCode key) { int f; return keysDown.TryGetValue(key, out f) && f == Time.frameCount; }
        public static bool GetKeyUp(KeyCode key) { int f; return keysUp.TryGetValue(key, out f) && f == Time.frameCount; }
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
        public static bool GetButtonDown(string buttonName) { int f; return buttonsDown.TryGetValue(buttonName, out f) && f == Time.frameCount; }
        public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0f; }

        // ---- feeding (the Player and tests) ----

        /// <summary>Presses or releases a key; GetKeyDown/GetKeyUp report it in the next frame.</summary>
        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed == keysDown.ContainsKey(key)) return;
            if (pressed) { keysDown[key] = NextFrame; keysUp.Remove(key); }
            else { keysDown.Remove(key); keysUp[key] = NextFrame; }
        }
        /// <summary>Presses or releases a mouse button (0 left, 1 right, 2 middle).</summary>
        public static void SetMouseButton(int button, bool pressed) { SetKey(KeyCode.Mouse0 + button, pressed); }
        public static void SetMousePosition(Vector3 position) { mouse = position; }
        /// <summary>Presses or releases a virtual button such as "Submit".</summary>
        public static void SetButton(string buttonName, bool pressed)
        {
            if (pressed == buttonsDown.ContainsKey(buttonName)) return;
            if (pressed) buttonsDown[buttonName] = NextFrame;
            else buttonsDown.Remove(buttonName);
        }
        /// <summary>Sets the value GetAxis reports for an axis ("Horizontal", "Mouse X", "Mouse ScrollWheel"...).</summary>
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
        /// <summary>Sets the touches on the screen; as on a phone, the first touch also moves and presses the mouse.</summary>
        public static void SetTouches(params Touch[] current)
        {
            touchList = current == null ? new Touch[0] : (Touch[])current.Clone();
            if (touchList.Length > 0) mouse = touchList[0].position;
            SetMouseButton(0, touchList.Any(t => t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled));
        }
        /// <summary>Forgets every fed input and puts the devices back as they start.</summary>
        public static void Reset()
        {
            touchList = new Touch[0]; mouse = Vector3.zero;
            keysDown.Clear(); keysUp.Clear(); buttonsDown.Clear(); axes.Clear();
            location = new LocationService(); gyro = new Gyroscope(); compass = new Compass();
        }
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
    }
}
