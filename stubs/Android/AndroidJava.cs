// Stand-in for Unity's bridge to the Android activity (AndroidJavaClass / AndroidJavaObject /
// AndroidJavaProxy) and for the game's activity itself: calls are printed. UnityPlayer's
// currentActivity answers the Play Games sign-in as signed in, keeps the saved snapshot in a file
// next to the PlayerPrefs file and hands it back on load through UnitySendMessage, as its Java code
// does.
using System;
using System.Collections.Generic;
using System.IO;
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

        public virtual T GetStatic<T>(string fieldName)
        {
            if (typeof(T) != typeof(AndroidJavaObject)) return default;
            if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity") return (T)(object)new UnityActivity();
            return (T)(object)new AndroidJavaObject(className + "." + fieldName);
        }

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

    /// <summary>The game's activity: Play Games sign-in and snapshots, the store's rating page.</summary>
    class UnityActivity : AndroidJavaObject
    {
        /// <summary>The one saved snapshot, beside the PlayerPrefs file.</summary>
        internal static string SnapshotFile => Path.ChangeExtension(PlayerPrefs.FilePath, ".snapshot.json");

        public UnityActivity() : base("currentActivity") { }

        public override void Call(string methodName, params object[] args)
        {
            switch (methodName)
            {
                case "saveSnapshot":
                    File.WriteAllText(SnapshotFile, (string)args[0]);
                    Console.WriteLine("Android currentActivity.saveSnapshot: " + ((string)args[0]).Length + " characters kept");
                    UnityPlayer.UnitySendMessage("SaveDataWindow", "OnSnapshotSaved", "");
                    break;
                case "loadSnapshot":
                    base.Call(methodName, args);
                    UnityPlayer.UnitySendMessage("SyncDataWindow", "OnSnapshotLoaded", File.Exists(SnapshotFile) ? File.ReadAllText(SnapshotFile) : "");
                    break;
                default:
                    base.Call(methodName, args);
                    break;
            }
        }

        public override T Call<T>(string methodName, params object[] args)
        {
            base.Call(methodName, args);
            return methodName == "SignInPlayGamesService" ? (T)(object)true : default;
        }
    }

    /// <summary>UnityPlayer.UnitySendMessage: the message reaches the named active object on the next frame.</summary>
    static class UnityPlayer
    {
        static readonly List<(string objectName, string methodName, string message)> queue = new List<(string, string, string)>();

        static UnityPlayer()
        {
            Engine.BeforeUpdate += Deliver;
            Engine.OnReset += queue.Clear;
        }

        internal static void UnitySendMessage(string objectName, string methodName, string message) => queue.Add((objectName, methodName, message));

        static void Deliver()
        {
            var due = queue.ToArray();
            queue.Clear();
            foreach (var (objectName, methodName, message) in due)
            {
                var go = GameObject.Find(objectName);
                if (go == null) Console.WriteLine("UnitySendMessage: object " + objectName + " not found");
                else go.SendMessage(methodName, message);
            }
        }
    }
}
