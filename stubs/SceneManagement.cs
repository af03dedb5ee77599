// Stand-in for Unity's UnityEngine.SceneManagement: scenes are loaded by name through Host.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        internal static string active = string.Empty;

        public static Scene GetActiveScene() { return new Scene { name = active }; }

        /// <summary>As in Unity, the scene is loaded at the end of the frame.</summary>
        public static void LoadScene(string sceneName) { Host.pending_scene = sceneName; }
    }
}
