// Stand-in for UnityEngine.SceneManagement: the scenes are the host's registered builders;
// LoadScene replaces the current scene at frame end, LoadSceneAsync does it once its
// allowSceneActivation is set.
using System;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal Scene(int handle) { this.handle = handle; }
        public int handle { get; }
        public string name => Engine.loadedScenes.TryGetValue(handle, out var s) ? s.name : handle == -1 ? "DontDestroyOnLoad" : null;
        public int buildIndex => Engine.loadedScenes.TryGetValue(handle, out var s) ? s.index : -1;
        public bool isLoaded => Engine.loadedScenes.ContainsKey(handle);
        public bool IsValid() => handle != 0;
        public int rootCount => GetRootGameObjects().Length;
        public GameObject[] GetRootGameObjects() => Engine.SceneRoots(handle).ToArray();
        public static bool operator ==(Scene a, Scene b) => a.handle == b.handle;
        public static bool operator !=(Scene a, Scene b) => a.handle != b.handle;
        public override bool Equals(object o) => o is Scene s && s.handle == handle;
        public override int GetHashCode() => handle;
    }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        internal static void RaiseLoaded(Scene s) => sceneLoaded?.Invoke(s, LoadSceneMode.Single);

        /// <summary>
        /// Always 1 here, while Unity counts every loaded scene, additive ones included.
        /// </summary>
        public static int sceneCount => 1;
        /// <summary>
        /// Only build indices 0 to 31 are probed.
        /// </summary>
        public static int sceneCountInBuildSettings => Enumerable.Range(0, 32).Count(i => Engine.SceneName(i) != null);

        public static Scene GetActiveScene() => new Scene(Engine.activeSceneHandle);

        // A plain load happens at the end of the frame.
        public static void LoadScene(int sceneBuildIndex) => LoadSceneAsync(sceneBuildIndex).progress = 0.9f;

        public static void LoadScene(string sceneName) => LoadSceneAsync(sceneName).progress = 0.9f;

        /// <summary>
        /// The mode is ignored, so an Additive load replaces the current scene here instead of
        /// adding to it as in Unity.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) => LoadSceneAsync(sceneBuildIndex);

        public static void LoadScene(string sceneName, LoadSceneMode mode) => LoadSceneAsync(sceneName);

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            if (Engine.SceneName(sceneBuildIndex) == null)
                throw new ArgumentException("Scene with build index " + sceneBuildIndex + " couldn't be loaded because it has not been added to the build settings");
            var op = new AsyncOperation { sceneIndex = sceneBuildIndex };
            Engine.RequestLoad(op);
            return op;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(Engine.SceneIndex(sceneName));

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => LoadSceneAsync(sceneName);
    }
}
