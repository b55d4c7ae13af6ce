// Stand-in for UnityEngine.SceneManagement's SceneManager (Unity engine, not available here): replaces the loaded scene with one the host registered.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        // Loads at the start of the next frame, as Unity.
        public static void LoadScene(string sceneName) => EngineLoop.RequestLoad(sceneName);

        // progress runs 0.3, 0.6, 0.9 at the ends of the next frames, then the scene loads at the start of a frame.
        public static AsyncOperation LoadSceneAsync(string sceneName) => EngineLoop.RequestLoadAsync(sceneName);

        public static Scene GetActiveScene() => new Scene(EngineLoop.s_ActiveScene);

        internal static void RaiseSceneLoaded(Scene scene)
        {
            if (sceneLoaded == null) return;
            foreach (UnityAction<Scene, LoadSceneMode> handler in sceneLoaded.GetInvocationList())
            {
                try { handler(scene, LoadSceneMode.Single); }
                catch (System.Exception e) { Debug.LogException(e); }
            }
        }
    }
}
