// Stand-in for Unity's Instantiate: copies a whole hierarchy with its components and their serialized
// fields, pointing references inside the copy at the copy, then wakes the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    static class Cloner
    {
        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            if (original == null)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original is GameObject ? (GameObject)original : original is Component ? ((Component)original).gameObject : null;
            if (source == null)
            {
                Object asset = original.CloneAsset();
                asset.name = original.name + "(Clone)";
                return asset;
            }

            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<Component> fresh = new List<Component>();
            GameObject copy = CopyTree(source, map, fresh);
            copy.name = source.name + "(Clone)";
            foreach (Component c in fresh)
                CopyFields(c, (Component)map[c], map);
            Transform t = copy.transform;
            t.DetachQuietly();
            Transform sourceTransform = source.transform;
            t.localScale = sourceTransform.localScale;
            t.localPosition = position ?? sourceTransform.position;
            t.localRotation = rotation ?? sourceTransform.rotation;
            foreach (Component c in fresh)
                Engine.Awake((Component)map[c]);
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<object, object> map, List<Component> fresh)
        {
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.layer = source.layer;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components.Skip(1))
            {
                if (c.destroyed)
                    continue;
                Component n = (Component)Activator.CreateInstance(c.GetType());
                copy.Attach(n);
                map[c] = n;
            }
            foreach (Component c in source.components.Skip(1))
                if (!c.destroyed)
                    fresh.Add(c);
            Transform t = copy.transform;
            t.localPosition = source.transform.localPosition;
            t.localRotation = source.transform.localRotation;
            t.localScale = source.transform.localScale;
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CopyTree(child.gameObject, map, fresh);
                Transform ct = childCopy.transform;
                ct.DetachQuietly();
                Vector3 p = ct.localPosition;
                Quaternion r = ct.localRotation;
                Vector3 s = ct.localScale;
                ct.parent = t;
                ct.localPosition = p;
                ct.localRotation = r;
                ct.localScale = s;
            }
            return copy;
        }

        // Scripts copy their serialized fields (public ones); engine components copy all their state.
        static void CopyFields(Component source, Component target, Dictionary<object, object> map)
        {
            bool script = target is MonoBehaviour;
            for (Type t = target.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Only public script fields are copied here; Unity also copies private fields
                    // marked SerializeField, which this stub leaves at their defaults on the copy.
                    if ((script && !f.IsPublic) || (f.Attributes & FieldAttributes.NotSerialized) != 0)
                        continue;
                    object value = f.GetValue(source);
                    if (f.IsInitOnly)
                    {
                        // an engine component's own collection: fill the copy's with the copied entries
                        if (!script && value is IDictionary)
                            foreach (DictionaryEntry e in (IDictionary)value)
                                ((IDictionary)f.GetValue(target))[e.Key] = Copy(e.Value, map);
                        else if (!script && value is IList && !(value is Array))
                            foreach (object item in (IList)value)
                                ((IList)f.GetValue(target)).Add(Copy(item, map));
                        continue;
                    }
                    if (script && !Serializable(f.FieldType))
                        continue;
                    f.SetValue(target, Copy(value, map));
                }
            }
            if (source is Behaviour)
                ((Behaviour)target).enabled = ((Behaviour)source).enabled;
        }

        static bool Serializable(Type type)
        {
            if (type.IsArray)
                return Serializable(type.GetElementType());
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                return Serializable(type.GetGenericArguments()[0]);
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type)
                || (type.IsValueType && type.Namespace == "UnityEngine") || type.IsDefined(typeof(SerializableAttribute), false);
        }

        static object Copy(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsValueType || value is Delegate)
                return value;
            object mapped;
            // A plain serializable object reached through two fields is copied once and shared
            // here, while Unity's serializer gives each field its own copy.
            if (map.TryGetValue(value, out mapped))
                return mapped;
            if (value is Object)
                return value;
            Type type = value.GetType();
            if (type.IsArray)
            {
                Array a = (Array)value;
                Array copy = Array.CreateInstance(type.GetElementType(), a.Length);
                map[value] = copy;
                for (int i = 0; i < a.Length; i++)
                    copy.SetValue(Copy(a.GetValue(i), map), i);
                return copy;
            }
            if (value is IList)
            {
                IList copy = (IList)Activator.CreateInstance(type);
                map[value] = copy;
                foreach (object item in (IList)value)
                    copy.Add(Copy(item, map));
                return copy;
            }
            if (value is IDictionary)
            {
                IDictionary copy = (IDictionary)Activator.CreateInstance(type);
                map[value] = copy;
                foreach (DictionaryEntry e in (IDictionary)value)
                    copy[e.Key] = Copy(e.Value, map);
                return copy;
            }
            if (value is IEnumerable)
                return Activator.CreateInstance(type);
            object clone = RuntimeHelpers.GetUninitializedObject(type);
            map[value] = clone;
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(clone, Copy(f.GetValue(value), map));
            return clone;
        }
    }
}
