// Stand-in for Unity's Object.Instantiate: a deep copy of a GameObject hierarchy with references into it remapped (the Unity engine is not here).
#pragma warning disable SYSLIB0050 // the serialization flags are read, as Unity reads them
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly Assembly Engine_ = typeof(Object).Assembly;
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Clone(Object original, Transform parent, bool hasPose, Vector3 position, Quaternion rotation)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                // A plain asset (Sprite, TextAsset...): a shallow copy.
                Object copy = (Object)CloneShallow(original);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            Engine.BeginBuild();
            try
            {
                GameObject root = CreateTree(source, null, map, pairs);
                root.name = source.name + "(Clone)";
                Transform st = source.transform, rt = root.transform;
                if (parent != null)
                {
                    rt.SetParent(parent, false);
                }
                else if (st.parentField != null)
                {
                    rt.position = st.position;
                    rt.rotation = st.rotation;
                    rt.localScale = st.lossyScale;
                }
                if (hasPose)
                {
                    rt.position = position;
                    rt.rotation = rotation;
                }
                foreach (KeyValuePair<Component, Component> p in pairs)
                {
                    CopyFields(p.Key, p.Value, map);
                }
                return original is GameObject ? root : map[original];
            }
            finally
            {
                Engine.EndBuild();
            }
        }

        static object CloneShallow(object o)
        {
            MethodInfo mc = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
            Object copy = (Object)mc.Invoke(o, null);
            copy.instanceId = Object.NextId();
            return copy;
        }

        static GameObject CreateTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject go = new GameObject(src.name);
            go.tag = src.tag;
            go.layer = src.layer;
            go.activeSelfField = src.activeSelfField;
            Transform t = src.transform is RectTransform ? go.ToRectTransform() : go.transform;
            CopyTransform(src.transform, t);
            if (parent != null)
            {
                t.parentField = parent;
                parent.children.Add(t);
            }
            map[src] = go;
            map[src.transform] = t;
            foreach (Component c in src.components)
            {
                if (c is Transform)
                {
                    continue;
                }
                Component copy = Engine.CreateComponent(go, c.GetType());
                if (c is Behaviour b)
                {
                    ((Behaviour)copy).enabledField = b.enabledField;
                }
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (Transform child in src.transform.children)
            {
                CreateTree(child.owner, t, map, pairs);
            }
            return go;
        }

        static void CopyTransform(Transform s, Transform d)
        {
            d.localRotationField = s.localRotationField;
            d.localScaleField = s.localScaleField;
            d.localPositionField = s.localPositionField;
            if (s is RectTransform sr && d is RectTransform dr)
            {
                dr.anchorMinField = sr.anchorMinField;
                dr.anchorMaxField = sr.anchorMaxField;
                dr.pivotField = sr.pivotField;
                dr.sizeDeltaField = sr.sizeDeltaField;
                dr.anchoredPositionField = sr.anchoredPositionField;
            }
        }

        // Engine and UI types: every field. Game types: what Unity serializes (public or
        // [SerializeField], not [NonSerialized], of a serializable type).
        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                bool engineType = t.Assembly == Engine_;
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (NotSerialized(f) || f.IsLiteral || (f.IsInitOnly && !engineType))
                    {
                        continue;
                    }
                    if (!engineType && !IsSerialized(f))
                    {
                        continue;
                    }
                    f.SetValue(dst, CopyValue(f.GetValue(src), map, engineType, 0));
                }
            }
        }

        static bool NotSerialized(FieldInfo f)
        {
            return (f.Attributes & FieldAttributes.NotSerialized) != 0;
        }

        static bool Marked(Type t)
        {
            return (t.Attributes & TypeAttributes.Serializable) != 0;
        }

        static bool IsSerialized(FieldInfo f)
        {
            return (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializableType(f.FieldType);
        }

        static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(UnityEventBase).IsAssignableFrom(t))
            {
                return true;
            }
            if (typeof(Delegate).IsAssignableFrom(t))
            {
                return false;
            }
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 && IsElement(t.GetElementType());
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsElement(t.GetGenericArguments()[0]);
            }
            if (t.Assembly == Engine_)
            {
                return t.IsValueType || Marked(t);
            }
            if (t.Assembly == typeof(object).Assembly || (t.Namespace ?? "").StartsWith("System", StringComparison.Ordinal))
            {
                return false;
            }
            return Marked(t) && !t.IsAbstract;
        }

        static bool IsElement(Type e)
        {
            return !e.IsArray && !(e.IsGenericType && e.GetGenericTypeDefinition() == typeof(List<>)) && IsSerializableType(e);
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, bool engineType, int depth)
        {
            // A null stays null here at any depth, whereas Unity's serializer gives a null field
            // of a [Serializable] class type a new instance.
            if (v == null)
            {
                return null;
            }
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string)
            {
                return v;
            }
            if (v is Object o)
            {
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            }
            if (v is UnityEventBase ev)
            {
                return ev.CloneWith(target => target is Object to && map.TryGetValue(to, out Object m) ? m : target);
            }
            if (v is Delegate)
            {
                return engineType ? v : null;
            }
            if (v is Array a)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    copy.SetValue(CopyValue(a.GetValue(i), map, engineType, depth + 1), i);
                }
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)v)
                {
                    copy.Add(CopyValue(item, map, engineType, depth + 1));
                }
                return copy;
            }
            bool plain = t.Assembly != Engine_ && t.Assembly != typeof(object).Assembly && Marked(t);
            // Past a nesting depth of 10, the copy shares the original's instance, whereas Unity's
            // serializer stops copying at its depth limit.
            if (!plain || depth > 10)
            {
                return v;
            }
            // A [Serializable] class or struct of the game: a new instance with its serialized fields copied.
            object clone = t.IsValueType || t.GetConstructor(Type.EmptyTypes) == null
                ? RuntimeHelpers.GetUninitializedObject(t)
                : Activator.CreateInstance(t);
            for (Type k = t; k != null && k != typeof(object) && k != typeof(ValueType); k = k.BaseType)
            {
                foreach (FieldInfo f in k.GetFields(Fields))
                {
                    if (!NotSerialized(f) && !f.IsLiteral && !f.IsInitOnly && IsSerialized(f))
                    {
                        f.SetValue(clone, CopyValue(f.GetValue(v), map, false, depth + 1));
                    }
                }
            }
            return clone;
        }
    }
}
