/*
 * Saves and loads the whole user data as one BinaryFormatter file, and each save replaces the
 * file.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

/// <summary>
/// Keeps the user data in a file under Application.persistentDataPath.
/// </summary>
public static class SaveLoad
{
    static string FilePath { get { return Path.Combine(Application.persistentDataPath, "userdata.dat"); } }

    public static void SaveUserData()
    {
        // File.Create fails when the folder is missing, so the folder is made first; the call does
        // nothing when the folder already exists.
        Directory.CreateDirectory(Application.persistentDataPath);
        using (FileStream file = File.Create(FilePath))
        {
            new BinaryFormatter().Serialize(file, Manager.instance.globalStore.userData);
        }
    }

    public static UserDataStore LoadUserData()
    {
        // On a first run there is no file, so the data starts with an empty Games list rather than
        // a null one.
        if (!File.Exists(FilePath)) return new UserDataStore() { Games = new List<GameResult>() };
        using (FileStream file = File.OpenRead(FilePath))
        {
            return (UserDataStore)new BinaryFormatter().Deserialize(file);
        }
    }
}
