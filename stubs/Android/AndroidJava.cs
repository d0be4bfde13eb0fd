// Stand-in for Unity's bridge to the Android activity (AndroidJavaClass / AndroidJavaObject /
// AndroidJavaProxy): calls are printed; the activity object is the one stand-in activity.
using System;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public readonly string className;

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public virtual void Call(string methodName, params object[] args) =>
            Console.WriteLine("Android " + className + "." + methodName + "(" + string.Join(", ", args.Select(a => a?.ToString())) + ")");

        public virtual T Call<T>(string methodName, params object[] args)
        {
            Call(methodName, args);
            return default;
        }

        public void CallStatic(string methodName, params object[] args) => Call(methodName, args);

        public T CallStatic<T>(string methodName, params object[] args) => Call<T>(methodName, args);

        public virtual T GetStatic<T>(string fieldName) =>
            typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className + "." + fieldName) : default;

        public T Get<T>(string fieldName) => default;

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public class AndroidJavaProxy
    {
        public readonly string javaInterface;
        public AndroidJavaProxy(string javaInterface) { this.javaInterface = javaInterface; }
    }
}
