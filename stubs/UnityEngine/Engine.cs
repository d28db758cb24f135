// Stand-in for the game engine's player loop. This class is the stand-in's own host part: the
// start (play/) and the tests call Frame, Run, PressKey and Reset; no real engine has them. It
// keeps the scene, sends the engine's messages (Awake, Start, Update, LateUpdate, ...) to methods
// of any access declared on a component's class or its base classes, runs coroutines, Invoke and
// Destroy in game time, and copies object trees for Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
        }

        class PendingDestroy
        {
            public Object target;
            public double due;
        }

        public const float FrameTime = 0.02f;

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Animator> animators = new List<Animator>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<PendingDestroy> destroys = new List<PendingDestroy>();
        static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();

        internal static int frameCount;
        internal static double time;
        internal static bool keyPressed;

        /// <summary>Errors and exceptions logged since the last Reset.</summary>
        public static readonly List<string> Errors = new List<string>();

        /// <summary>Folder that Application.persistentDataPath gives (PlayerPrefs live there).</summary>
        public static string DataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "tapgame-data");

        static GameObject prefabRoot;

        /// <summary>
        /// An inactive holder: objects under it are prefabs and never update; copies of them made
        /// with Instantiate are active.
        /// </summary>
        public static GameObject PrefabRoot
        {
            get
            {
                if (prefabRoot == null)
                {
                    prefabRoot = new GameObject("Prefabs");
                    prefabRoot.SetActive(false);
                }
                return prefabRoot;
            }
        }

        /// <summary>Empties the scene and sets game time back to zero.</summary>
        public static void Reset()
        {
            foreach (GameObject go in roots.ToArray())
            {
                MarkDestroyed(go);
            }
            roots.Clear();
            behaviours.Clear();
            animators.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            Errors.Clear();
            prefabRoot = null;
            frameCount = 0;
            time = 0;
            keyPressed = false;
            Resources.cache.Clear();
        }

        /// <summary>Presses a key: Input.anyKeyDown is true during the next frame.</summary>
        public static void PressKey()
        {
            keyPressed = true;
        }

        /// <summary>Runs the game for the given game time, frame by frame, without sleeping.</summary>
        public static void Run(float seconds)
        {
            double end = time + seconds - 1e-6;
            do
            {
                Frame();
            }
            while (time < end);
        }

        /// <summary>One frame: Start, Update, coroutines and Invoke, Animators, LateUpdate, Destroy.</summary>
        public static void Frame()
        {
            frameCount++;
            // Every frame advances game time by exactly FrameTime, unlike Unity, where the length
            // of a frame varies with real time.
            time += FrameTime;
            Input.anyKeyDown = keyPressed;
            keyPressed = false;

            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (!b.started && Live(b))
                {
                    b.started = true;
                    Call(b, "Start", null);
                }
            }
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.started && Live(b))
                {
                    Call(b, "Update", null);
                }
            }
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.Alive && c.Due)
                {
                    c.Step();
                }
            }
            coroutines.RemoveAll(c => !c.Alive);
            foreach (Invocation i in invokes.ToArray())
            {
                if (i.owner == null)
                {
                    invokes.Remove(i);
                }
                else if (i.due <= time + 1e-6)
                {
                    invokes.Remove(i);
                    Call(i.owner, i.method, null);
                }
            }
            foreach (Animator a in animators.ToArray())
            {
                if (a != null && a.enabled && a.gameObject.activeInHierarchy)
                {
                    a.Tick(FrameTime);
                }
            }
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.started && Live(b))
                {
                    Call(b, "LateUpdate", null);
                }
            }
            foreach (PendingDestroy d in destroys.ToArray())
            {
                if (d.due <= time + 1e-6)
                {
                    destroys.Remove(d);
                    DestroyNow(d.target);
                }
            }
            behaviours.RemoveAll(b => b.destroyed);
            animators.RemoveAll(a => a.destroyed);
            Input.anyKeyDown = false;
        }

        /// <summary>Sends an engine message (OnApplicationPause, OnApplicationQuit, ...) to every live script.</summary>
        public static void Broadcast(string methodName, object value = null)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (Live(b))
                {
                    Call(b, methodName, value);
                }
            }
        }

        /// <summary>Every object of the scene, depth first, prefabs left out.</summary>
        public static IEnumerable<GameObject> AllObjects()
        {
            foreach (GameObject root in roots.ToArray())
            {
                if (root != prefabRoot)
                {
                    foreach (GameObject go in Tree(root))
                    {
                        yield return go;
                    }
                }
            }
        }

        public static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToArray())
            {
                foreach (GameObject g in Tree(child.gameObject))
                {
                    yield return g;
                }
            }
        }

        static bool Live(MonoBehaviour b)
        {
            return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
        }

        internal static void Register(Component c)
        {
            if (c is MonoBehaviour b)
            {
                behaviours.Add(b);
            }
            if (c is Animator a)
            {
                animators.Add(a);
            }
        }

        /// <summary>Awake runs once, when an object first becomes active.</summary>
        internal static void Wake(GameObject go)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            foreach (GameObject g in Tree(go))
            {
                if (!g.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in g.components.ToArray())
                {
                    if (c is MonoBehaviour b && !b.awoken && !b.destroyed)
                    {
                        b.awoken = true;
                        // Only Awake is sent here; OnEnable is not, unlike Unity, which calls
                        // OnEnable right after Awake on an active, enabled script.
                        Call(b, "Awake", null);
                    }
                }
            }
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out MethodInfo found))
            {
                return found;
            }
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length <= 1)
                    {
                        found = m;
                        break;
                    }
                }
            }
            methodCache[(type, name)] = found;
            return found;
        }

        /// <summary>Calls a message on one script; an exception is logged and the caller goes on.</summary>
        internal static bool Call(Component target, string name, object value)
        {
            MethodInfo m = FindMethod(target.GetType(), name);
            if (m == null)
            {
                return false;
            }
            ParameterInfo[] ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new object[] { value ?? (ps[0].HasDefaultValue ? ps[0].DefaultValue : null) };
            try
            {
                m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            destroys.Add(new PendingDestroy { target = obj, due = time + t });
        }

        /// <summary>
        /// Objects are only marked destroyed and OnDestroy is never sent to their scripts, unlike
        /// Unity, which calls OnDestroy on each MonoBehaviour it destroys.
        /// </summary>
        static void DestroyNow(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            if (obj is GameObject go)
            {
                if (go.transform.parent != null)
                {
                    go.transform.parent.children.Remove(go.transform);
                }
                roots.Remove(go);
                MarkDestroyed(go);
            }
            else if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void MarkDestroyed(GameObject go)
        {
            foreach (GameObject g in Tree(go))
            {
                g.destroyed = true;
                foreach (Component c in g.components)
                {
                    c.destroyed = true;
                }
            }
        }

        /// <summary>
        /// Copies a whole object tree. Public fields are copied one by one; references into the original tree point at the copy, serializable classes and
        /// lists are copied, and other fields keep their initial values, as the engine does.
        /// </summary>
        internal static T Copy<T>(T original, Transform parent) where T : Object
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original is GameObject g ? g : ((Component)(Object)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(source, map);
            copy.name = source.name + "(Clone)";
            copy.transform.localPosition = source.transform.position;
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component from && !(from is Transform))
                {
                    CopyFields(from, pair.Value, map);
                }
            }
            if (parent != null)
            {
                copy.transform.parent = parent;
            }
            Wake(copy);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.active = source.active;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.rotation = source.transform.rotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
            {
                if (!(c is Transform) && !c.destroyed)
                {
                    Component made = (Component)Activator.CreateInstance(c.GetType());
                    copy.Attach(made);
                    Register(made);
                    map[c] = made;
                }
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CopyTree(child.gameObject, map);
                roots.Remove(childCopy);
                childCopy.transform.SetParentRaw(copy.transform);
            }
            return copy;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Only public, writable fields are copied, so private fields marked
                    // SerializeField keep their initial values here, whereas Unity's Instantiate
                    // copies them too.
                    if (f.IsInitOnly || !f.IsPublic)
                    {
                        continue;
                    }
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
            {
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            }
            // Arrays are not generic types, so an array field stays shared with the original here,
            // unlike Unity, which copies serialized arrays.
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(CopyValue(item, map));
                }
                return copy;
            }
            if (value != null && value.GetType().IsClass && !(value is string) && (value.GetType().Attributes & TypeAttributes.Serializable) != 0 && !(value is Delegate))
            {
                object copy = Activator.CreateInstance(value.GetType());
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }
    }
}
