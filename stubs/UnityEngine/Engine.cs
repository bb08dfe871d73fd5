// Stands in for the Unity engine, which is not on these machines: the frame loop, scenes, contacts, time and input.
// Engine is the stand-in's own door for the engine's part (example/): register scenes, run frames, report contacts.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static int activeScene = -1, pendingScene = -1, frameCount;
        internal static double time;
        internal static bool building;

        internal static bool IsLive(GameObject g) => !g.removed && g.activeSelf;

        // A scene's build index is the order in which it is added.
        public static void AddScene(string name, Action build)
        {
            scenes.Add((name, build));
        }

        // Takes a template out of the scene: nothing finds it, updates it or sends it contacts.
        public static GameObject Prefab(GameObject template)
        {
            Remove(template);
            return template;
        }

        /// <summary>
        /// Runs FixedUpdate exactly once per frame and moves the bodies right after it. Unity runs
        /// FixedUpdate as many times as fixed steps fit into the elapsed time, which can be zero.
        /// </summary>
        public static void Frame(float seconds)
        {
            frameCount++;
            Time.deltaTime = seconds * Time.timeScale;
            time += Time.deltaTime;
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.started && !b.gameObject.dying))
            {
                behaviour.started = true;
                behaviour.Call("Start");
            }
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                behaviour.Call("FixedUpdate");
            }
            foreach (Rigidbody2D body in objects.Where(IsLive).Select(g => g.GetComponent<Rigidbody2D>()).Where(b => b != null))
            {
                body.Move(Time.deltaTime);
            }
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                behaviour.Call("Update");
            }
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                // A coroutine whose object is inactive only waits here and resumes once the object
                // is active again. Unity stops every coroutine on a GameObject when it is
                // deactivated.
                if (coroutine.frame < frameCount && time >= coroutine.resumeAt && IsLive(coroutine.owner.gameObject) && !coroutine.Step())
                {
                    coroutines.Remove(coroutine);
                }
            }
            objects.Where(g => g.dying).ToList().ForEach(Remove);
            Input.down.Clear();
            if (pendingScene >= 0)
            {
                Load();
            }
        }

        // A collision calls OnCollisionEnter2D on both sides, and its end OnCollisionExit2D;
        // a trigger calls OnTriggerEnter2D with the other's collider.
        public static void Collide(GameObject a, GameObject b)
        {
            Contact(a, b, "OnCollisionEnter2D");
        }

        public static void Separate(GameObject a, GameObject b)
        {
            Contact(a, b, "OnCollisionExit2D");
        }

        public static void Trigger(GameObject a, GameObject b)
        {
            if (IsLive(a) && IsLive(b))
            {
                Send(a, "OnTriggerEnter2D", b.GetComponent<Collider2D>());
                Send(b, "OnTriggerEnter2D", a.GetComponent<Collider2D>());
            }
        }

        // Forgets every object, scene, coroutine, key and sound: a new run of the engine.
        public static void Reset()
        {
            objects.Clear();
            coroutines.Clear();
            scenes.Clear();
            Input.held.Clear();
            Input.down.Clear();
            AudioSource.played.Clear();
            activeScene = pendingScene = -1;
            time = 0;
            Time.timeScale = 1f;
            Application.quitRequested = false;
            SceneManager.sceneLoaded = null;
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return objects.ToArray().SelectMany(g => g.components.OfType<MonoBehaviour>().ToArray()).Where(b => IsLive(b.gameObject));
        }

        static void Contact(GameObject a, GameObject b, string message)
        {
            if (IsLive(a) && IsLive(b))
            {
                Send(a, message, new Collision2D(b));
                Send(b, message, new Collision2D(a));
            }
        }

        static void Send(GameObject target, string message, object arg)
        {
            // A handler that deactivates or removes the target stops the message there.
            foreach (MonoBehaviour behaviour in target.components.OfType<MonoBehaviour>().ToArray())
            {
                if (!IsLive(target))
                {
                    break;
                }
                behaviour.Call(message, arg);
            }
        }

        static void Remove(GameObject g)
        {
            g.removed = true;
            objects.Remove(g);
            coroutines.RemoveAll(c => c.owner.gameObject == g);
        }

        static void Load()
        {
            objects.Where(g => !g.kept).ToList().ForEach(Remove);
            activeScene = pendingScene;
            pendingScene = -1;
            int first = objects.Count;
            building = true;
            scenes[activeScene].build();
            building = false;
            foreach (MonoBehaviour behaviour in objects.Skip(first).Where(IsLive).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray())
            {
                behaviour.Call("Awake");
            }
            SceneManager.sceneLoaded?.Invoke(SceneManager.GetActiveScene(), LoadSceneMode.Single);
        }
    }

    public static class Time
    {
        /// <summary>
        /// One value serves FixedUpdate and Update alike, whereas Unity returns fixedDeltaTime
        /// inside FixedUpdate.
        /// </summary>
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public enum KeyCode
    {
        Space,
        LeftArrow,
        RightArrow
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) => held.Contains(key);

        // True only in the frame that follows the press.
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        public static void Press(KeyCode key)
        {
            if (held.Add(key))
            {
                down.Add(key);
            }
        }

        public static void Release(KeyCode key)
        {
            held.Remove(key);
        }
    }

    public static class Application
    {
        public static bool quitRequested { get; internal set; }

        /// <summary>
        /// Only records the request, whereas Unity's Quit closes the player and is ignored in the
        /// editor.
        /// </summary>
        public static void Quit()
        {
            quitRequested = true;
        }
    }

    public static class Debug
    {
        /// <summary>
        /// Writes only the message to standard error and ignores the context.
        /// </summary>
        public static void LogError(object message, Object context)
        {
            Console.Error.WriteLine(message);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public enum LoadSceneMode
    {
        Single
    }

    public static class SceneManager
    {
        // Called once a scene is loaded and its objects awake, before they start.
        public static Action<Scene, LoadSceneMode> sceneLoaded;

        public static void LoadScene(string sceneName)
        {
            int index = Engine.scenes.FindIndex(s => s.name == sceneName);
            // Throws for a name that is not registered, whereas Unity logs an error and loads
            // nothing.
            if (index < 0)
            {
                throw new ArgumentException("Scene '" + sceneName + "' is not in the build");
            }
            LoadScene(index);
        }

        // The load happens at the end of the frame.
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.pendingScene = sceneBuildIndex;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = Engine.activeScene < 0 ? null : Engine.scenes[Engine.activeScene].name, buildIndex = Engine.activeScene };
        }
    }
}
