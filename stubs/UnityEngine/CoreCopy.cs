// Stand-in for Unity's serialisation (UnityEngine): the copy that Object.Instantiate makes of an object tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Host
    {
        static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

        internal static Object Clone(Object original, Transform parent, bool place, Vector3 position, Quaternion rotation)
        {
            var src = original is Component oc ? oc.gameObject : (GameObject)original;
            var map = new Dictionary<Object, Object>();
            var copy = CopyTree(src, map);
            copy.name = src.name + "(Clone)";
            foreach (var pair in map)
            {
                if (pair.Key is Component c && !(c is Transform))
                {
                    CopyFields(c, pair.Value, map);
                }
            }
            var t = copy.transform;
            if (!(parent is null))
            {
                t.Attach(parent);
            }
            else if (!(src.transform.par is null))
            {
                t.lp = src.transform.position;
                t.lr = src.transform.rotation;
                t.ls = src.transform.lossyScale;
            }
            if (place)
            {
                t.position = position;
                t.rotation = rotation;
            }
            Awaken(copy);
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { layer = src.layer, active = src.active };
            Transform s = src.transform, t = go.transform;
            t.lp = s.lp;
            t.lr = s.lr;
            t.ls = s.ls;
            map[src] = go;
            map[s] = t;
            foreach (var c in src.components)
            {
                if (!(c is Transform))
                {
                    var fresh = (Component)Activator.CreateInstance(c.GetType(), true);
                    go.Attach(fresh);
                    map[c] = fresh;
                }
            }
            foreach (var kid in s.kids)
            {
                CopyTree(kid.gameObject, map).transform.Attach(t);
            }
            return go;
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            foreach (var f in Fields(src.GetType()))
            {
                f.SetValue(dst, CopyValue(f.GetValue(src), map));
            }
        }

        static List<FieldInfo> Fields(Type type)
        {
            if (!fieldCache.TryGetValue(type, out var list))
            {
                list = new List<FieldInfo>();
                for (var t = type; t != null; t = t.BaseType)
                {
                    foreach (var f in t.GetFields(Declared))
                    {
                        if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false)
                            && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serialisable(f.FieldType))
                        {
                            list.Add(f);
                        }
                    }
                }
                fieldCache[type] = list;
            }
            return list;
        }

        static bool Serialisable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsArray)
            {
                // Arrays and lists of arrays pass this check, so jagged arrays and nested lists
                // are copied here; Unity's serialiser skips such nested collections.
                return t.GetArrayRank() == 1 && Serialisable(t.GetElementType());
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return Serialisable(t.GetGenericArguments()[0]);
            }
            return t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t)
                && !(t.Namespace ?? "").StartsWith("System");
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            // A null field of a serialisable class stays null in the copy here, whereas Unity's
            // serialiser fills such a field with a new instance.
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum)
            {
                return v;
            }
            if (v is Object o)
            {
                return map.TryGetValue(o, out var mapped) ? mapped : o;
            }
            if (v is Array a)
            {
                var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    na.SetValue(CopyValue(a.GetValue(i), map), i);
                }
                return na;
            }
            var copy = Activator.CreateInstance(v.GetType(), true);
            if (v is IList list && copy is IList newList)
            {
                foreach (var e in list)
                {
                    newList.Add(CopyValue(e, map));
                }
            }
            else
            {
                CopyFields(v, copy, map);
            }
            return copy;
        }
    }
}
