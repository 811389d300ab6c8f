// Stand-in for Unity's UnityEngine.SceneManagement: scenes are the builders the host registers (Engine.RegisterScene).
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal Scene(string name) { this.name = name; }
        public string name { get; }
        public GameObject[] GetRootGameObjects() { return System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Where(Engine.SceneObjects(), g => g.transform.parent == null)); }
    }

    public static class SceneManager
    {
        public static int sceneCount { get { return 1; } }
        public static int sceneCountInBuildSettings { get { return Engine.SceneCount; } }
        public static Scene GetActiveScene() { return Engine.ActiveScene; }
        public static Scene GetSceneAt(int index) { return Engine.ActiveScene; }
        public static void LoadScene(int sceneBuildIndex) { Engine.RequestLoad(null, sceneBuildIndex, null); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { var op = new AsyncOperation(); Engine.RequestLoad(sceneName, -1, op); return op; }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { var op = new AsyncOperation(); Engine.RequestLoad(null, sceneBuildIndex, op); return op; }
        /// <summary>
        /// The mode is ignored in this stub, while Unity loads an additive scene alongside the
        /// scenes already open.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return LoadSceneAsync(sceneName); }
    }
}
