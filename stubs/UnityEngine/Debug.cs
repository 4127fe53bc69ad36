// Stand-in for the game engine (UnityEngine): log output to standard output/error and the log event.
using System;

namespace UnityEngine
{
    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }

    public static class Debug
    {
        private static readonly object writeLock = new object();

        public static void Log(object message)
        {
            Write(LogType.Log, message == null ? "Null" : message.ToString(), string.Empty);
        }

        public static void LogWarning(object message)
        {
            Write(LogType.Warning, message == null ? "Null" : message.ToString(), string.Empty);
        }

        public static void LogError(object message)
        {
            Write(LogType.Error, message == null ? "Null" : message.ToString(), string.Empty);
        }

        public static void LogException(Exception exception)
        {
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? string.Empty);
        }

        private static void Write(LogType type, string message, string stackTrace)
        {
            lock (writeLock)
            {
                // Log and Warning go to standard output and the rest to standard error, while
                // Unity writes all of them to its console and player log.
                if (type == LogType.Log || type == LogType.Warning)
                {
                    Console.Out.WriteLine(message);
                }
                else
                {
                    Console.Error.WriteLine(type + ": " + message);
                }
            }
            Application.RaiseLog(message, stackTrace, type);
        }
    }
}
