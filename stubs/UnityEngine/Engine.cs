// Stand-in for the Unity player loop: object registry, MonoBehaviour life cycle, coroutines, frame step, scene loading (the Unity engine is not here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();        // live scene objects, creation order
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>(); // live scene behaviours, creation order
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
        static readonly List<GameObject> buildList = new List<GameObject>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();
        internal static int buildDepth;
        internal static int assetDepth;
        static bool initialized;
        static string pendingScene;

        public static event Action<float, float> FrameUpdate;
        public static event Action Resetting;

        public static bool QuitRequested { get; internal set; }

        // Runs the [RuntimeInitializeOnLoadMethod] methods once, then loads the first scene at once.
        public static void Boot(string firstScene)
        {
            // Every [RuntimeInitializeOnLoadMethod] method runs here, before the first scene is
            // built, whereas Unity's default load type runs them only after that scene's Awake
            // calls.
            Initialize();
            LoadSceneNow(firstScene);
        }

        // Runs the [RuntimeInitializeOnLoadMethod] methods, once per process.
        public static void Initialize()
        {
            if (!initialized)
            {
                initialized = true;
                RunInitializers();
            }
        }

        static void RunInitializers()
        {
            LoadReferencingAssemblies();
            List<MethodInfo> methods = new List<MethodInfo>();
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (asm.IsDynamic || !ReferencesUs(asm))
                {
                    continue;
                }
                Type[] types;
                try
                {
                    types = asm.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(t => t != null).ToArray();
                }
                foreach (Type t in types)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute), false) && m.GetParameters().Length == 0)
                        {
                            methods.Add(m);
                        }
                    }
                }
            }
            // The order is fixed here, by declaring type's full name and then by method name,
            // whereas Unity promises no order among these methods.
            foreach (MethodInfo m in methods.OrderBy(m => m.DeclaringType.FullName, StringComparer.Ordinal).ThenBy(m => m.Name, StringComparer.Ordinal))
            {
                m.Invoke(null, null);
            }
        }

        static bool ReferencesUs(Assembly asm)
        {
            string us = typeof(Engine).Assembly.GetName().Name;
            return asm == typeof(Engine).Assembly || asm.GetReferencedAssemblies().Any(r => r.Name == us);
        }

        // The game's assembly may not be loaded yet when the host only calls Boot: load the
        // assemblies next to the program (RunInitializers keeps those that reference this one).
        static void LoadReferencingAssemblies()
        {
            HashSet<string> loaded = new HashSet<string>(AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetName().Name));
            foreach (string file in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
            {
                if (loaded.Contains(Path.GetFileNameWithoutExtension(file)))
                {
                    continue;
                }
                try
                {
                    Assembly.Load(AssemblyName.GetAssemblyName(file));
                }
                catch (Exception)
                {
                    // not a loadable .NET assembly
                }
            }
        }

        /// <summary>
        /// Behaviours get only Start, Update and LateUpdate in a frame; FixedUpdate and OnGUI,
        /// which Unity calls, never run here.
        /// </summary>
        public static void Step(float deltaSeconds)
        {
            Input.BeginFrame();
            Time.Advance(deltaSeconds);
            WWW.FrameStep();
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.started && mb.enableCalled && !mb.destroyed)
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
            }
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.started && mb.enableCalled && !mb.destroyed)
                {
                    Call(mb, "Update");
                }
            }
            RunCoroutines();
            if (FrameUpdate != null)
            {
                try
                {
                    FrameUpdate(Time.deltaTime, Time.unscaledDeltaTime);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.started && mb.enableCalled && !mb.destroyed)
                {
                    Call(mb, "LateUpdate");
                }
            }
            Input.EndFrame();
            ProcessDestroys();
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                LoadSceneNow(scene);
            }
        }

        public static void Reset()
        {
            foreach (GameObject root in RootObjects())
            {
                DestroyNow(root);
            }
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            buildList.Clear();
            buildDepth = 0;
            assetDepth = 0;
            pendingScene = null;
            QuitRequested = false;
            Time.Reset();
            Input.Reset();
            Screen.Reset();
            Resources.ClearCache();
            PlayerPrefs.Invalidate();
            Resetting?.Invoke();
        }

        public static void SetDevice(int width, int height, DeviceOrientation deviceOrientation)
        {
            Screen.SetDevice(width, height, deviceOrientation);
        }

        public static void SendApplicationPause(bool paused)
        {
            SendToActive("OnApplicationPause", new object[] { paused });
        }

        public static void SendApplicationFocus(bool focus)
        {
            SendToActive("OnApplicationFocus", new object[] { focus });
        }

        public static void SendApplicationQuit()
        {
            // Only OnApplicationQuit is sent and the prefs saved, whereas a quitting Unity player
            // also calls OnDisable and OnDestroy on its objects; here those come only from Reset
            // or a destroy.
            SendToActive("OnApplicationQuit", null);
            PlayerPrefs.Save();
        }

        static void SendToActive(string method, object[] args)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.destroyed && mb.awoken && mb.owner.activeInHierarchy)
                {
                    Call(mb, method, args);
                }
            }
        }

        public static List<GameObject> RootObjects()
        {
            return objects.Where(go => !go.destroyed && go.transformField.parentField == null).ToList();
        }

        public static GameObject FindActive(string nameOrPath)
        {
            foreach (GameObject root in RootObjects())
            {
                GameObject found = FindIn(root, nameOrPath, "");
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        static GameObject FindIn(GameObject go, string target, string parentPath)
        {
            if (!go.activeInHierarchy)
            {
                return null;
            }
            string path = parentPath.Length == 0 ? go.name : parentPath + "/" + go.name;
            bool match = target.IndexOf('/') >= 0
                ? path == target.TrimStart('/') || path.EndsWith("/" + target.TrimStart('/'), StringComparison.Ordinal)
                : go.name == target;
            if (match)
            {
                return go;
            }
            foreach (Transform child in go.transformField.children.ToArray())
            {
                GameObject found = FindIn(child.owner, target, path);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        // ---- registry and life cycle ----

        internal static void Register(GameObject go)
        {
            go.isAsset = assetDepth > 0;
            if (go.isAsset)
            {
                return;
            }
            objects.Add(go);
            if (buildDepth > 0)
            {
                go.building = true;
                buildList.Add(go);
            }
        }

        internal static Component CreateComponent(GameObject go, Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.owner = go;
            go.components.Add(c);
            if (c is MonoBehaviour mb && !go.isAsset)
            {
                behaviours.Add(mb);
            }
            return c;
        }

        internal static void BeginBuild()
        {
            buildDepth++;
        }

        // At the end of the outermost build, the built objects get Awake/OnEnable in hierarchy order.
        internal static void EndBuild()
        {
            if (--buildDepth > 0)
            {
                return;
            }
            List<GameObject> built = buildList.ToList();
            buildList.Clear();
            foreach (GameObject go in built)
            {
                go.building = false;
            }
            HashSet<GameObject> set = new HashSet<GameObject>(built);
            foreach (GameObject go in built)
            {
                Transform p = go.transformField.parentField;
                if (!go.destroyed && (p == null || !set.Contains(p.owner)))
                {
                    Activate(go);
                }
            }
        }

        internal static void Wake(MonoBehaviour mb)
        {
            GameObject go = mb.owner;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (mb.enabledField && !mb.enableCalled && !mb.destroyed && go.activeInHierarchy)
            {
                mb.enableCalled = true;
                Call(mb, "OnEnable");
            }
        }

        internal static void Activate(GameObject go)
        {
            if (!go.IsLive || !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.destroyed && go.activeInHierarchy)
                {
                    Wake(mb);
                }
            }
            foreach (Transform child in go.transformField.children.ToArray())
            {
                Activate(child.owner);
            }
        }

        internal static void Deactivate(GameObject go)
        {
            if (go.isAsset || go.destroyed)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    if (mb.enableCalled)
                    {
                        mb.enableCalled = false;
                        Call(mb, "OnDisable");
                    }
                    StopCoroutines(mb, co => true);
                }
            }
            foreach (Transform child in go.transformField.children.ToArray())
            {
                Deactivate(child.owner);
            }
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            GameObject go = mb.owner;
            if (go == null || !go.IsLive || !mb.awoken || !go.activeInHierarchy)
            {
                return;
            }
            if (mb.enabledField && !mb.enableCalled)
            {
                mb.enableCalled = true;
                Call(mb, "OnEnable");
            }
            else if (!mb.enabledField && mb.enableCalled)
            {
                mb.enableCalled = false;
                Call(mb, "OnDisable");
            }
        }

        // The most-derived method of that name, any access level.
        internal static MethodInfo FindMethod(Type type, string name, Type[] args)
        {
            (Type, string, int) key = (type, name, args == null ? 0 : args.Length);
            if (methodCache.TryGetValue(key, out MethodInfo cached))
            {
                return cached;
            }
            MethodInfo found = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, args ?? Type.EmptyTypes, null);
                if (found != null)
                {
                    break;
                }
            }
            methodCache[key] = found;
            return found;
        }

        internal static MethodInfo FindNamedMethod(Type type, string name)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length <= 1)
                    {
                        return m;
                    }
                }
            }
            return null;
        }

        internal static void Call(MonoBehaviour mb, string name, object[] args = null)
        {
            Type[] types = args == null ? null : args.Select(a => a.GetType()).ToArray();
            MethodInfo m = FindMethod(mb.GetType(), name, types);
            if (m == null)
            {
                return;
            }
            object result;
            try
            {
                result = m.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return;
            }
            // Any message that returns an IEnumerator starts a coroutine here, Update included,
            // each time it is called, whereas Unity lets Start be a coroutine but not Update.
            if (result is IEnumerator routine && !mb.destroyed)
            {
                StartCoroutine(mb, routine, null);
            }
        }

        // ---- destroy ----

        internal static void QueueDestroy(Object obj, float t)
        {
            destroyQueue.Add(new KeyValuePair<Object, double>(obj, Time.timeD + t));
        }

        static void ProcessDestroys()
        {
            while (true)
            {
                double now = Time.timeD;
                List<KeyValuePair<Object, double>> due = destroyQueue.Where(p => p.Value <= now + 1e-9).ToList();
                if (due.Count == 0)
                {
                    break;
                }
                destroyQueue.RemoveAll(p => p.Value <= now + 1e-9);
                foreach (KeyValuePair<Object, double> p in due)
                {
                    DestroyNow(p.Key);
                }
            }
            behaviours.RemoveAll(b => b.destroyed);
            objects.RemoveAll(o => o.destroyed);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            if (obj is GameObject go)
            {
                if (go.isAsset)
                {
                    Debug.LogError("Destroying assets is not permitted to avoid data loss.");
                    return;
                }
                if (go.activeInHierarchy)
                {
                    Deactivate(go);
                }
                CallOnDestroy(go);
                Transform p = go.transformField.parentField;
                if (p != null)
                {
                    p.children.Remove(go.transformField);
                    go.transformField.parentField = null;
                }
                MarkDestroyed(go);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    if (mb.enableCalled)
                    {
                        mb.enableCalled = false;
                        Call(mb, "OnDisable");
                    }
                    if (mb.awoken)
                    {
                        Call(mb, "OnDestroy");
                    }
                    StopCoroutines(mb, co => true);
                }
                c.owner?.components.Remove(c);
                c.destroyed = true;
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void CallOnDestroy(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed)
                {
                    Call(mb, "OnDestroy");
                }
            }
            foreach (Transform child in go.transformField.children.ToArray())
            {
                CallOnDestroy(child.owner);
            }
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components)
            {
                c.destroyed = true;
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb, co => true);
                }
            }
            foreach (Transform child in go.transformField.children)
            {
                MarkDestroyed(child.owner);
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            if (owner.destroyed || !owner.owner.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(owner, routine, methodName);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (Coroutine c in coroutines)
            {
                if (!c.done && ReferenceEquals(c.owner, owner) && match(c))
                {
                    c.done = true;
                }
            }
        }

        static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.done && c.lastFrame < Time.frameCount && c.Ready())
                {
                    Advance(c);
                }
            }
            coroutines.RemoveAll(c => c.done);
        }

        // Runs the coroutine until it waits; nested enumerators (and CustomYieldInstructions) run at once.
        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    c.done = true;
                    return;
                }
                if (c.done)
                {
                    return;
                }
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0)
                    {
                        c.done = true;
                        return;
                    }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    c.stack.Push(nested);
                    continue;
                }
                if (y is Coroutine inner && inner.done)
                {
                    continue;
                }
                c.Wait(y);
                return;
            }
        }

        // ---- scenes ----

        internal static void RequestScene(string name)
        {
            pendingScene = name;
        }

        static void LoadSceneNow(string name)
        {
            Action build = SceneManager.GetBuilder(name);
            if (build == null)
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (GameObject root in RootObjects())
            {
                if (!root.kept)
                {
                    DestroyNow(root);
                }
            }
            behaviours.RemoveAll(b => b.destroyed);
            objects.RemoveAll(o => o.destroyed);
            BeginBuild();
            try
            {
                build();
            }
            finally
            {
                EndBuild();
            }
        }
    }

    /// <summary>
    /// This attribute takes no RuntimeInitializeLoadType, unlike Unity's, so a method cannot choose
    /// when it runs.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute
    {
    }
}
