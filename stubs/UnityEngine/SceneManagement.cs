// Stand-in for the Unity engine (not Unity's code): scenes, loaded by name through EngineLoop.

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get { return EngineLoop.sceneName; } }

        public GameObject[] GetRootGameObjects() { return EngineLoop.roots.ToArray(); }
    }

    public static class SceneManager
    {
        /// <summary>The scene switches at the start of the next frame.</summary>
        public static void LoadScene(string sceneName) { EngineLoop.RequestScene(sceneName); }

        /// <summary>Progress rises a step a frame up to 0.9; the scene switches at the next frame
        /// once allowSceneActivation is true.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            EngineLoop.async = new AsyncOperation(sceneName);
            return EngineLoop.async;
        }

        public static Scene GetActiveScene() { return new Scene(); }
    }
}
