// Stand-in for Unity UI (part of the engine, not rebuilt): Button, which calls its onClick listeners when clicked.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    // A click (the host calls onClick.Invoke for one) reaches the listeners added with AddListener.
    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public bool interactable = true;
    }
}
