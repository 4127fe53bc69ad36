// Stand-in for the game engine (UnityEngine): base of every engine object; a destroyed object equals null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private static int nextInstanceId = 1;

        [NonSerialized]
        private string m_Name = string.Empty;
        [NonSerialized]
        internal bool m_Destroyed;
        [NonSerialized]
        private int m_InstanceId = nextInstanceId++;

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName() { return m_Name; }
        internal virtual void SetName(string value) { m_Name = value; }

        public int GetInstanceID()
        {
            return m_InstanceId;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = (object)x == null || x.m_Destroyed;
            bool yNull = (object)y == null || y.m_Destroyed;
            if (xNull || yNull)
            {
                return xNull && yNull;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object exists)
        {
            return !(exists == null);
        }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (o == null && other != null && !(other is Object))
            {
                return false;
            }
            return this == o;
        }

        public override int GetHashCode()
        {
            return m_InstanceId;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        /// <summary>Destroyed at the end of the current frame, as the engine does.</summary>
        public static void Destroy(Object obj)
        {
            Engine.QueueDestroy(obj);
        }

        /// <summary>
        /// The delay t is ignored in this stub and the object goes at the end of the frame, unlike
        /// the engine, which destroys it after t seconds.
        /// </summary>
        public static void Destroy(Object obj, float t)
        {
            Engine.QueueDestroy(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            Engine.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component)
            {
                go = ((Component)target).gameObject;
            }
            if (go != null)
            {
                go.transform.root.gameObject.dontDestroyOnLoad = true;
            }
        }

        public static Object Instantiate(Object original)
        {
            return Cloner.Clone(original, null);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object clone = Cloner.Clone(original, null);
            Transform t = Cloner.RootOf(clone);
            if (t != null)
            {
                t.position = position;
                t.rotation = rotation;
            }
            return clone;
        }

        public static Object Instantiate(Object original, Transform parent)
        {
            return Cloner.Clone(original, parent);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Instantiate((Object)original, parent);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Engine.AllSceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                T c = go.GetComponent(typeof(T)) as T;
                if (c != null) return c;
            }
            return null;
        }

        internal Object ShallowCopy()
        {
            Object copy = (Object)MemberwiseClone();
            copy.m_InstanceId = nextInstanceId++;
            return copy;
        }
    }

    /// <summary>Marks a private field that Instantiate copies, as the engine's serializer does.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    /// <summary>
    /// Instantiate's deep copy: the hierarchy is rebuilt with new components whose serialized fields
    /// (public, or marked SerializeField) are copied, references inside the copied hierarchy pointing
    /// at the copies.
    /// </summary>
    internal static class Cloner
    {
        internal static Transform RootOf(Object clone)
        {
            if (clone is GameObject) return ((GameObject)clone).transform;
            if (clone is Component) return ((Component)clone).transform;
            return null;
        }

        internal static Object Clone(Object original, Transform parent)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject srcGo = original as GameObject;
            if (srcGo == null && original is Component)
            {
                srcGo = ((Component)original).gameObject;
            }
            if (srcGo == null)
            {
                // An object outside a hierarchy gets a shallow copy here, so its list and array
                // fields stay shared with the original, unlike the engine, which gives the clone
                // its own copies of serialized fields.
                Object copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }

            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<GameObject> created = new List<GameObject>();
            GameObject root = CloneObject(srcGo, map, created);
            root.name = srcGo.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    CopyFields(pair.Key, pair.Value, map);
                }
            }
            root.transform.SetParentInternal(parent, false);
            foreach (GameObject go in created)
            {
                go.inScene = true;
                foreach (Component c in go.GetComponentsInternal())
                {
                    Engine.Register(c);
                }
            }
            Engine.AddRoot(root);
            Engine.ActivateHierarchy(root);
            return map[original];
        }

        private static GameObject CloneObject(GameObject src, Dictionary<Object, Object> map, List<GameObject> created)
        {
            GameObject dst = new GameObject(src.name, src.transform.GetType(), false);
            dst.layer = src.layer;
            dst.tag = src.tag;
            dst.activeSelfInternal = src.activeSelf;
            created.Add(dst);
            map[src] = dst;
            map[src.transform] = dst.transform;
            dst.transform.localPosition = src.transform.localPosition;
            dst.transform.localRotation = src.transform.localRotation;
            dst.transform.localScale = src.transform.localScale;
            if (src.transform is RectTransform)
            {
                CopyFields(src.transform, dst.transform, map);
            }
            foreach (Component c in src.GetComponentsInternal())
            {
                if (c is Transform) continue;
                Component copy = dst.AttachComponent(c.GetType());
                map[c] = copy;
            }
            for (int i = 0; i < src.transform.childCount; i++)
            {
                GameObject child = CloneObject(src.transform.GetChild(i).gameObject, map, created);
                child.transform.SetParentInternal(dst.transform, false);
            }
            return dst;
        }

        private static void CopyFields(Object src, Object dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly) continue;
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map));
                }
            }
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return value;
            }
            Object o = value as Object;
            if ((object)o != null)
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Array array = value as Array;
            if (array != null)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(CopyValue(copy.GetValue(i), map), i);
                }
                return copy;
            }
            IList list = value as IList;
            if (list != null && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(CopyValue(item, map));
                }
                return copy;
            }
            // A UnityEvent comes back empty in this stub, unlike the engine, which copies the
            // listeners set in the Inspector to the clone.
            if (value is Events.UnityEventBase)
            {
                return Activator.CreateInstance(value.GetType());
            }
            // Any other reference, such as an instance of a serializable class, is shared with the
            // original here, whereas the engine gives the clone its own copy.
            return value;
        }
    }
}
