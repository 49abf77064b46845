using System.IO;
using UnityEngine;

/// <summary>
/// Writes every log line to outLog.txt in the persistent data folder, from the first use of
/// Instance on.
/// </summary>
public class OutLog
{
    private static OutLog instance;
    private readonly string path;

    public static OutLog Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new OutLog();
            }
            return instance;
        }
    }

    private OutLog()
    {
        path = Path.Combine(Application.persistentDataPath, "outLog.txt");
        File.WriteAllText(path, string.Empty);
        Application.logMessageReceived += HandleLog;
    }

    private void HandleLog(string condition, string stackTrace, LogType type)
    {
        File.AppendAllText(path, "[" + type + "] " + condition + "\n");
    }
}
