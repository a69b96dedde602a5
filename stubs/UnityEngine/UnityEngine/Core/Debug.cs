// Stand-in for the Unity engine (UnityEngine), not the product: Debug, the log (handed to the host).
using System;

namespace UnityEngine
{
    /// <summary>
    /// Prefixes each log line with its level and passes it to Host.log; LogException ignores the
    /// context object, unlike Unity.
    /// </summary>
    public static class Debug
    {
        public static bool isDebugBuild { get { return Host.isDebugBuild; } }

        private static void Write(string line)
        {
            Host.log?.Invoke(line);
        }

        private static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }

        public static void Log(object message) { Write(Text(message)); }

        public static void LogWarning(object message) { Write("Warning: " + Text(message)); }
        public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }

        public static void LogError(object message) { Write("Error: " + Text(message)); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }

        public static void LogException(Exception exception) { Write("Exception: " + exception); }
        public static void LogException(Exception exception, Object context) { LogException(exception); }

        public static void Assert(bool condition, object message)
        {
            if (!condition)
                Write("Assertion failed: " + Text(message));
        }
    }
}
