// Stand-in for UnityEngine's Debug (Unity engine, not available here): logging through EngineHost.Logged (echoed to Console.Out).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        private static string Text(object message) => message == null ? "Null" : message.ToString();

        public static void Log(object message) => EngineHost.Log(LogType.Log, Text(message));
        public static void LogWarning(object message) => EngineHost.Log(LogType.Warning, Text(message));
        public static void LogError(object message) => EngineHost.Log(LogType.Error, Text(message));
        /// <summary>
        /// The context is dropped here; in Unity, clicking the message selects that object.
        /// </summary>
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogException(Exception exception) => EngineHost.Log(LogType.Exception, exception.ToString());
        public static void LogException(Exception exception, Object context) => LogException(exception);

        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
    }
}
