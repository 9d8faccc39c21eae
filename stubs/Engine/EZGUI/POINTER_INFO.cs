// Stand-in for the EZGUI UI library (not served by any registry): POINTER_INFO, one pointer event given to a control.
using UnityEngine;

public struct POINTER_INFO
{
    public enum INPUT_EVENT
    {
        NO_CHANGE,
        TAP
    }

    public INPUT_EVENT evt;
    // What the pointer's ray hit.
    public RaycastHit hitInfo;
}

public delegate void EZInputDelegate(ref POINTER_INFO ptr);
