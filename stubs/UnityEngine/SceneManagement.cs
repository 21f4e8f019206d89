// Stand-in for Unity's scene manager (not the real engine): a load takes effect at the start of the
// next frame, through the builder the host registered for that scene name.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.requestLoad(sceneName);

        public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.requestLoad(sceneName);
    }
}
