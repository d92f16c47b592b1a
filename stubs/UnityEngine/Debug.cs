// Stand-in for UnityEngine.Debug and UnityEngine.Gizmos (Unity engine is not available here): each log call
// writes one line to Console.Out (read at call time, so tests may Console.SetOut); drawing calls do nothing.
using System;

namespace UnityEngine
{
    public static class Debug
    {

        static string Text(object message)
        {
            string s = message == null ? "Null" : (message is Object o && !o ? "null" : message.ToString());
            return (s ?? "").Replace("\r\n", "\\n").Replace("\n", "\\n").Replace("\r", "\\n");
        }
        static void Write(string prefix, object message) => Console.Out.WriteLine(prefix + Text(message));

        public static void Log(object message) => Write("", message);
        /// <summary>
        /// The context is ignored here; Unity uses it only to point the Console entry at that
        /// object.
        /// </summary>
        public static void Log(object message, Object context) => Write("", message);
        public static void LogWarning(object message) => Write("[Warning] ", message);
        public static void LogWarning(object message, Object context) => Write("[Warning] ", message);
        public static void LogError(object message) => Write("[Error] ", message);
        public static void LogError(object message, Object context) => Write("[Error] ", message);
        public static void LogException(Exception exception) => Engine.LogException(exception);
        public static void LogException(Exception exception, Object context) => Engine.LogException(exception);
        public static void Assert(bool condition) { if (!condition) Write("[Assert] ", "Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) Write("[Assert] ", message); }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
