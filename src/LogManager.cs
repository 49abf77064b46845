using UnityEngine;

/// <summary>Trace logging: a line is written only when the caller asks for it.</summary>
public static class LogManager
{
    public static void Log(string message, bool show)
    {
        if (show)
        {
            Debug.Log(message);
        }
    }
}
