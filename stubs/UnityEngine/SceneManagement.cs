// Stand-in for UnityEngine.SceneManagement: the example's build list, loaded by name or index through the Engine.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static int sceneCountInBuildSettings => Engine.BuildList.Count;
        public static Scene GetActiveScene() => new Scene { name = Application.loadedLevelName };
        public static void LoadScene(string name) => Engine.LoadScene(name);
        public static void LoadScene(int index) => Engine.LoadScene(index);
        public static AsyncOperation LoadSceneAsync(string name) { Engine.LoadScene(name); return new AsyncOperation(); }
    }
}
