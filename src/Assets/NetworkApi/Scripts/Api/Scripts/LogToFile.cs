using System;
using System.IO;
using UnityEngine;

namespace Assets.NetworkApi.Scripts.Api.Scripts
{
    /// <summary>
    /// Debug logs appended to files in Application.persistentDataPath.
    /// </summary>
    public static class LogToFile
    {
        /// <summary>
        /// Appends one event to the file: the time and name on one line, then its data as
        /// indented JSON. A failed write is only logged.
        /// </summary>
        public static void PrettyEventFormatJsonLog(string data, string name, string file)
        {
            string entry = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + name + "\n"
                           + PrettyJson.FormatJson(data) + "\n\n";
            try
            {
                File.AppendAllText(Path.Combine(Application.persistentDataPath, file), entry);
            }
            catch (Exception e)
            {
                Debug.LogWarning("LogToFile " + file + ": " + e.Message);
            }
        }
    }
}
