/*
 * Represents one participant in a real-time PVP menu: it holds the player's parsed data, dresses a
 * bone-animated ninja model, and plays its scripted entrance movements. setInfo fills the fields
 * from a string list and registers the player in a global map. init then parents the head, cloud
 * and weapon to animation bones and calls Dress, which builds the weapon, head, face, skirt and
 * body texture from weaponID, ninjaName and isSpecialEquiment, so setInfo must run first. Update
 * drives three movement phases (join, jumpUp, jumpDown). Each phase is started by a public method
 * that sets targets and a flag, and each reports its turn back to realTimePVPController when it
 * finishes. resetData stops all phases.
 */
using UnityEngine;
using System.Collections;
using SmoothMoves;
using System.Collections.Generic;

public class Player : MonoBehaviour
{
    /// <summary>
    /// Parsed from info[0] in setInfo, falling back to 0, and used as the key when the player is
    /// added to playerMap.
    /// </summary>
    public uint id;//平台ID
    public string nickname;
    public NinjaName ninjaName;
    public bool isSpecialEquiment;
    public int level;
    public TitleName titleName;
    public int weaponID;
    public float hp;
    /// <summary>
    /// Stays true until setInfo runs, which sets it true only when info[8] is exactly "False".
    /// </summary>
    public bool isMachine = true;
    /// <summary>
    /// Stays at -1 until setInfo stores the list index passed to it.
    /// </summary>
    public int order = -1;
    public int score;

    public BoneAnimation NinjaAnim;
    public GameObject ObjHead;
    public Transform TrHeadContainer;
    public Transform TrMonkeyCloud;
    public CSReuseablePicture PSWeapon;
    public GameObject lingzi;
    public Material MatNinjaChange;
    public Transform TrailRender;
    public Transform theSelectedTrailRender;

    /// <summary>
    /// Keeps the loaded resource so the next ChangeNinjaDress call can unload it before loading
    /// another.
    /// </summary>
    private Object picNinja;
    /// <summary>
    /// A runtime copy of picNinja assigned to MatNinjaChange; it is destroyed before each
    /// replacement.
    /// </summary>
    private Texture2D theNinja;
    private GameObject theSkirt; //小忍装
    private PackedSprite theCurHead;//当前的head
    private NinjaFace face;
    //扩展宽度
    private Vector3 vOffset = new Vector3(89, -16, 0);
    private float scaleRatio = 0.1f;
    //动画
    private float height;
    private Vector3 standPoint;
    /// <summary>
    /// A per-frame offset that join and jumpUp add once per Update call, without deltaTime scaling.
    /// </summary>
    private Vector3 vSpeed = Vector3.zero;
    private bool isJoin;
    /// <summary>
    /// Slot index reported back to the PVP controller and used to pick a smoke position (0 to 3) in
    /// NinjaJumpToPlay.
    /// </summary>
    private int turn = -1;
    private float trailLength = 1;
    private bool isJumpUp;
    private bool isJumpDown;
    private bool isNinjaJumpDown1;
    /// <summary>
    /// These three timers use realtimeSinceStartup so the shake phase keeps real time while
    /// Time.timeScale is 0.1.
    /// </summary>
    private float flpreTime;
    private float flTimeDelt;
    private float flNinjaPauseTime;
    private bool isNinjaJumpDown2;
    private bool isNinjaShakeCamera;

    void Start()
    {
    }

    /// <summary>
    /// Builds the UI record from the current fields; isLninja is always false.
    /// </summary>
    public PlayerUIinfoData perData()
    {
        PlayerUIinfoData perUIinfo = new PlayerUIinfoData();
        // nickname
        perUIinfo.ninjaName = nickname;
        // headID
        string strSkin = isSpecialEquiment ? "_1" : "_0";
        // For example, ninjaName value 3 with special equipment gives headId "3_1".
        perUIinfo.headId = ((int)ninjaName).ToString() + strSkin;
        // isLninja 忍者等级
        perUIinfo.isLninja = false;

        return perUIinfo;
    }

    /// <summary>
    /// 设置基本信息
    /// </summary>
    public void setInfo(IList<string> info, int index)
    {
        // Reads info[0] through info[9], so the list needs at least ten entries. Each numeric
        // field falls back to a default when it cannot be parsed.
        if (!uint.TryParse(info[0], out id))
        {
            id = 0;
        }
        order = index;
        nickname = info[1];
        int tmp0 = 0;
        if (!int.TryParse(info[2], out tmp0))
        {
            tmp0 = 0;
        }
        this.ninjaName = (NinjaName)tmp0;
        int tmp1 = 0;
        if (!int.TryParse(info[3], out tmp1))
        {
            tmp1 = 0;
        }
        this.isSpecialEquiment = (tmp1 == 1) ? true : false;
        if (!int.TryParse(info[4], out level))
        {
            level = 0;
        }

        int tmp2 = 0;
        if (!int.TryParse(info[5], out tmp2))
        {
            tmp2 = 0;
        }
        this.titleName = (TitleName)tmp2;

        if (!int.TryParse(info[6], out weaponID))
        {
            // Unlike the other fields, an unparsable weapon falls back to 501 rather than 0.
            weaponID = 501;
        }
        if (!float.TryParse(info[7], out hp))
        {
            hp = 0;
        }
        // Only the exact string "False" marks the player as a machine; "false", "True" or anything
        // else gives false.
        isMachine = info[8] == "False";
        if (!int.TryParse(info[9], out score))
        {
            score = 0;
        }
        gameObject.SetActive(true);

        // Registration happens after the object is activated, keyed by the parsed id.
        PublicHolder.Instance.GlobalData.playerMap.Add(id, this);
        theSelectedTrailRender.GetComponent<TrailRenderer>().time = 1;
    }

    /// <summary>
    /// Copies only id, nickname and ninjaName. There is no activation, registration or dressing
    /// here, unlike setInfo.
    /// </summary>
    public void InitByMode(PlayerPvpEndModel model)
    {
        id = model.PlayerId;
        nickname = model.PlayerNickName;
        ninjaName = (NinjaName)model.NinjaName;
    }

    public void Run()
    {
        // Chooses the run clip from the ninja type: two types share "run-girl", Baifa has its own
        // clip, and all others use "run".
        if (ninjaName == NinjaName.XiaoShimei || ninjaName == NinjaName.Yaoji)
        {
            NinjaAnim.animation.Play("run-girl");
        }
        else if (ninjaName == NinjaName.Baifa)
        {
            NinjaAnim.animation.Play("run-white");
        }
        else
        {
            NinjaAnim.animation.Play("run");
        }
    }

    public void init()
    {
        // 修改模型的放置位置
        gameObject.transform.parent = Camera.main.transform;
        // Parented to the main camera at a fixed local spot and scale, so the model moves with the
        // camera.
        gameObject.transform.localPosition = new Vector3(45, 510, 200);
        gameObject.transform.localEulerAngles = Vector3.zero;
        gameObject.transform.localScale = Vector3.one * 0.3f;

        // Reparenting to bones makes the head, cloud and weapon follow the skeletal animation.
        ObjHead.transform.parent = NinjaAnim.GetBoneTransform("head");
        ObjHead.transform.localPosition = new Vector3(0, 10, 0);
        TrMonkeyCloud.parent = NinjaAnim.GetBoneTransform("point");
        // The cloud offset is added in world space, so each further init call shifts it another 8
        // units.
        TrMonkeyCloud.position += new Vector3(8, 0, 0);
        PSWeapon.transform.parent = NinjaAnim.GetBoneTransform("sword");
        PSWeapon.transform.localPosition = new Vector3(-12, -18, 2);
        PSWeapon.transform.localEulerAngles = new Vector3(0, 0, 350);
        // 装备（武器和外装）
        Dress();
    }

    public void stand()
    {
        NinjaAnim.animation.Play("stand");
        RestoreTrailRender();
    }

    /// <summary>
    /// Applies equipment in order: weapon picture, trail texture, head and skirt, then the body
    /// texture swap.
    /// </summary>
    private void Dress()
    {
        // 换武器
        BanWeaponTemp banWeaponTemp = new BanWeaponTemp(weaponID, 1, 0);
        BanWeapon banWeapon = banWeaponTemp.ToBanWeapon();
        // Converts the weapon id into a picture id through BanWeaponTemp and shows that picture on
        // the weapon sprite.
        PSWeapon.DoAnim(banWeapon.weaponPictureID, false);

        // 给MATERAL贴修改后的衣服图片
        theSelectedTrailRender.renderer.material.mainTexture = CSNinja.singleNinja.picTrailRender[(int)ninjaName];
        // 皮肤（包括头部和衣服）
        byte skinIndex = isSpecialEquiment ? (byte)1 : (byte)0;
        ShowNinjaHead((int)ninjaName, skinIndex);
        if (ninjaName == NinjaName.Baifa)
        {
            // Baifa always gets resource "ninjabandage6_0", because skin 0 is passed whatever the
            // equipment.
            ChangeNinjaDress("ninjabandage" + 6, 0);
        }
        else
        {
            // For example, ninjaName value 2 with special equipment passes "ninja2" and skin 1,
            // and ChangeNinjaDress loads "ninja2_1".
            ChangeNinjaDress("ninja" + ((int)ninjaName).ToString(), skinIndex);
        }
    }

    /// <summary>
    /// Rebuilds the head and face, then the skirt, and only then starts the head animation and
    /// shows the face.
    /// </summary>
    private void ShowNinjaHead(int _pos, byte _skinIndex)
    {
        InitCurrentHead(_pos, _skinIndex);
        AddSkirt((NinjaName)_pos, _skinIndex);
        if (theCurHead != null)
        {
            theCurHead.DoAnim();
        }
        if (face != null)
        {
            face.ShowFace();
        }
    }

    private void InitCurrentHead(int _idx, byte _skinIndex)
    {
        // Destroys the previous head and face first, so repeated dressing does not stack sprites.
        if (theCurHead != null)
        {
            Destroy(theCurHead.gameObject);
        }
        if (face != null)
        {
            Destroy(face.gameObject);
        }

        // Skin 1 uses the dress-up head set; any other value takes the default branch with the
        // plain heads.
        switch (_skinIndex)
        {
            //素体
            default:
                // Index 7 additionally gets the face_YaoJi face when that prefab is set.
                if (_idx == 7)
                {
                    if (CSNinja.singleNinja.face_YaoJi != null)
                    {
                        face = Instantiate(CSNinja.singleNinja.face_YaoJi) as NinjaFace;
                    }
                }
                // The index is bounds- and null-checked, so an unknown index simply leaves
                // theCurHead as it was.
                if (_idx < CSNinja.singleNinja.PSAllHead.Length && CSNinja.singleNinja.PSAllHead[_idx] != null)
                {
                    theCurHead = Instantiate(CSNinja.singleNinja.PSAllHead[_idx]) as PackedSprite;
                }
                break;
            //大神
            case 1:
                if (_idx == 4)
                {
                    if (CSNinja.singleNinja.face_DaSheng != null)
                    {
                        face = Instantiate(CSNinja.singleNinja.face_DaSheng) as NinjaFace;
                    }
                }
                if (_idx < CSNinja.singleNinja.PSAllHeadUpDress.Length)
                {
                    if (CSNinja.singleNinja.PSAllHeadUpDress[_idx] != null)
                    {
                        theCurHead = Instantiate(CSNinja.singleNinja.PSAllHeadUpDress[_idx]) as PackedSprite;
                    }
                }
                else
                {
                    // With an index past the dress-up array, the method returns before any head or
                    // face placement below.
                    return;
                }
                break;
        }
        if (theCurHead != null)
        {
            theCurHead.transform.parent = TrHeadContainer;
            // Indices 3, 1 and 4 get their own offsets; all others sit at the container origin.
            if (_idx == 3)
            {
                theCurHead.transform.localPosition = new Vector3(-.5f, 1.5f, 0);
            }
            else if (_idx == 1)
            {
                theCurHead.transform.localPosition = new Vector3(-.6f, 1.4f, 0);
            }
            else if (_idx == 4)//大神
            {
                theCurHead.transform.localPosition = new Vector3(-.3f, 1.1f, 0);
            }
            else
            {
                theCurHead.transform.localPosition = new Vector3(0, 0, 0);
            }
            // Every head gets the same 25-degree tilt and unit scale, whatever the index.
            theCurHead.transform.localEulerAngles = new Vector3(0, 0, 25);
            theCurHead.transform.localScale = Vector3.one;
        }

        if (face != null)
        {
            face.transform.parent = TrHeadContainer;
            // Index 4 uses a different position and tilt for its face. Both branches use the same
            // scale.
            if (_idx == 4)//大神
            {
                face.transform.localPosition = new Vector3(-.5f, 1, 0);
                face.transform.localEulerAngles = new Vector3(55, 90, 270);
                face.transform.localScale = new Vector3(0.12922f, 0.4132f, 0.1277f);
            }
            else
            {
                face.transform.localPosition = new Vector3(-3.8f, -2f, 0);
                face.transform.localEulerAngles = new Vector3(46, 90, 270);
                face.transform.localScale = new Vector3(0.12922f, 0.4132f, 0.1277f);
            }
        }
    }

    private void ChangeNinjaDress(string _ninja, byte _skinIndex)
    {
        // The "ninja6" texture is always loaded with skin 0, whatever the equipment.
        if (_ninja.Equals("ninja6"))
        {
            _skinIndex = 0;
        }
        // Appends the skin suffix, e.g. "ninja5" with skin 1 becomes "ninja5_1".
        _ninja += "_" + _skinIndex;
        if (picNinja != null)
        {
            Resources.UnloadAsset(picNinja);
        }
        picNinja = Resources.Load(_ninja, typeof(Texture2D));
        // If the resource is missing, the method stops here. The old material stays in place and
        // picNinja is left null.
        if (picNinja == null)
        {
            return;
        }
        //重要，用来先打开SkinnedMeshRenderer的显示，再隐藏
        if (!renderer.enabled)
        {
            renderer.enabled = true;
        }
        if (theNinja != null)
        {
            Destroy(theNinja);
        }
        // Works on an instantiated copy, so the material gets its own texture instead of the
        // loaded asset.
        theNinja = (Texture2D)Instantiate(picNinja);
        MatNinjaChange.mainTexture = theNinja;
        // Replaces MatNinjaSelected with MatNinjaChange on the bone animation, so the new texture
        // shows on the body.
        NinjaAnim.SwapMaterial(CSNinja.singleNinja.MatNinjaSelected, MatNinjaChange);
    }

    /// <summary>
    /// lingzi is shown only for the monkey with skin 1, and it is told to follow the head bone.
    /// </summary>
    private void AddSkirt(NinjaName _ninja, byte _skinIndex)
    {
        //猴子皮肤
        if (_ninja == NinjaName.monkey && _skinIndex == 1)
        {
            lingzi.SetActive(true);
            lingzi.GetComponent<FollowHead>().head = NinjaAnim.GetBoneTransform("head");
        }
        else
        {
            lingzi.SetActive(false);
        }
        if (theSkirt != null)
        {
            Destroy(theSkirt);
        }
        // Baifa, JueYing and Yaoji always get a skirt; XiaoShimei gets one only when the skin is
        // at least 1.
        if (_ninja == NinjaName.Yaoji || _ninja == NinjaName.Baifa || _ninja == NinjaName.JueYing || (_ninja == NinjaName.XiaoShimei && _skinIndex >= 1))
        {
            if (_ninja == NinjaName.Baifa)
            {
                theSkirt = (GameObject)Instantiate(CSNinja.singleNinja.ObjSkirt);
            }
            else if (_ninja == NinjaName.JueYing)
            {
                theSkirt = (GameObject)Instantiate(CSNinja.singleNinja.ObjYuXueSkirt);
            }
            else if (_ninja == NinjaName.Yaoji)
            {
                theSkirt = (GameObject)Instantiate(CSNinja.singleNinja.ObjSkirt_Yaoji);
            }
            else
            {
                theSkirt = (GameObject)Instantiate(CSNinja.singleNinja.ObjXiaoShiMeiSkirt);
            }
            theSkirt.transform.parent = NinjaAnim.GetBoneTransform("skirt");
            // XiaoShimei's skirt sits at its own offset and rotation; every skirt is scaled by
            // 3.3.
            if (_ninja == NinjaName.XiaoShimei)
            {
                theSkirt.transform.localPosition = new Vector3(-40, 18.5f, 1);
                theSkirt.transform.localEulerAngles = new Vector3(0, 0, 330);
                theSkirt.transform.localScale = Vector3.one * 3.3f;
            }
            else
            {
                theSkirt.transform.localPosition = new Vector3(-30, 1.8f, -1);
                theSkirt.transform.localEulerAngles = new Vector3(0, 0, 0);
                theSkirt.transform.localScale = Vector3.one * 3.3f;
            }
        }
    }

    /// <summary>
    /// The wide trail (18 to 100) is used for the jump-down entrance; RestoreTrailRender returns it
    /// to 2 to 25 when stand is called.
    /// </summary>
    public void EnlargeTrailRender()
    {
        theSelectedTrailRender.GetComponent<TrailRenderer>().startWidth = 18;
        theSelectedTrailRender.GetComponent<TrailRenderer>().endWidth = 100;
        theSelectedTrailRender.GetComponent<TrailRenderer>().time = 1;
    }
    public void RestoreTrailRender()
    { 
        theSelectedTrailRender.GetComponent<TrailRenderer>().startWidth = 2;
        theSelectedTrailRender.GetComponent<TrailRenderer>().endWidth = 25;
        theSelectedTrailRender.GetComponent<TrailRenderer>().time = 1;
    }

    /// <summary>
    /// Only the trail lifetime changes here; the widths stay as they are.
    /// </summary>
    public void setTrailRender(float time)
    {
        theSelectedTrailRender.GetComponent<TrailRenderer>().time = time;
    }


    /// <summary>
    /// The three flags are checked independently, so more than one phase could run in the same
    /// frame.
    /// </summary>
    void Update()
    {
        if (isJoin)
        {
            join();
        }

        if (isJumpUp)
        {
            jumpUp();
        }

        if (isJumpDown)
        {
            jumpDown();
        }
    }

    /// <summary>
    /// 加入游戏动作
    /// </summary>
    private void join()
    {
        // Moves while above the target, so vSpeed needs a negative y. For example, start y 300,
        // end y 100 and speed (0,-20,0) reach 100 after 10 frames, then joinEnd runs.
        if (transform.localPosition.y > height)
        {
            transform.localPosition += vSpeed;
        }
        else
        {
            joinEnd();
        }
    }

    /// <summary>
    /// Sets every join parameter before raising isJoin, so the first Update already sees the new
    /// target.
    /// </summary>
    public void joinStart(float scale, Vector3 vSpeed, float trailLength, Vector3 startPoint, Vector3 endPoint, int turn)
    {
        NinjaAnim.animation.Play("down");
        this.trailLength = trailLength;
        setTrailRender(trailLength);
        this.transform.localPosition = startPoint;
        transform.localScale = Vector3.one * scale;
        this.height = endPoint.y;
        this.vSpeed = vSpeed;
        this.standPoint = endPoint;
        this.turn = turn;
        isJoin = true;
    }

    private void joinEnd()
    {
        stand();
        setTrailRender(trailLength);
        // Snaps to the exact end point, which removes any overshoot from the last step.
        transform.localPosition = standPoint;
        isJoin = false;
        CSBtnManager.singleBtnManager.realTimePVPController.joinEnd(turn);

        // Cancelling first leaves only one pending LaterActive, 0.12 s after the latest joinEnd.
        this.CancelInvoke("LaterActive");
        this.Invoke("LaterActive", 0.12f);
    }

    private void LaterActive()
    {
        CSBtnManager.singleBtnManager.realTimePVPController.matchUIControl.setActive(turn, true);
    }

    // Jump Up stage 
    private void jumpUp()
    {
        if (!isJumpUp)
        {
            return;
        }
        // Rises until y reaches height, with no final snap, so the last step can overshoot.
        if (transform.localPosition.y < height)
        {
            transform.localPosition += vSpeed;
        }
        else
        {
            jumpUpEnd();
        }
    }

    /// <summary>
    /// Does not raise isJumpUp itself; movement starts 2 s later, when NinjaJumpToPlay sets the
    /// flag.
    /// </summary>
    public void jumpUpStart(float height, Vector3 vSpeed, int turn)
    {
        this.vSpeed = vSpeed;
        this.height = height;
        this.turn = turn;
        NinjaReadyToPlay();
    }

    private void jumpUpEnd()
    {
        isJumpUp = false;
        CSBtnManager.singleBtnManager.realTimePVPController.jumpUpEnd(turn);
    }

    /// <summary>
    /// Ninja幕后动作
    /// </summary>
    private void NinjaReadyToPlay()
    {
        // Reparents to the camera and plays "op". Each pending call is cancelled before being
        // rescheduled, so repeated calls keep a single audio cue at 1.9 s and a single colour
        // change at 0.4 s.
        PublicHolder.Instance.GlobalData.isUpdateMessage = true;
        gameObject.transform.parent = Camera.main.transform;
        NinjaAnim.animation.Stop();
        NinjaAnim.animation.Play("op");
        CSBtnManager.singleBtnManager.CancelInvoke("PlayNinjaJumpAudio");
        CSBtnManager.singleBtnManager.CancelInvoke("MenuSceneChangeColor");
        CSBtnManager.singleBtnManager.Invoke("PlayNinjaJumpAudio", 1.9f);
        CSBtnManager.singleBtnManager.Invoke("MenuSceneChangeColor", 0.4f);

        CancelInvoke("NinjaJumpToPlay");
        Invoke("NinjaJumpToPlay", 2f);
    }

    /// <summary>
    /// 忍者跳转到游戏分享里调用该方法
    /// </summary>
    private void NinjaJumpToPlay()
    {
        isJumpUp = true;
        GameObject ObjNinjaOP_Smoke = (GameObject)Instantiate(CSBtnManager.singleBtnManager.ObjJumpSmoke);
        ObjNinjaOP_Smoke.transform.parent = CSBtnManager.singleBtnManager.TrMenu.transform;
        ObjNinjaOP_Smoke.transform.localScale = Vector3.one;
        if (turn != 0)
        {
            // Turn 0 gets the full-size smoke; every other turn gets 0.7.
            ObjNinjaOP_Smoke.transform.localScale = Vector3.one * 0.7f;
        }
        Vector3[] ninjaPlayPosition = {
            new Vector3(-124.4f, 40.84f, 0),
            new Vector3(-49.86f, -15.73f, 0),
            new Vector3(35.5f, -44.04f, 0),
            new Vector3(135.1f, -69f, 0)
        };
        // turn indexes a four-entry table, so only turns 0 to 3 are valid here.
        ObjNinjaOP_Smoke.transform.localPosition = ninjaPlayPosition[turn];
        //如果在最后一个忍者播放入场，可显示按钮
        if (turn == (CSBtnManager.singleBtnManager.realTimePVPController.ninjaNumber - 1))
        {
            CSBtnManager.singleBtnManager.NinjaJumpToPlayPVP();
        }
    }

    // 忍者入场动作
    private void jumpDown()
    {
        // Runs up to three phases in order: a fast fall to y 50, a half-second slowed shake, and a
        // second fall to y -300.
        Transform TrMenu = CSBtnManager.singleBtnManager.TrMenu;
        if (isNinjaJumpDown1)
        {
            Vector3 v = this.transform.localPosition;
            if (v.y > 50)
            {
                // Moves 200 right and 1500 down per unit of adjustDeltaTime until y is at or below
                // 50.
                this.transform.localPosition -= new Vector3(CSNinja.adjustDeltaTime * (-200), CSNinja.adjustDeltaTime * 1500, 0);
            }
            else
            {
                isNinjaJumpDown1 = false;
                // Slow-motion starts here and ends in the shake phase below, or in resetData if
                // the entrance is reset during the shake.
                Time.timeScale = 0.1f;
                TrMenu.gameObject.animation.Play("Anim_MenuShake");
                TrMenu.animation["Anim_MenuShake"].speed = 20;
                flNinjaPauseTime = flpreTime = Time.realtimeSinceStartup;
                isNinjaShakeCamera = true;
            }
        }
        if (isNinjaShakeCamera)
        {
            // Uses the real time between frames, because Time.timeScale is 0.1 during this phase.
            flTimeDelt = Time.realtimeSinceStartup - flpreTime;
            flpreTime = Time.realtimeSinceStartup;
            // Pins the menu's x to 0 and z to 20 each frame, while the shake animation is free to
            // move y.
            TrMenu.localPosition = new Vector3(0, TrMenu.localPosition.y, 20);
            // For 0.5 real seconds the ninja drifts 50 right and 100 down per real second.
            if (Time.realtimeSinceStartup - flNinjaPauseTime < 0.5f)
            {
                this.transform.localPosition -= new Vector3(flTimeDelt * (-50), flTimeDelt * 100, 0);
                flpreTime = Time.realtimeSinceStartup;
            }
            else
            {
                isNinjaShakeCamera = false;
                // Restores normal time and the shake speed before the second fall begins.
                Time.timeScale = 1;
                TrMenu.animation["Anim_MenuShake"].speed = 1;
                isNinjaJumpDown2 = true;
            }
        }
        if (isNinjaJumpDown2)
        {
            // Falls 300 right and 1500 down per unit of adjustDeltaTime until y is at or below
            // -300.
            if (this.transform.localPosition.y > -300)
            {
                this.transform.localPosition -= new Vector3(CSNinja.adjustDeltaTime * (-300), CSNinja.adjustDeltaTime * 1500, 0);
            }
            else
            {
                TrMenu.gameObject.animation.Stop();
                isNinjaJumpDown2 = false;
                jumpDownEnd();
            }
        }
    }

    /// <summary>
    /// Places the ninja at the origin point at scale 0.8 with the wide trail, then starts the first
    /// fall phase.
    /// </summary>
    public void jumpDownStart(Vector3 jumpDownOriginPoint, int turn)
    {
        this.isJumpDown = true;
        EnlargeTrailRender();
        NinjaAnim.animation.Play("down");
        this.transform.localScale = Vector3.one * 0.8f;
        this.transform.localPosition = jumpDownOriginPoint;
        CSAudioControl.singleAudio.PlayAU_OPFall();
        isNinjaJumpDown1 = true;
        this.turn = turn;
    }

    private void jumpDownEnd()
    {
        isJumpDown = false;
        CSBtnManager.singleBtnManager.realTimePVPController.jumpDownEnd(turn);
    }

    public void resetData()
    {
        // The top-level flags and all fall phases are cleared here; an active shake also restores
        // the time scale.
        isJoin = false;
        isJumpUp = false;
        isJumpDown = false; ;
        isNinjaJumpDown1 = false;
        if (isNinjaShakeCamera)
        {
            Time.timeScale = 1;
            CSBtnManager.singleBtnManager.TrMenu.animation["Anim_MenuShake"].speed = 1;
        }
        isNinjaShakeCamera = false;
        isNinjaJumpDown2 = false;
    }
}
