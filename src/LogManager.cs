using UnityEngine;

/// <summary>
/// The game's log, static so that any class can write to it before a scene object exists.
/// </summary>
public class LogManager
{
    public static void Log_Debug(string message)
    {
        Debug.Log(message);
    }

    public static void Log_Info(string message)
    {
        Debug.Log(message);
    }

    public static void Log_Warn(string message)
    {
        Debug.LogWarning(message);
    }

    public static void Log_Error(string message)
    {
        Debug.LogError(message);
    }
}
