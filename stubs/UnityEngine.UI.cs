// Part of the Unity engine stand-in (UnityEngine.cs).
namespace UnityEngine.SceneManagement { public static class SceneManager { public static void LoadScene(string sceneName) => Engine.sceneToLoad = sceneName; } }

namespace UnityEngine.UI
{
    /// <summary>
    /// Color starts all zero here, not Unity's white.
    /// </summary>
    public class Graphic : Component { public Color color; }
    public class Image : Graphic { }
    public class Text : Graphic { public string text; }
}
