// Stand-in for Unity's UnityEngine.SceneManagement: the named scene is built from the host's
// table (Engine.AddScene) at the end of the frame, after the loaded scene's objects are destroyed.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
    }
}
