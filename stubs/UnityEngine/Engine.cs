// Stand-in for the game engine (UnityEngine): the host-facing frame loop, scene registry and message dispatch.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// What the host (the player program or a test) drives: Step runs one frame (Start, mouse
    /// messages, Update, coroutines, LateUpdate, OnGUI, then the frame's destroys).
    /// </summary>
    public static class Engine
    {
        private static readonly List<GameObject> roots = new List<GameObject>();
        private static readonly List<Component> behaviours = new List<Component>();
        private static readonly HashSet<Component> awoken = new HashSet<Component>();
        private static readonly HashSet<Component> started = new HashSet<Component>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();

        /// <summary>While true, new GameObjects are assets (prefabs) outside the scene.</summary>
        public static bool BuildingAssets;

        /// <summary>Set by Application.Quit; the host stops its loop.</summary>
        public static bool QuitRequested { get; internal set; }

        public static string ActiveScene { get; private set; }

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        public static bool HasScene(string name)
        {
            return scenes.ContainsKey(name);
        }

        /// <summary>Destroys every object not kept by DontDestroyOnLoad, then builds the named scene.</summary>
        public static void LoadScene(string name)
        {
            Action build;
            // An unknown scene name throws here, while Unity's scene loading logs an error
            // instead.
            if (!scenes.TryGetValue(name, out build))
            {
                throw new ArgumentException("Scene '" + name + "' is not in the player's scene registry");
            }
            // The old objects are destroyed and the new scene is built at once, while Unity's
            // SceneManager.LoadScene completes in the next frame.
            foreach (GameObject go in new List<GameObject>(roots))
            {
                if (!go.dontDestroyOnLoad) DestroyNow(go);
            }
            ActiveScene = name;
            build();
        }

        /// <summary>Runs one frame; unscaledDelta is the real time in seconds since the last frame.</summary>
        public static void Step(float unscaledDelta)
        {
            Time.Advance(unscaledDelta);
            foreach (Component c in Snapshot())
            {
                if (IsLive(c) && !started.Contains(c) && awoken.Contains(c))
                {
                    started.Add(c);
                    Invoke(c, "Start", null);
                }
            }
            Input.SendMouseMessages();
            // No FixedUpdate is ever sent, while Unity calls it on its fixed timestep.
            Broadcast("Update");
            RunCoroutines();
            Broadcast("LateUpdate");
            GUI.BeginFrame();
            // OnGUI runs once per frame here, while Unity calls it at least twice per frame, for
            // layout and repaint, and again for each input event.
            Broadcast("OnGUI");
            GUI.EndFrame();
            FlushDestroys();
            Input.EndFrame();
        }

        /// <summary>Sends OnApplicationQuit to every live script, destroys the scene, then saves the preferences.</summary>
        public static void Quit()
        {
            Broadcast("OnApplicationQuit");
            foreach (GameObject go in new List<GameObject>(roots))
            {
                DestroyNow(go);
            }
            PlayerPrefs.Save();
        }

        /// <summary>Clears the scene, coroutines, time and input (for tests that share one process).</summary>
        public static void Reset()
        {
            foreach (GameObject go in new List<GameObject>(roots))
            {
                DestroyNow(go);
            }
            roots.Clear();
            behaviours.Clear();
            awoken.Clear();
            started.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            QuitRequested = false;
            Time.timeScale = 1;
            Input.Clear();
            GUI.Clear();
        }

        internal static IEnumerable<GameObject> Roots()
        {
            return new List<GameObject>(roots);
        }

        /// <summary>Host: the scene's root objects.</summary>
        public static List<GameObject> SceneRoots()
        {
            return new List<GameObject>(roots);
        }

        internal static List<GameObject> AllSceneObjects()
        {
            List<GameObject> all = new List<GameObject>();
            foreach (GameObject root in Roots())
            {
                Collect(root.transform, all);
            }
            return all;
        }

        private static void Collect(Transform t, List<GameObject> all)
        {
            all.Add(t.gameObject);
            foreach (Transform child in t)
            {
                Collect(child, all);
            }
        }

        internal static void AddRoot(GameObject go)
        {
            if (go.inScene && go.transform.parent == null && !roots.Contains(go))
            {
                roots.Add(go);
            }
        }

        internal static void RemoveRoot(GameObject go)
        {
            roots.Remove(go);
        }

        internal static void Register(Component c)
        {
            if (c is MonoBehaviour)
            {
                behaviours.Add(c);
            }
        }

        internal static bool IsAwake(Component c)
        {
            return awoken.Contains(c) || !(c is MonoBehaviour);
        }

        private static bool IsLive(Component c)
        {
            Behaviour b = c as Behaviour;
            return !c.m_Destroyed && c.gameObject.inScene && c.gameObject.activeInHierarchy && (b == null || b.enabled);
        }

        private static List<Component> Snapshot()
        {
            return new List<Component>(behaviours);
        }

        private static void Broadcast(string message)
        {
            foreach (Component c in Snapshot())
            {
                if (IsLive(c) && started.Contains(c))
                {
                    Invoke(c, message, null);
                }
            }
        }

        internal static void AwakeAndEnable(Component c)
        {
            if (!(c is MonoBehaviour) || awoken.Contains(c))
            {
                return;
            }
            awoken.Add(c);
            Invoke(c, "Awake", null);
            if (!c.m_Destroyed && ((Behaviour)c).enabled && c.gameObject.activeInHierarchy)
            {
                Invoke(c, "OnEnable", null);
            }
        }

        /// <summary>Awake for scripts never woken, OnEnable for the rest, over an object that became active.</summary>
        internal static void ActivateHierarchy(GameObject go)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.GetComponentsInternal())
            {
                if (!(c is MonoBehaviour)) continue;
                if (!awoken.Contains(c)) AwakeAndEnable(c);
                else if (((Behaviour)c).enabled) Invoke(c, "OnEnable", null);
            }
            foreach (Transform child in go.transform)
            {
                if (child.gameObject.activeSelf) ActivateHierarchy(child.gameObject);
            }
        }

        internal static void DeactivateHierarchy(GameObject go)
        {
            foreach (Component c in go.GetComponentsInternal())
            {
                // Coroutines are stopped only for enabled scripts here, while Unity stops the
                // coroutines of every script on an object that is deactivated.
                if (c is MonoBehaviour && awoken.Contains(c) && ((Behaviour)c).enabled)
                {
                    Invoke(c, "OnDisable", null);
                    StopCoroutines((MonoBehaviour)c);
                }
            }
            foreach (Transform child in go.transform)
            {
                if (child.gameObject.activeSelf) DeactivateHierarchy(child.gameObject);
            }
        }

        /// <summary>Calls a message method found by name, private ones too; an exception is logged and the frame goes on.</summary>
        internal static bool Invoke(Component target, string name, object arg)
        {
            MethodInfo m = FindMethod(target.GetType(), name, arg != null);
            if (m == null)
            {
                return false;
            }
            try
            {
                object[] args = m.GetParameters().Length == 0 ? null : new object[] { arg };
                object result = m.Invoke(target, args);
                if (result is IEnumerator && target is MonoBehaviour)
                {
                    StartCoroutine((MonoBehaviour)target, (IEnumerator)result);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (ArgumentException e)
            {
                Debug.LogException(e);
            }
            return true;
        }

        private static MethodInfo FindMethod(Type type, string name, bool withArg)
        {
            string key = type.FullName + ":" + name + ":" + withArg;
            MethodInfo found;
            lock (methodCache)
            {
                if (methodCache.TryGetValue(key, out found))
                {
                    return found;
                }
            }
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length <= 1 && (withArg || m.GetParameters().Length == 0))
                    {
                        found = m;
                        break;
                    }
                }
            }
            lock (methodCache)
            {
                methodCache[key] = found;
            }
            return found;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine();
            co.owner = owner;
            co.routine = routine;
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines)
            {
                if (co.owner == (object)owner) co.done = true;
            }
        }

        private static void Advance(Coroutine co)
        {
            co.lastFrame = Time.frameCount;
            try
            {
                if (!co.routine.MoveNext())
                {
                    co.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                co.done = true;
                Debug.LogException(e);
                return;
            }
            object wait = co.routine.Current;
            if (wait is IEnumerator && !(wait is CustomYieldInstruction))
            {
                wait = StartCoroutine(co.owner, (IEnumerator)wait);
            }
            WaitForSeconds ws = wait as WaitForSeconds;
            if (ws != null)
            {
                ws.until = Time.time + ws.seconds;
            }
            co.waitFor = wait;
        }

        private static bool IsReady(Coroutine co)
        {
            object wait = co.waitFor;
            if (co.lastFrame >= Time.frameCount) return false;
            if (wait == null) return true;
            if (wait is Coroutine) return ((Coroutine)wait).done;
            if (wait is AsyncOperation) return ((AsyncOperation)wait).isDone;
            if (wait is CustomYieldInstruction) return !((CustomYieldInstruction)wait).keepWaiting;
            if (wait is WaitForSeconds) return Time.time >= ((WaitForSeconds)wait).until;
            return true;
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine co in new List<Coroutine>(coroutines))
            {
                if (!co.done && (co.owner == null || co.owner.m_Destroyed))
                {
                    co.done = true;
                }
                if (!co.done && IsReady(co))
                {
                    Advance(co);
                }
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void QueueDestroy(Object obj)
        {
            if ((object)obj != null && !destroyQueue.Contains(obj))
            {
                destroyQueue.Add(obj);
            }
        }

        private static void FlushDestroys()
        {
            List<Object> queue = new List<Object>(destroyQueue);
            destroyQueue.Clear();
            foreach (Object obj in queue)
            {
                DestroyNow(obj);
            }
        }

        /// <summary>OnDisable and OnDestroy for the object's scripts and its children's, then it equals null.</summary>
        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.m_Destroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go != null)
            {
                foreach (Transform child in go.transform)
                {
                    DestroyNow(child.gameObject);
                }
                foreach (Component c in go.GetComponentsInternal())
                {
                    DestroyComponent(c);
                }
                go.transform.SetParentInternal(null, false);
                roots.Remove(go);
                go.m_Destroyed = true;
                return;
            }
            Component comp = obj as Component;
            if (comp != null)
            {
                // Destroying a Transform is silently ignored here, while Unity also keeps the
                // Transform but logs an error.
                if (comp is Transform)
                {
                    return;
                }
                DestroyComponent(comp);
                comp.gameObject.RemoveComponent(comp);
                return;
            }
            obj.m_Destroyed = true;
        }

        private static void DestroyComponent(Component c)
        {
            if (c.m_Destroyed)
            {
                return;
            }
            if (c is MonoBehaviour && awoken.Contains(c))
            {
                if (((Behaviour)c).enabled && c.gameObject.activeInHierarchy)
                {
                    Invoke(c, "OnDisable", null);
                }
                Invoke(c, "OnDestroy", null);
                StopCoroutines((MonoBehaviour)c);
            }
            c.m_Destroyed = true;
            behaviours.Remove(c);
            awoken.Remove(c);
            started.Remove(c);
        }
    }
}
