// Stand-in for the Unity engine's scene manager (UnityEngine.SceneManagement): the host registers
// the scenes by name and builds them in code; a load takes place at the end of the frame.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() { return new Scene { name = Host.activeScene }; }

        public static void LoadScene(string sceneName) { Host.LoadScene(sceneName); }
    }
}
