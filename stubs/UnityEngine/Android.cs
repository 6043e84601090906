// Stand-in for Unity's engine: AndroidJavaClass/AndroidJavaObject; there is no Android here, each call is printed and kept in EngineHost.nativeCalls.
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject : System.IDisposable
    {
        readonly string className;

        // Prints "Android: <class>.<method>(<args>)", strings in quotes; a field read has no brackets.
        void Record(string member, object[] args)
        {
            string line = "Android: " + className + "." + member + (args == null ? "" : "(" + string.Join(", ", args.Select(Format)) + ")");
            EngineHost.NativeCall(line);
        }

        static string Format(object arg)
        {
            if (arg == null)
                return "null";
            if (arg is string)
                return "\"" + arg + "\"";
            return System.Convert.ToString(arg, CultureInfo.InvariantCulture);
        }

        // An object asked for stands for that field or result, so calls on it are recorded too.
        T Answer<T>(string member)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
                return (T)(object)new AndroidJavaObject(false, className + "." + member);
            return default(T);
        }

        // Made without a record: a class handle, or an object handed back by a call.
        protected AndroidJavaObject(bool silent, string className)
        {
            this.className = className;
        }

        public void Call(string methodName, params object[] args) { Record(methodName, args); }
        public T GetStatic<T>(string fieldName) { Record(fieldName, null); return Answer<T>(fieldName); }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(false, className)
        {
        }
    }
}
