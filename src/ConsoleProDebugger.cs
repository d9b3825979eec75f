using UnityEngine;

/// <summary>
/// Debug helper of the scripts: each call writes one line to the log.
/// </summary>
public static class ConsoleProDebugger
{
    public static void Log_Test(string message)
    {
        Debug.Log(message);
    }
}
