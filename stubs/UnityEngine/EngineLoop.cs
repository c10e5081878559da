// Stand-in for the Unity engine (not Unity): the player loop. Scene objects, the messages
// (Awake, OnEnable, Start, Update) found by reflection, frames, coroutines and scaled time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Runs frames of a fixed 0.05 seconds of scaled time, unlike Unity, where frame length follows
    /// real time. Frames run only after a typed command, and they keep going until nothing waits.
    /// Awake, OnEnable, Start and Update are found by reflection, searching from the component's
    /// own class down to just above MonoBehaviour.
    /// </summary>
    public static class EngineLoop
    {
        public const float step = 0.05f;
        const int maxFrames = 100000;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> toDestroy = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        internal static bool building;
        internal static int frame;
        internal static float soundsUntil;
        internal static int sceneToLoad = -1;

        public static bool quit;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public object wait;
            public float until;
            public int since;
        }

        // Unity's serializer leaves public arrays and lists empty, not null.
        internal static void FillSerializedFields(object component)
        {
            foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                Type type = field.FieldType;
                if (field.GetValue(component) != null || field.IsDefined(typeof(NonSerializedAttribute))) continue;
                if (type.IsArray) field.SetValue(component, Array.CreateInstance(type.GetElementType(), 0));
                else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) field.SetValue(component, Activator.CreateInstance(type));
            }
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            for (; type != null && type != typeof(MonoBehaviour); type = type.BaseType)
            {
                var method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method != null) return method;
            }
            return null;
        }

        static void Send(MonoBehaviour target, string message)
        {
            try
            {
                FindMethod(target.GetType(), message)?.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
            }
        }

        // Awake the first time, then OnEnable, as when an object is shown or a component added.
        internal static void Enable(MonoBehaviour target)
        {
            if (!target.awoken)
            {
                target.awoken = true;
                Send(target, "Awake");
            }
            Send(target, "OnEnable");
        }

        public static void LogException(Exception e)
        {
            ConsoleScreen.Print("[error] " + e.GetType().Name + ": " + e.Message);
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            if (Advance(routine)) routines.Add(routine);
            return new Coroutine();
        }

        // Runs the routine to its next yield; false once it has ended.
        static bool Advance(Routine routine)
        {
            try
            {
                if (!routine.body.MoveNext()) return false;
            }
            catch (Exception e)
            {
                LogException(e);
                return false;
            }
            routine.wait = routine.body.Current;
            routine.since = frame;
            if (routine.wait is WaitForSeconds seconds) routine.until = Time.time + seconds.seconds;
            return true;
        }

        static void Resume(Func<Routine, bool> ready)
        {
            foreach (Routine routine in routines.ToList())
            {
                if (!routines.Contains(routine) || !ready(routine)) continue;
                if (!Advance(routine)) routines.Remove(routine);
            }
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        }

        // One frame: input, Start where due, Update, coroutines, end-of-frame waits, then the
        // destroyed objects and a scene load.
        public static void Frame()
        {
            frame++;
            Time.time += step * Time.timeScale;
            Time.unscaledTime += step;
            Input.BeginFrame();
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (!mb.awoken || mb.started) continue;
                mb.started = true;
                Send(mb, "Start");
            }
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (mb.started && mb.gameObject.activeInHierarchy) Send(mb, "Update");
            }
            Resume(r => r.since < frame && (r.wait is WaitForSeconds ? Time.time >= r.until - 0.0001f : !(r.wait is WaitForEndOfFrame)));
            Resume(r => r.wait is WaitForEndOfFrame);
            Input.EndFrame();
            foreach (GameObject go in toDestroy.ToList()) Remove(go);
            toDestroy.Clear();
            if (sceneToLoad >= 0) LoadNow();
        }

        // Frames until nothing waits on time (no coroutine, sound, Start or scene load), or time
        // stands still, or the program quits.
        public static void RunUntilIdle()
        {
            int frames = 0;
            // When Time.timeScale is 0 this stops after one frame, whereas Unity goes on calling
            // Update every frame.
            do
            {
                Frame();
            }
            while ((routines.Count > 0 || Time.unscaledTime < soundsUntil || sceneToLoad >= 0 || Behaviours().Any(b => b.awoken && !b.started)) && Time.timeScale > 0 && !quit && ++frames < maxFrames);
        }

        static void Remove(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToList()) Remove(child.gameObject);
            go.destroyed = true;
            go.transform.SetParent(null);
            objects.Remove(go);
            routines.RemoveAll(r => r.owner.gameObject == go);
        }

        static void LoadNow()
        {
            int index = sceneToLoad;
            sceneToLoad = -1;
            foreach (GameObject go in objects.Where(o => o.transform.parent == null && !o.kept).ToList()) Remove(go);
            SceneManager.active = index;
            ConsoleScreen.Print("=== Scene " + index + ": " + SceneManager.GetActiveScene().name + " ===");
            int first = objects.Count;
            building = true;
            SceneManager.builders[index].Item2();
            building = false;
            foreach (GameObject go in objects.Skip(first).ToList())
            {
                if (!go.activeInHierarchy) continue;
                foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList()) Enable(mb);
            }
            ConsoleScreen.ShowClickable();
        }
    }

    public class Coroutine
    {
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float time;
        public static float unscaledTime;
    }

    /// <summary>
    /// Only None and Escape are defined, unlike Unity's KeyCode, so the key command accepts just
    /// these.
    /// </summary>
    public enum KeyCode
    {
        None,
        Escape
    }

    // A typed command's input holds for the one frame after it.
    public static class Input
    {
        static readonly HashSet<object> pending = new HashSet<object>();
        static readonly HashSet<object> down = new HashSet<object>();

        internal static void Press(object keyOrButton)
        {
            pending.Add(keyOrButton);
        }

        internal static void BeginFrame()
        {
            down.UnionWith(pending);
            pending.Clear();
        }

        internal static void EndFrame()
        {
            down.Clear();
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return down.Contains(button);
        }
    }

    public enum CursorLockMode
    {
        None,
        Locked
    }

    public static class Cursor
    {
        public static CursorLockMode lockState = CursorLockMode.None;
        public static bool visible = true;
    }

    public static class Application
    {
        /// <summary>
        /// Ends the console run by setting quit, where Unity closes the player and ignores this
        /// call in the editor.
        /// </summary>
        public static void Quit()
        {
            ConsoleScreen.Print("[quit] The game closes.");
            EngineLoop.quit = true;
        }

        /// <summary>
        /// Only prints the address, whereas Unity opens it in the system's browser.
        /// </summary>
        public static void OpenURL(string url)
        {
            ConsoleScreen.Print("[open URL] " + url);
        }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        // The upper bound is exclusive for integers.
        public static int Range(int minInclusive, int maxExclusive)
        {
            return maxExclusive <= minInclusive ? minInclusive : generator.Next(minInclusive, maxExclusive);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            ConsoleScreen.Print("[log] " + message);
        }
    }
}
