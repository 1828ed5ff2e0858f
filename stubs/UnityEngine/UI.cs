// Stand-in for the Unity engine's UI widgets and scene manager (nothing is drawn and no scene is loaded).
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
        public Font font;
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Font : Object { }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static string RequestedScene { get; set; }

        public static void LoadScene(string sceneName)
        {
            RequestedScene = sceneName;
            Debug.Log("LoadScene: " + sceneName);
        }
    }
}
