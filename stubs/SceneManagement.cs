// Stand-in for the Unity engine's scene manager (UnityEngine.SceneManagement): scenes are builders
// registered with Host.RegisterScene. Unity can't run here.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The load happens at the end of the current frame (see Host.Frame).
        public static void LoadScene(string sceneName)
        {
            Host.pendingScene = sceneName;
        }
    }
}
