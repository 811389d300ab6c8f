// Stand-in for Unity's Instantiate: copies a GameObject hierarchy with its components and their serialized
// fields; references to objects inside the original point at their copies in the clone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    static class Cloner
    {
        static readonly string[] engineFields = { "owner", "awoken", "destroyed", "children", "parentTransform", "coroutines", "invocations", "instanceId", "objectName", "components", "isAsset", "keepOnLoad" };

        internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var so = original as ScriptableObject;
            if (so != null)
            {
                // CreateInstance runs Awake and OnEnable here before the fields are copied, so
                // those messages see default values; in Unity the copy's data is deserialized
                // before Awake.
                var copy = ScriptableObject.CreateInstance(so.GetType());
                CopyFields(so, copy, new Dictionary<Object, Object>());
                copy.name = so.name + "(Clone)";
                return copy;
            }
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject clone = null;
            Engine.Build(() =>
            {
                clone = CloneTree(source, map);
                foreach (var pair in map.ToList())
                    if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
                clone.name = source.name + "(Clone)";
                Transform t = clone.transform;
                if (parent != null) t.SetParent(parent, worldSpace && position == null);
                if (position != null) { t.position = position.Value; t.rotation = rotation.Value; }
            });
            return original is GameObject ? clone : map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name);
            go.activeSelfFlag = source.activeSelfFlag;
            go.tag = source.tag;
            go.layer = source.layer;
            map[source] = go;
            foreach (Component c in source.components.Where(c => !c.destroyed))
            {
                Component copy;
                if (c is Transform)
                {
                    if (c is RectTransform) go.AddComponent(typeof(RectTransform));
                    copy = go.transform;
                }
                else copy = go.AddClonedComponent(c.GetType());
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children.ToList())
                CloneTree(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        static bool IsStub(Type t) { return t.Assembly == typeof(Cloner).Assembly; }

        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth = 0)
        {
            for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Fields declared by stub classes are all copied except these bookkeeping
                    // names, whether serialized or not, whereas Unity copies only the serialized
                    // state of its built-in components.
                    if (IsStub(t) ? engineFields.Contains(f.Name) : !Serialized(f)) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map, depth, IsStub(t)));
                }
        }
        static bool Serialized(FieldInfo f)
        {
            if (!JsonFill.Marked(f)) return false;
            Type t = f.FieldType;
            if (t.IsArray) { if (t.GetArrayRank() > 1) return false; t = t.GetElementType(); }
            else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) t = t.GetGenericArguments()[0];
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(UnityEventBase).IsAssignableFrom(t)) return true;
            if (t.IsInterface || typeof(Delegate).IsAssignableFrom(t) || t.IsGenericType) return false;
            return t.IsValueType || t.IsSerializable;
        }

        static object Remap(object value, Dictionary<Object, Object> map, int depth, bool stub)
        {
            // A null field of a serializable class stays null in this copy, while Unity's
            // serializer fills such a field with a new instance.
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum) return value;
            var obj = value as Object;
            if (obj != null) { Object mapped; return map.TryGetValue(obj, out mapped) ? mapped : value; }
            var del = value as Delegate;
            if (del != null) return RemapDelegate(del, map);
            if (depth > 8) return value;
            Type type = value.GetType();
            var array = value as Array;
            if (array != null)
            {
                Array copy = (Array)array.Clone();
                if (array.Rank == 1) for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(array.GetValue(i), map, depth + 1, stub), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value) list.Add(Remap(item, map, depth + 1, stub));
                return list;
            }
            if (type.IsValueType) return value;
            if (value is IDictionary || type.IsGenericType) return stub ? Activator.CreateInstance(type, value) : value;
            // The copy takes the value's runtime type, while Unity's serializer, without
            // SerializeReference, rebuilds the field as its declared type and drops derived data.
            object clone = type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(type) : RuntimeHelpers.GetUninitializedObject(type);
            CopyFields(value, clone, map, depth + 1);
            return clone;
        }
        static Delegate RemapDelegate(Delegate del, Dictionary<Object, Object> map)
        {
            Delegate result = null;
            foreach (Delegate d in del.GetInvocationList())
            {
                Object target = d.Target as Object, mapped;
                Delegate one = target != null && map.TryGetValue(target, out mapped) ? Delegate.CreateDelegate(d.GetType(), mapped, d.Method) : d;
                result = Delegate.Combine(result, one);
            }
            return result;
        }
    }

    public sealed partial class GameObject
    {
        internal Component AddClonedComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.Attach(this);
            components.Add(c);
            Engine.ComponentAdded(c);
            return c;
        }
    }
}
