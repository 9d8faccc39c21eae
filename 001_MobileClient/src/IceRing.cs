/*
 * Arranges between one and five ice pieces evenly in a ring around the ninja and consumes them one
 * at a time. Each piece lasts FixIceTime seconds. When that time runs out, or an enemy collision
 * calls ColliderWithEnemy, IceBrust clears the screen and spawns freeze and clear-screen effects.
 * It then removes one piece and lays out the rest again, or destroys the ring when none remain.
 * While the ring works, every frame also adds time to the ShuiJian skill timer. OnDestroy resets
 * the ninja's collider radius and water blade flag.
 */
using UnityEngine;

public class IceRing : MonoBehaviour {
    public GameObject ObjClearScreen;
    private GameObject TheClearScreen;

    public GameObject ObjFreezeScreen;
    private GameObject TheFreezeScreen;

    public float InvokeTime;
    private int IceNum;
    public Transform TrNinja;
    public Transform[] TrIces;
    private float CurrentIceTime = 0;
    private bool isIceRingWork = false;
    private float FixIceTime = 4f;

    public void ShowIceRings(int _num)
    {
        IceNum = _num;
        // Out-of-range counts are forced into range: 8 becomes 5 and 0 becomes 1. The log shows
        // both the requested and the adjusted count.
        IceNum = Mathf.Clamp(IceNum, 1, 5);
        PublicHolder.Instance.GlobalData.Logger(" show ice ring with num " + _num.ToString() + " adjust " + IceNum.ToString());
        ShowIceNum(IceNum);
    }

    public void ColliderWithEnemy()
    {
        IceBrust();
    }

    void ShowIceNum(int _num)
    {
        CurrentIceTime = FixIceTime;
        // Integer division spaces the pieces evenly, for example 3 pieces sit at 0, 120 and 240
        // degrees.
        int tempIceNum = (360 / _num);
        for (int i = 0; i < TrIces.Length; i++)
        {
            TrIces[i].gameObject.SetActive(i < _num);
            if (i < _num)
            {
                TrIces[i].localEulerAngles = new Vector3(0f, 0f, tempIceNum * i);
            }

        }
        isIceRingWork = true;
    }

    void Update()
    {
        if (isIceRingWork)
        {
            CurrentIceTime -= CSNinja.adjustDeltaTime;

            CSNinja.singleNinja.AddSkillTime(DictionarySkillTime.ShuiJian, CSNinja.adjustDeltaTime);
            if (CurrentIceTime <= 0)
            {
                IceBrust();
            }
        }
    }

    /// <summary>
    /// 显示冰盾爆炸的提示界面
    /// </summary>
    void IceBrust()
    {
        // Only an early burst from a collision has time left, and that leftover is taken off the
        // skill timer. For example, a hit with 1.5s left lowers fCurTime by 1.5.
        if (CurrentIceTime > 0)
        {
            CSNinja.singleNinja.csSkillUp.fCurTime -= CurrentIceTime;
        }
        CSNinja.singleNinja.WaterBladeClearScreen();
        // Any previous effect is destroyed first, so at most one freeze screen and one clear
        // screen exist at a time.
        if (TheFreezeScreen != null)
        {
            Destroy(TheFreezeScreen);
        }

        TheFreezeScreen = (GameObject)Instantiate(ObjFreezeScreen);


        if (TheClearScreen != null)
        {
            Destroy(TheClearScreen);
        }

        TheClearScreen = (GameObject)Instantiate(ObjClearScreen, TrNinja.position, Quaternion.identity);
        TheClearScreen.transform.parent = Camera.mainCamera.transform;
        TheClearScreen.transform.localEulerAngles = Vector3.zero;
        // Keeps the spawned x and y but fixes depth at 200 in front of the camera.
        TheClearScreen.transform.localPosition = new Vector3(TheClearScreen.transform.localPosition.x,
            TheClearScreen.transform.localPosition.y, 200f);
        TheClearScreen.GetComponent<CSClearScreen>().TrNinja = TrNinja;
        TheClearScreen.GetComponent<CSClearScreen>().isWaterCircle = true;

        IceNum--;

        if (IceNum <= 0)
        {
            Destroy(this.gameObject);
        }
        else
        {
            ShowIceNum(IceNum);
        }
    }

    void OnDestroy()
    {
        CSNinja.singleNinja.NinjaColider.radius = 5f;
        CSNinja.singleNinja.isHaveWaterBlade = false; 
    }
}
