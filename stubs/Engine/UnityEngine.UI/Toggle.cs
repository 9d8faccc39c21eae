// Stand-in for Unity UI (part of the engine, not rebuilt): Toggle, an on/off switch.
namespace UnityEngine.UI
{
    public class Toggle : MonoBehaviour
    {
        public bool isOn = true;
    }
}
