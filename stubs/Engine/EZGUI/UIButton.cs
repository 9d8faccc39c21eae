// Stand-in for the EZGUI UI library (not served by any registry): UIButton, a button that calls its script on a tap.
using UnityEngine;

// Input reaches the button through OnInput (the host delivers a tap there): the input delegate set
// with SetInputDelegate gets every event, and on a tap the method named methodToInvoke is invoked on
// scriptWithMethodToInvoke, as wired in the scene.
public class UIButton : AutoSpriteBase
{
    public SpriteText spriteText;
    public IUIContainer container;
    public MonoBehaviour scriptWithMethodToInvoke;
    public string methodToInvoke = string.Empty;
    public POINTER_INFO.INPUT_EVENT whenToInvoke = POINTER_INFO.INPUT_EVENT.TAP;
    public float delay;

    protected EZInputDelegate inputDelegate;

    public virtual void Start()
    {
        if (spriteText != null)
            spriteText.Parent = this;
    }

    public void SetInputDelegate(EZInputDelegate del)
    {
        inputDelegate = del;
    }

    public void OnInput(ref POINTER_INFO ptr)
    {
        if (inputDelegate != null)
            inputDelegate(ref ptr);
        if (ptr.evt == whenToInvoke && scriptWithMethodToInvoke != null && !string.IsNullOrEmpty(methodToInvoke))
            scriptWithMethodToInvoke.Invoke(methodToInvoke, delay);
    }
}
