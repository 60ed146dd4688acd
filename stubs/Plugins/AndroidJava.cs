// Stands in for Unity's Android bridge (UnityEngine.AndroidJavaClass / AndroidJavaObject): a plain
// model of the device the game asks about. The activity's package manager knows the installed
// packages (Play Games, whose sign-in is the stand-in's, is installed), Build.VERSION reports
// SDK_INT 28, and the view's visible frame is the whole screen (no keyboard shown).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        /// <summary>Installed packages and their version codes.</summary>
        public static readonly Dictionary<string, int> installedPackages = new Dictionary<string, int>
        {
            { "com.google.android.play.games", 60000000 },
        };

        static readonly Dictionary<string, object> statics = new Dictionary<string, object>
        {
            { "com.unity3d.player.UnityPlayer.currentActivity", new AndroidJavaObject("android.app.Activity") },
            { "android.os.Build$VERSION.SDK_INT", 28 },
        };

        readonly string className;
        readonly Dictionary<string, object> fields = new Dictionary<string, object>();

        public AndroidJavaObject(string className, params object[] args)
        {
            // The args are ignored here, unlike Unity, which passes them to the Java class's
            // constructor.
            this.className = className;
            if (className == "android.app.Activity") fields["mUnityPlayer"] = new AndroidJavaObject("com.unity3d.player.UnityPlayer");
        }

        public T Get<T>(string fieldName) { object v; return fields.TryGetValue(fieldName, out v) ? (T)v : default(T); }
        public T GetStatic<T>(string fieldName) { object v; return statics.TryGetValue(className + "." + fieldName, out v) ? (T)v : default(T); }

        public T Call<T>(string methodName, params object[] args)
        {
            object result = null;
            switch (className + "." + methodName)
            {
                case "android.app.Activity.getPackageManager": result = new AndroidJavaObject("android.content.pm.PackageManager"); break;
                case "com.unity3d.player.UnityPlayer.getView": result = new AndroidJavaObject("android.view.View"); break;
                case "android.content.pm.PackageManager.getLaunchIntentForPackage":
                    if (installedPackages.ContainsKey((string)args[0])) result = new AndroidJavaObject("android.content.Intent");
                    break;
                case "android.content.pm.PackageManager.getPackageInfo":
                    int version;
                    if (!installedPackages.TryGetValue((string)args[0], out version)) throw new AndroidJavaException("NameNotFoundException: " + args[0]);
                    var info = new AndroidJavaObject("android.content.pm.PackageInfo");
                    info.fields["versionCode"] = version;
                    result = info;
                    break;
                case "android.graphics.Rect.height": result = Get<int>("bottom") - Get<int>("top"); break;
            }
            // A method the switch does not know gives default(T) in this stub, unlike Unity, which
            // throws AndroidJavaException when the Java method is missing.
            return result == null ? default(T) : (T)result;
        }

        public void Call(string methodName, params object[] args)
        {
            if (className == "android.view.View" && methodName == "getWindowVisibleDisplayFrame")
            {
                var rect = (AndroidJavaObject)args[0];
                rect.fields["top"] = 0;
                rect.fields["bottom"] = Screen.height;
            }
        }

        /// <summary>
        /// Frees nothing in this stub, unlike Unity, whose Dispose releases the object's Java
        /// reference.
        /// </summary>
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message) { }
    }
}
