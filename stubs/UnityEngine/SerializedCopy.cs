// Stand-in for the Unity engine (UnityEngine): the copy Instantiate makes, as Unity's serializer copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class SerializedCopy
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static GameObject CloneHierarchy(GameObject source, Dictionary<Object, Object> map)
        {
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject copy = CloneObjects(source, null, map, pairs);
            foreach (var pair in pairs) CopyFields(pair.Key, pair.Value, map);
            return copy;
        }

        static GameObject CloneObjects(GameObject source, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var copy = new GameObject(source.name, true) { tag = source.tag, layer = source.layer };
            if (!source.activeSelf) copy.SetActive(false);
            map[source] = copy;
            if (source.transform.GetType() != typeof(Transform)) copy.ReplaceTransform((Transform)NewComponent(source.transform, copy));
            foreach (Component c in source.components)
            {
                Component cc = c is Transform ? copy.transform : NewComponent(c, copy);
                if (!(c is Transform)) copy.components.Add(cc);
                map[c] = cc;
                pairs.Add(new KeyValuePair<Component, Component>(c, cc));
            }
            if (parent != null) { copy.transform.parentTransform = parent; parent.children.Add(copy.transform); }
            foreach (Transform child in source.transform.children) CloneObjects(child.gameObject, copy.transform, map, pairs);
            return copy;
        }

        static Component NewComponent(Component source, GameObject owner)
        {
            var c = (Component)Activator.CreateInstance(source.GetType(), true);
            c.Attach(owner);
            return c;
        }

        internal static Object CloneAsset(Object original)
        {
            var copy = (Object)Activator.CreateInstance(original.GetType(), true);
            CopyFields(original, copy, new Dictionary<Object, Object>());
            copy.name = original.name + "(Clone)";
            return copy;
        }

        static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            bool engineType = false;
            for (Type t = source.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                engineType = t.Assembly == typeof(Object).Assembly;
                if (t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform)) continue;
                foreach (FieldInfo f in t.GetFields(Fields))
                    if (engineType ? !f.IsInitOnly : IsSerialized(f))
                        f.SetValue(target, CopyValue(f.GetValue(source), f.GetValue(target), map, engineType));
            }
            if (source is Transform s && target is Transform d)
            {
                d.localPosition = s.localPosition;
                d.localRotation = s.localRotation;
                d.localScale = s.localScale;
            }
        }

        /// <summary>Unity's serializer leaves no serialized field null but object references: strings become
        /// empty, lists and arrays empty, [Serializable] classes a new instance.</summary>
        internal static void FillDefaults(object target, int depth = 0)
        {
            // Nesting stops after eight levels here, while Unity's serializer goes down ten
            // levels.
            if (depth > 7) return;
            for (Type t = target.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                if (t.Assembly == typeof(Object).Assembly) continue;
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (!IsSerialized(f) || f.GetValue(target) != null) continue;
                    Type ft = f.FieldType;
                    if (ft == typeof(string)) f.SetValue(target, "");
                    else if (ft.IsArray && ft.GetArrayRank() == 1) f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(ft));
                    else if (!typeof(Object).IsAssignableFrom(ft) && !ft.IsAbstract && ft.IsDefined(typeof(SerializableAttribute), false)
                        && ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                    {
                        object value = Activator.CreateInstance(ft, true);
                        FillDefaults(value, depth + 1);
                        f.SetValue(target, value);
                    }
                }
            }
        }

        static bool IsSerialized(FieldInfo f)
        {
            if (f.IsInitOnly || f.IsNotSerialized || f.IsLiteral) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
        }

        static object CopyValue(object value, object fresh, Dictionary<Object, Object> map, bool engineType)
        {
            // A null string, list, array or [Serializable] class stays null in the copy, while
            // Unity's serializer would give the clone an empty or new value.
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            Type type = value.GetType();
            // Any struct is copied whole here, even one without [Serializable], which Unity's
            // serializer would not copy.
            if (type.IsPrimitive || type.IsEnum || value is string || type.IsValueType) return value;
            if (value is Delegate d) return engineType ? Rebind(d, map) : fresh;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), null, map, engineType), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value) list.Add(CopyValue(item, null, map, engineType));
                return list;
            }
            bool serializable = type.IsDefined(typeof(SerializableAttribute), false);
            if (!serializable && !engineType) return fresh;
            if (value is IDictionary dict)
            {
                var copy = (IDictionary)Activator.CreateInstance(type);
                foreach (DictionaryEntry e in dict) copy[e.Key] = e.Value;
                return copy;
            }
            if (!serializable) return value;
            object clone = Activator.CreateInstance(type, true);
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(Fields))
                    if (engine ? !f.IsInitOnly : IsSerialized(f))
                        f.SetValue(clone, CopyValue(f.GetValue(value), f.GetValue(clone), map, engine));
            }
            (clone as Events.UnityEventBase)?.MakePersistent();
            return clone;
        }

        static Delegate Rebind(Delegate d, Dictionary<Object, Object> map)
        {
            Delegate result = null;
            foreach (Delegate single in d.GetInvocationList())
            {
                Delegate one = single;
                if (single.Target is Object target && map.TryGetValue(target, out Object mapped))
                    one = Delegate.CreateDelegate(single.GetType(), mapped, single.Method);
                result = Delegate.Combine(result, one);
            }
            return result;
        }
    }
}
