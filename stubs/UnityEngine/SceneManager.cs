// A plain stand-in for the Unity engine's scene manager.
namespace UnityEngine.SceneManagement;

public static class SceneManager
{
    // Scenes are not written: loading one ends every object and records its name for the host.
    public static string loadedScene { get; private set; }

    public static void LoadScene(string sceneName)
    {
        Engine.Clear();
        loadedScene = sceneName;
    }
}
