// Stand-in for UnityEngine.SceneManagement: loading a scene clears the scene's objects and rebuilds the default cameras.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        internal static string activeName = "";

        public static Scene GetActiveScene() => new Scene { name = activeName };

        // Done at the end of the frame, as in Unity.
        public static void LoadScene(string sceneName) => EngineLoop.pendingScene = sceneName;
    }
}
