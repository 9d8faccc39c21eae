using UnityEngine;

/// <summary>
/// Keeps an ornament (a backpack, the spirit beside the monkey) on the ninja's head bone, offset by
/// v3Offset, after the bones have moved each frame.
/// </summary>
public class FollowHead : MonoBehaviour
{
    public Transform head;
    public Vector3 v3Offset;

    void LateUpdate()
    {
        if (head == null)
        {
            return;
        }
        transform.position = head.position + v3Offset;
    }
}
