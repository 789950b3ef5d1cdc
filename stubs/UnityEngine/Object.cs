// Stand-in for UnityEngine's Object, GameObject, Component, Behaviour and MonoBehaviour (the Unity engine is not here).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        internal int instanceId = NextId();
        internal bool destroyed;
        string objectName = "";

        public virtual string name
        {
            // A destroyed object still returns its stored name in this stub, while Unity throws a
            // MissingReferenceException when the name of a destroyed object is read.
            get { return objectName; }
            set { objectName = value; }
        }

        internal static int NextId()
        {
            return ++nextId;
        }

        public int GetInstanceID()
        {
            return instanceId;
        }

        // A destroyed object compares equal to null, as in Unity.
        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn)
            {
                return an && bn;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object other)
        {
            if (other == null)
            {
                return destroyed;
            }
            return other is Object o && this == o;
        }

        public override int GetHashCode()
        {
            return instanceId;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj))
            {
                return;
            }
            Engine.QueueDestroy(obj, t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (IsNull(go))
            {
                return;
            }
            if (go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.kept = true;
        }

        public static Object Instantiate(Object original)
        {
            return Cloner.Clone(original, null, false, Vector3.zero, Quaternion.identity);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Cloner.Clone(original, null, true, position, rotation);
        }

        public static Object Instantiate(Object original, Transform parent)
        {
            return Cloner.Clone(original, parent, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform transformField;
        internal bool activeSelfField = true;
        internal bool isAsset;      // built by a prefab builder: no life cycle
        internal bool building;     // created during a scene build or Instantiate: waits for the build's end
        internal bool kept;         // DontDestroyOnLoad
        int layerField;

        /// <summary>
        /// Any string is accepted here, and CompareTag only compares the strings; Unity throws when
        /// a tag that is not defined in the project's tag list is assigned.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            transformField = new Transform();
            transformField.owner = this;
            components.Add(transformField);
            Engine.Register(this);
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components)
            {
                AddComponent(t);
            }
        }

        public Transform transform
        {
            get { return transformField; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public int layer
        {
            get { return layerField; }
            set
            {
                if (value < 0 || value > 31)
                {
                    Debug.LogError("A game object can only be in one layer. The layer needs to be in the range [0...31]");
                    return;
                }
                layerField = value;
            }
        }

        public bool activeSelf
        {
            get { return activeSelfField; }
        }

        // Prefab assets are never active in a scene.
        public bool activeInHierarchy
        {
            get
            {
                if (isAsset || destroyed)
                {
                    return false;
                }
                for (Transform t = transformField; t != null; t = t.parentField)
                {
                    if (!t.owner.activeSelfField)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        internal bool IsLive
        {
            get { return !isAsset && !building && !destroyed; }
        }

        public void SetActive(bool value)
        {
            if (activeSelfField == value)
            {
                return;
            }
            bool before = activeInHierarchy;
            activeSelfField = value;
            bool after = activeInHierarchy;
            if (before != after)
            {
                if (after)
                {
                    Engine.Activate(this);
                }
                else
                {
                    Engine.Deactivate(this);
                }
            }
        }

        public bool CompareTag(string value)
        {
            return tag == value;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform))
            {
                return transformField;
            }
            if (componentType == typeof(RectTransform))
            {
                return ToRectTransform();
            }
            Component c = Engine.CreateComponent(this, componentType);
            if (c is MonoBehaviour mb && IsLive && activeInHierarchy)
            {
                Engine.Wake(mb);
            }
            return c;
        }

        // Replaces the Transform with a RectTransform, keeping the tree and the values.
        internal RectTransform ToRectTransform()
        {
            if (transformField is RectTransform existing)
            {
                return existing;
            }
            Transform old = transformField;
            RectTransform rt = new RectTransform();
            rt.owner = this;
            rt.parentField = old.parentField;
            if (old.parentField != null)
            {
                List<Transform> siblings = old.parentField.children;
                siblings[siblings.IndexOf(old)] = rt;
            }
            rt.children.AddRange(old.children);
            foreach (Transform child in rt.children)
            {
                child.parentField = rt;
            }
            rt.localRotationField = old.localRotationField;
            rt.localScaleField = old.localScaleField;
            rt.localPosition = old.localPosition;
            components[components.IndexOf(old)] = rt;
            transformField = rt;
            old.destroyed = true;
            return rt;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in components)
            {
                if (c is T found)
                {
                    list.Add(found);
                }
            }
            return list.ToArray();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            CollectInChildren(this, includeInactive, list);
            return list.ToArray();
        }

        static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.components)
            {
                if (c is T found)
                {
                    list.Add(found);
                }
            }
            foreach (Transform child in go.transformField.children)
            {
                CollectInChildren(child.owner, includeInactive, list);
            }
        }

        // First active object whose name equals the argument, or whose path ends with it when it has '/'.
        public static GameObject Find(string name)
        {
            return Engine.FindActive(name);
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject
        {
            get { return owner; }
        }

        public Transform transform
        {
            get { return owner.transformField; }
        }

        public override string name
        {
            get { return owner != null ? owner.name : base.name; }
            set
            {
                if (owner != null)
                {
                    owner.name = value;
                }
                else
                {
                    base.name = value;
                }
            }
        }

        public string tag
        {
            get { return owner.tag; }
            set { owner.tag = value; }
        }

        public bool CompareTag(string value)
        {
            return owner.tag == value;
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return owner.GetComponent(type);
        }

        public T[] GetComponents<T>()
        {
            return owner.GetComponents<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return owner.GetComponentsInChildren<T>();
        }
    }

    public class Behaviour : Component
    {
        internal bool enabledField = true;

        public bool enabled
        {
            get { return enabledField; }
            set
            {
                if (enabledField == value)
                {
                    return;
                }
                enabledField = value;
                if (this is MonoBehaviour mb)
                {
                    Engine.EnabledChanged(mb);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool enableCalled;   // OnEnable ran and OnDisable has not
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            System.Reflection.MethodInfo m = Engine.FindNamedMethod(GetType(), methodName);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            object[] args = m.GetParameters().Length == 1 ? new[] { value } : null;
            IEnumerator routine;
            try
            {
                routine = (IEnumerator)m.Invoke(this, args);
            }
            catch (System.Reflection.TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
            return Engine.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Engine.StopCoroutines(this, c => c.root == routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            Engine.StopCoroutines(this, c => c == routine);
        }

        public void StopCoroutine(string methodName)
        {
            Engine.StopCoroutines(this, c => c.methodName == methodName);
        }

        public void StopAllCoroutines()
        {
            Engine.StopCoroutines(this, c => true);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }
}
