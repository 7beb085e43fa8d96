// Stand-in for UnityEngine.SceneManagement (Unity is not available here): a load happens at the
// start of the next frame; the host's builder for that name creates the scene's objects.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string name)
        {
            this.name = name;
        }

        public string name { get; }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Engine.RequestScene(sceneName, null);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation load = new AsyncOperation();
            Engine.RequestScene(sceneName, load);
            return load;
        }

        public static Scene GetActiveScene()
        {
            return new Scene(Engine.ActiveScene);
        }
    }
}
