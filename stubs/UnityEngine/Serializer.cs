// Stand-in for Unity's serializer: the defaults it gives a new component's fields, and the copy behind Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    static class Serializer
    {
        static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();
        static readonly object Skip = new object();

        static bool IsEngine(Type t) => t.Namespace != null && t.Namespace.StartsWith("UnityEngine");

        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        // What Unity saves: primitives, enums, strings, Object references, engine structs, [Serializable]
        // classes of the game, arrays and lists of those.
        static bool Serializable(Type t)
        {
            t = t.IsArray ? t.GetElementType() : IsList(t) ? t.GetGenericArguments()[0] : t;
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || (t.IsValueType ? IsEngine(t) || t.IsDefined(typeof(SerializableAttribute), false)
                    : t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly == typeof(Object).Assembly && !t.IsAbstract && !t.IsGenericType && !typeof(Delegate).IsAssignableFrom(t));
        }

        // The saved fields of a type: public or [SerializeField], not static, readonly or [NonSerialized].
        // The engine's own classes keep all their state but [NonSerialized] caches, as the native engine does.
        static FieldInfo[] Fields(Type type)
        {
            if (!fields.TryGetValue(type, out FieldInfo[] found))
            {
                List<FieldInfo> list = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType) && t != typeof(MonoBehaviour) && t != typeof(Behaviour)
                    && t != typeof(Component) && t != typeof(Object) && t != typeof(Transform); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!f.IsDefined(typeof(NonSerializedAttribute), false)
                            && (IsEngine(t) || ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && Serializable(f.FieldType))))
                        {
                            list.Add(f);
                        }
                    }
                }
                fields[type] = found = list.ToArray();
            }
            return found;
        }

        internal static object Create(Type t)
        {
            return t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
        }

        // Null strings become "", arrays and lists empty, [Serializable] objects new (their fields in turn).
        internal static void SetDefaults(object o, int depth)
        {
            foreach (FieldInfo f in Fields(o.GetType()))
            {
                Type t = f.FieldType;
                if (IsEngine(f.DeclaringType) || t.IsValueType || typeof(Object).IsAssignableFrom(t) || f.GetValue(o) != null)
                {
                    continue;
                }
                object v = t == typeof(string) ? "" : t.IsArray ? Array.CreateInstance(t.GetElementType(), 0) : depth < 7 ? Create(t) : null;
                f.SetValue(o, v);
                if (v != null && t != typeof(string) && !t.IsArray && !IsList(t))
                {
                    SetDefaults(v, depth + 1);
                }
            }
        }

        internal static Object Clone(Object original, Transform parent)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if ((object)source == null)
            {
                return original.Copy();
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy;
            Engine.suspended++;
            try
            {
                copy = Build(source, map);
                foreach (KeyValuePair<Object, Object> pair in map.ToArray())
                {
                    if (pair.Key is Component c)
                    {
                        CopyFields(c, pair.Value, map, 0);
                        if (c is Behaviour b)
                        {
                            ((Behaviour)pair.Value).enabled = b.enabled;
                        }
                    }
                }
                copy.name = source.name + "(Clone)";
                copy.transform.SetParent(parent, false);
                if (parent == null)
                {
                    copy.transform.position = source.transform.position;
                    copy.transform.rotation = source.transform.rotation;
                }
            }
            finally
            {
                Engine.suspended--;
            }
            Engine.Refresh(copy);
            return original is Component oc ? (Object)map[oc] : copy;
        }

        static GameObject Build(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject g = new GameObject(source.name) { tag = source.tag, layer = source.layer, hideFlags = source.hideFlags };
            if (source.transform is RectTransform)
            {
                g.AddComponent<RectTransform>();
            }
            Transform s = source.transform, t = g.transform;
            t.localPosition = s.localPosition;
            t.localRotation = s.localRotation;
            t.localScale = s.localScale;
            map[source] = g;
            map[s] = t;
            foreach (Component c in source.components)
            {
                if (!(c is Transform))
                {
                    Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                    g.Attach(n);
                    map[c] = n;
                }
            }
            g.SetActive(source.activeSelf);
            foreach (Transform child in s.children)
            {
                Build(child.gameObject, map).transform.SetParent(t, false);
            }
            return g;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in Fields(from.GetType()))
            {
                object v = Copy(f.GetValue(from), map, depth);
                if (v != Skip)
                {
                    f.SetValue(to, v);
                }
            }
        }

        // A field value for the copy: references into the copied objects point at their copies,
        // arrays, lists and the game's own classes are copied, listeners follow their target.
        static object Copy(object v, Dictionary<Object, Object> map, int depth)
        {
            switch (v)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case string _:
                    return v;
                case Delegate d:
                    return Delegate.Combine(d.GetInvocationList().Select(x => x.Target is Object target && map.TryGetValue(target, out Object n)
                        ? Delegate.CreateDelegate(x.GetType(), n, x.Method) : x).ToArray());
                case Array a:
                    Array array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++)
                    {
                        object e = Copy(a.GetValue(i), map, depth);
                        array.SetValue(e == Skip ? null : e, i);
                    }
                    return array;
            }
            Type t = v.GetType();
            if (IsList(t))
            {
                IList list = (IList)Activator.CreateInstance(t);
                foreach (object x in (IList)v)
                {
                    object e = Copy(x, map, depth);
                    list.Add(e == Skip ? null : e);
                }
                return list;
            }
            if (t.IsPrimitive || t.IsEnum || (t.IsValueType && IsEngine(t)))
            {
                return v;
            }
            if (t.Assembly != typeof(Object).Assembly || depth > 10)
            {
                return t.IsValueType ? v : Skip;
            }
            object copy = Create(t);
            CopyFields(v, copy, map, depth + 1);
            return copy;
        }
    }
}
