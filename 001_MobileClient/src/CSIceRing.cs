/*
 * Declares a component whose Start and Update hooks are both empty.
 */
using UnityEngine;

public class CSIceRing : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }
}
