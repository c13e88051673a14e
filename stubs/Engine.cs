// Stand-in for the Unity engine, not the real one: its player loop, which the host drives (Boot, Press, Frame).
// No physics is simulated: bodies stay where they are put, and contacts reach the scripts from the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, double due)> routines = new List<(MonoBehaviour, IEnumerator, double)>();
        static Action<string> loader;
        static bool press;
        internal static string pending;
        internal static double now;

        public static string Scene { get; private set; }

        // A new run: nothing loaded, saved or initialised; the first frame loads firstScene through sceneLoader.
        public static void Boot(Action<string> sceneLoader, string firstScene)
        {
            objects.Clear();
            routines.Clear();
            PlayerPrefs.values.Clear();
            Facebook.Unity.FB.Reset();
            now = 0;
            Time.timeScale = 1;
            loader = sceneLoader;
            pending = firstScene;
        }

        // Mouse button 0 goes down in the next frame.
        public static void Press() => press = true;

        public static void Frame()
        {
            if (pending != null)
            {
                foreach (GameObject gameObject in objects.Where(o => !Kept(o)).ToArray())
                {
                    gameObject.Destroy();
                }
                Scene = pending;
                pending = null;
                loader(Scene);
            }
            Input.down = press;
            press = false;
            for (MonoBehaviour[] fresh; (fresh = Scripts().Where(s => !s.started).ToArray()).Length > 0;)
            {
                foreach (MonoBehaviour script in fresh)
                {
                    script.started = true;
                    // Awake waits for the next Frame call here, while Unity calls it as soon as a
                    // component is added or instantiated.
                    Call(script, "Awake");
                }
                foreach (MonoBehaviour script in fresh)
                {
                    Call(script, "Start");
                }
            }
            if (Time.timeScale > 0)
            {
                // Each frame is exactly one scaled fixed step with one FixedUpdate, whereas Unity
                // runs FixedUpdate zero or more times a frame as real time passes.
                now += Time.fixedDeltaTime * Time.timeScale;
                Each("FixedUpdate");
            }
            Each("Update");
            routines.RemoveAll(r => !r.owner.gameObject.activeInHierarchy);
            foreach (var due in routines.Where(r => r.due <= now + 1e-6).ToArray())
            {
                routines.Remove(due);
                Resume(due.owner, due.routine);
            }
            Each("LateUpdate");
            Input.down = false;
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                routines.Add((owner, routine, now + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
            }
        }

        internal static void Call(object target, string method, params object[] args) =>
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);

        static MonoBehaviour[] Scripts() => Object.FindObjectsOfType<MonoBehaviour>();

        static void Each(string method)
        {
            foreach (MonoBehaviour script in Scripts())
            {
                if (script.started && script.gameObject.activeInHierarchy)
                {
                    Call(script, method);
                }
            }
        }

        static bool Kept(GameObject gameObject) => gameObject.kept || gameObject.transform.parent != null && Kept(gameObject.transform.parent.gameObject);
    }
}
