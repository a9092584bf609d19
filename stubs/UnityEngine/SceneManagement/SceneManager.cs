// Stand-in for the game engine's scene loading (UnityEngine.SceneManagement); the host registers
// a builder for each scene index (Host.RegisterScene) and the frames advance the load.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            Host.loading = new AsyncOperation { sceneIndex = sceneBuildIndex };
            return Host.loading;
        }
    }
}
