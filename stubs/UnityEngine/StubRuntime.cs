// Stand-in for the Unity player loop (StubRuntime, the host's hooks) and for Unity's Time, Input,
// Screen, Application and Debug. StubRuntime.Frame runs one frame: Start, Update, coroutines,
// tweens, then the end-of-frame destroys and the pending scene load.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class StubRuntime
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static TextWriter output;

        /// <summary>True while a scene builder runs: Awake waits until the scene is wired.</summary>
        internal static bool Building;
        /// <summary>Frames started so far.</summary>
        internal static int FrameNumber;

        public static TextWriter Out { get => output ?? Console.Out; set => output = value; }
        public static int ExceptionCount { get; set; }
        public static bool QuitRequested { get; set; }

        public static void Frame(float dt)
        {
            FrameNumber++;
            Time.time += dt;
            Time.deltaTime = dt;
            Input.BeginFrame();

            var snapshot = objects.ToArray();
            foreach (var go in snapshot)
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (var c in go.components.ToArray())
                    if (c is MonoBehaviour mb && !mb.destroyed && mb.awoken && !mb.started && mb.enabledField && go.activeInHierarchy)
                    {
                        mb.started = true;
                        Send(mb, "Start");
                    }
            }

            foreach (var go in objects.ToArray())
            {
                if (go.destroyed) continue;
                foreach (var c in go.components.ToArray())
                    if (c is MonoBehaviour mb && !mb.destroyed && mb.started && mb.enabledField && go.activeInHierarchy)
                        Send(mb, "Update");
            }

            foreach (var cr in coroutines.ToArray())
            {
                if (cr.done) continue;
                if (cr.owner.destroyed) { cr.done = true; continue; }
                if (cr.yieldFrame >= FrameNumber) continue;
                if (cr.routine.Current is WWW www && !www.isDone) continue;
                Step(cr);
            }
            coroutines.RemoveAll(c => c.done);

            DG.Tweening.DOTween.Step(dt);

            FlushDestroys();
            if (SceneManager.pending != null) LoadScene(SceneManager.TakePending());
        }

        public static void Reset()
        {
            foreach (var go in objects)
            {
                go.destroyed = true;
                foreach (var c in go.components) c.destroyed = true;
            }
            objects.Clear();
            pendingDestroy.Clear();
            coroutines.Clear();
            SceneManager.ResetState();
            DG.Tweening.DOTween.ResetAll();
            Time.time = 0;
            Time.deltaTime = 0;
            Input.ResetState();
            EventSystem.current = null;
            ES2.ResetCache();
            FrameNumber = 0;
            Building = false;
            ExceptionCount = 0;
            QuitRequested = false;
        }

        public static void LogException(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            ExceptionCount++;
            Out.WriteLine(e.GetType().Name + ": " + e.Message);
            Out.WriteLine(e.StackTrace);
        }

        /// <summary>Live objects in creation order.</summary>
        public static IEnumerable<GameObject> AllObjects() => objects.FindAll(o => !o.destroyed);

        public static void SetPointer(Vector3 position, bool pressed) => Input.SetPending(position, pressed);

        internal static void Register(GameObject go) => objects.Add(go);

        // ---- messages ----

        static MethodInfo FindMessage(Type type, string name)
        {
            if (messages.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null) break;
            }
            messages[(type, name)] = m;
            return m;
        }

        static void Send(Component c, string message)
        {
            if (!(c is MonoBehaviour)) return;
            var m = FindMessage(c.GetType(), message);
            if (m == null) return;
            try { m.Invoke(c, null); }
            catch (Exception e) { LogException(e); }
        }

        internal static void Awake(Component c)
        {
            if (c.awoken || c.destroyed) return;
            c.awoken = true;
            Send(c, "Awake");
        }

        /// <summary>Awake for the components of an object active in the hierarchy and of its active children.</summary>
        internal static void WakeHierarchy(GameObject go)
        {
            if (Building || go.destroyed || !go.activeInHierarchy) return;
            foreach (var c in go.components.ToArray()) Awake(c);
            foreach (var child in go.transform.children.ToArray()) WakeHierarchy(child.gameObject);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var cr = new Coroutine { owner = owner, routine = routine };
            Step(cr);
            if (!cr.done) coroutines.Add(cr);
            return cr;
        }

        static void Step(Coroutine cr)
        {
            try
            {
                if (!cr.routine.MoveNext()) cr.done = true;
                else cr.yieldFrame = FrameNumber;
            }
            catch (Exception e)
            {
                cr.done = true;
                LogException(e);
            }
        }

        // ---- destroy and scene load ----

        internal static void QueueDestroy(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            pendingDestroy.Add(obj);
        }

        static void FlushDestroys()
        {
            while (pendingDestroy.Count > 0)
            {
                var batch = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (var o in batch) DestroyNow(o);
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (!(go.transform.parentT is null)) go.transform.parentT.children.Remove(go.transform);
                DestroyTree(go);
            }
            else if (obj is Transform t)
            {
                DestroyNow(t.gameObject);
            }
            else if (obj is Component c)
            {
                c.owner.components.Remove(c);
                if (c.awoken) Send(c, "OnDestroy");
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            if (go.destroyed) return;
            foreach (var c in go.components.ToArray())
                if (c.awoken) Send(c, "OnDestroy");
            go.destroyed = true;
            foreach (var c in go.components) c.destroyed = true;
            objects.Remove(go);
            foreach (var child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
        }

        static void LoadScene(string name)
        {
            foreach (var go in objects.ToArray())
                if (!go.destroyed && go.transform.parentT is null && !go.keepOnLoad) DestroyNow(go);
            SceneManager.activeScene = name;
            if (!SceneManager.builders.TryGetValue(name, out var build))
            {
                LogException(new ArgumentException("Scene '" + name + "' is not registered"));
                return;
            }
            Building = true;
            try { build(); }
            catch (Exception e) { LogException(e); }
            finally { Building = false; }
            foreach (var go in objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (var c in go.components.ToArray()) Awake(c);
            }
            FlushDestroys();
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Input
    {
        static Vector3 pendingPosition, position;
        static bool pendingPressed, pressed, down;

        public static Vector3 mousePosition => position;
        public static bool GetMouseButton(int button) => button == 0 && pressed;
        public static bool GetMouseButtonDown(int button) => button == 0 && down;

        internal static void SetPending(Vector3 p, bool isPressed) { pendingPosition = p; pendingPressed = isPressed; }

        internal static void BeginFrame()
        {
            bool was = pressed;
            pressed = pendingPressed;
            position = pendingPosition;
            down = pressed && !was;
        }

        internal static void ResetState()
        {
            pendingPosition = position = Vector3.zero;
            pendingPressed = pressed = down = false;
        }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1080;
        public static int height { get; private set; } = 1920;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class Application
    {
        static string dataPath;

        /// <summary>Defaults to a fixed folder under the system's temporary folder.</summary>
        public static string persistentDataPath
        {
            get => dataPath ?? Path.Combine(Path.GetTempPath(), "OffshoreSafety");
            set => dataPath = value;
        }

        public static void OpenURL(string url) => StubRuntime.Out.WriteLine("OpenURL " + url);

        public static void Quit() => StubRuntime.QuitRequested = true;
    }

    public static class Debug
    {
        public static void Log(object message) => StubRuntime.Out.WriteLine(message?.ToString() ?? "Null");
    }
}
