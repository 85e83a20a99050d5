// Stand-in for the Unity engine: the frame loop, messages, coroutines, levels and the host's side.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    // The host's side: what Unity's player does outside the scripts (the build's scenes, the keys held, the frames).
    public static class Host
    {
        internal static Action[] scenes;
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>();

        public static bool quit { get; internal set; }

        public static void Start(params Action[] buildScenes)
        {
            scenes = buildScenes;
            quit = false;
            Engine.now = 0;
            Engine.Load(0);
        }

        public static void Hold(params KeyCode[] keys)
        {
            held = new HashSet<KeyCode>(keys);
            pressed = new HashSet<KeyCode>(keys);
        }

        public static void Frame()
        {
            Engine.Frame();
        }

        public static void Prefab(GameObject prefab)
        {
            Engine.objects.Remove(prefab);
            foreach (Transform child in prefab.transform.children)
            {
                Prefab(child.gameObject);
            }
        }
    }

    static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<(Object target, double at)> destroys = new List<(Object, double)>();
        static List<(MonoBehaviour owner, IEnumerator routine, double at)> routines = new List<(MonoBehaviour, IEnumerator, double)>();
        internal static double now;
        internal static int level, pendingLevel = -1;
        static bool loading;

        internal static void Load(int n)
        {
            foreach (GameObject g in objects.ToArray())
            {
                Kill(g);
            }
            routines.Clear();
            destroys.Clear();
            level = n;
            pendingLevel = -1;
            loading = true;
            Host.scenes[n]();
            loading = false;
            foreach (GameObject g in objects.Where(g => g.transform.parent == null).ToArray())
            {
                Awaken(g);
            }
        }

        internal static void Frame()
        {
            now += Time.deltaTime;
            // FixedUpdate runs exactly once per frame here, with physics right after; Unity runs
            // it zero or more times per frame depending on elapsed time.
            Each("FixedUpdate");
            Physics2D.Step();
            Each("Update");
            foreach (var r in routines.ToArray())
            {
                if (r.at <= now + 1e-6)
                {
                    Resume(r.owner, r.routine);
                }
            }
            Host.pressed.Clear();
            foreach (var d in destroys.ToArray())
            {
                if (d.at <= now + 1e-6)
                {
                    destroys.Remove(d);
                    Kill(d.target);
                }
            }
            if (pendingLevel >= 0)
            {
                Load(pendingLevel);
            }
        }

        static void Each(string message)
        {
            foreach (GameObject g in objects.ToArray())
            {
                foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (b.enabled && g.activeInHierarchy)
                    {
                        if (!b.started)
                        {
                            b.started = true;
                            Call(b, "Start", null);
                        }
                        Call(b, message, null);
                    }
                }
            }
        }

        internal static void Awaken(GameObject g)
        {
            if (loading || !objects.Contains(g) || !g.activeInHierarchy)
            {
                return;
            }
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToArray())
            {
                if (!b.awoken)
                {
                    b.awoken = true;
                    Call(b, "Awake", null);
                }
            }
            foreach (Transform child in g.transform.children.ToArray())
            {
                Awaken(child.gameObject);
            }
        }

        internal static void Send(GameObject g, string message, object argument)
        {
            if (g.activeInHierarchy)
            {
                foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToArray())
                {
                    Call(b, message, argument);
                }
            }
        }

        static void Call(MonoBehaviour b, string message, object argument)
        {
            MethodInfo m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                m?.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
            }
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            routines.RemoveAll(r => r.routine == routine);
            try
            {
                if (owner && routine.MoveNext())
                {
                    // Any yield other than WaitForSeconds, WaitForEndOfFrame included, resumes on
                    // the next frame here; in Unity WaitForEndOfFrame resumes at the end of the
                    // same frame.
                    double wait = routine.Current is WaitForSeconds w ? w.seconds : Time.deltaTime / 2;
                    routines.Add((owner, routine, now + wait));
                }
            }
            catch (Exception e)
            {
                Debug.Log(e);
            }
        }

        static void Kill(Object o)
        {
            if (o is GameObject g)
            {
                foreach (Transform child in g.transform.children.ToArray())
                {
                    Kill(child.gameObject);
                }
                g.transform.parent?.children.Remove(g.transform);
                objects.Remove(g);
                g.components.ForEach(c => c.destroyed = true);
            }
            else if (o is Component c)
            {
                c.gameObject.components.Remove(c);
            }
            o.destroyed = true;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForEndOfFrame
    {
    }

    public static class Time
    {
        public static float time
        {
            get { return (float)Engine.now; }
        }

        public static float deltaTime
        {
            // Fixed at 0.02 seconds here; in Unity deltaTime is the measured duration of the last
            // frame and varies.
            get { return 0.02f; }
        }
    }

    public enum KeyCode { A, D, W, R, LeftArrow, RightArrow, UpArrow, RightControl, Escape }

    public static class Input
    {
        public static bool GetKey(KeyCode key)
        {
            return Host.held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return Host.pressed.Contains(key);
        }
    }

    public static class Application
    {
        public static int loadedLevel
        {
            get { return Engine.level; }
        }

        public static void LoadLevel(int index)
        {
            Engine.pendingLevel = index;
        }

        public static void Quit()
        {
            Host.quit = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }
    }
}
