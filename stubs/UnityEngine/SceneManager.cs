// Stand-in for the Unity engine: scene loading; the host registers a builder for each build index.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static bool loading;

        /// <summary>Creates the objects of a scene and sets their fields, as a scene file would.</summary>
        public static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();

        /// <summary>
        /// Destroys every root object that DontDestroyOnLoad does not keep, builds the scene, then
        /// runs Awake and OnEnable of what it created, in creation order.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            foreach (GameObject go in GameObject.scene.Where(go => go.transform.parent == null && !go.kept).ToList())
            {
                Object.Destroy(go);
            }
            loading = true;
            try
            {
                builders[sceneBuildIndex]();
            }
            finally
            {
                loading = false;
            }
            GameObject.scene.SelectMany(go => go.components).ToList().ForEach(EngineLoop.Notify);
        }
    }
}
