/*
 * Application log lines that wait until the wizard takes them, and the record of what the user did.
 */
using System;

internal static class AppLog
{
    private static readonly object Sync = new object();

    private static string pending = string.Empty;

    public static void Write(string text)
    {
        lock (Sync)
        {
            pending += text + Environment.NewLine;
        }
    }

    /// <summary>
    /// Returns the text logged since the last call and empties it.
    /// </summary>
    public static string TakePending()
    {
        lock (Sync)
        {
            string result = pending;
            pending = string.Empty;
            return result;
        }
    }

    public static void LogUserFlow(DeviceCommand command, string detail)
    {
        Write(DateTime.Now.ToString("s") + " " + command + " " + detail);
    }
}
