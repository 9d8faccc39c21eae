/*
 * Holds only the label text for a server button.
 */
using UnityEngine;
using MobileClient;
public class CSServerBtn : MonoBehaviour {

    public SpriteText STServerBtnName;

}
