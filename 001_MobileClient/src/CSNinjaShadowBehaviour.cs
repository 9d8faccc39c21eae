using UnityEngine;

/// <summary>
/// One after-image of the ninja while it boosts. It sits on the ninja and, on ShadowToPlace,
/// slides back to the place it was given in the editor; ShadowReadyToHide slides it back onto the
/// ninja and hides it there; ShadowNotFollow hides it at once.
/// </summary>
public class CSNinjaShadowBehaviour : MonoBehaviour
{
    public float flMoveSpeed = 300f;

    Vector3 v3Place;
    Vector3 v3Target;
    bool isFollow;
    bool isHiding;

    void Awake()
    {
        v3Place = transform.localPosition;
        transform.localPosition = Vector3.zero;
        ShowShadow(false);
    }

    public void ShadowToPlace()
    {
        isFollow = true;
        isHiding = false;
        v3Target = v3Place;
        ShowShadow(true);
    }

    public void ShadowReadyToHide()
    {
        isFollow = true;
        isHiding = true;
        v3Target = Vector3.zero;
    }

    public void ShadowNotFollow()
    {
        isFollow = false;
        isHiding = false;
        transform.localPosition = Vector3.zero;
        ShowShadow(false);
    }

    void Update()
    {
        if (!isFollow)
        {
            return;
        }
        transform.localPosition = Vector3.MoveTowards(transform.localPosition, v3Target, flMoveSpeed * CSNinja.adjustDeltaTime);
        if (isHiding && transform.localPosition == Vector3.zero)
        {
            ShadowNotFollow();
        }
    }

    void ShowShadow(bool isShow)
    {
        Renderer[] renderers = GetComponentsInChildren<Renderer>(true);
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].enabled = isShow;
        }
    }
}
