// Stand-in for the Unity engine (not Unity itself): the host's side of the engine. The host
// registers a scene builder under each scene name, runs frames, and presses the mouse or a finger
// for one frame. A frame loads a pending scene, calls Awake, Start and Update, then steps the
// coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static int frameCount;
        internal static double clock;
        internal static string activeScene = "";
        internal static string pendingScene;
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

        /// <summary>The objects at the top of the hierarchy, in creation order.</summary>
        public static IReadOnlyList<GameObject> Roots => roots;

        /// <summary>SceneManager.LoadScene(name) builds the scene with this, as a scene file would.</summary>
        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        /// <summary>The mouse's left button goes down at the point for the next frame.</summary>
        public static void PressMouse(Vector3 point)
        {
            Input.mousePosition = point;
            Input.mouseDown = true;
        }

        /// <summary>One finger is on the point for the next frame, then lifted.</summary>
        public static void Touch(Vector2 point) => Input.touches = new[] { new Touch { position = point } };

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / Time.deltaTime);
            for (int i = 0; i < frames; i++) RunFrame();
        }

        public static void RunFrame()
        {
            if (pendingScene != null) LoadPendingScene();
            foreach (MonoBehaviour b in Behaviours().Where(b => !b.awoken))
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            foreach (MonoBehaviour b in Behaviours().Where(b => b.enabled && !b.started))
            {
                b.started = true;
                if (Call(b, "Start") is IEnumerator routine) b.StartCoroutine(routine);
            }
            foreach (MonoBehaviour b in Behaviours().Where(b => b.enabled && b.started))
                Call(b, "Update");
            foreach (Coroutine c in coroutines.ToList())
                if (c.startFrame != frameCount) Step(c);
            coroutines.RemoveAll(c => c.done);
            Input.mouseDown = false;
            Input.touches = new Touch[0];
            frameCount++;
            clock += Time.deltaTime;
        }

        static void LoadPendingScene()
        {
            string name = pendingScene;
            pendingScene = null;
            if (!scenes.ContainsKey(name)) throw new InvalidOperationException("No scene registered as " + name);
            // Coroutines of the destroyed objects end at their next step.
            foreach (GameObject root in roots.Where(r => !r.kept).ToList()) Destroy(root);
            activeScene = name;
            scenes[name]();
        }

        static void Destroy(GameObject go)
        {
            go.destroyed = true;
            roots.Remove(go);
            foreach (Transform child in go.transform.children) Destroy(child.gameObject);
        }

        /// <summary>Active objects depth-first in hierarchy order; inactive ones hide their children.</summary>
        internal static IEnumerable<GameObject> ActiveObjects()
        {
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject root in roots.ToList()) AddActive(root, found);
            return found;
        }

        static void AddActive(GameObject go, List<GameObject> found)
        {
            if (!go.activeSelf) return;
            found.Add(go);
            foreach (Transform child in go.transform.children) AddActive(child.gameObject, found);
        }

        /// <summary>A snapshot of the behaviours of active objects; each is checked again before its call.</summary>
        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return ActiveObjects().SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList()
                .Where(b => b && b.gameObject.activeInHierarchy);
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Calls the script's own Awake, Start or Update, private or inherited, where it has one.</summary>
        static object Call(MonoBehaviour b, string name)
        {
            if (!methods.TryGetValue((b.GetType(), name), out MethodInfo method))
            {
                for (Type t = b.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[(b.GetType(), name)] = method;
            }
            try
            {
                return method?.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        /// <summary>Resumes the coroutine when what it waits for is over; it ends with its object.</summary>
        internal static void Step(Coroutine c)
        {
            if (!c.owner) { c.done = true; return; }
            if ((c.waitFor != null && !c.waitFor.done) || clock + 1e-6 < c.resumeAt) return;
            c.waitFor = null;
            if (!c.routine.MoveNext()) { c.done = true; return; }
            if (c.routine.Current is WaitForSeconds wait) c.resumeAt = clock + wait.seconds;
            else if (c.routine.Current is Coroutine inner) c.waitFor = inner;
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal int startFrame;
        internal bool done;
        internal double resumeAt;
        internal Coroutine waitFor;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        public static float deltaTime => 1f / 60f;
    }
}
