// Stand-in for Unity's Android bridge (not Unity's code): there is no Java here, so each class and
// object records its class, its constructor arguments and the calls made on it, and each call that
// goes to the activity is written to the log with its arguments.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        readonly string className;
        readonly object[] args;
        readonly List<string> calls = new List<string>();
        internal bool isActivity;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            this.args = args;
        }

        public void Call(string methodName, params object[] args)
        {
            Record(methodName, args);
            if (isActivity) Host.Write("[android] activity." + calls[calls.Count - 1]);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Call(methodName, args);
            return default(T);
        }

        /// <summary>A static field: the activity for currentActivity, else the field's own name.</summary>
        public T GetStatic<T>(string fieldName)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
                return (T)(object)new AndroidJavaObject(className + "." + fieldName) { isActivity = fieldName == "currentActivity" };
            return (T)(object)(className + "." + fieldName);
        }

        /// <summary>A static call that returns an object gives an object of this class made from its arguments.</summary>
        public T CallStatic<T>(string methodName, params object[] args)
        {
            Record(methodName, args);
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className, args) : default(T);
        }

        void Record(string methodName, object[] args) { calls.Add(methodName + "(" + Join(args) + ")"); }

        static string Join(object[] values) { return string.Join(", ", System.Array.ConvertAll(values, v => v is string ? "\"" + v + "\"" : "" + v)); }

        public override string ToString()
        {
            return className + "(" + Join(args) + ")" + (calls.Count == 0 || isActivity ? "" : " { " + string.Join("; ", calls) + " }");
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
