/*
 * Plays the reveal of a weapon lottery draw. ShowWeaponLotteryItem takes the drawn items and a
 * mode, destroys what the last reveal left, and schedules the rest through name-based Invoke
 * calls. A single item in mode 1 or 2 opens a small or big box, then showWeaponLotteryResult1
 * flies it away and WeaponLotteryResultItem builds the card. Several items in mode 3 run
 * showWeaponLotteryResult10, which reschedules itself to fill one slot per item. Rank, level,
 * current record, counters and spawned objects live in shared fields, so each step depends on the
 * earlier one having set them.
 */
using UnityEngine;
using System.Collections.Generic;
using GameProto;
using MobileClient;

public class CSWeaponLotteryResult : MonoBehaviour {

	/// <summary>
	/// Draw mode from the caller. 1 and 2 use the single-item path with different boxes, 3 the
	/// multi-item path; other values show nothing.
	/// </summary>
	uint model;
	/// <summary>
	/// Index 0 is the small box, 1 the big box and 2 the multi-item layout. Only the root in use
	/// keeps a non-zero scale.
	/// </summary>
	public Transform[] weaponLotteryResult;
	public Transform LotteryResult1;
	public GameObject ObjWeaponLotteryItem;
	/// <summary>
	/// Most recent item card. In the multi-item path each card is also added to listWepItem, which
	/// holds them all for later destruction.
	/// </summary>
	private GameObject TheWeaponLotteryItem;
	public Transform LotteryBackGround1;
	/// <summary>
	/// One slot per shown item. It needs at least as many entries as the mode 3 list has items,
	/// since RealShowTimes indexes it up to Count - 1.
	/// </summary>
	public Transform[] LotteryBackGround10;
	private Item WeaponLotteryItem;
	private Weapon weaponTableItem;
	private WeaponLotteryBox_GouYu weaponJade;
	private WeaponLotteryBox_RenBi weaponCoin;
	private WeaponTenthProbability weaponTenth;
	/// <summary>
	/// Folded rank after the star conversion. 5 selects the excellent effect and epic sound, 4 the
	/// good effect and normal sound, any other value neither.
	/// </summary>
	private int WeaponRank;
	private int WeaponLv;
	private int WeaponIniLv;

	public Transform TrWeaponLotteryInterface;
	private List<WeaponItemData> weaponList = new List<WeaponItemData>();
	/// <summary>
	/// Delay in seconds between two slots of the multi-item reveal.
	/// </summary>
	public float InvokeTime;
	/// <summary>
	/// Index into weaponList of the next item to show in the multi-item path. It starts at a random
	/// position and wraps back to 0.
	/// </summary>
	private int LoopTimes;
	/// <summary>
	/// Number of slots already filled. The sequence stops when it reaches weaponList.Count.
	/// </summary>
	private int RealShowTimes;

	private TableManager tableMgr;
	private ItemTable itemtable;
	private WeaponTable weaponTable;
	private WeaponLotteryBox_GouYuTable weaponJadeTable;
	private WeaponLotteryBox_RenBiTable weaponCoinTable;
	private WeaponTenthProbabilityTable weaponTenthTable;

	public GameObject LotteryParticle;
	private GameObject TheLotteryParticle;
	/// <summary>
	/// These two lists hold every card and particle the multi-item path spawns, so the next mode 3
	/// draw or the confirm button can destroy them together.
	/// </summary>
	private List<GameObject> listWepItem = new List<GameObject>();
	private List<GameObject> listParItem = new List<GameObject>();
	public Transform TrGold;
	public Transform TrGold10;
	public GameObject LotteryOpenBackParticle;//宝箱背后的爆炸
	private GameObject TheLotteryOpenBackParticle;
	public GameObject LotteryOpenFrontParticle;//爆炸环绕星星
	private GameObject TheLotteryOpenFrontParticle;
	public Transform ChestOpen;//宝箱爆炸位置
	public Transform TrChestFinalPos;//宝箱爆炸后的飞行位置
	/// <summary>
	/// Z rotation given to each flying particle. It drops 36 degrees per slot and
	/// ShowWeaponLotteryItem does not reset it, so a later draw continues from the angle the
	/// previous one ended at.
	/// </summary>
	private Vector3 particleAngle=new Vector3(0f,0f,54f);

	public GameObject goodWeaponEffect;//武器优秀的光效
	public GameObject excellentWeaponEffect;//武器极品的光效
	public GameObject goodWeaponEffect_L;//武器优秀的光效放大版
	public GameObject excellentWeaponEffect_L;//武器极品的光效放大版
	private GameObject theWeaponEffect;
	/// <summary>
	/// Per-slot rank effects of the multi-item path, destroyed and cleared at the start of the next
	/// mode 3 draw.
	/// </summary>
	private List<GameObject> WeaponEffectList = new List<GameObject>();

	public Transform TrGoldParent;

	/// <summary>
	/// Fetches the tables once. ShowWeaponLotteryItem and the reveal steps read from them, so Awake
	/// must have run before a draw is shown.
	/// </summary>
	void Awake () {
	    tableMgr = SystemEnv.GetInstance().GetManager<TableManager>();
	    itemtable = tableMgr.GetTable<ItemTable>();
	    weaponTable = tableMgr.GetTable<WeaponTable>();
	    weaponJadeTable = tableMgr.GetTable<WeaponLotteryBox_GouYuTable>();
	    weaponCoinTable = tableMgr.GetTable<WeaponLotteryBox_RenBiTable>();
	    weaponTenthTable = tableMgr.GetTable<WeaponTenthProbabilityTable>();
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Entry point; the list must be non-null. One item in mode 1 or 2 runs a fixed timeline from
	/// this call: box sound at 1 s, fly-away at 2 s, card at 2.3 s, buttons at 3 s. One item in
	/// mode 3, or several items in another mode, only updates fields and schedules nothing.
	/// </summary>
	public void ShowWeaponLotteryItem(List<WeaponItemData> _weaponList, uint _model)
	{
	    // Clears the single-item card, particle and effect so a repeated draw does not stack them.
	    if(TheWeaponLotteryItem!=null)
	    {
	        Destroy(TheWeaponLotteryItem);
	    }
	    if(TheLotteryParticle!=null)
	    {
	        Destroy(TheLotteryParticle);
	    }
	    if(theWeaponEffect!=null)
	    {
	        Destroy(theWeaponEffect);
	    }
	    // The list is kept by reference, because later steps index it after their delays.
	    weaponList=_weaponList;
	    model=_model;
	    if(weaponList.Count==1)
	    {
	        WeaponLotteryItem=itemtable.GetRecordByKey(weaponList[0].cfgId);
	        // Config ids above 500 are weapons with a Weapon table row; lower ids are treated as
	        // treasure items with WeaponRank 0.
	        WeaponRank=0;
	        if(weaponList[0].cfgId>500)
	        {
	            weaponTableItem=weaponTable.GetRecordByKey(weaponList[0].cfgId);
	            WeaponRank=weaponTableItem.Star;
	            WeaponLv=0;
	            // Star 5..9 is folded into rank 4 or 5 plus a sub-level, e.g. Star 8 gives rank 5,
	            // level 1. Other star values leave WeaponRank equal to Star and WeaponLv
	            // at 0.
	            switch(WeaponRank)
	            {
	            case 5:
	                WeaponRank=4;
	                WeaponLv=1;
	                break;
	            case 6:
	                WeaponRank=4;
	                WeaponLv=2;
	                break;
	            case 7:
	                WeaponRank=5;
	                WeaponLv=0;
	                break;
	            case 8:
	                WeaponRank=5;
	                WeaponLv=1;
	                break;
	            case 9:
	                WeaponRank=5;
	                WeaponLv=2;
	                break;
	            }
	        }
	        if(model==1)//免费喊话
	        {
	            // The starting level shown on the card and passed to AddWeapon comes from the draw
	            // data, not from the Weapon table.
	            WeaponIniLv=(int)weaponList[0].level;
	            // Only the small box stays visible. The other roots are scaled to zero rather than
	            // deactivated.
	            weaponLotteryResult[0].localScale=new Vector3(1f,1f,1f);
	            weaponLotteryResult[0].localPosition=new Vector3(0f,0f,0f);
	            weaponLotteryResult[1].localScale=new Vector3(0f,0f,0f);
	            weaponLotteryResult[2].localScale=new Vector3(0f,0f,0f);
	            LotteryBackGround1.localScale=new Vector3(1f,1f,1f);
	            weaponLotteryResult[0].animation.Play();
	            if(TheLotteryOpenBackParticle!=null)
	            {
	                Destroy(TheLotteryOpenBackParticle);
	            }
	            // Both burst particles are parented to the box, so they follow it while it
	            // animates and moves.
	            TheLotteryOpenBackParticle=Instantiate(LotteryOpenBackParticle) as GameObject;
	            TheLotteryOpenBackParticle.transform.parent=weaponLotteryResult[0];
	            TheLotteryOpenBackParticle.transform.localPosition=new Vector3(0f,0f,-5f);

	            if(TheLotteryOpenFrontParticle!=null)
	            {
	                Destroy(TheLotteryOpenFrontParticle);
	            }
	            TheLotteryOpenFrontParticle=Instantiate(LotteryOpenFrontParticle) as GameObject;
	            TheLotteryOpenFrontParticle.transform.parent=weaponLotteryResult[0];
	            TheLotteryOpenFrontParticle.transform.localPosition=new Vector3(0f,7f,-5f);

	            Invoke("PlayGiftBoxSmall",1f);
	            Invoke("showWeaponLotteryResult1",2f);

	        }else if(model==2)//勾玉喊话
	        {
	            WeaponIniLv=(int)weaponList[0].level;
	            // The big box is shown at 1.2 scale instead of the small one. The gold animation
	            // runs on TrGoldParent here, not on the box.
	            weaponLotteryResult[1].localScale=new Vector3(1.2f,1.2f,1.2f);
	            weaponLotteryResult[1].localPosition=new Vector3(0f,0f,0f);
	            weaponLotteryResult[0].localScale=new Vector3(0f,0f,0f);
	            weaponLotteryResult[2].localScale=new Vector3(0f,0f,0f);
	            LotteryBackGround1.localScale=new Vector3(1f,1f,1f);

	            TrGoldParent.animation.Play();


	            if(TheLotteryOpenBackParticle!=null)
	            {
	                Destroy(TheLotteryOpenBackParticle);
	            }
	            TheLotteryOpenBackParticle=Instantiate(LotteryOpenBackParticle) as GameObject;
	            TheLotteryOpenBackParticle.transform.parent=weaponLotteryResult[1];
	            TheLotteryOpenBackParticle.transform.localPosition=new Vector3(0f,0f,-5f);

	            if(TheLotteryOpenFrontParticle!=null)
	            {
	                Destroy(TheLotteryOpenFrontParticle);
	            }
	            TheLotteryOpenFrontParticle=Instantiate(LotteryOpenFrontParticle) as GameObject;
	            TheLotteryOpenFrontParticle.transform.parent=weaponLotteryResult[1];
	            TheLotteryOpenFrontParticle.transform.localPosition=new Vector3(0f,7f,-5f);

	            Invoke("PlayGiftBoxBig",1f);
	            Invoke("showWeaponLotteryResult1",2f);
	        }
	    }else if(weaponList.Count>1&&model==3)//给了十个的情况
	    {
	        // Destroys everything left from a previous multi-item draw. The lists are cleared
	        // afterwards so stale entries are not destroyed again.
	        if(listWepItem.Count>0)
	        {
	            foreach(GameObject wepItem in listWepItem)
	            {
	                if(wepItem!=null)
	                {
	                    Destroy(wepItem);
	                }
	            }
	        }
	        if(listParItem.Count>0)
	        {
	            foreach(GameObject parItem in listParItem)
	            {
	                if(parItem!=null)
	                {
	                    Destroy(parItem);
	                }
	            }
	        }
	        if(WeaponEffectList.Count>0)
	        {
	            foreach(GameObject wepEffect in WeaponEffectList)
	            {
	                if(wepEffect!=null)
	                {
	                    Destroy(wepEffect);
	                }
	            }
	        }
	        listWepItem.Clear();
	        listParItem.Clear();
	        WeaponEffectList.Clear();
	        weaponLotteryResult[2].localScale=new Vector3(1f,1f,1f);
	        weaponLotteryResult[1].localScale=new Vector3(0f,0f,0f);
	        weaponLotteryResult[0].localScale=new Vector3(0f,0f,0f);
	        // The single-item background is hidden because cards go into the LotteryBackGround10
	        // slots instead.
	        LotteryBackGround1.localScale=new Vector3(0f,0f,0f);
	        // The integer Random.Range excludes its upper bound, so the start index is 0 to
	        // Count-1. With 10 items and a start of 7, the slots show items 7, 8, 9, 0, …, 6.
	        LoopTimes=Random.Range(0,weaponList.Count);
	        RealShowTimes=0;
	        Invoke("PlayGiftBoxBig",1f);
	        // The first slot fills 0.1 s after the box sound; later slots follow every InvokeTime
	        // seconds.
	        Invoke("showWeaponLotteryResult10",1.1f);//最开始要先出粒子
	        TrGold10.animation.Play();
	        TrGold.animation.Play();
	        if(TheLotteryOpenBackParticle!=null)
	        {
	            Destroy(TheLotteryOpenBackParticle);
	        }
	        TheLotteryOpenBackParticle=Instantiate(LotteryOpenBackParticle) as GameObject;
	        // Here the bursts are parented to ChestOpen, and the front one uses a different offset
	        // from the single-item path.
	        TheLotteryOpenBackParticle.transform.parent=ChestOpen;
	        TheLotteryOpenBackParticle.transform.localPosition=new Vector3(0f,0f,-5f);

	        if(TheLotteryOpenFrontParticle!=null)
	        {
	            Destroy(TheLotteryOpenFrontParticle);
	        }
	        TheLotteryOpenFrontParticle=Instantiate(LotteryOpenFrontParticle) as GameObject;
	        TheLotteryOpenFrontParticle.transform.parent=ChestOpen;
	        TheLotteryOpenFrontParticle.transform.localPosition=new Vector3(-8,-9,-5.0f);
	    }
	}
	//展示10次抽取结果
	private void showWeaponLotteryResult10()
	{
	    // Each call fills slot RealShowTimes with item LoopTimes, advances both counters and
	    // reschedules itself. With Count items it runs Count times and then schedules the buttons
	    // instead.
	    if(RealShowTimes<weaponList.Count)
	    {
	        TheLotteryParticle=Instantiate(LotteryParticle) as GameObject;
	        listParItem.Add(TheLotteryParticle);
	        TheLotteryParticle.transform.parent=weaponLotteryResult[2];
	        // The particle starts just above the ten-draw chest and flies to its slot in 0.5 s.
	        TheLotteryParticle.transform.localPosition=TrGold10.localPosition+new Vector3(0f,15f,-10f);
	        TheLotteryParticle.transform.localEulerAngles=particleAngle;
	        iTween.MoveTo(TheLotteryParticle,iTween.Hash("position",LotteryBackGround10[RealShowTimes].localPosition,"islocal",true,"time",0.5f,"easetype",iTween.EaseType.easeInOutSine));
	        // Successive particles turn 36 degrees further each, e.g. 54, 18, -18 for the first
	        // three slots of a fresh panel.
	        particleAngle-=new Vector3(0f,0f,36f);
	        Debug.Log("the cfgId is "+weaponList[LoopTimes].cfgId);
	        WeaponLotteryItem=itemtable.GetRecordByKey(weaponList[LoopTimes].cfgId);
	        if(LoopTimes==weaponList.Count-1)
	        {
	            WeaponIniLv=(int)weaponList[LoopTimes].level;
	        }else
	        {
	            WeaponIniLv=(int)weaponList[LoopTimes].level;
	        }
	        TheWeaponLotteryItem=Instantiate(ObjWeaponLotteryItem) as GameObject;
	        listWepItem.Add(TheWeaponLotteryItem);
	        TheWeaponLotteryItem.transform.parent=LotteryBackGround10[RealShowTimes];
	        TheWeaponLotteryItem.transform.localPosition=new Vector3(0f,0f,10f);
	        // Ids at or below 500 take the treasure branch, where WeaponRank and WeaponLv are not
	        // recomputed; those fields are only read inside the weapon branch.
	        if(weaponList[LoopTimes].cfgId>500)
	        {
	            weaponTableItem=weaponTable.GetRecordByKey(weaponList[LoopTimes].cfgId);
	            WeaponRank=weaponTableItem.Star;
	            WeaponLv=0;
	            // Same star folding as the single-item path, e.g. Star 6 gives rank 4, level 2.
	            switch(WeaponRank)
	            {
	            case 5:
	                WeaponRank=4;
	                WeaponLv=1;
	                break;
	            case 6:
	                WeaponRank=4;
	                WeaponLv=2;
	                break;
	            case 7:
	                WeaponRank=5;
	                WeaponLv=0;
	                break;
	            case 8:
	                WeaponRank=5;
	                WeaponLv=1;
	                break;
	            case 9:
	                WeaponRank=5;
	                WeaponLv=2;
	                break;
	            }
	            // Per-slot effects use the normal-size prefabs, while the single-item card uses
	            // the _L versions.
	            if(WeaponRank==5)
	            {
	                theWeaponEffect=Instantiate(excellentWeaponEffect) as GameObject;
	                theWeaponEffect.transform.parent=LotteryBackGround10[RealShowTimes];
	                theWeaponEffect.transform.localPosition=new Vector3(0f,0f,4f);
	                WeaponEffectList.Add(theWeaponEffect);
	                Invoke("PlayGiftEpic",0.5f);
	            }else if(WeaponRank == 4)
	            {
	                theWeaponEffect=Instantiate(goodWeaponEffect) as GameObject;
	                theWeaponEffect.transform.parent=LotteryBackGround10[RealShowTimes];
	                theWeaponEffect.transform.localPosition=new Vector3(0f,0f,4f);
	                WeaponEffectList.Add(theWeaponEffect);
	                Invoke("PlayGiftNormal",0.5f);

	            }
	            // The 2 argument is passed here where the single-item card passes 1.
	            TheWeaponLotteryItem.GetComponent<CSWeaponLotteryItem>().showWeaponItemDetail(WeaponLotteryItem.PictrueID,WeaponLotteryItem.NamePictrue,WeaponLv,WeaponRank,2,WeaponIniLv);
	            //英雄获得添加精灵图    
	            BanUIController.Instance.AddWeapon(weaponList[LoopTimes].InstId, (int)weaponList[LoopTimes].cfgId, WeaponIniLv);  
	        }else
	        {
	            TheWeaponLotteryItem.GetComponent<CSWeaponLotteryItem>().showHammerItemDetail(WeaponLotteryItem.PictrueID,WeaponLotteryItem.NamePictrue,(int)weaponList[LoopTimes].Count,2);
	            // Credits Count units to the treasure data, casting cfgId straight to
	            // TreasureName.
	            PublicHolder.Instance.GlobalData.Treasure.AddTreasure((TreasureName)weaponList[LoopTimes].cfgId, (int)weaponList[LoopTimes].Count);
	        }
	        // Wrapping after the last index means each item is shown exactly once over Count
	        // calls.
	        LoopTimes++;
	        if(LoopTimes>weaponList.Count-1)
	        {
	            LoopTimes=0;
	        }
	        RealShowTimes++;
	        Invoke("showWeaponLotteryResult10",InvokeTime);
	    }else
	    {
	        // The buttons appear 1 s after the last slot is filled.
	        Invoke("ShowAllBtn",1f);
	    }
	}
	private void showWeaponLotteryResult1()
	{
	    // Both single-item boxes are moved. The one scaled to zero stays invisible, so the same
	    // code serves modes 1 and 2.
	    iTween.MoveTo(weaponLotteryResult[1].gameObject,iTween.Hash("position",TrChestFinalPos.localPosition,"islocal",true,"time",0.5f,"easetype",iTween.EaseType.easeInOutSine));
	    iTween.MoveTo(weaponLotteryResult[0].gameObject,iTween.Hash("position",TrChestFinalPos.localPosition,"islocal",true,"time",0.5f,"easetype",iTween.EaseType.easeInOutSine));
	    Invoke("WeaponLotteryResultItem",0.3f);
	    Invoke("ShowAllBtn",1f);
	}

	/// <summary>
	/// Builds the single-item card from WeaponLotteryItem, WeaponRank, WeaponLv and WeaponIniLv as
	/// ShowWeaponLotteryItem left them for a one-item list, and reads weaponList[0].
	/// </summary>
	private void WeaponLotteryResultItem()
	{
	    //抽到的武器特效
	    if (TheWeaponLotteryItem != null)
	    {
	        Destroy(TheWeaponLotteryItem);
	    }
	    if (TheLotteryParticle != null)
	    {
	        Destroy(TheLotteryParticle);
	    }
	    if (theWeaponEffect != null)
	    {
	        Destroy(theWeaponEffect);
	    }

	    TheLotteryParticle=Instantiate(LotteryParticle) as GameObject;
	    TheLotteryParticle.transform.parent=LotteryResult1;
	    // The particle starts from the small box's position even in mode 2.
	    TheLotteryParticle.transform.localPosition=weaponLotteryResult[0].localPosition+new Vector3(0f,5f,-10f);
	    TheLotteryParticle.transform.localEulerAngles=new Vector3(0f,0f,0f);
	    iTween.MoveTo(TheLotteryParticle,iTween.Hash("position",LotteryBackGround1.localPosition,"islocal",true,"time",0.5f,"easetype",iTween.EaseType.easeInOutSine));

	    TheWeaponLotteryItem=Instantiate(ObjWeaponLotteryItem) as GameObject;
	    TheWeaponLotteryItem.transform.parent=LotteryBackGround1;
	    TheWeaponLotteryItem.transform.localPosition=new Vector3(0f,0f,-1f);
	    //以下根据星级创建不同的光效
	    if(WeaponRank==5)
	    {
	        theWeaponEffect=Instantiate(excellentWeaponEffect_L) as GameObject;
	        theWeaponEffect.transform.parent=LotteryBackGround1;
	        theWeaponEffect.transform.localPosition=new Vector3(0f,0f,0f);
	        Invoke("PlayGiftEpic",0.5f);
	    }else if(WeaponRank==4)
	    {
	        theWeaponEffect=Instantiate(goodWeaponEffect_L) as GameObject;
	        theWeaponEffect.transform.parent=LotteryBackGround1;
	        theWeaponEffect.transform.localPosition=new Vector3(0f,0f,0f);
	        Invoke("PlayGiftNormal",0.5f);
	    }
	    // These ids are at most 500, so WeaponRank is 0 for them and this block is the only effect
	    // they get.
	    if(weaponList[0].cfgId==202||weaponList[0].cfgId==203||weaponList[0].cfgId==204||weaponList[0].cfgId==205||weaponList[0].cfgId==206)
	    {
	        theWeaponEffect=Instantiate(goodWeaponEffect_L) as GameObject;
	        theWeaponEffect.transform.parent=LotteryBackGround1;
	        theWeaponEffect.transform.localPosition=new Vector3(0f,0f,0f);
	        Invoke("PlayGiftNormal",0.5f);
	    }
	    if(weaponList[0].cfgId>500)
	    {
	        // Weapons are also registered with BanUIController using the level from the draw data.
	        TheWeaponLotteryItem.GetComponent<CSWeaponLotteryItem>().showWeaponItemDetail(WeaponLotteryItem.PictrueID,WeaponLotteryItem.NamePictrue,WeaponLv,WeaponRank,1,WeaponIniLv);
	        //英雄获得添加精灵图    
	        BanUIController.Instance.AddWeapon(weaponList[0].InstId, (int)weaponList[0].cfgId, WeaponIniLv);
	    }else
	    {
	        TheWeaponLotteryItem.GetComponent<CSWeaponLotteryItem>().showHammerItemDetail(WeaponLotteryItem.PictrueID,WeaponLotteryItem.NamePictrue,(int)weaponList[0].Count,1);
	        PublicHolder.Instance.GlobalData.Treasure.AddTreasure((TreasureName)weaponList[0].cfgId, (int)weaponList[0].Count);
	    }
	}
	/// <summary>
	/// Destroys the multi-item cards and particles and the single-item objects, then hides the
	/// panel. The lists keep their entries until the next mode 3 draw clears them.
	/// </summary>
	private void ClickConfirmBtn()
	{
	    if(listWepItem.Count>0)
	    {
	        foreach(GameObject wepItem in listWepItem)
	        {
	            if(wepItem!=null)
	            {
	                Destroy(wepItem);
	            }
	        }
	    }
	    if(listParItem.Count>0)
	    {
	        foreach(GameObject parItem in listParItem)
	        {
	            if(parItem!=null)
	            {
	                Destroy(parItem);
	            }
	        }
	    }
	    if(TheWeaponLotteryItem!=null)
	    {
	        Destroy(TheWeaponLotteryItem);
	    }
	    if(TheLotteryParticle!=null)
	    {
	        Destroy(TheLotteryParticle);
	    }
	    if(theWeaponEffect!=null)
	    {
	        Destroy(theWeaponEffect);
	    }
	    if (gameObject != null)
	    {
	        gameObject.SetActive(false);
	    }
	}
	/// <summary>
	/// Removes the single-item particle and effect but leaves the card, which the next
	/// ShowWeaponLotteryItem destroys, then hands control to CSWeaponLotteryInterface.
	/// </summary>
	private void ClickOnceMoreBtn()
	{
	    if(TheLotteryParticle!=null)
	    {
	        Destroy(TheLotteryParticle);
	    }
	    if(theWeaponEffect!=null)
	    {
	        Destroy(theWeaponEffect);
	    }

	    TrWeaponLotteryInterface.GetComponent<CSWeaponLotteryInterface>().ClickOnceMoreBtn();
	}
	/// <summary>
	/// Scheduled by name from both reveal paths once their animations are under way.
	/// </summary>
	private void ShowAllBtn()
	{
	    TrWeaponLotteryInterface.GetComponent<CSWeaponLotteryInterface>().showBtn();
	}
	private void PlayGiftBoxSmall()
	{
	    CSAudioControl.singleAudio.PlayGiftBoxSmall();
	}
	private void PlayGiftBoxBig()
	{
	    CSAudioControl.singleAudio.PlayGiftBoxBig();
	}
	private void PlayGiftNormal()
	{
	    CSAudioControl.singleAudio.PlayGiftNormal();
	}
	private void PlayGiftEpic()
	{
	    CSAudioControl.singleAudio.PlayGiftEpic();
	}
	private void itweentest()
	{

	    // Sends a particle into each of the first 10 slots, one every 0.3 s, through the shared
	    // LoopTimes and particleAngle. It needs LotteryBackGround10 to have 10 entries.
	    if(LoopTimes<10)
	    {
	        TheLotteryParticle=Instantiate(LotteryParticle) as GameObject;
	        TheLotteryParticle.transform.parent=weaponLotteryResult[2];
	        TheLotteryParticle.transform.localPosition=TrGold.localPosition;
	        TheLotteryParticle.transform.localEulerAngles=particleAngle;
	        iTween.MoveTo(TheLotteryParticle,iTween.Hash("position",LotteryBackGround10[LoopTimes].localPosition,"islocal",true,"time",0.5f,"easetype",iTween.EaseType.easeInOutSine));
	        Invoke("itweentest",0.3f);
	        Debug.Log(LoopTimes);
	        particleAngle-=new Vector3(0f,0f,36f);
	        LoopTimes++;
	    }
	}
	/// <summary>
	/// Runs each time the panel is enabled, not only once.
	/// </summary>
	void OnEnable()
	{
	    CSNinja.singleNinja.isSyncTimeGift=true;
	}
}
