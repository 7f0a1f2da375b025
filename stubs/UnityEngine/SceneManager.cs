// Stand-in for the Unity engine, not Unity: scenes loaded from a build list that the host declares, each built in code.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        static List<string> names = new List<string>();
        static List<Action> builds = new List<Action>();
        static Scene activeScene;
        static int pending = -1;

        public static void AddToBuild(string name, Action build)
        {
            names.Add(name);
            builds.Add(build);
        }

        public static Scene GetActiveScene()
        {
            return activeScene;
        }

        /// <summary>
        /// There is no LoadSceneMode overload, so every load replaces the scene, while Unity can
        /// also add one with LoadSceneMode.Additive.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            pending = sceneBuildIndex;
        }

        public static void LoadScene(string sceneName)
        {
            pending = names.IndexOf(sceneName);
            if (pending < 0) Debug.Log("Scene '" + sceneName + "' is not in the build list");
        }

        // В конце кадра: старая сцена уходит (кроме DontDestroyOnLoad), новая строится, затем sceneLoaded
        internal static void LoadPending()
        {
            if (pending < 0) return;
            int index = pending;
            pending = -1;
            foreach (GameObject gameObject in Engine.objects.ToArray())
            {
                if (gameObject.transform.parent == null && !gameObject.keep) gameObject.Remove();
            }
            activeScene = new Scene { name = names[index], buildIndex = index };
            builds[index]();
            Engine.WakeAll();
            sceneLoaded?.Invoke(activeScene, LoadSceneMode.Single);
        }

        internal static void Reset()
        {
            sceneLoaded = null;
            names.Clear();
            builds.Clear();
            activeScene = new Scene();
            pending = -1;
        }
    }
}
