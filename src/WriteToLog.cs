/*
 * Appends timestamped, type-tagged lines to one text file named by static fields the caller sets
 * up first, holding a lock so that concurrent threads write one line at a time.
 */
using System;
using System.IO;
using UnityEngine;

public static class WriteToLog
{
    public static string ExecutingDirectory;
    public static string LogfileName;
    public static bool isWrite = false;

    private static object locker = new object();

    public static void Log(string lines, string type = "LOG")
    {
        try
        {
            // Calls made before isWrite is set are dropped, and any I/O failure is reported
            // through Debug.Log instead of being thrown.
            if (isWrite)
            {
                lock (locker)
                {

                    var t = DateTime.Now.ToString("MM-dd-yyyy h-mm tt");
                    File.AppendAllText(Path.Combine(ExecutingDirectory, LogfileName),  t + "[" + type.ToUpper() + "]: " + lines + Environment.NewLine);

                }
            }
        }
        catch (Exception ex)
        {
            Debug.Log("CORE ERROR: Couldnt write to Log. " + ex.Message + "\r\n" + ex.StackTrace);
        }
    }

    public static void CreateLogFile()
    {
        string path = ExecutingDirectory;
        if (!Directory.Exists(path))
            Directory.CreateDirectory(path);

            var t = DateTime.Now.ToString("MM-dd-yyyy h-mm tt");

        // Changes LogfileName itself: BuildLog becomes BuildLog plus the minute timestamp and
        // .txt, and a second call would add another stamp.
        LogfileName = LogfileName + " " + t + ".txt";
        string txtpth = Path.Combine(ExecutingDirectory, LogfileName);
        File.Create(txtpth).Close();

        Debug.Log("Create to Log: "+txtpth);
    }

    public static void CloseFile() {
    }
}
