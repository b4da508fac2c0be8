// Stands in for the Unity engine: UnityEngine.Debug.
using System;

namespace UnityEngine
{
    /// <summary>
    /// The log, written to standard error (standard output is the host's screen).
    /// </summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(Text(message));
        }

        public static void LogWarning(object message)
        {
            Console.Error.WriteLine("Warning: " + Text(message));
        }

        public static void LogError(object message)
        {
            EngineHost.Errors.Add(Text(message));
            Console.Error.WriteLine("Error: " + Text(message));
        }

        public static void LogException(Exception exception)
        {
            EngineHost.Errors.Add(exception.ToString());
            Console.Error.WriteLine("Exception: " + exception);
        }

        private static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }
    }
}
