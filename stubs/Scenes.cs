// Stand-in for the Unity engine: SceneManager, loading the scenes the host registered with Engine.RegisterScene.

namespace UnityEngine.SceneManagement;

public struct Scene
{
    public string name { get; internal set; }
    public int buildIndex { get; internal set; }
}

public static class SceneManager
{
    public static int sceneCountInBuildSettings => Engine.SceneCount;

    public static Scene GetActiveScene() => new Scene { name = Engine.activeSceneName, buildIndex = Engine.activeScene };

    // Takes effect at the start of the next Engine.Step, through the loader the host registered.
    public static void LoadScene(string sceneName)
    {
        if (Engine.SceneIndex(sceneName) < 0)
            Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
        else
            Engine.RequestLoad(Engine.SceneIndex(sceneName));
    }

    public static void LoadScene(int sceneBuildIndex)
    {
        if (sceneBuildIndex < 0 || sceneBuildIndex >= Engine.SceneCount)
            Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded because it has not been added to the build settings.");
        else
            Engine.RequestLoad(sceneBuildIndex);
    }
}
