// Stand-in for UnityEngine.Debug (Unity engine, not available here): lines go to the host's output.
using System;
using UnityEngine.StandIn;

namespace UnityEngine
{
    /// <summary>
    /// Log calls print a tagged line to the host and ignore the context object; LogException prints
    /// the type, message and up to six stack lines, skipping reflection frames.
    /// </summary>
    public static class Debug
    {
        static string Text(object message) { return message == null ? "Null" : message.ToString(); }

        public static void Log(object message) { Host.Print("[log] " + Text(message)); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogWarning(object message) { Host.Print("[warning] " + Text(message)); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
        public static void LogError(object message) { Host.Print("[error] " + Text(message)); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }

        public static void LogException(Exception exception)
        {
            var text = exception.GetType().Name + ": " + exception.Message;
            var stack = exception.StackTrace;
            if (!string.IsNullOrEmpty(stack))
            {
                int n = 0;
                foreach (var line in stack.Split('\n'))
                {
                    var l = line.Trim();
                    if (l.Length == 0 || l.StartsWith("at System.Reflection.") || l.StartsWith("at InvokeStub_")) continue;
                    if (++n > 6) break;
                    text += "\n  " + l;
                }
            }
            Host.Print("[error] " + text);
        }

        public static void LogException(Exception exception, Object context) { LogException(exception); }

        public static void Assert(bool condition) { if (!condition) LogError("Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) LogError(message); }

        /// <summary>
        /// The draw calls draw nothing here; Unity shows the lines in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }

        public static bool isDebugBuild { get { return true; } }
    }
}
