using UnityEngine;

/// <summary>
/// A lightning link from this object to a target (the monkey's cloud, an enemy hit by the thunder
/// dragon). The light (TrLight) is stretched each frame from here to the target; ResetData drops
/// the target and hides the light.
/// </summary>
public class SkillMonkeyLighting : MonoBehaviour
{
    public Transform TrLight;

    Transform TrTarget;

    public void SetDate(Transform _target)
    {
        TrTarget = _target;
        if (TrLight != null)
        {
            TrLight.gameObject.SetActive(true);
        }
    }

    public void ResetData()
    {
        TrTarget = null;
        if (TrLight != null)
        {
            TrLight.gameObject.SetActive(false);
        }
        enabled = false;
    }

    void LateUpdate()
    {
        if (TrTarget == null || TrLight == null)
        {
            return;
        }
        Vector3 from = transform.position;
        Vector3 to = TrTarget.position;
        Vector3 dir = to - from;
        TrLight.position = (from + to) * 0.5f;
        TrLight.localEulerAngles = new Vector3(0, 0, Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg);
        TrLight.localScale = new Vector3(dir.magnitude, TrLight.localScale.y, TrLight.localScale.z);
    }
}
