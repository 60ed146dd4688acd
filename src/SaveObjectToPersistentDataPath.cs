/*
 * Writes objects to files under Application.persistentDataPath with BinaryFormatter, and reads
 * them back. Save overwrites the named file. Load returns the deserialized object, or null when
 * the file is missing or cannot be read, so callers must cast the result and handle null. Errors
 * on either path are logged, not thrown.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

using UnityEngine;

/// <summary>
/// Класс для сохранения в объекты в binary в PersistentDataPath
/// </summary>
public class SaveObjectToPersistentDataPath
{
    /// <summary>
    /// Метод сохранения
    /// </summary>
    /// <param name="savedObject"></param>
    /// <param name="saveFileName"></param>
    public static void Save(object savedObject, string saveFileName)
    {
        try
        {
            BinaryFormatter bf = new BinaryFormatter();
            // File.Create replaces any existing file of the same name.
            FileStream file = File.Create(GetPathToSaveFile(saveFileName));
            // The object graph must be marked Serializable; otherwise Serialize throws and only
            // the warning is logged.
            bf.Serialize(file, savedObject);
            file.Close();
        }
        catch (Exception e)
        {
            Debug.LogWarning("Error save serialization date + " + e.Message);
        }
    }

    /// <summary>
    /// Метод загрузки
    /// </summary>
    /// <param name="saveFileName"></param>
    /// <returns></returns>
    public static object Load(string saveFileName)
    {
        string path = GetPathToSaveFile(saveFileName);
        object save = null;
        // A missing file returns null without logging anything.
        if (File.Exists(path))
        {
            try
            {
                BinaryFormatter bf = new BinaryFormatter();
                using (var fileStream = File.Open(path, FileMode.Open))
                {
                    // The result comes back as object; the caller casts it to the saved type.
                    save = bf.Deserialize(fileStream);
                    fileStream.Close();
                }
            }
            catch (Exception e)
            {
                Debug.Log("Error deserialization " + e.Message);
            }
        }

        return save;
    }

    private static string GetPathToSaveFile(string saveFileName)
    {
        // The name is taken relative to the persistent data folder, so "settings.dat" becomes that
        // folder joined with settings.dat.
        return Path.Combine(Application.persistentDataPath, saveFileName);
    }
}
