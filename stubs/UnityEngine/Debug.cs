// Stand-in for UnityEngine.Debug: messages go to the console and to Debug.logs; unityLogger.logEnabled = false logs nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public interface ILogger
    {
        bool logEnabled { get; set; }
    }

    public static class Debug
    {
        sealed class Logger : ILogger
        {
            public bool logEnabled { get; set; } = true;
        }

        public static readonly List<string> logs = new List<string>();
        public static ILogger unityLogger { get; } = new Logger();

        public static void Log(object message) => Write("", message);
        /// <summary>
        /// In this stub the kind is a text prefix on the message; Unity keeps the text as given and
        /// records the log type separately.
        /// </summary>
        public static void LogWarning(object message) => Write("Warning: ", message);
        public static void LogError(object message) => Write("Error: ", message);
        public static void LogException(Exception exception) => Write("Exception: ", exception);

        static void Write(string kind, object message)
        {
            if (!unityLogger.logEnabled) return;
            string line = kind + (message?.ToString() ?? "Null");
            logs.Add(line);
            Console.WriteLine(line);
        }
    }
}
