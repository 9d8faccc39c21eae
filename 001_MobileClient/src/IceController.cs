/*
 * Runs a timed ice shield effect: it shows the ring and shield, loops the shield through exist,
 * burst and appear animations, and destroys itself once ExistTime counts down to zero.
 */
using UnityEngine;

public class IceController : MonoBehaviour {
    public GameObject ObjIceRing;
    public GameObject ObjIceShield;
    public Transform TrNinja;
    public float InvokeTime;
    public float SkillTime;

    float mExistTime;

    private float ExistTime
    {
        set
        {
            // The stored field holds the value plus a global offset and the getter removes it, so
            // reads give back the plain remaining time.
            mExistTime = value + PublicHolder.Instance.GlobalData.myfloatSecretor;
        }
        get
        {
            return mExistTime - PublicHolder.Instance.GlobalData.myfloatSecretor;
        }
    }
	// Use this for initialization
	void Start () {
        ObjIceRing.SetActive(true);
        ObjIceShield.SetActive(true);
        ObjIceShield.animation.Play("IceShieldAppear");
        ExistTime = SkillTime;
        IceNormal();
	}
	
	// Update is called once per frame
	void Update () {
        // Counts down with the game's adjusted delta time rather than Unity's, so game-side time
        // scaling affects the shield's life.
        ExistTime -= CSNinja.adjustDeltaTime;
        if (ExistTime <= 0)
        {
            DestroySelf();
        }
	}

    void IceNormal()
    {
        ObjIceShield.animation.PlayQueued("IceShieldExist");
        Invoke("IceBrust", InvokeTime);
    }

   /// <summary>
   /// Together with IceNormal this forms a loop that repeats every InvokeTime seconds until the
   /// object is destroyed.
   /// </summary>
   void IceBrust()
    {
        ObjIceShield.animation.Play("IceShieldBrust");
        ObjIceShield.animation.PlayQueued("IceShieldAppear");
        IceNormal();
    }

   void DestroySelf()
   {
       Destroy(this.gameObject);
   }
}
