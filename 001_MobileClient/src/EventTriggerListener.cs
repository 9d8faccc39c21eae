using UnityEngine;

/// <summary>
/// Click hook for the Unity UI screens: Get(go) finds or adds the listener on a button object, and
/// a click on it calls onClick with that object.
/// </summary>
public class EventTriggerListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;

    public static EventTriggerListener Get(GameObject go)
    {
        EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
        if (listener == null)
        {
            listener = go.AddComponent<EventTriggerListener>();
        }
        return listener;
    }

    /// <summary>
    /// A click (pointer down and up) on this object.
    /// </summary>
    public void OnPointerClick()
    {
        if (onClick != null)
        {
            onClick(gameObject);
        }
    }
}
