using System;
using System.Reflection;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.SavePrefs
{
    /// <summary>
    /// Keeps the public static fields of T in PlayerPrefs, one key per field ("T.field"):
    /// bool and enums as int, int, float and string. Constants, readonly fields and other types
    /// are left alone.
    /// </summary>
    public class SaveInPlayerPref<T>
    {
        /// <summary>
        /// Writes every field and flushes PlayerPrefs to disk. With isLog the saved values go to
        /// the log.
        /// </summary>
        public static void Save(bool isLog = true)
        {
            foreach (var field in GetSavedFields())
            {
                string key = GetKey(field);
                object value = field.GetValue(null);
                Type type = field.FieldType;

                if (type == typeof(bool))
                {
                    PlayerPrefs.SetInt(key, (bool)value ? 1 : 0);
                }
                else if (type == typeof(int))
                {
                    PlayerPrefs.SetInt(key, (int)value);
                }
                else if (type == typeof(float))
                {
                    PlayerPrefs.SetFloat(key, (float)value);
                }
                else if (type == typeof(string))
                {
                    // A null string is stored as empty; loading gives back string.Empty.
                    PlayerPrefs.SetString(key, (string)value ?? string.Empty);
                }
                else if (type.IsEnum)
                {
                    PlayerPrefs.SetInt(key, Convert.ToInt32(value));
                }
            }

            PlayerPrefs.Save();

            if (isLog)
                Debug.Log("Save " + typeof(T).Name + ":\n" + GetAllValues());
        }

        /// <summary>
        /// Reads every field that has a saved key; a field without one keeps its current value,
        /// so the initializers act as defaults. With isLog the loaded values go to the log.
        /// </summary>
        public static void Load(bool isLog = true)
        {
            foreach (var field in GetSavedFields())
            {
                string key = GetKey(field);
                if (!PlayerPrefs.HasKey(key))
                    continue;

                Type type = field.FieldType;

                if (type == typeof(bool))
                {
                    field.SetValue(null, PlayerPrefs.GetInt(key) != 0);
                }
                else if (type == typeof(int))
                {
                    field.SetValue(null, PlayerPrefs.GetInt(key));
                }
                else if (type == typeof(float))
                {
                    field.SetValue(null, PlayerPrefs.GetFloat(key));
                }
                else if (type == typeof(string))
                {
                    field.SetValue(null, PlayerPrefs.GetString(key));
                }
                else if (type.IsEnum)
                {
                    field.SetValue(null, Enum.ToObject(type, PlayerPrefs.GetInt(key)));
                }
            }

            if (isLog)
                Debug.Log("Load " + typeof(T).Name + ":\n" + GetAllValues());
        }

        private static FieldInfo[] GetSavedFields()
        {
            return Array.FindAll(typeof(T).GetFields(BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly),
                f => !f.IsLiteral && !f.IsInitOnly);
        }

        private static string GetKey(FieldInfo field)
        {
            return typeof(T).Name + "." + field.Name;
        }

        private static string GetAllValues()
        {
            string result = string.Empty;
            foreach (var field in GetSavedFields())
            {
                result += field.Name + " = " + field.GetValue(null) + "\n";
            }
            return result;
        }
    }
}
