// Stand-in for the Unity engine's scene loading (UnityEngine.SceneManagement), written for this
// project's scripts; it is not Unity. A scene is built by the builder the host registered for its name.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        static string active;

        /// <summary> Destroys every object and has the host's builder build the scene anew. </summary>
        public static void LoadScene(string sceneName)
        {
            Host.Clear();
            active = sceneName;
            Host.scenes[sceneName]();
        }

        public static Scene GetActiveScene() => new Scene { name = active };
    }
}
