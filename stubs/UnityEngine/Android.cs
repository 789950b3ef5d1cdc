// Stand-in for UnityEngine's AndroidJavaObject/AndroidJavaClass: records each call and returns default values (there is no Java side here).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message)
        {
        }
    }

    public class AndroidJavaObject : IDisposable
    {
        public static readonly List<string> CallLog = new List<string>();

        internal readonly string javaName;

        public AndroidJavaObject(string className, params object[] args)
        {
            javaName = className;
            Record("new " + className, args);
        }

        internal AndroidJavaObject(string javaName, bool quiet)
        {
            this.javaName = javaName;
        }

        static void Record(string what, object[] args)
        {
            string text = what + "(" + string.Join(", ", (args ?? new object[0]).Select(a => a == null ? "null" : a is AndroidJavaObject j ? j.javaName : a.ToString())) + ")";
            lock (CallLog)
            {
                CallLog.Add(text);
            }
        }

        // A recording object for object results, so chained calls work; defaults otherwise.
        T Result<T>(string member)
        {
            if (typeof(AndroidJavaObject).IsAssignableFrom(typeof(T)))
            {
                return (T)(object)new AndroidJavaObject(javaName + "." + member, true);
            }
            return default(T);
        }

        public void Call(string methodName, params object[] args)
        {
            Record(javaName + "." + methodName, args);
            // runOnUiThread runs the runnable at once on the calling thread, whereas Unity hands
            // it to the activity, which runs it later on the Android UI thread.
            if (methodName == "runOnUiThread" && args != null && args.Length == 1 && args[0] is AndroidJavaRunnable run)
            {
                run();
            }
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Record(javaName + "." + methodName, args);
            return Result<T>(methodName + "()");
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Record(javaName + "." + methodName, args);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            Record(javaName + "." + methodName, args);
            return Result<T>(methodName + "()");
        }

        public T GetStatic<T>(string fieldName)
        {
            Record(javaName + ".get " + fieldName, null);
            return Result<T>(fieldName);
        }

        /// <summary>
        /// This releases nothing, whereas Unity's Dispose frees the Java reference.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, true)
        {
        }
    }
}
