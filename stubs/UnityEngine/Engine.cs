// Stand-in for the Unity engine, not Unity: the player loop that the host (the console example or a test) drives frame by frame,
// with the messages found by name as Unity finds them, coroutines, Invoke, Time, Input and Application.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Every frame advances a fixed 0.02 s, so at timeScale 1 exactly one FixedUpdate runs per
        /// Update; in Unity the frame time varies and the fixed step runs independently of it.
        /// </summary>
        public const float frameTime = 0.02f;
        public static bool running = true;

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Call> invokes = new List<Call>();
        internal static bool quitRequested;
        static float fixedTime;
        static int frameCount;

        internal class Call
        {
            public MonoBehaviour target;
            public string method;
            public float time;
        }

        // Новый запуск игры: пустая сцена, время идёт, PlayerPrefs читаются из файла заново
        public static void Reset()
        {
            foreach (GameObject gameObject in objects.ToArray()) gameObject.Remove();
            coroutines.Clear();
            invokes.Clear();
            Time.time = 0f;
            Time.timeScale = 1f;
            fixedTime = 0f;
            running = true;
            quitRequested = false;
            Input.horizontal = 0f;
            Input.NextFrame();
            Input.NextFrame();
            SceneManager.Reset();
            PlayerPrefs.Reload();
        }

        // Префаб: шаблон, который не участвует в сцене, пока его не создадут через Instantiate
        public static GameObject Prefab(GameObject gameObject)
        {
            objects.Remove(gameObject);
            foreach (Transform child in gameObject.transform.children) Prefab(child.gameObject);
            return gameObject;
        }

        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / frameTime));
            for (int i = 0; i < frames && running; i++) Frame();
        }

        public static void Frame()
        {
            Time.deltaTime = frameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            frameCount++;
            Input.NextFrame();
            WakeAll();
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start", null);
                }
            }
            fixedTime += Time.deltaTime;
            while (fixedTime >= frameTime)
            {
                fixedTime -= frameTime;
                foreach (MonoBehaviour behaviour in Behaviours())
                {
                    if (behaviour.enabled && behaviour.started) Send(behaviour, "FixedUpdate", null);
                }
                Physics2D.Simulate(frameTime);
            }
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (behaviour.enabled && behaviour.started) Send(behaviour, "Update", null);
            }
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (coroutine.owner.destroyed || !coroutine.owner.gameObject.activeInHierarchy) coroutines.Remove(coroutine);
                else if (frameCount >= coroutine.resumeFrame && Time.time >= coroutine.resumeTime) Step(coroutine);
            }
            foreach (Call call in invokes.ToArray())
            {
                if (call.target.destroyed) invokes.Remove(call);
                else if (Time.time >= call.time)
                {
                    invokes.Remove(call);
                    Send(call.target, call.method, null);
                }
            }
            SceneManager.LoadPending();
            if (quitRequested) Quit();
        }

        public static void Quit()
        {
            foreach (MonoBehaviour behaviour in Behaviours()) Send(behaviour, "OnApplicationQuit", null);
            PlayerPrefs.Save();
            running = false;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        static void Step(Coroutine coroutine)
        {
            if (!coroutine.routine.MoveNext())
            {
                coroutines.Remove(coroutine);
                return;
            }
            // Only WaitForSeconds delays a coroutine past the next frame; any other yielded object
            // just waits one frame, whereas Unity also waits on nested coroutines and its other
            // yield instructions.
            WaitForSeconds wait = coroutine.routine.Current as WaitForSeconds;
            coroutine.resumeFrame = frameCount + 1;
            coroutine.resumeTime = wait == null ? 0f : Time.time + wait.seconds;
        }

        static List<MonoBehaviour> Behaviours()
        {
            return new List<MonoBehaviour>(Object.FindObjectsOfType<MonoBehaviour>()).FindAll(b => b.enabled);
        }

        internal static void WakeAll()
        {
            foreach (GameObject gameObject in objects.ToArray())
            {
                if (gameObject.transform.parent == null) Wake(gameObject);
            }
        }

        // Awake один раз, OnEnable при каждом включении
        internal static void Wake(GameObject gameObject)
        {
            if (!gameObject.activeInHierarchy) return;
            foreach (Component component in gameObject.components.ToArray())
            {
                if (!(component is MonoBehaviour behaviour)) continue;
                if (!behaviour.awake)
                {
                    behaviour.awake = true;
                    Send(behaviour, "Awake", null);
                }
                if (behaviour.enabled && !behaviour.live)
                {
                    behaviour.live = true;
                    Send(behaviour, "OnEnable", null);
                }
            }
            foreach (Transform child in gameObject.transform.children.ToArray()) Wake(child.gameObject);
        }

        internal static void Sleep(GameObject gameObject)
        {
            foreach (Component component in gameObject.components)
            {
                if (component is Behaviour behaviour) behaviour.live = false;
            }
            foreach (Transform child in gameObject.transform.children) Sleep(child.gameObject);
        }

        internal static bool Send(GameObject gameObject, string method, object argument)
        {
            bool received = false;
            foreach (Component component in gameObject.components.ToArray())
            {
                if (component is MonoBehaviour behaviour)
                {
                    received |= Send(behaviour, method, argument == null ? null : new[] { argument });
                }
            }
            return received;
        }

        static bool Send(MonoBehaviour behaviour, string method, object[] arguments)
        {
            MethodInfo info = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (info == null) return false;
            if (!behaviour.destroyed && behaviour.gameObject.activeInHierarchy)
            {
                // Exceptions from a message pass straight to the host and end the run, whereas
                // Unity logs them and goes on calling the other scripts.
                info.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, arguments, null);
            }
            return true;
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int resumeFrame;
        internal float resumeTime;
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1f;
        public static float time;
    }

    public enum KeyCode { Space, Escape, R }

    public static class Input
    {
        public static float horizontal;
        static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static HashSet<KeyCode> down = new HashSet<KeyCode>();

        // Клавиша, нажатая хостом, считается нажатой в следующем кадре
        public static void Press(KeyCode key)
        {
            pressed.Add(key);
        }

        internal static void NextFrame()
        {
            down = pressed;
            pressed = new HashSet<KeyCode>();
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        public static float GetAxisRaw(string axisName)
        {
            // Any axis other than "Horizontal" reads 0, where Unity returns input for its
            // configured axes and throws for names it does not know.
            return axisName == "Horizontal" ? horizontal : 0f;
        }
    }

    public static class Application
    {
        public static void Quit()
        {
            Engine.quitRequested = true;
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
    }
}
