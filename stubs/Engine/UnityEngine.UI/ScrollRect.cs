// Stand-in for Unity UI (part of the engine, not rebuilt): ScrollRect, a scroll view, switched on and off.
namespace UnityEngine.UI
{
    public class ScrollRect : MonoBehaviour
    {
    }
}
