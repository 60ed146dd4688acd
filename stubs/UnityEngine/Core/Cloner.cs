// Stand-in for the Unity engine: Instantiate. Clones an object with its components and children;
// serialized fields are copied, and references that point inside the original point into the clone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Copies a GameObject tree or a single engine object for Instantiate: CloneTree first builds
    /// every new object and maps each original to its copy, then CopyFields walks serialized fields
    /// so references found in the map point into the clone.
    /// </summary>
    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is ScriptableObject so)
            {
                var copy = (ScriptableObject)ScriptableObject.CreateInstance(so.GetType());
                var soMap = new Dictionary<object, object> { [so] = copy };
                CopyFields(so, copy, soMap);
                copy.name = so.name + "(Clone)";
                return copy;
            }
            if (!(original is GameObject) && !(original is Component))
            {
                var copy = (Object)RuntimeHelpers.GetUninitializedObject(original.GetType());
                CopyFields(original, copy, new Dictionary<object, object> { [original] = copy });
                copy.name = original.name;
                return copy;
            }
            var sourceGo = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone;
            using (PlayerLoop.AssetScope())
            {
                clone = CloneTree(sourceGo, map);
                foreach (var pair in map.ToList())
                    if (pair.Key is Component src && !(src is Transform)) CopyFields(src, pair.Value, map);
            }
            clone.name = sourceGo.name + "(Clone)";
            var t = clone.transform;
            if (position.HasValue) t.localPosition = position.Value;
            if (rotation.HasValue) t.localRotation = rotation.Value;
            SetAssetRecursive(clone, false);
            clone.sceneHandle = SceneManagement.SceneManager.sceneBeingBuilt ?? SceneManagement.SceneManager.GetActiveScene();
            if (parent != null)
            {
                if (position.HasValue)
                {
                    t.SetParent(parent, true);
                }
                else
                {
                    t.SetParent(parent, worldPositionStays);
                }
            }
            clone.SetSceneRecursive(parent != null ? parent.gameObject.scene : clone.sceneHandle);
            clone.RefreshActive();
            return (Object)map[original];
        }

        static void SetAssetRecursive(GameObject go, bool value)
        {
            go.isAsset = value;
            foreach (Transform c in go.transform.Children()) SetAssetRecursive(c.gameObject, value);
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            bool rect = src.transform is RectTransform;
            var go = rect ? new GameObject(src.name, typeof(RectTransform)) : new GameObject(src.name);
            go.tag = src.tag; go.layer = src.layer;
            map[src] = go;
            map[src.transform] = go.transform;
            CopyTransform(src.transform, go.transform);
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                map[c] = copy;
                if (c is Behaviour b) ((Behaviour)copy).SetEnabledSilently(b.enabled);
            }
            foreach (Transform child in src.transform.Children())
            {
                var cc = CloneTree(child.gameObject, map);
                cc.transform.SetParent(go.transform, false);
                CopyTransform(child, cc.transform);
            }
            if (!src.activeSelf) go.SetActive(false);
            return go;
        }

        static void CopyTransform(Transform src, Transform dst)
        {
            dst.localPosition = src.localPosition; dst.localRotation = src.localRotation; dst.localScale = src.localScale;
            if (src is RectTransform rs && dst is RectTransform rd)
            {
                rd.anchorMin = rs.anchorMin; rd.anchorMax = rs.anchorMax; rd.pivot = rs.pivot; rd.sizeDelta = rs.sizeDelta;
            }
        }

        static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
            if (f.IsDefined(typeof(CompilerGeneratedAttribute), false))
                return f.DeclaringType.Assembly == typeof(Object).Assembly; // engine properties keep their state
            return f.IsPublic || f.IsDefined(typeof(SerializeField), false) || f.DeclaringType.Assembly == typeof(Object).Assembly;
        }

        internal static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            for (var t = src.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsSerialized(f)) continue;
                    if (t == typeof(Component) || t == typeof(Behaviour)) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map, f.FieldType));
                }
            }
        }

        static object CopyValue(object v, Dictionary<object, object> map, Type declared)
        {
            // Unity turns a null field of a plain serializable class into a new empty instance;
            // this stub keeps null.
            if (v == null) return null;
            if (v is Object uo)
            {
                object mapped;
                return map.TryGetValue(uo, out mapped) ? mapped : uo;
            }
            var type = v.GetType();
            if (type.IsPrimitive || type.IsEnum || v is string || v is Delegate) return v;
            if (type.IsArray)
            {
                var arr = (Array)v;
                var copy = Array.CreateInstance(type.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) copy.SetValue(CopyValue(arr.GetValue(i), map, type.GetElementType()), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var e in (IList)v) list.Add(CopyValue(e, map, type.GetGenericArguments()[0]));
                return list;
            }
            if (v is ICloneWithMap cm) return cm.CloneWithMap(map);
            // The copy takes the runtime type and shared instances stay shared through the map;
            // Unity, without SerializeReference, copies by the declared field type and duplicates
            // shared instances.
            if (type.IsDefined(typeof(SerializableAttribute), false) && !type.IsValueType && type.Assembly != typeof(object).Assembly)
            {
                object copy;
                object done;
                if (map.TryGetValue(v, out done)) return done;
                try { copy = Activator.CreateInstance(type, true); }
                catch (MissingMethodException) { copy = RuntimeHelpers.GetUninitializedObject(type); }
                map[v] = copy;
                CopyFields(v, copy, map);
                return copy;
            }
            if (type.IsValueType && !type.IsPrimitive && type.Assembly != typeof(object).Assembly && type.Assembly != typeof(Object).Assembly)
            {
                object copy = Activator.CreateInstance(type);
                CopyFields(v, copy, map);
                return copy;
            }
            // Unserializable types such as Dictionary reach here and are shared with the original;
            // Unity leaves them out of the copy.
            return v;
        }
    }

    /// <summary>Engine values that hold references which must follow an Instantiate (UnityEvent's persistent calls).</summary>
    internal interface ICloneWithMap
    {
        object CloneWithMap(Dictionary<object, object> map);
    }
}
