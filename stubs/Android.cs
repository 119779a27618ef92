// Stand-in for Unity's bridge to Android's Java classes. There is no Java here: each call prints
// "[android] <class>.<member>(<arguments>)", hands back a stand-in object where one is asked for
// and the default value otherwise, and runs a runnable handed to it at once, as the UI thread would.
using System;
using System.Linq;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject
    {
        protected string mClassName;

        public AndroidJavaObject(string className)
        {
            mClassName = className;
        }

        public void Call(string methodName, params object[] args)
        {
            Report<object>(methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return Report<T>(methodName, args);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return Report<T>(methodName, args);
        }

        public T GetStatic<T>(string fieldName)
        {
            return Report<T>(fieldName, new object[0]);
        }

        /// <summary>
        /// A stand-in object is named after the member that gave it.
        /// </summary>
        protected T Report<T>(string member, object[] args)
        {
            Console.WriteLine("[android] {0}.{1}({2})", mClassName, member, string.Join(", ", args.Select(arg => arg is Delegate ? arg.GetType().Name : arg)));
            foreach (var runnable in args.OfType<AndroidJavaRunnable>())
            {
                runnable();
            }
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(member) : default(T);
        }

        public override string ToString()
        {
            return mClassName;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
