using UnityEngine;

/// <summary>
/// The dragon that carries the ninja to the next scene: DragonStartToMove flies it from where it
/// waits (below the screen) to V3EndPos under the camera in flMoveTime seconds.
/// </summary>
public class CSDragonMove : MonoBehaviour
{
    public Vector3 V3EndPos = new Vector3(0, 0, 0);
    public float flMoveTime = 1.5f;

    Vector3 v3StartPos;
    float flPassTime;
    bool isMoving;

    public void DragonStartToMove()
    {
        v3StartPos = transform.localPosition;
        flPassTime = 0;
        isMoving = true;
    }

    void Update()
    {
        if (!isMoving)
        {
            return;
        }
        flPassTime += Time.deltaTime;
        float t = flMoveTime > 0 ? Mathf.Clamp01(flPassTime / flMoveTime) : 1;
        transform.localPosition = Vector3.Lerp(v3StartPos, V3EndPos, t);
        if (t >= 1)
        {
            isMoving = false;
        }
    }
}
