// Stand-in for Unity's scenes, UI and TextMeshPro.
namespace UnityEngine.SceneManagement
{
    public record struct Scene(int buildIndex);

    // A load takes effect at the end of the frame.
    public static class SceneManager
    {
        public static string[] names = { "Menu", "Game" };
        internal static Scene active;
        internal static int next = -1;
        public static Scene GetActiveScene() => active;
        public static void LoadScene(string name) => next = System.Array.IndexOf(names, name);
        public static void LoadScene(int index) => next = index;
    }
}

namespace UnityEngine.UI
{
    public class Button : Component
    {
        public System.Action onClick;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text;
        public UnityEngine.Color color;
    }
}
