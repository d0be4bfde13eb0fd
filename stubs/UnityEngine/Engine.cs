// The stand-in's player loop: it does what the Unity engine does around the game's scripts. It
// keeps the live objects, sends the messages (Awake, OnEnable, Start, Update, LateUpdate,
// FixedUpdate, OnDisable, OnDestroy), runs coroutines and Invoke timers, destroys at frame end,
// loads the scenes and builds the prefabs that the host registers. The host drives it a frame at
// a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
        static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<(Object obj, float due)> doomed = new List<(Object, float)>();
        static int buildDepth;
        static int assetDepth;
        static int sceneCounter;
        internal static int activeSceneHandle;
        internal static readonly Dictionary<int, (int index, string name)> loadedScenes = new Dictionary<int, (int, string)>();
        internal static AsyncOperation pendingLoad;

        /// <summary>Exceptions thrown by the game's scripts; Unity logs them and goes on.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Per-frame work of the other stand-ins (tweens, Spine tracks, physics).</summary>
        internal static event Action BeforeUpdate, AfterUpdate, FixedStep, OnReset;

        // ---- registration by the host ----

        public static void AddScene(int buildIndex, string name, Action build) => scenes[buildIndex] = (name, build);

        public static void AddPrefab(string path, Func<GameObject> build) => prefabBuilders[path] = build;

        internal static string SceneName(int index) => scenes.TryGetValue(index, out var s) ? s.name : null;

        internal static int SceneIndex(string name)
        {
            foreach (var kv in scenes)
                if (kv.Value.name == name) return kv.Key;
            if (int.TryParse(name, out int i) && scenes.ContainsKey(i)) return i;
            throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
        }

        // ---- the frame ----

        public static void Frame()
        {
            Physics2D.Init();
            Time.Advance();
            // One list a frame; each call checks that the script is still active and enabled.
            var scripts = Behaviours();
            if (Time.timeScale > 0)
            {
                // FixedUpdate runs exactly once per frame whenever timeScale is above zero. Unity
                // instead runs it zero or more times a frame, as fixed time builds up.
                FixedStep?.Invoke();
                foreach (var mb in scripts) if (mb.started && mb.isActiveAndEnabled) Call(mb, "FixedUpdate");
            }
            // Start comes after this frame's FixedUpdate pass, and that pass skips unstarted
            // scripts. So a new script's first FixedUpdate falls in the frame after its Start,
            // whereas Unity calls Start before the first FixedUpdate of the same frame.
            foreach (var mb in scripts)
                if (!mb.started && mb.isActiveAndEnabled)
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
            foreach (var mb in scripts) if (mb.started && mb.isActiveAndEnabled) Call(mb, "Update");
            RunInvokes();
            RunCoroutines(false);
            BeforeUpdate?.Invoke();
            AfterUpdate?.Invoke();
            foreach (var mb in scripts) if (mb.started && mb.isActiveAndEnabled) Call(mb, "LateUpdate");
            RunCoroutines(true);
            AdvanceLoad();
            RunDestroys();
            Input.EndFrame();
        }

        public static void Frames(int n)
        {
            for (int i = 0; i < n && !QuitRequested; i++) Frame();
        }

        /// <summary>Runs frames for the given seconds of unscaled time.</summary>
        public static void Wait(float seconds) => Frames(Mathf.CeilToInt(seconds / FrameTime));

        static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (var g in objects.ToArray())
                if (!g.destroyed && g.activeInHierarchy)
                    foreach (var c in g.components)
                        if (c is MonoBehaviour mb && !mb.destroyed && mb.awoken) list.Add(mb);
            return list;
        }

        /// <summary>Destroys every object and forgets the loaded assets, as a restart of the app does.</summary>
        public static void Reset()
        {
            // Objects made by OnDisable/OnDestroy while tearing down (a singleton looked up again) go too.
            for (int i = 0; i < 5; i++)
                foreach (var g in objects.ToArray()) if (!g.destroyed && g.transform.parent == null) DestroyNow(g);
            objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            doomed.Clear();
            prefabs.Clear();
            Resources.ClearAssets();
            loadedScenes.Clear();
            pendingLoad = null;
            buildDepth = assetDepth = 0;
            Errors.Clear();
            QuitRequested = false;
            Time.Reset();
            Input.Reset();
            OnReset?.Invoke();
            PlayerPrefs.Reload();
        }

        /// <summary>The PlayerPrefs as they stand, saved or not.</summary>
        public static string PrefsJson() => PlayerPrefs.Json();

        public static void Quit()
        {
            foreach (var mb in Behaviours()) Call(mb, "OnApplicationQuit");
            PlayerPrefs.Save();
            QuitRequested = true;
        }

        /// <summary>Sends OnApplicationPause(paused) to every active script, as the phone does on leaving and returning.</summary>
        public static void Pause(bool paused)
        {
            foreach (var mb in Behaviours()) Call(mb, "OnApplicationPause", paused);
        }

        // ---- object registry ----

        internal static void Register(GameObject go)
        {
            if (assetDepth > 0) go.isAsset = true;
            else
            {
                go.sceneHandle = activeSceneHandle;
                objects.Add(go);
            }
            if (buildDepth > 0 || assetDepth > 0)
            {
                go.built = true;
                created?.Invoke(go);
            }
        }

        /// <summary>The live scene objects, roots in creation order, each followed by its children.</summary>
        internal static IEnumerable<GameObject> LiveObjects() => objects.Where(g => !g.destroyed).ToArray();

        /// <summary>The live root objects of the loaded scene and of DontDestroyOnLoad.</summary>
        public static GameObject[] Roots() => objects.Where(g => !g.destroyed && g.transform.parent == null).ToArray();

        internal static int RootIndex(GameObject go) => objects.Where(g => !g.destroyed && g.transform.parent == null).ToList().IndexOf(go);

        internal static IEnumerable<GameObject> SceneRoots(int handle) =>
            objects.Where(g => !g.destroyed && g.transform.parent == null && g.scene.handle == handle);

        internal static GameObject FindByName(string name)
        {
            var parts = name.Trim('/').Split('/');
            foreach (var g in LiveObjects())
            {
                if (!g.activeInHierarchy) continue;
                var t = g.transform;
                int i = parts.Length - 1;
                while (i >= 0 && t != null && t.gameObject.name == parts[i]) { t = t.parent; i--; }
                if (i < 0 && (!name.StartsWith("/") || t == null)) return g;
            }
            return null;
        }

        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
        {
            foreach (var g in LiveObjects())
            {
                if (!includeInactive && !g.activeInHierarchy) continue;
                if (type.IsInstanceOfType(g)) yield return g;
                foreach (var c in g.components.ToArray())
                    if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        internal static IEnumerable<Object> AllObjects(Type type)
        {
            var found = FindObjects(type, true).ToList();
            foreach (var p in prefabs.Values)
                foreach (var g in p.transform.Walk(true))
                {
                    if (type.IsInstanceOfType(g)) found.Add(g);
                    found.AddRange(g.components.Where(c => type.IsInstanceOfType(c)));
                }
            found.AddRange(Resources.LoadedAssets().Where(type.IsInstanceOfType));
            return found;
        }

        // ---- messages ----

        static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name, int maxArgs)
        {
            if (methodCache.TryGetValue((type, name), out var m)) return m != null && m.GetParameters().Length <= maxArgs ? m : null;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && !x.IsGenericMethodDefinition).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
                if (m != null) break;
            }
            methodCache[(type, name)] = m;
            return m != null && m.GetParameters().Length <= maxArgs ? m : null;
        }

        /// <summary>Calls a Unity message on a script when it has one; an exception is logged, not thrown.</summary>
        internal static object Call(MonoBehaviour mb, string message, params object[] args)
        {
            if (mb.destroyed) return null;
            var m = FindMethod(mb.GetType(), message, args.Length);
            if (m == null) return null;
            try
            {
                var r = m.Invoke(mb, m.GetParameters().Length == 0 ? null : args.Take(m.GetParameters().Length).ToArray());
                if (r is IEnumerator e && (message == "Start" || message.StartsWith("On"))) StartCoroutine(mb, e);
                return r;
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            return null;
        }

        internal static void Send(GameObject go, string message, object value)
        {
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb) Call(mb, message, value == null ? new object[0] : new[] { value });
        }

        static void Wake(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed || !go.activeInHierarchy) continue;
                if (!mb.awoken)
                {
                    mb.awoken = true;
                    Call(mb, "Awake");
                }
                if (mb.enabled && !mb.enableSent && !mb.destroyed && go.activeInHierarchy)
                {
                    mb.enableSent = true;
                    Call(mb, "OnEnable");
                }
            }
        }

        static void Sleep(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || !mb.enableSent) continue;
                mb.enableSent = false;
                Call(mb, "OnDisable");
                StopCoroutines(mb);
            }
        }

        static bool Quiet(GameObject go) => go.isAsset || buildDepth > 0 || go.cloning;

        // Sends Awake/OnEnable or OnDisable to every object whose activeInHierarchy changed.
        internal static void ActivationChanged(GameObject go, bool before)
        {
            if (Quiet(go) || go.destroyed) return;
            bool after = go.activeInHierarchy;
            if (before == after) return;
            foreach (var g in Subtree(go)) if (after) Wake(g); else Sleep(g);
        }

        static IEnumerable<GameObject> Subtree(GameObject go)
        {
            yield return go;
            foreach (var c in go.transform.children.ToArray())
                if (c.gameObject.activeSelf)
                    foreach (var g in Subtree(c.gameObject)) yield return g;
        }

        internal static void Reparented(GameObject go, bool before) => ActivationChanged(go, before);

        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour && !Quiet(c.gameObject) && c.gameObject.activeInHierarchy) Wake(c.gameObject);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || Quiet(b.gameObject) || !b.gameObject.activeInHierarchy || !mb.awoken) return;
            if (mb.enabled && !mb.enableSent)
            {
                mb.enableSent = true;
                Call(mb, "OnEnable");
            }
            else if (!mb.enabled && mb.enableSent)
            {
                mb.enableSent = false;
                Call(mb, "OnDisable");
            }
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object obj, float t) => doomed.Add((obj, Time.time + t));

        static void RunDestroys()
        {
            var due = doomed.Where(d => d.due <= Time.time).ToList();
            doomed.RemoveAll(d => d.due <= Time.time);
            foreach (var d in due) DestroyNow(d.obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            if (obj is GameObject go)
            {
                foreach (var c in go.transform.children.ToArray()) DestroyNow(c.gameObject);
                if (go.activeInHierarchy && !go.isAsset) Sleep(go);
                foreach (var c in go.components.ToArray())
                    if (c is MonoBehaviour mb && mb.awoken) Call(mb, "OnDestroy");
                go.transform.parentT?.children.Remove(go.transform);
                foreach (var c in go.components) Forget(c);
                go.destroyed = true;
                objects.Remove(go);
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour mb)
                {
                    if (mb.enableSent) { mb.enableSent = false; Call(mb, "OnDisable"); }
                    if (mb.awoken) Call(mb, "OnDestroy");
                }
                c.gameObject.components.Remove(c);
                Forget(c);
            }
            else obj.destroyed = true;
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb);
                invokes.RemoveAll(i => i.owner == mb);
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!mb.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = mb, root = routine };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            while (!co.done)
            {
                var top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(co);
                    return;
                }
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) Finish(co);
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.wait = y;
                co.frame = Time.frameCount;
                if (y is WaitForSeconds ws) co.until = Time.time + ws.seconds;
                if (y is WaitForSecondsRealtime wr) co.until = Time.unscaledTime + wr.waitTime;
                return;
            }
        }

        static void Finish(Coroutine co)
        {
            co.done = true;
            coroutines.Remove(co);
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            switch (co.wait)
            {
                case WaitForEndOfFrame _: return endOfFrame;
                case WaitForSeconds _: return !endOfFrame && Time.time >= co.until && Time.frameCount > co.frame;
                case WaitForSecondsRealtime _: return !endOfFrame && Time.unscaledTime >= co.until - 1e-4f && Time.frameCount > co.frame;
                case CustomYieldInstruction c: return !endOfFrame && !c.keepWaiting;
                case Coroutine other: return !endOfFrame && other.done;
                case AsyncOperation op: return !endOfFrame && op.isDone;
                // Null and WaitForFixedUpdate land here. Both resume in the next frame's coroutine
                // pass after Update, whereas Unity resumes a WaitForFixedUpdate right after the
                // physics step.
                default: return !endOfFrame && Time.frameCount > co.frame;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { Finish(co); continue; }
                if (Ready(co, endOfFrame)) Step(co);
            }
        }

        internal static void StopCoroutine(MonoBehaviour mb, Coroutine co)
        {
            if (co != null && co.owner == mb) Finish(co);
        }

        internal static void StopCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            foreach (var co in coroutines.ToArray())
                if (co.owner == mb && co.root == routine) Finish(co);
        }

        internal static void StopCoroutine(MonoBehaviour mb, string name)
        {
            foreach (var co in coroutines.ToArray())
                if (co.owner == mb && co.root.GetType().Name.Contains("<" + name + ">")) Finish(co);
        }

        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (var co in coroutines.ToArray())
                if (co.owner == mb) Finish(co);
        }

        // ---- Invoke ----

        class InvokeEntry
        {
            public MonoBehaviour owner;
            public string method;
            public float due, repeat;
        }

        internal static void AddInvoke(MonoBehaviour mb, string method, float time, float repeat) =>
            invokes.Add(new InvokeEntry { owner = mb, method = method, due = Time.time + time, repeat = repeat });

        internal static void CancelInvoke(MonoBehaviour mb, string method) =>
            invokes.RemoveAll(i => i.owner == mb && (method == null || i.method == method));

        internal static bool IsInvoking(MonoBehaviour mb, string method) =>
            invokes.Any(i => i.owner == mb && (method == null || i.method == method));

        static void RunInvokes()
        {
            foreach (var i in invokes.ToArray())
            {
                if (!invokes.Contains(i) || i.due > Time.time) continue;
                if (i.owner.destroyed) { invokes.Remove(i); continue; }
                if (i.repeat > 0) i.due += i.repeat;
                else invokes.Remove(i);
                if (FindMethod(i.owner.GetType(), i.method, 0) == null)
                    Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
                else Call(i.owner, i.method);
            }
        }

        // ---- scenes ----

        internal static void RequestLoad(AsyncOperation op)
        {
            pendingLoad = op;
        }

        static void AdvanceLoad()
        {
            var op = pendingLoad;
            if (op == null) return;
            // Progress climbs 0.3 a frame and stops at 0.9 (0.3, 0.6, 0.9). An allowed load
            // therefore builds its scene in the third frame's AdvanceLoad and then reports 1 and
            // isDone, while Unity's timing follows the real load. With allowSceneActivation off,
            // progress holds at 0.9, as it does in Unity.
            if (op.progress < 0.9f) op.progress = Math.Min(0.9f, op.progress + 0.3f);
            if (op.progress >= 0.9f && op.allowSceneActivation)
            {
                pendingLoad = null;
                LoadNow(op.sceneIndex);
                op.progress = 1;
                op.isDone = true;
                op.Completed();
            }
        }

        /// <summary>Unloads the current scene (all but DontDestroyOnLoad objects) and builds the scene registered under the index.</summary>
        public static void LoadNow(int index)
        {
            if (!scenes.TryGetValue(index, out var scene)) throw new ArgumentException("Scene with build index " + index + " is not registered");
            foreach (var g in objects.ToArray())
                if (!g.destroyed && g.transform.parent == null && !g.dontDestroy) DestroyNow(g);
            loadedScenes.Remove(activeSceneHandle);
            activeSceneHandle = ++sceneCounter;
            loadedScenes[activeSceneHandle] = (index, scene.name);
            Time.sceneStart = Time.time;
            var created = Build(() => scene.build(), false);
            foreach (var g in created.Where(g => g.transform.parent == null).ToArray())
                if (!g.destroyed && g.activeInHierarchy) foreach (var x in Subtree(g)) Wake(x);
            SceneManager.RaiseLoaded(new Scene(activeSceneHandle));
        }

        // Runs a builder with messages held back, then fills the null serialized fields of what it made.
        static List<GameObject> Build(Action build, bool asset)
        {
            int before = objects.Count;
            var made = new List<GameObject>();
            buildDepth++;
            if (asset) assetDepth++;
            try
            {
                Action<GameObject> track = g => made.Add(g);
                created += track;
                try { build(); }
                finally { created -= track; }
                Serializer.FillScene(made);
            }
            finally
            {
                buildDepth--;
                if (asset) assetDepth--;
            }
            return made;
        }

        static event Action<GameObject> created;

        internal static GameObject LoadPrefab(string path)
        {
            if (prefabs.TryGetValue(path, out var p) && !p.destroyed) return p;
            if (!prefabBuilders.TryGetValue(path, out var build)) return null;
            GameObject root = null;
            Build(() => root = build(), true);
            prefabs[path] = root;
            return root;
        }

        internal static IEnumerable<GameObject> LoadPrefabs(string folder)
        {
            var prefix = folder.TrimEnd('/') + "/";
            return prefabBuilders.Keys.Where(k => k.StartsWith(prefix) && !k.Substring(prefix.Length).Contains("/"))
                .OrderBy(k => k).Select(LoadPrefab).ToList();
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, Transform parent, bool worldStays, (Vector3 pos, Quaternion rot)? at)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is ScriptableObject so) return Serializer.CloneAsset(so);
            if (!(original is GameObject) && !(original is Component))
                return (Object)Serializer.CopyValue(original, new Dictionary<object, object>(), true);
            var srcGo = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>();
            var copy = Serializer.CloneTree(srcGo, map);
            copy.name = srcGo.name + "(Clone)";
            var t = copy.transform;
            if (parent != null)
            {
                var wp = t.localPosition;
                t.parentT = parent;
                parent.children.Add(t);
                if (worldStays && !at.HasValue) t.position = wp;
            }
            if (at.HasValue)
            {
                t.position = at.Value.pos;
                t.rotation = at.Value.rot;
            }
            foreach (var g in copy.transform.Walk(true)) g.cloning = false;
            if (!Quiet(copy) && copy.activeInHierarchy) foreach (var g in Subtree(copy)) Wake(g);
            return original is GameObject ? copy : (Object)map[original];
        }

        // ---- pointer and keys, fed by the host ----

        /// <summary>The objects that the last tap hit, topmost first; GraphicRaycaster.Raycast answers them.</summary>
        internal static readonly List<GameObject> lastHit = new List<GameObject>();

        /// <summary>Clicks an object as a finger would: its pointer handlers and Button, then a frame with the mouse button down.</summary>
        public static void Tap(GameObject target)
        {
            var screen = Camera.main != null ? Camera.main.WorldToScreenPoint(target.transform.position) : target.transform.position;
            // Unity's raycaster skips a Graphic whose raycastTarget is off: the finger hits nothing.
            var graphic = target.GetComponent<UI.Graphic>();
            bool hit = graphic == null || graphic.raycastTarget;
            Input.Press(screen);
            if (hit)
            {
                for (var t = target.transform; t != null; t = t.parent) lastHit.Add(t.gameObject);
                EventSystems.ExecuteEvents.Pointer(target, screen, true);
            }
            Frame();
            Input.Release(screen);
            if (hit) EventSystems.ExecuteEvents.Pointer(target, screen, false);
            Frame();
        }
    }
}
