// Stand-in for the EZGUI UI library (not served by any registry): UIButton, a button that calls its script on a tap.
using UnityEngine;

// A tap (the host delivers one with Tap) goes to the input delegate set with SetInputDelegate, as a
// TAP event that hit the button's collider, and invokes the method named methodToInvoke on
// scriptWithMethodToInvoke, as wired in the scene.
public class UIButton : AutoSpriteBase
{
    public SpriteText spriteText;
    public IUIContainer container;
    public MonoBehaviour scriptWithMethodToInvoke;
    public string methodToInvoke = string.Empty;

    protected EZInputDelegate inputDelegate;

    // The button is hit through its collider, so one is added if it has none; its label belongs to it.
    public virtual void Start()
    {
        if (collider == null)
            gameObject.AddComponent<BoxCollider>();
        if (spriteText != null)
            spriteText.Parent = this;
    }

    public void SetInputDelegate(EZInputDelegate del)
    {
        inputDelegate = del;
    }

    public void Tap()
    {
        POINTER_INFO ptr = new POINTER_INFO();
        ptr.evt = POINTER_INFO.INPUT_EVENT.TAP;
        RaycastHit hit = new RaycastHit();
        hit.collider = collider;
        hit.point = transform.position;
        ptr.hitInfo = hit;
        if (inputDelegate != null)
            inputDelegate(ref ptr);
        if (scriptWithMethodToInvoke != null && !string.IsNullOrEmpty(methodToInvoke))
            scriptWithMethodToInvoke.Invoke(methodToInvoke, 0f);
    }
}
