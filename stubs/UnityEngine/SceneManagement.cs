// Stand-in for UnityEngine.SceneManagement: the example's build list, loaded by name or index through the Engine.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static int sceneCount => Engine.ActiveScene >= 0 ? 1 : 0;
        public static int sceneCountInBuildSettings => Engine.BuildList.Count;
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.ActiveScene, name = Application.loadedLevelName };
        public static void LoadScene(string name) => Engine.LoadScene(name);
        public static void LoadScene(int index) => Engine.LoadScene(index);
        public static AsyncOperation LoadSceneAsync(string name) { Engine.LoadScene(name); return new AsyncOperation(); }
    }
}
