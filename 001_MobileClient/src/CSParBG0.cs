using UnityEngine;

/// <summary>
/// A firefly particle on a background line; it goes away once the ninja has left it flPassDis
/// behind, so the lines do not gather them as they come round again.
/// </summary>
public class CSParBG0 : MonoBehaviour
{
    public Transform TrNinja;
    public float flPassDis = 300f;

    void Update()
    {
        if (TrNinja == null)
        {
            return;
        }
        if (transform.position.x < TrNinja.position.x - flPassDis)
        {
            Destroy(gameObject);
        }
    }
}
