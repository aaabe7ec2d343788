/*
 * Static logging helpers that tag each message with a level name and the calling method, then
 * write it through UnityEngine.Debug.Log. The six public level methods each forward straight to
 * doLog, which reads the stack trace to find the caller, so the call depth between caller and
 * doLog must stay at one wrapper. DumpList writes a list between opening and closing marker lines.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Logger : MonoBehaviour
{

    /// <summary>
    /// Numeric levels passed to doLog; each maps to the level tag of the same name in the output
    /// line.
    /// </summary>
    public const int TRACE = 0;
    public const int DEBUG = 1;
    public const int INFO = 2;
    public const int WARN = 3;
    public const int ERROR = 4;
    public const int FATAL = 5;

    public static void Trace(string msg)
    {
        doLog(TRACE, msg);
    }

    public static void Debug(string msg)
    {
        doLog(DEBUG, msg);
    }

    public static void Info(string msg)
    {
        doLog(INFO, msg);
    }

    public static void Warn(string msg)
    {
        doLog(WARN, msg);
    }

    public static void Error(string msg)
    {
        doLog(ERROR, msg);
    }

    public static void Fatal(string msg)
    {
        doLog(FATAL, msg);
    }

    private static void doLog(int level, string msg)
    {
        System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace();
        // Frame 0 is doLog and frame 1 is the public wrapper such as Info, so frame 2 is the code
        // that called the wrapper; calling doLog through any other path shifts which method is
        // reported.
        System.Reflection.MethodBase method = st.GetFrame(2).GetMethod();
        string strLevel = string.Empty;

        switch (level)
        {
            case TRACE:
                strLevel = "TRACE";
                break;

            case DEBUG:
                strLevel = "DEBUG";
                break;

            case INFO:
                strLevel = "INFO";
                break;

            case WARN:
                strLevel = "WARN";
                break;

            case ERROR:
                strLevel = "ERROR";
                break;

            case FATAL:
                strLevel = "FATAL";
                break;

            default:

                break;
        }


        // Example: Info("ready") called from method Start of class Game logs
        // "[LOGGER][INFO][Game][Start] ready [current local time]".
        UnityEngine.Debug.Log(string.Format("[LOGGER][{0}][{1}][{2}] {3} [{4}]", strLevel, method.ReflectedType.Name, method.Name, msg, DateTime.Now));
    }

    /// <summary>
    /// Writes each element on its own line tagged with desc, between start and end markers; an
    /// empty list yields just the two marker lines.
    /// </summary>
    public static void DumpList(List<int> list, string desc = "")
    {
        UnityEngine.Debug.Log(string.Format("[LOGGER][DUMP][{0}]------------------------------------>", desc));
        foreach (int info in list)
        {
            UnityEngine.Debug.Log(string.Format("[LOGGER][DUMP][{0}]{1}", desc, info));
        }
        UnityEngine.Debug.Log(string.Format("[LOGGER][DUMP][{0}]<------------------------------------", desc));
    }

    /// <summary>
    /// Same output layout as the integer overload, for string elements.
    /// </summary>
    public static void DumpList(List<string> list, string desc = "")
    {
        UnityEngine.Debug.Log(string.Format("[LOGGER][DUMP][{0}]------------------------------------>", desc));
        foreach (string info in list)
        {
            UnityEngine.Debug.Log(string.Format("[LOGGER][DUMP][{0}]{1}", desc, info));
        }
        UnityEngine.Debug.Log(string.Format("[LOGGER][DUMP][{0}]<------------------------------------", desc));
    }
}
