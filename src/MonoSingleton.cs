using UnityEngine;

/// <summary>
/// MonoBehavior单例模板
/// </summary>
/// <typeparam name="T">单例类型</typeparam>
public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    /// <summary>
    /// 已经初始化好的，可以使用的实例
    /// </summary>
    private static T instance;

    /// <summary>
    /// 单例实例类对象
    /// </summary>
    public static T Instance
    {
        // Prefers an instance already in the scene and creates a new GameObject only if none is
        // found.
        get
        {
            // Unity's == null, unlike ??, also takes a destroyed instance for null, so it is found
            // or created again.
            instance = instance != null ? instance : FindObjectOfType<T>();
            instance = instance != null ? instance : new GameObject(typeof(T) + "").AddComponent<T>();
            return instance;
        }
    }

    /// <summary>
    /// 程序退出，销毁实例防止进程残存
    /// </summary>
    private void OnApplicationQuit()
    {
        // Cleared on quit so the getter does not hand out a destroyed object during teardown.
        instance = null;
    }
}
