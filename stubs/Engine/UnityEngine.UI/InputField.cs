// Stand-in for Unity UI (part of the engine, not rebuilt): InputField, a one-line text entry.
namespace UnityEngine.UI
{
    public class InputField : MonoBehaviour
    {
        public string text = string.Empty;
    }
}
