// Stand-in for the Unity engine: the scene, the frame loop and coroutines. The player registers
// its scenes by build index and feeds input and frames through here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<double, Object>> delayed = new List<KeyValuePair<double, Object>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static bool loading;
        internal static double time;
        internal static int? pendingLevel;
        public static bool quit;
        // A UI button's click, sent in the frame's Update as the event system would send it.
        public static Action buttonClick;
        public static int frameCount { get; private set; }

        public static void AddScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }

        public static IEnumerable<GameObject> Objects() { return objects.ToArray(); }

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static void Unregister(GameObject go) { objects.Remove(go); }

        internal static Type FindType(string name)
        {
            return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name) ?? a.GetType("UnityEngine." + name)).First(t => t != null);
        }

        // Loads a scene at once: the old scene's objects are destroyed, the new one is built,
        // and its objects wake once all their fields are set.
        public static void LoadScene(int index)
        {
            foreach (GameObject go in objects.ToArray()) go.DestroyNow();
            objects.Clear();
            coroutines.Clear();
            delayed.Clear();
            GUI.drawn.Clear();
            Application.loadedLevel = index;
            Application.loadedLevelName = scenes[index].Key;
            loading = true;
            try { scenes[index].Value(); }
            finally { loading = false; }
            foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) Wake(go);
        }

        internal static void Wake(GameObject go)
        {
            if (loading || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray()) Wake(c);
            foreach (Transform child in go.transform) Wake(child.gameObject);
        }

        internal static void Wake(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (loading || b == null || b.awoken) return;
            b.awoken = true;
            Call(b, "Awake");
        }

        internal static void DestroyLater(Object obj, float t) { delayed.Add(new KeyValuePair<double, Object>(time + t, obj)); }

        static bool Running(MonoBehaviour b) { return b && b.enabled && b.gameObject.activeInHierarchy; }

        static void Call(MonoBehaviour b, string method)
        {
            Type type = b.GetType();
            string key = type.FullName + "." + method;
            MethodInfo m;
            if (!methods.TryGetValue(key, out m))
            {
                for (Type t = type; t != null && m == null; t = t.BaseType)
                    m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[key] = m;
            }
            if (m == null) return;
            try { m.Invoke(b, null); }
            catch (TargetInvocationException e) { Debug.Log(e.InnerException); }
        }

        // Runs one frame: Start where due, then FixedUpdate, moving bodies, a button click, Update,
        // coroutines, OnGUI and delayed destroys; a requested scene is loaded at the end.
        public static void Step(float seconds)
        {
            frameCount++;
            // Delta time is not capped here, unlike Unity, which limits it to
            // Time.maximumDeltaTime (a third of a second by default).
            Time.deltaTime = seconds * Time.timeScale;
            time += Time.deltaTime;
            List<MonoBehaviour> behaviours = objects.Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour b in behaviours)
            {
                if (!Running(b) || b.started) continue;
                b.started = true;
                Call(b, "Start");
            }
            // FixedUpdate runs exactly once per frame with the frame's deltaTime here, while Unity
            // runs it zero or more times per frame on the fixed timestep, with deltaTime set to
            // fixedDeltaTime.
            foreach (MonoBehaviour b in behaviours)
                if (Running(b) && b.started) Call(b, "FixedUpdate");
            // The only physics: a body that is not kinematic moves by its velocity.
            foreach (GameObject g in objects.Where(g => g.activeInHierarchy))
                if (g.rigidbody != null && !g.rigidbody.isKinematic) g.transform.position += g.rigidbody.velocity * Time.deltaTime;
            Action click = buttonClick;
            buttonClick = null;
            if (click != null) click();
            foreach (MonoBehaviour b in behaviours)
                if (Running(b) && b.started) Call(b, "Update");
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.owner || !c.owner.gameObject.activeInHierarchy) coroutines.Remove(c);
                else if (coroutines.Contains(c) && frameCount >= c.resumeFrame && time >= c.resumeAt - 1e-6) Resume(c);
            }
            GUI.drawn.Clear();
            // OnGUI is called once per frame here, while Unity calls it once per GUI event, which
            // can be several times a frame.
            foreach (MonoBehaviour b in behaviours)
                if (Running(b) && b.started) Call(b, "OnGUI");
            foreach (var d in delayed.Where(d => d.Key <= time + 1e-6).ToArray())
            {
                delayed.Remove(d);
                Object.Destroy(d.Value);
            }
            Input.keysDown.Clear();
            Input.mouseDown = false;
            Input.mouseX = Input.mouseY = 0;
            GUI.click = null;
            if (pendingLevel.HasValue)
            {
                int level = pendingLevel.Value;
                pendingLevel = null;
                LoadScene(level);
            }
        }

        // Input for the next frame.
        public static void PressKey(string name) { Input.keysDown.Add(name); }

        public static void MoveMouse(float dx, float dy)
        {
            Input.mouseX = dx;
            Input.mouseY = dy;
        }

        public static void Click(string text)
        {
            GUI.click = text;
            Input.mouseDown = true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Resume(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner) { coroutines.RemoveAll(c => c.owner == owner); }

        static void Resume(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Debug.Log(e); more = false; }
            if (!more)
            {
                coroutines.Remove(c);
                return;
            }
            WaitForSeconds wait = c.routine.Current as WaitForSeconds;
            c.resumeFrame = frameCount + 1;
            c.resumeAt = wait != null ? time + wait.seconds : time;
        }
    }
}
