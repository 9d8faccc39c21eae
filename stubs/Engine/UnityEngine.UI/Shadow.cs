// Stand-in for Unity UI (part of the engine, not rebuilt): Shadow, a drop shadow under a label, switched on and off.
namespace UnityEngine.UI
{
    public class Shadow : MonoBehaviour
    {
    }
}
