// Stand-in machinery for UnityEngine.Object.Instantiate (not a Unity API): copies a hierarchy and remaps references that point inside it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        private const BindingFlags InstanceFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // The stand-in's own links (identity, hierarchy, life cycle) are rebuilt, never copied.
        private static readonly HashSet<Type> s_CoreTypes = new HashSet<Type>
        {
            typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(GameObject), typeof(object)
        };

        private static readonly Dictionary<Type, bool> s_StructNeedsCopy = new Dictionary<Type, bool>();

        internal static Object Instantiate(Object original, Transform parent, bool worldSpace, bool hasPose, Vector3 position, Quaternion rotation)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            Component component = original as Component;
            GameObject srcRoot = component != null ? component.m_GameObject : original as GameObject;
            if (srcRoot == null)
            {
                Object copy = original.ShallowCopy();
                map[original] = copy;
                CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CloneTree(srcRoot, null, map, pairs);
            root.name = srcRoot.name + "(Clone)";
            foreach (KeyValuePair<Component, Component> pair in pairs)
            {
                CopyFields(pair.Key, pair.Value, map);
            }
            Transform t = root.m_Transform;
            Transform src = srcRoot.m_Transform;
            if (parent != null)
            {
                t.m_Parent = parent;
                parent.m_Children.Add(t);
                foreach (GameObject go in World.Subtree(root))
                {
                    go.m_Scene = parent.m_GameObject.m_Scene;
                }
            }
            if (hasPose)
            {
                t.position = position;
                t.rotation = rotation;
            }
            else if (parent == null || worldSpace)
            {
                t.position = src.position;
                t.rotation = src.rotation;
            }
            if (!World.InSetup)
            {
                foreach (GameObject go in World.Subtree(root))
                {
                    go.m_Deferred = false;
                }
                World.RefreshTree(root);
            }
            return component != null ? (Object)map[component] : root;
        }

        private static GameObject CloneTree(GameObject src, GameObject parentClone, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject go = new GameObject(src.name, src.m_Transform.GetType(), true);
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.m_Tag = src.m_Tag;
            go.m_Layer = src.m_Layer;
            map[src] = go;
            Transform t = go.m_Transform;
            map[src.m_Transform] = t;
            pairs.Add(new KeyValuePair<Component, Component>(src.m_Transform, t));
            t.m_LocalPosition = src.m_Transform.m_LocalPosition;
            t.m_LocalRotation = src.m_Transform.m_LocalRotation;
            t.m_LocalScale = src.m_Transform.m_LocalScale;
            if (parentClone != null)
            {
                t.m_Parent = parentClone.m_Transform;
                parentClone.m_Transform.m_Children.Add(t);
            }
            for (int i = 1; i < src.m_Components.Count; i++)
            {
                Component sc = src.m_Components[i];
                Component c = (Component)Activator.CreateInstance(sc.GetType(), true);
                c.m_GameObject = go;
                go.m_Components.Add(c);
                map[sc] = c;
                pairs.Add(new KeyValuePair<Component, Component>(sc, c));
            }
            foreach (Transform child in src.m_Transform.m_Children)
            {
                CloneTree(child.m_GameObject, go, map, pairs);
            }
            return go;
        }

        private static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            Behaviour b = src as Behaviour;
            if (b != null)
            {
                ((Behaviour)dst).m_Enabled = b.m_Enabled;
            }
            for (Type t = src.GetType(); t != null && !s_CoreTypes.Contains(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(InstanceFields))
                {
                    f.SetValue(dst, CopyValue(f.GetValue(src), map));
                }
            }
        }

        // Objects inside the clone are remapped; arrays, lists and [Serializable] classes are copied; the rest is shared.
        private static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null)
            {
                return null;
            }
            object mapped;
            Object o = v as Object;
            if (o != null)
            {
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is Delegate)
            {
                return v;
            }
            if (t.IsValueType)
            {
                if (!StructNeedsCopy(t))
                {
                    return v;
                }
                object boxed = RuntimeHelpers.GetObjectValue(v);
                CopyAllFields(v, boxed, map);
                return boxed;
            }
            // An object met twice stays one shared copy in the clone, whereas Unity's serializer,
            // without SerializeReference, gives each field its own copy.
            if (map.TryGetValue(v, out mapped))
            {
                return mapped;
            }
            if (t.IsArray && t.GetArrayRank() == 1)
            {
                Array a = (Array)v;
                Array n = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = n;
                for (int i = 0; i < a.Length; i++)
                {
                    n.SetValue(CopyValue(a.GetValue(i), map), i);
                }
                return n;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList l = (IList)v;
                IList n = (IList)Activator.CreateInstance(t, l.Count);
                map[v] = n;
                foreach (object e in l)
                {
                    n.Add(CopyValue(e, map));
                }
                return n;
            }
            if (IsOwnSerializable(t))
            {
                object n = RuntimeHelpers.GetUninitializedObject(t);
                map[v] = n;
                CopyAllFields(v, n, map);
                return n;
            }
            // Other references, such as dictionaries or classes without [Serializable], are shared
            // with the original here, while Unity leaves such fields at their initial values.
            return v;
        }

        private static void CopyAllFields(object src, object dst, Dictionary<object, object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(InstanceFields))
                {
                    f.SetValue(dst, CopyValue(f.GetValue(src), map));
                }
            }
        }

        private static bool IsOwnSerializable(Type t)
        {
            return (t.Attributes & TypeAttributes.Serializable) != 0 && t.Assembly != typeof(object).Assembly
                && !(t.Namespace ?? "").StartsWith("System", StringComparison.Ordinal);
        }

        private static bool StructNeedsCopy(Type t)
        {
            bool needs;
            if (s_StructNeedsCopy.TryGetValue(t, out needs))
            {
                return needs;
            }
            s_StructNeedsCopy[t] = false;
            needs = false;
            if (IsOwnSerializable(t))
            {
                foreach (FieldInfo f in t.GetFields(InstanceFields))
                {
                    Type ft = f.FieldType;
                    if (ft.IsValueType ? !ft.IsPrimitive && !ft.IsEnum && StructNeedsCopy(ft) : ft != typeof(string))
                    {
                        needs = true;
                        break;
                    }
                }
            }
            s_StructNeedsCopy[t] = needs;
            return needs;
        }
    }
}
