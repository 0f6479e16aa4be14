// Stand-in for UnityEngine.SceneManagement.SceneManager (Unity can't run here): a scene load happens at
// the end of the frame, with a scene the host registered under that name.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            EngineHost.RequestScene(sceneName);
        }
    }
}
