using UnityEngine;

/// <summary>
/// Something that takes the pointer from a RedUICamera: press, drag and release, with the screen
/// position of the pointer.
/// </summary>
public class RedUILisener : MonoBehaviour
{
    public virtual void OnRedMouseDown(Vector3 mousePosition)
    {
    }

    public virtual void OnRedMouseUp(Vector3 mousePosition)
    {
    }

    public virtual void OnRedMouseMove(Vector3 mousePosition)
    {
    }
}
