// Stand-in for Unity: Time, Input, Debug, PlayerPrefs (kept in a file), Resources, Screen,
// Camera, and box-collider physics with trigger messages and raycasts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale = 1f;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { None, Space, Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9 }

    public struct Touch
    {
        public int fingerId;
        public TouchPhase phase;
        public Vector2 position;
    }

    /// <summary>What the host fed for this frame; cleared when the frame ends.</summary>
    public static class Input
    {
        internal static List<Touch> s_touches = new List<Touch>();
        internal static bool[] s_down = new bool[3], s_held = new bool[3], s_up = new bool[3];
        internal static HashSet<KeyCode> s_keys = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; internal set; }
        public static int touchCount { get { return s_touches.Count; } }
        public static Touch GetTouch(int index) { return s_touches[index]; }
        public static bool GetMouseButton(int button) { return s_held[button]; }
        public static bool GetMouseButtonDown(int button) { return s_down[button]; }
        public static bool GetMouseButtonUp(int button) { return s_up[button]; }
        public static bool GetKeyDown(KeyCode key) { return s_keys.Contains(key); }

        internal static void endFrame()
        {
            s_touches.Clear();
            s_keys.Clear();
            for (int i = 0; i < 3; i++)
            {
                s_down[i] = s_up[i] = false;
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
            Host.Errors.Add(Convert.ToString(message));
        }
    }

    /// <summary>Kept in a JSON file (FilePath), read on first use and written by Save.</summary>
    public static class PlayerPrefs
    {
        public static string FilePath = "playerprefs.json";
        internal static bool s_loaded;
        private static Dictionary<string, int> s_ints;
        private static Dictionary<string, string> s_strings;

        private class Store
        {
            public Dictionary<string, int> ints { get; set; }
            public Dictionary<string, string> strings { get; set; }
        }

        private static void load()
        {
            if (s_loaded)
            {
                return;
            }
            s_loaded = true;
            s_ints = new Dictionary<string, int>();
            s_strings = new Dictionary<string, string>();
            if (File.Exists(FilePath))
            {
                Store store = JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath));
                s_ints = store.ints ?? s_ints;
                s_strings = store.strings ?? s_strings;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            load();
            int v;
            return s_ints.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            load();
            s_ints[key] = value;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            load();
            string v;
            return s_strings.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            load();
            s_strings[key] = value;
        }

        /// <summary>
        /// Prefs reach the file only through this call, whereas Unity also writes them when the
        /// application quits.
        /// </summary>
        public static void Save()
        {
            load();
            File.WriteAllText(FilePath, JsonSerializer.Serialize(new Store { ints = s_ints, strings = s_strings }));
        }
    }

    public static class Resources
    {
        /// <summary>What the host registered under that path, or null.</summary>
        public static Object Load(string path)
        {
            Object obj;
            return Host.s_resources.TryGetValue(path, out obj) ? obj : null;
        }
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1280;
        public static int height { get; internal set; } = 720;
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    /// <summary>An orthographic camera looking along +z.</summary>
    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;

        /// <summary>
        /// Returns the first enabled camera of any tag, in FindObjectsOfType order, whereas Unity's
        /// main is the first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main
        {
            get
            {
                Camera[] cams = Object.FindObjectsOfType<Camera>();
                foreach (Camera cam in cams)
                {
                    if (cam.enabled)
                    {
                        return cam;
                    }
                }
                return null;
            }
        }

        private float unitsPerPixel { get { return orthographicSize * 2f / Screen.height; } }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / unitsPerPixel + Screen.width / 2f, (p.y - c.y) / unitsPerPixel + Screen.height / 2f, p.z - c.z);
        }

        /// <summary>
        /// Always treated as orthographic, whatever the orthographic flag says, and the ray starts
        /// at the camera's own z, whereas Unity's orthographic ray starts on the near clip plane.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 s)
        {
            Vector3 c = transform.position;
            Vector3 origin = new Vector3(c.x + (s.x - Screen.width / 2f) * unitsPerPixel, c.y + (s.y - Screen.height / 2f) * unitsPerPixel, c.z);
            return new Ray(origin, Vector3.forward);
        }
    }

    public struct Bounds
    {
        public Vector3 center;
        public Vector3 size;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            this.size = size;
        }

        public Vector3 min { get { return center - size * 0.5f; } }
        public Vector3 max { get { return center + size * 0.5f; } }

        /// <summary>Boxes that only touch do not overlap.</summary>
        public bool Intersects(Bounds o)
        {
            // Uses strict comparisons, whereas Unity's Intersects uses <= and >=, so there boxes
            // that share a face count as intersecting.
            return min.x < o.max.x && o.min.x < max.x && min.y < o.max.y && o.min.y < max.y && min.z < o.max.z && o.min.z < max.z;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                Vector3 world = Vector3.Scale(new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)), size);
                return new Bounds(transform.position + Vector3.Scale(s, center), world);
            }
        }
    }

    public static class LayerMask
    {
        internal static Dictionary<int, string> s_names = new Dictionary<int, string>();

        public static int NameToLayer(string layerName)
        {
            foreach (KeyValuePair<int, string> pair in s_names)
            {
                if (pair.Value == layerName)
                {
                    return pair.Key;
                }
            }
            return -1;
        }
    }

    public static class Physics
    {
        internal static HashSet<(Collider, Collider)> s_overlaps = new HashSet<(Collider, Collider)>();

        private static List<Collider> liveColliders()
        {
            List<Collider> res = new List<Collider>();
            foreach (Component c in Engine.s_components)
            {
                Collider col = c as Collider;
                if (col != null && !col.m_destroyed && col.enabled && col.gameObject.activeInHierarchy)
                {
                    res.Add(col);
                }
            }
            return res;
        }

        /// <summary>
        /// Pairs of live colliders, one at least a trigger, get OnTriggerEnter when their boxes start
        /// to overlap and OnTriggerExit when they stop.
        /// </summary>
        internal static void step()
        {
            List<Collider> all = liveColliders();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
            {
                if (!all[i].isTrigger)
                {
                    continue;
                }
                Bounds b = all[i].bounds;
                for (int j = 0; j < all.Count; j++)
                {
                    if (i == j || (all[j].isTrigger && j < i) || all[j].gameObject == all[i].gameObject)
                    {
                        continue;
                    }
                    if (b.Intersects(all[j].bounds))
                    {
                        now.Add((all[i], all[j]));
                    }
                }
            }
            foreach ((Collider, Collider) pair in now)
            {
                if (!s_overlaps.Contains(pair))
                {
                    Engine.sendToObject(pair.Item1.gameObject, "OnTriggerEnter", pair.Item2);
                    Engine.sendToObject(pair.Item2.gameObject, "OnTriggerEnter", pair.Item1);
                }
            }
            foreach ((Collider, Collider) pair in s_overlaps)
            {
                if (!now.Contains(pair) && !pair.Item1.m_destroyed && !pair.Item2.m_destroyed)
                {
                    Engine.sendToObject(pair.Item1.gameObject, "OnTriggerExit", pair.Item2);
                    Engine.sendToObject(pair.Item2.gameObject, "OnTriggerExit", pair.Item1);
                }
            }
            s_overlaps = now;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            float best = float.MaxValue;
            foreach (Collider col in liveColliders())
            {
                if ((layerMask & (1 << col.gameObject.layer)) == 0)
                {
                    continue;
                }
                float dist;
                if (hitBox(ray, col.bounds, out dist) && dist <= maxDistance && dist < best)
                {
                    best = dist;
                    hitInfo.collider = col;
                    hitInfo.distance = dist;
                }
            }
            return hitInfo.collider != null;
        }

        private static bool hitBox(Ray ray, Bounds b, out float dist)
        {
            float tmin = 0, tmax = float.MaxValue;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z };
            float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { b.min.x, b.min.y, b.min.z };
            float[] hi = { b.max.x, b.max.y, b.max.z };
            dist = 0;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1E-06f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i])
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                tmin = Math.Max(tmin, Math.Min(t1, t2));
                tmax = Math.Min(tmax, Math.Max(t1, t2));
                if (tmin > tmax)
                {
                    return false;
                }
            }
            // A ray that starts inside a box hits it at distance 0, since tmin begins at 0,
            // whereas Unity's Raycast does not report colliders that contain the ray's origin.
            dist = tmin;
            return true;
        }
    }
}
