/*
 * Draws a wire sphere of radius 5 at the object's position whenever the editor draws gizmos.
 */
using UnityEngine;

public class Gizmo : MonoBehaviour
{

    void OnDrawGizmos()
    {
        Gizmos.DrawWireSphere(transform.position, 5);
    }
}
