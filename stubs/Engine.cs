// Stand-in for Unity: the player loop, lifecycle messages, Instantiate's cloning, and the host's
// side (stepping frames, feeding input, building a scene in code, quitting).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static List<GameObject> s_objects = new List<GameObject>();
        internal static List<Component> s_components = new List<Component>();
        private static List<Object> s_destroyQueue = new List<Object>();
        internal static bool s_loading;
        private static Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();

        internal static void registerObject(GameObject go) { s_objects.Add(go); }
        internal static void registerComponent(Component c) { s_components.Add(c); }

        internal static IEnumerable<GameObject> sceneObjects()
        {
            foreach (GameObject go in s_objects.ToArray())
            {
                if (!go.m_destroyed)
                {
                    yield return go;
                }
            }
        }

        internal static T[] findObjectsOfType<T>() where T : Object
        {
            List<T> res = new List<T>();
            if (typeof(T) == typeof(GameObject))
            {
                foreach (GameObject go in sceneObjects())
                {
                    if (go.activeInHierarchy)
                    {
                        res.Add((T)(Object)go);
                    }
                }
                return res.ToArray();
            }
            foreach (Component c in s_components.ToArray())
            {
                T t = c as T;
                if (t != null && !c.m_destroyed && c.gameObject.activeInHierarchy)
                {
                    res.Add(t);
                }
            }
            return res.ToArray();
        }

        private static MethodInfo findMethod(Type type, string name, Type arg)
        {
            string key = type.FullName + "." + name;
            MethodInfo m;
            if (s_methods.TryGetValue(key, out m))
            {
                return m;
            }
            Type[] args = arg == null ? Type.EmptyTypes : new Type[] { arg };
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                m = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, args, null);
            }
            s_methods[key] = m;
            return m;
        }

        /// <summary>Sends a message as Unity does: an exception is logged and the loop goes on.</summary>
        internal static void send(MonoBehaviour mb, string name, Collider arg = null)
        {
            MethodInfo m = findMethod(mb.GetType(), name, arg == null ? null : typeof(Collider));
            if (m == null)
            {
                return;
            }
            try
            {
                m.Invoke(mb, arg == null ? null : new object[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.ToString());
            }
        }

        internal static void wake(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (s_loading || mb == null || mb.m_destroyed)
            {
                return;
            }
            if (!mb.m_awoken)
            {
                mb.m_awoken = true;
                send(mb, "Awake");
            }
            if (mb.m_enabled && !mb.m_onEnableSent && !mb.m_destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.m_onEnableSent = true;
                send(mb, "OnEnable");
            }
        }

        private static void collectTree(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            for (int i = 0; i < go.transform.childCount; i++)
            {
                collectTree(go.transform.GetChild(i).gameObject, list);
            }
        }

        internal static void activateTree(GameObject root)
        {
            List<GameObject> tree = new List<GameObject>();
            collectTree(root, tree);
            foreach (GameObject go in tree)
            {
                foreach (Component c in go.m_components.ToArray())
                {
                    if (go.activeInHierarchy)
                    {
                        wake(c);
                    }
                }
            }
        }

        private static void deactivateTree(GameObject root)
        {
            List<GameObject> tree = new List<GameObject>();
            collectTree(root, tree);
            foreach (GameObject go in tree)
            {
                foreach (Component c in go.m_components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && mb.m_onEnableSent)
                    {
                        mb.m_onEnableSent = false;
                        send(mb, "OnDisable");
                    }
                }
            }
        }

        internal static void activationChanged(GameObject go, bool was)
        {
            if (s_loading)
            {
                return;
            }
            bool now = go.activeInHierarchy;
            if (!was && now)
            {
                activateTree(go);
            }
            else if (was && !now)
            {
                deactivateTree(go);
            }
        }

        internal static void enabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (s_loading || mb == null || !mb.m_awoken || !mb.gameObject.activeInHierarchy)
            {
                return;
            }
            if (mb.m_enabled && !mb.m_onEnableSent)
            {
                mb.m_onEnableSent = true;
                send(mb, "OnEnable");
            }
            else if (!mb.m_enabled && mb.m_onEnableSent)
            {
                mb.m_onEnableSent = false;
                send(mb, "OnDisable");
            }
        }

        internal static void queueDestroy(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.m_destroyed || obj.m_destroyQueued)
            {
                return;
            }
            obj.m_destroyQueued = true;
            s_destroyQueue.Add(obj);
        }

        internal static void destroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.m_destroyed)
            {
                return;
            }
            List<Component> comps = new List<Component>();
            List<GameObject> tree = new List<GameObject>();
            if (obj is GameObject)
            {
                collectTree((GameObject)obj, tree);
                foreach (GameObject go in tree)
                {
                    comps.AddRange(go.m_components);
                }
            }
            else if (obj is Component)
            {
                comps.Add((Component)obj);
            }
            foreach (Component c in comps)
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && mb.m_onEnableSent && !mb.m_destroyed)
                {
                    mb.m_onEnableSent = false;
                    send(mb, "OnDisable");
                }
            }
            foreach (Component c in comps)
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && mb.m_awoken && !mb.m_destroyed)
                {
                    send(mb, "OnDestroy");
                }
                c.m_destroyed = true;
                c.gameObject.m_components.Remove(c);
            }
            foreach (GameObject go in tree)
            {
                go.m_destroyed = true;
            }
            if (obj is GameObject)
            {
                ((GameObject)obj).transform.detachFromParent();
            }
            obj.m_destroyed = true;
            s_objects.RemoveAll(go => go.m_destroyed);
            s_components.RemoveAll(c => c.m_destroyed);
        }

        private static void runStarts()
        {
            foreach (Component c in s_components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && mb.m_awoken && !mb.m_started && mb.m_enabled && !mb.m_destroyed && mb.gameObject.activeInHierarchy)
                {
                    mb.m_started = true;
                    send(mb, "Start");
                }
            }
        }

        private static void runPhase(string name)
        {
            foreach (Component c in s_components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && mb.m_started && mb.m_enabled && !mb.m_destroyed && mb.gameObject.activeInHierarchy)
                {
                    send(mb, name);
                }
            }
        }

        internal static void sendToObject(GameObject go, string name, Collider arg)
        {
            foreach (Component c in go.m_components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && mb.m_awoken && !mb.m_destroyed)
                {
                    send(mb, name, arg);
                }
            }
        }

        internal static void step(float dt)
        {
            Time.unscaledDeltaTime = dt;
            // deltaTime here is the stepped time times timeScale with no ceiling, so Step(2) at
            // timeScale 1 gives 2; Unity clamps deltaTime to Time.maximumDeltaTime (a third of a
            // second by default), so one long frame there moves per-frame timers such as a
            // countdown on by less.
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.frameCount++;
            runStarts();
            // FixedUpdate and the physics step run exactly once per step and see this frame's
            // deltaTime; Unity runs them on a fixed timestep, zero or several times per frame,
            // with Time.deltaTime inside FixedUpdate reading as Time.fixedDeltaTime.
            runPhase("FixedUpdate");
            Physics.step();
            runPhase("Update");
            foreach (Component c in s_components.ToArray())
            {
                Animator a = c as Animator;
                if (a != null && !a.m_destroyed && a.isActiveAndEnabled)
                {
                    a.tick(Time.deltaTime);
                }
            }
            runPhase("LateUpdate");
            while (s_destroyQueue.Count > 0)
            {
                Object[] queue = s_destroyQueue.ToArray();
                s_destroyQueue.Clear();
                foreach (Object o in queue)
                {
                    destroyNow(o);
                }
            }
            Input.endFrame();
        }

        internal static void reset()
        {
            foreach (GameObject go in s_objects)
            {
                go.m_destroyed = true;
            }
            foreach (Component c in s_components)
            {
                c.m_destroyed = true;
            }
            s_objects.Clear();
            s_components.Clear();
            s_destroyQueue.Clear();
            s_loading = false;
        }
    }

    internal static class Cloner
    {
        internal static GameObject cloneGameObject(GameObject original, Dictionary<Object, Object> map)
        {
            if (map == null)
            {
                map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            }
            bool loading = Engine.s_loading;
            Engine.s_loading = true;
            GameObject clone = cloneTree(original, map);
            clone.name = original.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    copyFields((Component)pair.Key, (Component)pair.Value, map);
                }
            }
            Engine.s_loading = loading;
            if (clone.activeInHierarchy)
            {
                Engine.activateTree(clone);
            }
            return clone;
        }

        private static GameObject cloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            Transform st = src.transform;
            GameObject go = st is RectTransform ? new GameObject(src.name, typeof(RectTransform)) : new GameObject(src.name);
            go.m_activeSelf = src.m_activeSelf;
            go.layer = src.layer;
            map[src] = go;
            map[st] = go.transform;
            go.transform.localPosition = st.localPosition;
            go.transform.localScale = st.localScale;
            go.transform.right = st.right;
            if (st is RectTransform)
            {
                ((RectTransform)go.transform).sizeDelta = ((RectTransform)st).sizeDelta;
            }
            foreach (Component comp in src.m_components)
            {
                if (comp is Transform || comp.m_destroyed)
                {
                    continue;
                }
                Component c = (Component)Activator.CreateInstance(comp.GetType(), true);
                go.attach(c);
                map[comp] = c;
            }
            for (int i = 0; i < st.childCount; i++)
            {
                cloneTree(st.GetChild(i).gameObject, map).transform.SetParent(go.transform, false);
            }
            return go;
        }

        /// <summary>
        /// Copies what Unity serializes: the engine's own fields, and a script's public or
        /// [SerializeField] fields. Private fields and delegates of a script start fresh.
        /// </summary>
        private static void copyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType))
                    {
                        continue;
                    }
                    if (!engineType && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)
                    {
                        continue;
                    }
                    f.SetValue(dst, remap(f.GetValue(src), map));
                }
            }
            if (src is Behaviour)
            {
                ((Behaviour)dst).m_enabled = ((Behaviour)src).m_enabled;
            }
        }

        private static object remap(object v, Dictionary<Object, Object> map)
        {
            if (v is Object)
            {
                Object c;
                return map.TryGetValue((Object)v, out c) ? c : v;
            }
            if (v is Array)
            {
                Array src = (Array)v;
                Array arr = Array.CreateInstance(v.GetType().GetElementType(), src.Length);
                for (int i = 0; i < src.Length; i++)
                {
                    arr.SetValue(remap(src.GetValue(i), map), i);
                }
                return arr;
            }
            if (v is IList && v.GetType().IsGenericType)
            {
                IList list = (IList)Activator.CreateInstance(v.GetType());
                foreach (object o in (IList)v)
                {
                    list.Add(remap(o, map));
                }
                return list;
            }
            // Any other reference, such as a Dictionary or an instance of a plain class, comes
            // back as the same object, so the original and the clone share it; Unity gives a clone
            // its own copy of a serializable class and leaves a Dictionary field to the clone's
            // own initializer.
            return v;
        }
    }

    /// <summary>
    /// The host's side of the stand-in, used by the example and the tests, never by the game: it
    /// steps frames, feeds input, builds a scene in code, clicks UI and quits.
    /// </summary>
    public static class Host
    {
        /// <summary>Every Debug.LogError and every exception a message threw.</summary>
        public static readonly List<string> Errors = new List<string>();
        /// <summary>The name of each clip an AudioSource started.</summary>
        public static readonly List<string> PlayedClips = new List<string>();
        /// <summary>Each analytics event: its name and a copy of its parameters.</summary>
        public static readonly List<KeyValuePair<string, Dictionary<string, object>>> AnalyticsEvents = new List<KeyValuePair<string, Dictionary<string, object>>>();
        public static int AdsShown;
        internal static readonly Dictionary<string, Object> s_resources = new Dictionary<string, Object>();

        /// <summary>While a scene is built, Awake and OnEnable wait until EndScene.</summary>
        public static void BeginScene()
        {
            Engine.s_loading = true;
        }

        /// <summary>Wakes every active object of the scene, as a scene load does.</summary>
        public static void EndScene()
        {
            Engine.s_loading = false;
            foreach (GameObject go in Engine.sceneObjects())
            {
                if (go.transform.parent == null && go.activeInHierarchy)
                {
                    Engine.activateTree(go);
                }
            }
        }

        /// <summary>Keeps a root object out of the running scene, as a prefab asset.</summary>
        public static GameObject MakePrefab(GameObject root)
        {
            root.m_isAsset = true;
            return root;
        }

        /// <summary>Every live object, prefabs included (they are never active in the scene).</summary>
        public static IEnumerable<GameObject> Objects { get { return Engine.sceneObjects(); } }

        /// <summary>One frame: Start, FixedUpdate, triggers, Update, animators, LateUpdate, destroys.</summary>
        public static void Step(float seconds)
        {
            Engine.step(seconds);
        }

        public static void AddResource(string path, Object obj)
        {
            s_resources[path] = obj;
        }

        public static void SetLayerName(int layer, string name)
        {
            LayerMask.s_names[layer] = name;
        }

        public static void SetScreen(int width, int height)
        {
            Screen.width = width;
            Screen.height = height;
        }

        /// <summary>A touch for the next frame.</summary>
        public static void Touch(TouchPhase phase, Vector2 position, int fingerId = 0)
        {
            Input.s_touches.Add(new Touch { fingerId = fingerId, phase = phase, position = position });
        }

        public static void Mouse(Vector3 position, int button = -1, bool down = false, bool held = false, bool up = false)
        {
            Input.mousePosition = position;
            if (button >= 0)
            {
                Input.s_down[button] = down;
                Input.s_held[button] = held;
                Input.s_up[button] = up;
            }
        }

        public static void Key(KeyCode key)
        {
            Input.s_keys.Add(key);
        }

        /// <summary>
        /// Clicks a button or toggle as a pointer would; false when it is not active and enabled.
        /// </summary>
        public static bool Click(Behaviour target)
        {
            UI.Toggle toggle = target as UI.Toggle;
            // A click goes through once the target is active and enabled; Unity's Button and
            // Toggle also ignore a pointer click while interactable is false, which this path does
            // not look at.
            if (target == null || !target.isActiveAndEnabled || (toggle == null && !(target is UI.Button)))
            {
                return false;
            }
            try
            {
                if (toggle == null)
                {
                    ((UI.Button)target).onClick.Invoke();
                }
                else if (!toggle.isOn || toggle.group == null || toggle.group.allowSwitchOff)
                {
                    toggle.isOn = !toggle.isOn;
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e.ToString());
            }
            return true;
        }

        /// <summary>OnApplicationQuit, then every object destroyed, then PlayerPrefs saved.</summary>
        public static void Quit()
        {
            foreach (Component c in Engine.s_components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && mb.m_awoken && !mb.m_destroyed && mb.gameObject.activeInHierarchy)
                {
                    Engine.send(mb, "OnApplicationQuit");
                }
            }
            foreach (GameObject go in Engine.sceneObjects())
            {
                if (go.transform.parent == null)
                {
                    Object.DestroyImmediate(go);
                }
            }
            PlayerPrefs.Save();
        }

        /// <summary>Drops the whole scene and the stand-in's state, for a fresh start.</summary>
        public static void Reset()
        {
            Engine.reset();
            Input.endFrame();
            Input.mousePosition = Vector3.zero;
            Time.deltaTime = Time.unscaledDeltaTime = Time.time = 0;
            Time.timeScale = 1;
            Time.frameCount = 0;
            Errors.Clear();
            PlayedClips.Clear();
            AnalyticsEvents.Clear();
            AdsShown = 0;
            s_resources.Clear();
            LayerMask.s_names.Clear();
            Physics.s_overlaps.Clear();
            PlayerPrefs.s_loaded = false;
            SetScreen(1280, 720);
        }
    }
}
