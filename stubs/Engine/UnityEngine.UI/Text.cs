// Stand-in for Unity UI (part of the engine, not rebuilt): Text, a text label.
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = string.Empty;
        public Color color = Color.white;
    }
}
