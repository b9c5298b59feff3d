// Stand-in for the Unity engine: the player loop (scene loading, Awake, Start, Update, coroutines),
// time, scenes, logging. EngineHost is the stand-in's own entry for the host that plays the game:
// the build list of scenes, and running frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        // Scene name and the code that builds it, in build order.
        public static readonly List<(string name, Action build)> BuildList = new List<(string, Action)>();
        public static float FrameLength = 0.02f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static bool building;
        static int frameCount;
        internal static int activeScene = -1, pendingScene = -1;
        internal static AsyncOperation pendingOperation;

        public static void Run(float seconds)
        {
            for (float time = 0f; time < seconds - 1e-4f; time += FrameLength)
                Frame();
        }

        public static void Frame()
        {
            if (pendingScene >= 0)
                Load();
            // Each frame advances by the fixed FrameLength times timeScale, where Unity measures
            // real frame time.
            Time.deltaTime = FrameLength * Time.timeScale;

            MonoBehaviour[] behaviours = objects.SelectMany(go => go.components.OfType<MonoBehaviour>()).ToArray();
            foreach (MonoBehaviour behaviour in behaviours)
                if (!behaviour.started && Running(behaviour))
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            foreach (MonoBehaviour behaviour in behaviours)
                if (Running(behaviour))
                    Call(behaviour, "Update");

            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (coroutine.frame == frameCount && Alive(coroutine.owner))
                    continue;
                coroutine.wait -= Time.deltaTime;
                if (!Alive(coroutine.owner) || coroutine.wait <= 1e-4f && !Step(coroutine))
                    coroutines.Remove(coroutine);
            }
            frameCount++;
        }

        // Kept out of the scene: not found, updated or started; only cloned.
        public static void MakePrefab(GameObject prefab)
        {
            foreach (GameObject go in prefab.Subtree())
                objects.Remove(go);
        }

        internal static void Queue(int buildIndex, AsyncOperation operation)
        {
            if (buildIndex < 0 || buildIndex >= BuildList.Count)
                throw new ArgumentException("Scene with build index " + buildIndex + " couldn't be loaded because it has not been added to the build settings");
            pendingScene = buildIndex;
            pendingOperation = operation;
        }

        static void Load()
        {
            foreach (GameObject go in objects)
                go.destroyed = true;
            objects.Clear();
            coroutines.Clear();
            activeScene = pendingScene;
            pendingScene = -1;

            building = true;
            BuildList[activeScene].build();
            building = false;
            foreach (GameObject go in objects.ToArray())
                go.Wake();

            if (pendingOperation != null)
            {
                pendingOperation.progress = 1f;
                pendingOperation.isDone = true;
            }
        }

        static bool Alive(MonoBehaviour behaviour) => !behaviour.destroyed && behaviour.gameObject.activeInHierarchy;
        static bool Running(MonoBehaviour behaviour) => Alive(behaviour) && behaviour.enabled;

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = owner, routine = routine };
            if (Step(coroutine))
                coroutines.Add(coroutine);
            return coroutine;
        }

        static bool Step(Coroutine coroutine)
        {
            if (!coroutine.routine.MoveNext())
                return false;
            coroutine.frame = frameCount;
            // Any yielded value other than WaitForSeconds resumes on the next frame, a yielded
            // Coroutine included, where Unity waits for that coroutine to finish.
            coroutine.wait = coroutine.routine.Current is WaitForSeconds wait ? wait.seconds : 0f;
            return true;
        }

        internal static void Call(MonoBehaviour behaviour, string message)
        {
            MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            method?.Invoke(behaviour, null);
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float wait;
        internal int frame;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class AsyncOperation
    {
        public bool isDone;
        public float progress;
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        /// <summary>
        /// Only logs and returns; a Unity player would close.
        /// </summary>
        public static void Quit() => Debug.Log("Application.Quit");
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
        public string name;
    }

    public static class SceneManager
    {
        /// <summary>
        /// An unknown name gives index -1 and throws ArgumentException here; Unity logs an error
        /// and loads nothing.
        /// </summary>
        public static void LoadScene(string sceneName) => EngineHost.Queue(IndexOf(sceneName), null);

        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(IndexOf(sceneName));

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            var operation = new AsyncOperation();
            EngineHost.Queue(sceneBuildIndex, operation);
            return operation;
        }

        public static Scene GetActiveScene() =>
            new Scene { buildIndex = EngineHost.activeScene, name = EngineHost.BuildList[EngineHost.activeScene].name };

        static int IndexOf(string sceneName) => EngineHost.BuildList.FindIndex(scene => scene.name == sceneName);
    }
}
