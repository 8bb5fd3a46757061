/*
 * Keeps player settings in one LocalSave object loaded from a JSON file under the persistent data
 * path, copying a bundled default into that file on first run. Each property setter updates the
 * object and then rewrites the whole file, and the MusicLock setter also notifies
 * OnMusicLockChange.
 */
using System;
using System.IO;
using System.Collections;
using UnityEngine;

public static class LocalSaveService
{
    private static LocalSave localSave;
    private static string saveFileAddress;

    public static bool MusicLock
    {
        get
        {
            return localSave.musicLock;
        }
        set
        {
            localSave.musicLock = value;
            SaveSettingToFile();
            // Raised after the save, so handlers that read MusicLock see the new value.
            OnMusicLockChange?.Invoke();
        }
    }

    public static bool SoundLock
    {
        get
        {
            return localSave.soundLock;
        }
        set
        {
            localSave.soundLock = value;
            SaveSettingToFile();
        }
    }

    public static string LastGetTime
    {
        get
        {
            return localSave.lastGetTime;
        }
        set
        {
            localSave.lastGetTime = value;
            SaveSettingToFile();
        }
    }

    public static Action OnMusicLockChange;


    static LocalSaveService()
    {
        saveFileAddress = Application.persistentDataPath + "/LocalSave";
        OnMusicLockChange = null;
        // Only IOException is caught, and in that case localSave stays null, so the getters then
        // throw. Other failures escape the static constructor as a TypeInitializationException.
        try
        {
            if (!File.Exists(saveFileAddress))
            {
                string text = Resources.Load<TextAsset>("GameSettings/LocalSave").text;
                MyTools.WriteStringToFile(saveFileAddress, text);
            }
            IDictionary iDictionary = (IDictionary)MiniJSON.Deserialize(MyTools.ReadStringFromFile(saveFileAddress));
            localSave = (LocalSave)ValueParse.ParseJsonToClass(typeof(LocalSave), iDictionary);
        }
        catch (IOException e)
        {
            Debug.Log(e.Message);
        }
    }

    private static void SaveSettingToFile()
    {
        // Serializes all settings and rewrites the whole file on every change.
        MyTools.WriteStringToFile(saveFileAddress, MiniJSON.Serialize(ValueParse.ParseClassToJson(localSave)));
    }

}
