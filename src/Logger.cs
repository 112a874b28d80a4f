/*
 * Routes Unity log messages into a text file through WriteToLog. Awake subscribes LogToFile to the
 * threaded log callback. Start then keeps the object across scenes, points WriteToLog at a Logs
 * folder and creates the file. Messages that arrive before that are dropped, because
 * WriteToLog.isWrite is still false. OnDisable removes the subscription.
 */
using System;
using System.IO;
using UnityEngine;

public class Logger : MonoBehaviour
{


    void Start()
    {
        InitializeLogger();
    }

    bool isStandAlone;

    public void InitializeLogger()
    {

        DontDestroyOnLoad(transform.gameObject);

        // With isStandAlone true, the base file name is BuildLog and GetLogFilePath returns
        // Application.dataPath plus Logs.
        isStandAlone = true;

        if (isStandAlone)
        {
            Debug.Log("[Logger] Started in build." );
            WriteToLog.ExecutingDirectory = GetLogFilePath();
            WriteToLog.isWrite = true;
            WriteToLog.LogfileName = "BuildLog";
        }
        else
        {
            Debug.Log("[Logger] Started in Editor.");
            WriteToLog.ExecutingDirectory = GetLogFilePath();
            WriteToLog.isWrite = true;
            WriteToLog.LogfileName = "EditorLog";
        }

        Debug.Log("Started Logger. Filepath: " + WriteToLog.ExecutingDirectory);

        // Must follow the field setup above, because CreateLogFile builds the directory from
        // ExecutingDirectory and appends a timestamp and .txt to LogfileName.
        WriteToLog.CreateLogFile();


    }

    public void Awake()
    {
        // The threaded callback can fire from worker threads, which is why WriteToLog.Log
        // serializes its writes with a lock.
        Application.logMessageReceivedThreaded += LogToFile;
    }

    public void OnDisable() {

        Application.logMessageReceivedThreaded -= LogToFile;

    }

    public void OnDispose() {

        Application.logMessageReceivedThreaded -= LogToFile;

    }

    public void LogToFile(string condition, string stackTrace, LogType type)
    {

        // Errors, asserts, exceptions and warnings are written with their stack trace and tagged
        // by type; plain logs keep only the message, under the default LOG tag.
        if (type == LogType.Error)
        {
            WriteToLog.Log(condition + Environment.NewLine + stackTrace, "ERROR");
        }
        else if (type == LogType.Assert)
        {
            WriteToLog.Log(condition + Environment.NewLine + stackTrace, "ASSERT");
        }
        else if (type == LogType.Exception)
        {
            WriteToLog.Log(condition + Environment.NewLine + stackTrace, "EXCEPTION");
        }
        else if (type == LogType.Warning)
        {
            WriteToLog.Log(condition + Environment.NewLine + stackTrace, "WARNING");
        }
        else if (type == LogType.Log)
        {
            WriteToLog.Log(condition);
        }
    }

    public void Log(string line, string type = "LOG")
    {

        WriteToLog.Log(line, type);
    }

    public void LogCoreInfo(string line) {
        // This overload goes through Debug.Log, so the message reaches the console and also the
        // file (via LogToFile) as a LOG line. The format overload writes only to the file, tagged
        // CORE_INFO.
        Debug.Log("CORE_INFO: " + line);
    }

    public void LogCoreInfo(string format, params object[] args)
    {

        Log(string.Format(format, args), "CORE_INFO");
    }

    public void LogCoreWarning(string line)
    {
        Debug.Log("CORE_WARNING: " + line);
    }

    public void LogCoreError(string line)
    {
        Debug.Log("CORE_ERROR: " + line);
    }

    public void LogCoreError(string format, params object[] args)
    {
        Log(string.Format(format, args), "CORE_ERROR");
    }

    string GetLogFilePath()
    {
        string filepth = Application.dataPath;

        if (!isStandAlone) {
            filepth = filepth.Replace("/", Path.DirectorySeparatorChar.ToString());
            filepth = filepth.Replace(@"\", Path.DirectorySeparatorChar.ToString());
            var arr1 = filepth.Split(Path.DirectorySeparatorChar);

            var name = arr1[arr1.Length - 2];

            filepth = filepth.Replace(@"" + "" + Path.DirectorySeparatorChar + name + "" + Path.DirectorySeparatorChar + "Assets", Path.DirectorySeparatorChar + name + @"");
            filepth = filepth + Path.DirectorySeparatorChar + "Logs";

        }
        else {
            filepth = Application.dataPath + Path.DirectorySeparatorChar + "Logs";
        }


        return filepth;
    }
}
