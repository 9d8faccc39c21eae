/*
 * Copies the main camera's viewport rect onto this object's camera once, at Start, so later
 * changes to the main rect are not followed.
 */
using UnityEngine;

/// <summary>
/// ios 6.0的设备上 UICamera6个摄像机渲染的时候出现横竖屏闪动，临时解决方式，将根据主摄像机的位置让其余摄像机rect值强制跟随主摄像机
/// </summary>
public class FixBugCamera : MonoBehaviour {


    private Camera ca;
    void Start () {
        ca = GetComponent<Camera>();
        ca.rect = Camera.main.rect;
    }
	
	
	void Update () {
	
	}
}
