// Stand-in for UnityEngine.SceneManagement: scenes are registered by the host (StandIn.RegisterScene)
// and loaded at the end of the frame.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal Scene(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
        public string name { get; private set; }
        public int buildIndex { get; private set; }
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static Scene GetActiveScene() { return StandIn.activeScene; }
        public static void LoadScene(int sceneBuildIndex) { StandIn.LoadScene(sceneBuildIndex); }
        internal static void Loaded(Scene scene) { if (sceneLoaded != null) sceneLoaded(scene, LoadSceneMode.Single); }
        internal static void Clear() { sceneLoaded = null; }
    }
}
