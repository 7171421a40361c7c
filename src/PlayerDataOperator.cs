/*
 * Loads and saves PlayerData as JSON in PlayerData.json under Application.persistentDataPath. A
 * missing file gives a new PlayerData with its defaults, and saving creates the folder first and
 * overwrites any earlier file.
 */
using System.IO;
using UnityEngine;

public static class PlayerDataOperator
{
    static string FilePath
    {
        get { return Path.Combine(Application.persistentDataPath, "PlayerData.json"); }
    }

    public static PlayerData LoadPlayerData()
    {
        if (!File.Exists(FilePath))
        {
            return new PlayerData();
        }
        return JsonUtility.FromJson<PlayerData>(File.ReadAllText(FilePath));
    }

    public static void SavePlayerData(PlayerData data)
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(FilePath, JsonUtility.ToJson(data));
    }
}
