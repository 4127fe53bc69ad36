// Stand-in for the game engine (UnityEngine): scene object holding a transform and components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized]
        private readonly List<Component> components = new List<Component>();
        [NonSerialized]
        internal bool activeSelfInternal = true;
        /// <summary>Scene objects get messages and are found by Find; prefab assets are not.</summary>
        [NonSerialized]
        internal bool inScene;
        [NonSerialized]
        internal bool dontDestroyOnLoad;

        /// <summary>
        /// This is a plain field that takes any int, while Unity's layer setter rejects values
        /// outside 0 to 31.
        /// </summary>
        public int layer;
        /// <summary>
        /// Any string is accepted here, while Unity throws when a tag that is not defined is
        /// assigned.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, typeof(Transform), !Engine.BuildingAssets)
        {
            if (inScene)
            {
                Engine.AddRoot(this);
            }
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components)
            {
                AddComponent(t);
            }
        }

        internal GameObject(string name, Type transformType, bool inScene)
        {
            this.name = name;
            this.inScene = inScene;
            Transform t = (Transform)Activator.CreateInstance(transformType, true);
            t.gameObject = this;
            components.Add(t);
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return activeSelfInternal; }
        }

        public bool activeInHierarchy
        {
            get
            {
                Transform p = transform.parent;
                return activeSelfInternal && (p == null || p.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            if (value == activeSelfInternal)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            activeSelfInternal = value;
            if (!inScene)
            {
                return;
            }
            if (!wasActive && activeInHierarchy)
            {
                Engine.ActivateHierarchy(this);
            }
            else if (wasActive && !activeInHierarchy)
            {
                Engine.DeactivateHierarchy(this);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>Awake runs at once when the object is active in the scene; Start runs before its first Update.</summary>
        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType == typeof(RectTransform) && !(transform is RectTransform))
                {
                    transform.ReplaceWith(new RectTransform());
                }
                return transform;
            }
            // RequireComponent and DisallowMultipleComponent attributes are not honoured, so
            // required components are not added and duplicates are allowed, unlike in Unity.
            Component c = AttachComponent(componentType);
            if (inScene && activeInHierarchy)
            {
                Engine.AwakeAndEnable(c);
            }
            return c;
        }

        internal Component AttachComponent(Type componentType)
        {
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.gameObject = this;
            components.Add(c);
            if (inScene)
            {
                Engine.Register(c);
            }
            return c;
        }

        internal void ReplaceTransform(Transform t)
        {
            components[0] = t;
        }

        internal void RemoveComponent(Component c)
        {
            components.Remove(c);
        }

        internal List<Component> GetComponentsInternal()
        {
            return new List<Component>(components);
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.m_Destroyed)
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
                if (c is T && !c.m_Destroyed)
                {
                    list.Add((T)(object)c);
                }
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>(false);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            CollectInChildren(this, includeInactive, list);
            return list.ToArray();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        private static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return;
            }
            list.AddRange(go.GetComponents<T>());
            for (int i = 0; i < go.transform.childCount; i++)
            {
                CollectInChildren(go.transform.GetChild(i).gameObject, includeInactive, list);
            }
        }

        /// <summary>Calls the named method on every MonoBehaviour of this object, as the platform messages objects by name.</summary>
        public void SendMessage(string methodName, object value)
        {
            bool found = false;
            foreach (Component c in GetComponentsInternal())
            {
                if (c is MonoBehaviour && Engine.Invoke(c, methodName, value))
                {
                    found = true;
                }
            }
            if (!found)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null);
        }

        /// <summary>Finds an active scene object by name, or by a path of names separated by '/'.</summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject root in Engine.Roots())
            {
                if (!root.activeInHierarchy)
                {
                    continue;
                }
                GameObject found = FindIn(root, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        private static GameObject FindIn(GameObject go, string name)
        {
            if (name.Contains("/"))
            {
                string path = name.TrimStart('/');
                int idx = path.IndexOf('/');
                if (go.name != path.Substring(0, idx)) return null;
                Transform t = go.transform.Find(path.Substring(idx + 1));
                return t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
            }
            if (go.name == name)
            {
                return go;
            }
            for (int i = 0; i < go.transform.childCount; i++)
            {
                GameObject child = go.transform.GetChild(i).gameObject;
                if (!child.activeSelf) continue;
                GameObject found = FindIn(child, name);
                if (found != null) return found;
            }
            return null;
        }

        public static GameObject FindWithTag(string tag)
        {
            foreach (GameObject go in Engine.AllSceneObjects())
            {
                // A tag that is not defined gives null in this stub, unlike Unity, which throws.
                if (go.tag == tag && go.activeInHierarchy) return go;
            }
            return null;
        }
    }
}
