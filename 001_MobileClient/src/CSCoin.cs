/// <summary>
/// Coin.
/// 表示游戏中的一个金币实体。
/// 用于从场景中获取（也就是吃）金钱。
/// 如果你的忍者足够富有了，就可以去购买更好的东西！
/// </summary>
using UnityEngine;

using System.Collections;

public class CSCoin : MonoBehaviour
{

    #region GameObject Transform

    /// <summary>
    /// When set and its name lacks "TrLastTarget", ResetData places single and big coins disgap
    /// units to its right on x.
    /// </summary>
    public Transform TrFollowTarget;

    public GameObject p_coinget;

    public GameObject p_coinTrail;     //金币的拖尾

    /// <summary>
    /// Animation index is coinValue - 1, so values 1 to 3 select frames 0 to 2; Update forces frame
    /// 1 when the silver conversion triggers.
    /// </summary>
    public PackedSprite PSCoin;

    /// <summary>
    /// Collection point taken from the target ninja's TrCoinDes in ResetData and handed to every
    /// trail coin.
    /// </summary>
    public Transform target;

    private Transform myTrans;

    /// <summary>
    /// Below the x threshold a big coin moves 50 - 50 * SpeedFactor units per adjusted second on x,
    /// so the default 1 keeps it still on x.
    /// </summary>
    public float SpeedFactor = 1f;

    public int flMoveFactor;

    /// <summary>
    /// Sine amplitude of the big coin's bob around Height; CurTime below sets its speed in
    /// half-turns per second.
    /// </summary>
    public float Curve = 1f;

    public float CurTime = 1f;

    #endregion

    #region CSCoin Define

    public bool isToNinja;

    public Transform TargetNinja;

    /// <summary>
    /// 1 to 3 for normal coins; 0 means unset, and ResetData then rolls a random value.
    /// </summary>
    public int coinValue;

    /// <summary>
    /// World y for single and big coins; 0 counts as unset and is replaced by a random integer from
    /// -72 to 99.
    /// </summary>
    public float Height;

    public bool isBigCoin;

    public bool isSingleCoin;

    /// <summary>
    /// 金币的标记
    /// </summary>
    public int iCoinTag;

    /// <summary>
    /// Horizontal offset from TrFollowTarget used when placing single or big coins.
    /// </summary>
    public float disgap;

    private float angle;

    /// <summary>
    /// Set for value-1 coins when a silver upgrade applies. AddValue2BonusSystem then registers 20
    /// instead of 10, and Update clears the flag and shows frame 1 once the coin is less than 150
    /// units right of the ninja.
    /// </summary>
    private bool isXiaoShiMeiChangeSilverCoin;   //小十妹能把金币转为银币。
    #endregion

    #region System Method

    // Use this for initialization
    void Start()
    {
        ResetData();
    }

    /// <summary>
    /// Prepares a pooled coin for reuse. Zeroing Height and coinValue makes the delayed ResetData
    /// roll new ones, while nonzero values or a TrFollowTarget assigned before that 0.02 second
    /// delay are used by it.
    /// </summary>
    public void InitialData()
    {
        Height = 0;
        coinValue = 0;
        isToNinja = false;
        TrFollowTarget = null;
        Invoke("ResetData", 0.02f);
    }

    public void ResetData()
    {
        isXiaoShiMeiChangeSilverCoin = false;
        if (Height == 0)
        {
            Height = Random.Range(-72, 100);
        }

        if (coinValue == 0)
        {
            coinValue = Random.Range(1, 4);
        }



        // First silver case: the dragon skill is active with iDragonIndex at 0, for a coin worth
        // 1.
        if (PublicHolder.Instance.GlobalData.isDragonSkill
            && coinValue == 1
            && CSNinja.singleNinja.iDragonIndex + 1 == 1)
        {
            isXiaoShiMeiChangeSilverCoin = true;
        }

        // Second silver case: XiaoShimei is in use with a skill level index of at least 1 for the
        // current skin.
        if(PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName == NinjaName.XiaoShimei
            && coinValue == 1 
            && (int)PublicHolder.Instance.GlobalData.ninjaInUse.GetSkillLevelIndex(PublicHolder.Instance.GlobalData.ninjaInUse.SkinIndex) >= 1)
        {
            isXiaoShiMeiChangeSilverCoin = true;
        }

        if (!isBigCoin)
        {
            // Clamps normal coins into 1 to 3; for example a coinValue of 5 becomes 1. Big coins
            // keep their value and are not registered with the bonus system.
            if (coinValue < 1 || coinValue >= 4)
            {
                coinValue = 1;
            }

            if (PSCoin != null)
            {
                PSCoin.defaultAnim = coinValue - 1;
                PSCoin.DoAnim(coinValue - 1);
            }

            AddValue2BonusSystem();
        }

        if (TargetNinja == null)
        {
            TargetNinja = CSNinja.singleNinja.transform;
        }
        // Requires TargetNinja to carry a CSNinja. The coin then joins AllCoins, the list
        // CSClearScreen scans for attracting and collecting.
        target = TargetNinja.GetComponent<CSNinja>().TrCoinDes;
        PublicHolder.Instance.GlobalData.AllCoins.Add(gameObject);
        
        myTrans = transform;
        // Only single and big coins are repositioned. With TrFollowTarget at x 300, disgap 40 and
        // Height 10, the coin lands at (340, 10, 0); without a usable follow target, x is kept and
        // only y and z change.
        if (isSingleCoin || isBigCoin)
        {
            if (TrFollowTarget != null
                && !TrFollowTarget.name.Contains("TrLastTarget"))
            {
                myTrans.position = new Vector3(TrFollowTarget.transform.position.x + disgap, Height, 0f);
            }
            else
            {
                myTrans.position = new Vector3(myTrans.position.x, Height, 0f);
            }
        }
    }

    void AddValue2BonusSystem()
    {
        // Maps coinValue 1, 2 and 3 to 10, 20 and 30 bonus units under iCoinTag, and the silver
        // conversion turns 10 into 20. Any other value returns without registering.
        uint value = 0;
        switch (coinValue)
        {
            case 1:
                value = 10;
                break;
            case 2:
                value = 20;
                break;
            case 3:
                value = 30;
                break;
            default:
                value = 10;
                return;
        }
        if (isXiaoShiMeiChangeSilverCoin && value == 10)
        {
            value = 20;
        }
        PublicHolder.Instance.GlobalData.CoinBonus.AddBlockUnit(iCoinTag, value);
    }

    void Update()
    {
        if (PublicHolder.Instance.GlobalData == null)
        {
            return;
        }

        if (PublicHolder.Instance.GlobalData.theGameState == GameState.Gaming)
        {
            if(TargetNinja == null)
            {
                CoinChangeTrail();

                return;
            }
            if (isXiaoShiMeiChangeSilverCoin)
            {
                Vector3 TrPos = myTrans.position;
                if(TrPos.x < TargetNinja.position.x + 150f)
                {
                    isXiaoShiMeiChangeSilverCoin = false;
                    if(!isBigCoin && PSCoin != null)
                    {
                        PSCoin.DoAnim(1);
                    }                    
                }
            }
            if (isToNinja)
            {
                // Homing steps 500 units per adjusted second straight toward the ninja until it is
                // within 30 units, then the coin is collected.
                if ((myTrans.position - TargetNinja.position).magnitude >= 30f)
                {
                    myTrans.position = myTrans.position + (TargetNinja.position - myTrans.position).normalized * CSNinja.adjustDeltaTime * 500f;
                }
				else
				{
					if (!isBigCoin) 
					{
						CoinChangeTrail();
					}
					else 
                    {
                        // A big coin homing on a ninja other than the local one applies
                        // pvpBlood.HandleBlood(10) before being collected.
                        if (TargetNinja != CSNinja.singleNinja.transform)
                        {
                            if (CSNinja.singleNinja.pvpBlood != null)
                            {
                                CSNinja.singleNinja.pvpBlood.HandleBlood(10f);
                            }
                            CoinChangeTrail();
                        }                        
					}                
				}
            }
            else  if (isBigCoin)
            {
                // The angle drives the sine bob. Beyond 240 units right of the camera the coin
                // scrolls with the scene; closer in it moves at the SpeedFactor rate.
                angle += CSNinja.adjustDeltaTime * Mathf.PI * CurTime;
                if (myTrans.position.x >= Camera.main.transform.position.x + 240)
                {
                    // Scene scroll of 100 minus flBaseMoveRate times flmoveRate units per adjusted
                    // second along +x; base 2 and rate 80 give -60, a leftward drift.
                    myTrans.position += Vector3.right * CSNinja.adjustDeltaTime * (100f - PublicHolder.Instance.GlobalData.flBaseMoveRate * PublicHolder.Instance.GlobalData.flmoveRate); ;
                }
                else
                {
					myTrans.position += new Vector3((50-50 * SpeedFactor) * CSNinja.adjustDeltaTime,0,0);
                }
                myTrans.position = new Vector3(myTrans.position.x,
                                            Height + Mathf.Sin(angle) * Curve,
                                            myTrans.position.z);
            }           
            else if (!CSNinja.isChangingBG)
            {
                // Same scene scroll as the far big-coin case.
                myTrans.position += Vector3.right * CSNinja.adjustDeltaTime * (100f - PublicHolder.Instance.GlobalData.flBaseMoveRate * PublicHolder.Instance.GlobalData.flmoveRate); ;
            }
            else
            {
                // While the background changes, coins slide left at a fixed 350 units per adjusted
                // second.
                myTrans.position += Vector3.left * CSNinja.adjustDeltaTime * 350;
            }

            // Coins more than 400 units left of the camera are pooled or destroyed.
            if ((Camera.mainCamera.transform.position.x - myTrans.position.x) > 400)
            {
                DestroySelf();
            }
        }

        // Switching to Initializing removes this coin whatever the Gaming branch did.
        if (PublicHolder.Instance.GlobalData.theGameState == GameState.Initializing)
        {
            DestroySelf();
        }
    }

    /// <summary>
    /// Collects the coin: it counts it, plays the head animation and sound, spawns the pickup
    /// effect and trail coins that fly to target, then pools or destroys this coin. Homing calls
    /// it, as do CSClearScreen through SendMessage and Update when TargetNinja is missing.
    /// </summary>
    public void CoinChangeTrail()
    {
        ++CSNinja.singleNinja.CoinCount;


        if (TargetNinja == null)
        {
            TargetNinja = CSNinja.singleNinja.transform;
        }

        CSNinja.singleNinja.PlayNinjaHeadAnim(1, 0.5f);

        // An exact y of -32 or -78 chooses the false variant of PlayCoinGet; any other y uses
        // true.
        if (TargetNinja.position.y == -32f || TargetNinja.position.y == -78f)
        {
            CSAudioControl.singleAudio.PlayCoinGet(false);
        }
        else
        {
            CSAudioControl.singleAudio.PlayCoinGet(true);
        }


        Instantiate(p_coinget, transform.position, Quaternion.identity);

        // A big coin spawns 10 trail coins worth 1 each; a normal coin spawns one carrying its own
        // value and counts down its bonus entry under iCoinTag.
        int count = 1;
        if (isBigCoin)
        {
            count = 10;
            coinValue = 1;
        }
        else
        {
            PublicHolder.Instance.GlobalData.CoinBonus.CountDown(iCoinTag);
        }

        GameObject goQueueCoin = null;

        for (int i = 0; i < count; ++i)
        {
            //Queue 为一个新的对象池
            //对象池就是先把金币实体都造好，
            //然后放进 Queue 里面
            //如果场景中实际需要的金币数超出对象池的容量，
            //那么再手动造新的就行。
            if (CSEnemyInit.qCoinTrail.Count <= 0)
            {
                // When the pool is empty a fresh trail coin is made, 100 units closer on z.
                goQueueCoin = Instantiate(p_coinTrail, transform.position + new Vector3(0, 0, -100), Quaternion.identity) as GameObject;
            }
            else
            {
                goQueueCoin = CSEnemyInit.qCoinTrail.Dequeue();
                if (goQueueCoin == null)
                {
                    // A pooled entry that has since been destroyed reads as null and is skipped,
                    // so this pass adds no trail.
                    continue;
                }
                goQueueCoin.transform.position = transform.position + new Vector3(0, 0, -100);
                goQueueCoin.SetActive(true);
            }
            
            CSCoin_Trail coinTrail = goQueueCoin.GetComponent<CSCoin_Trail>();
            coinTrail.CoinValue = coinValue;
            coinTrail.target = target;
            // ResetCoinTrail parents the trail to target, so it must run after target is assigned.
            coinTrail.ResetCoinTrail();

        }

        DestroySelf();
    }

    void DestroySelf()
    {
        // Leaves AllCoins first, so the attract and collect checks never see a pooled or destroyed
        // coin.
        if (PublicHolder.Instance.GlobalData.AllCoins.Contains(gameObject))
        {
            PublicHolder.Instance.GlobalData.AllCoins.Remove(gameObject);
        }

        // Normal coins go back to qCoins deactivated while the pool holds 20 or fewer, so up to 21
        // fit; big coins and overflow are destroyed.
        if (CSEnemyInit.qCoins.Count <= 20 && !isBigCoin)
        {
            CSEnemyInit.qCoins.Enqueue(gameObject);

            gameObject.SetActive(false);
        }
        else
        {
            //真的要销毁的
            Destroy(gameObject);
        }


    }

    /// <summary>
    /// Message target for CSClearScreen's poison-fire removal; pools or destroys like DestroySelf.
    /// </summary>
    void RemoveFromList()
    {
        DestroySelf();
    }

    void OnDestroy()
    {
        // Covers coins destroyed without DestroySelf, for example along with a parent, so AllCoins
        // drops the entry.
        if (PublicHolder.Instance.GlobalData != null)
        {
            if (PublicHolder.Instance.GlobalData.AllCoins.Contains(gameObject))
            {
                PublicHolder.Instance.GlobalData.AllCoins.Remove(gameObject);
            }
        }
    }

    #endregion
}
