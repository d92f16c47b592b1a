// Stand-in for UnityEngine.SceneManagement (Unity engine is not available here): one scene; LoadScene only
// records and logs the request (the stand-in builds its scene in code).
using System;
using UnityEngine;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        internal string m_Name;
        internal int m_Index;
        public string name => m_Name;
        public int buildIndex => m_Index;
        public bool isLoaded => true;
        public bool IsValid() => true;
        public int rootCount => GetRootGameObjects().Length;
        /// <summary>The scene's root objects (templates excluded), in creation order.</summary>
        public GameObject[] GetRootGameObjects() => Engine.GetSceneRoots();
    }

    public static class SceneManager
    {
        static Scene s_Active = new Scene { m_Name = "Main", m_Index = 0 };
        public static int sceneCount => 1;
        public static int sceneCountInBuildSettings => 1;
        /// <summary>Stand-in: the last scene LoadScene was asked for (null if none).</summary>
        public static string LastLoadRequest { get; private set; }
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => s_Active;
        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            LastLoadRequest = sceneName;
            Debug.Log("SceneManager.LoadScene " + sceneName);
            sceneLoaded?.Invoke(s_Active, mode);
        }
        public static void LoadScene(int sceneBuildIndex) => LoadScene(sceneBuildIndex.ToString(), LoadSceneMode.Single);
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) => LoadScene(sceneBuildIndex.ToString(), mode);
        public static AsyncOperation LoadSceneAsync(string sceneName) { LoadScene(sceneName); return new AsyncOperation(); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { LoadScene(sceneBuildIndex); return new AsyncOperation(); }
    }
}
