/*
 * Holds a camera-relative position and four text fields for hammer and jade amounts.
 */
using UnityEngine;

public class CSBuyMaterial : MonoBehaviour {

   public Vector3 vPosOnCamera;


   public SpriteText STHammerRequire;
   public SpriteText STHammerNeed;
   public SpriteText STHammerCurrent;
   public SpriteText STJadeRequire;

}
