// Stand-in for UnityEngine.Debug: writes log lines to a text writer (standard error unless set).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Debug
    {
        public static TextWriter logWriter = Console.Error;
        public static int errorCount;

        static void Write(string kind, object message)
        {
            if (kind == "Error: ") errorCount++;
            logWriter.WriteLine(kind + message);
        }
        public static void Log(object message) { Write("", message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }
        public static void LogException(Exception exception) { Write("Error: ", exception); }
        public static void Assert(bool condition, object message) { if (!condition) Write("Error: ", message); }
        /// <summary>
        /// DrawLine does nothing in this stub, while Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0f, bool depthTest = true) { }
    }
}
