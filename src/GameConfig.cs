using UnityEngine;

/// <summary>
/// Player settings kept in PlayerPrefs. The sound and music flags store 0 for on and 1 for off.
/// </summary>
public class GameConfig
{
    public const string KEY_SoundOnOff = "KEY_SoundOnOff";
    public const string KEY_MusicOnOff = "KEY_MusicOnOff";

    /// <summary>
    /// 0 when the setting was never stored.
    /// </summary>
    public static int GetConfigInt(string key)
    {
        return PlayerPrefs.GetInt(key, 0);
    }
}
