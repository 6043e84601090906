// Stands in for Unity's engine: Debug (log lines printed and kept in EngineHost.log) and the script attributes.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Writes lines to the console and EngineHost.log; LogError adds an "Error: " prefix that
    /// Unity's console doesn't show.
    /// </summary>
    public static class Debug
    {
        static void Write(string line)
        {
            Console.WriteLine(line);
            EngineHost.log.Add(line);
        }
        public static void Log(object message) => Write(message?.ToString() ?? "Null");
        public static void LogError(object message) => Write("Error: " + message);
        public static void LogException(Exception exception) => Write(exception.ToString());
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }
}
