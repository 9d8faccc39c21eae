/*
 * Spawns the obstacles, coins and items of an endless run from text scripts. A level string made
 * of segments such as count@id,id; is read one segment at a time by GetCurGroup and
 * SelectNewGroups, which pick a group id. InitPreDefine and InitEnemy then split that group's
 * script from CSLevelData into entries, and EnemyShowUp sends each entry's code to one Init
 * method. Each spawn is placed by GetStuffPos at TrLastTarget plus the spacing curPosAdd -
 * prePosAdd, and most spawns then become the new last target, so the calls must keep this order.
 * Update drives the flow: when the runner's scaled distance passes totalPosAdd it releases the
 * held entry, and when a group is used up it moves on to the next. Timed Invokes add toilet paper,
 * upgrade tools and treasure boxes, and a distance marker is shown at steps of 250 or 500.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Init all the stuff, score coin,hammer coins and so on.
/// </summary>
public class CSEnemyInit : MonoBehaviour 
{
	/// <summary>
	/// When set, StartInitEnemy first reads a single test group and a test level from PlayerPrefs
	/// and plays them in place of the scripted ones.
	/// </summary>
	public bool isInitSingle = false;
	/// <summary>
	/// Unread text of the current group script. Entries are separated by ';' and fields by ','. A
	/// '?' followed by a number closes the group with a trailing distance. An empty value means the
	/// group is used up.
	/// </summary>
	public string StrCurList;
	/// <summary>
	/// Fields of the entry being spawned. Field 0 is the type code that EnemyShowUp switches on,
	/// field 1 is the entry's offset within the group, and the remaining fields are settings that
	/// each Init method reads by index.
	/// </summary>
	public List<string> ListEnemy;
	public int intSameCount = 0;

	public string StrEnemyIndex;

	public GameObject ObjCoin;//金币
	public GameObject ObjBlade;//刀网
	public GameObject ObjBat;//蝙蝠
	public GameObject ObjMagma;
	public GameObject ObjShackle;
	public GameObject ObjHammer;
	public GameObject ObjDog;
	public GameObject[] ObjGroundBamboo;
	public GameObject ObjFlyBamboo;
	public GameObject[] ObjBall;//球
	public GameObject[] ObjDart;//飞镖
	public GameObject[] ObjCiWei;//刺危
	public GameObject[] ObjSpider;//蜘蛛
	public GameObject ObjSaw;//锯
	public GameObject ObjEndObject;//场景结束生成物
	public GameObject ObjCoinSignal;//开始一组金币
	public GameObject ObjBigCoin;//大金币
	public GameObject ObjHorn;//喇叭
	public GameObject[] ObjSkill;//技能道具
	public GameObject ObjUpgradeTool;//升级道具
	public GameObject ObjToiletPaper;
	public GameObject ObjRoadBone;
	public GameObject ObjTutorialHint;
	public GameObject ObjDisMark;
    public GameObject[] ObjBoomerang;
    public GameObject[] ObjGear;

	public Transform TrLineEndPoint;//->( 绳链障碍物掉落时，落点位置。
	public Transform TrBGParent;
	public Transform TrNinja;
	public int testIndex;
	public float flTargetMoveRate = 0.0f;
	public bool isIncreaseMoveRate = false;
	public bool isNotNextWave = false;
	public bool isInitDragonGold = false;

	/// <summary>
	/// Id of the group last picked by SeletRandomGroup. It is reset to -1 for each new segment, so
	/// the first pick in a segment is never rejected as a repeat.
	/// </summary>
	private int iGroupIndex = -1;
	private int iLevel = -1;

	/// <summary>
	/// Bonus-block tag given to each coin spawned after it is set. InitPreDefine replaces it at the
	/// start of each group, and each coin-start entry replaces it again.
	/// </summary>
	private int iCurrentCoinTag = -1;

	public SpriteText STCurMode;
	public float fpreDistance = 0.0f;
	/// <summary>
	/// Holds the comma-separated level ids passed to SetGame. StartInitEnemy takes one id per call
	/// and then moves on.
	/// </summary>
	IntSpliter mySpliter = new IntSpliter();
	/// <summary>
	/// Gate for Update, which spawns by distance only while this is true. InitPreDefine sets it
	/// after the first batch, and InitNextEnemy and EndInitEnemy clear it.
	/// </summary>
	public bool isInitPredefine = false;
	/// <summary>
	/// Offset of the last entry shown in the current group. EnemyShowUp copies curPosAdd into it
	/// after each spawn.
	/// </summary>
	public float prePosAdd = 0.0f;
	/// <summary>
	/// Offset of the entry just parsed. Its difference from prePosAdd is the spacing used by
	/// GetStuffPos and is passed to each spawn as disgap.
	/// </summary>
	public float curPosAdd = 0.0f;
	/// <summary>
	/// Running sum of all spacings, kept in the same units as distance times 20. Update compares it
	/// with the runner's scaled distance to decide when the next entry is due.
	/// </summary>
	public float totalPosAdd = 0.0f;

	/// <summary>
	/// Unread part of the level string. SelectNewGroups removes the leading segment on each call.
	/// </summary>
	public string curLevel = null;
	/// <summary>
	/// Fields of the current segment. Index 0 is a play counter or a negative special code, and the
	/// later indexes are candidate group ids.
	/// </summary>
	public List<string> listCurGroup;

	/// <summary>
	/// Fallback anchor, used whenever the last target is missing, inactive or too close to the
	/// camera.
	/// </summary>
	public Transform TrFixTarget;
	/// <summary>
	/// Most recently placed object. The next spawn is positioned relative to it and follows it.
	/// </summary>
	public Transform TrLastTarget;
	/// <summary>
	/// Object that the focus countdown in EnemyShowUp queues once a focus is due.
	/// </summary>
	public Transform TrFocusTarget;
	/// <summary>
	/// Focus targets queued by EnemyShowUp and handed out one at a time by GetTutorialFocus.
	/// </summary>
	public Queue<Transform> TrFocus = new Queue<Transform>();
	public Transform TrDistanceMark;
	public CCNumericSprite STDistance;
	public GameObject ObjSpeedUp;

	//store those for delete when the game is over
	public static Queue<GameObject> qCoins;
	/// <summary>
	/// These queues are static, so all instances share them, and Start replaces each of them with
	/// an empty queue. InitBat, InitBlade and InitGold take objects from them before instantiating
	/// new ones.
	/// </summary>
	public static Queue<GameObject> qBat;
	public static Queue<GameObject> qBlade;
	public static Queue<GameObject> qCoinTrail;

    //存储着概率工具的数据
    public List<ProbabilityTable> probabilityLists = null;

	public List<string> ListInit = new List<string>();

	//test
	private bool isTestingSingleGroup = false;
	/// <summary>
	/// Speed-up hint created by IncreaseMoveRate and destroyed by HideSpeedUpHint.
	/// </summary>
	private GameObject theSpeedUp;
	/// <summary>
	/// Text before '@' in the group script most recently read by InitPreDefine. It is static, so it
	/// can be read without an instance.
	/// </summary>
	public static string StrCurLevel;
	//是否需要聚焦
	private bool isNeedFocus = false;
	//下次聚焦的存储
	private int nextFocus = 0;
	//当前概率组.
	private int useIndex = 0;
	
	/// <summary>
	/// Creates new empty pools on each Start, so any objects queued before are no longer reachable
	/// through the queues. iLevel starts at 0.
	/// </summary>
	void Start()
	{
		qCoins = new Queue<GameObject>();
		qBat = new Queue<GameObject>();
		qBlade = new Queue<GameObject>();
		qCoinTrail = new Queue<GameObject>();
		iLevel = 0;
	}
	
	/// <summary>
	/// Reads the level string and starts the next group. If index 0 holds "0", or the list is
	/// empty, the segment is spent and the next one is read. If the level string is also empty,
	/// spawning ends, and during a background change DragonFlyDownForNewScene is called on the
	/// runner's cloud control. A positive count plays that many groups: ["2","5","7"] plays a
	/// group, stores "1", plays another and stores "0", and the following call reads a new segment.
	/// </summary>
	public void GetCurGroup()
	{
		//before check.if no other group, what to do.
		if(listCurGroup.Count == 0 || listCurGroup[0] == "0")
		{
			if(string.IsNullOrEmpty(curLevel))
			{
				if(CSNinja.isChangingBG)
				{
					TrNinja.GetComponent<CSNinja>().ObjCloud.GetComponent<CSCloudControl>().DragonFlyDownForNewScene();
				}
				this.EndInitEnemy();
				return;
			}
			SelectNewGroups();
		}
		// A segment needs a count and at least one more field. A shorter segment stops here and
		// nothing is spawned.
		if(listCurGroup.Count < 2)	return;//单纯检测可能出现的小问题.

		int count = 0;
		// A count that is not a number is treated as 1, so the segment plays one group.
		if(!int.TryParse(listCurGroup[0], out count)) count = 1;

		if(count == -1)//as set change
		{
			float flTargetRate = 0.0f;
			if(!float.TryParse(listCurGroup[1], out flTargetRate)) flTargetRate = 1.7f;
			this.IncreaseMoveRate(flTargetRate);
			SelectNewGroups();//do not subtract
			this.GetCurGroup();
		}
		else if(count == -2)//as up horn
		{
				// Code -2 spawns a horn with field 1 as its distance, or 200 if unreadable. The
				// next segment is read 0.1 s later through ContinueInstantiateEnemy.
				int iDistance = 0;
				if(!int.TryParse(listCurGroup[1], out iDistance)) iDistance = 200;
				this.RaiseUpHorn(iDistance);
				this.Invoke("ContinueInstantiateEnemy", 0.1f);
		}
		else if(count == -3)//special mark ,down dragon gold
		{
			// Code -3 plays a group without decrementing. Index 0 stays "-3", so every later call
			// plays another group from this segment until listCurGroup is cleared.
			SelectCurGroup();//triger function SelectRandomGroup
		}
		else if(count == -4)//特殊标识，要查看金龙
		{
			// Code -4 plays nothing and moves straight to the next segment. On a tutorial restart,
			// StartInitEnemy also cuts the level string up to the first "-4@0;".
			SelectNewGroups(); 
			GetCurGroup();
		}
		else
		{
			//generate the current enemys
			count--;
			
			// Writing the reduced count back is what ends the segment: once it reads "0", the next
			// GetCurGroup call loads a new segment.
			listCurGroup[0] = count.ToString();

			SelectCurGroup();	//触发 SelectRandomGroup
		}
	}

	/// <summary>
	/// Runs 0.1 s after a horn so that the following segment is read on a later frame.
	/// </summary>
	private void ContinueInstantiateEnemy()
	{
		SelectNewGroups(); 
		this.GetCurGroup();
	}
	
	private void SelectNewGroups()
	{
		string sTemp = string.Empty;
		iGroupIndex = -1;//reset.
		listCurGroup.Clear();
		for(int i=0;i<curLevel.Length;i++)
		{
			if(curLevel[i] == ',' || curLevel[i] == '@')
			{
				listCurGroup.Add(sTemp);
				sTemp = string.Empty;
			}
			else if(curLevel[i] == ';')
			{
				listCurGroup.Add(sTemp);
				if(i != curLevel.Length - 1)
				{
					// Keeps only the text after ';'. If ';' was the last character, the level
					// string becomes empty, and the next spent segment then ends spawning in
					// GetCurGroup.
					curLevel = curLevel.Substring(i+1,curLevel.Length - i - 1);
				}
				else
				{
					curLevel = string.Empty;
				}

				break;
			}
			else
			{
				sTemp += curLevel[i].ToString();
			}
		}
	}
	
	/// <summary>
	/// Selects the current group.
	/// </summary>
	private void SelectCurGroup()
	{
		//i start form 1
		int iIndex = -1;

		// Picks again while the result is -1, which is the value SeletRandomGroup returns to
		// reject a repeat of the previous id.
		while(iIndex == -1)
		{
			iIndex = SeletRandomGroup();
		}

		// Loads the chosen group's script text and starts parsing and spawning it immediately.
		StrCurList = CSLevelData.Instance.GetGroup(iIndex);
		
		InitPreDefine();
	}
	
	/// <summary>
	/// Seletes the random group.
	/// </summary>
	/// <returns>
	/// The random group.
	/// </returns>
	private int SeletRandomGroup()
	{
		//i start form 1
		int iRand = 1;//iRand >= 1 && iRand < listCurGroup.Count

		// Unity's integer Random.Range excludes the upper bound, so the pick is one of indexes 1
		// to Count-1 and never the counter at index 0. For example, ["1","5","7"] yields 5 or 7.
		iRand = Random.Range(1,listCurGroup.Count);
		
		int iValue = 0;
		// An id that is not a number becomes 0.
		if(!int.TryParse(listCurGroup[iRand], out iValue)) iValue = 0;
		
		//测试用
		if(listCurGroup.Count == 2)	return iValue;

		//上一次不同的，可以用
		if(iGroupIndex == iValue && HasOtherGroup())	return -1;
		
		// Remembering the pick lets the next call reject the same id. With only one candidate, the
		// early return above skips this step, so repeats are allowed.
		iGroupIndex = iValue;
		
		return iValue;
	}
	
	// True when some candidate id differs from the previous pick, so a retry can end.
	private bool HasOtherGroup()
	{
		for(int i=1;i<listCurGroup.Count;i++)
		{
			int iOther = 0;
			if(!int.TryParse(listCurGroup[i], out iOther)) iOther = 0;
			if(iOther != iGroupIndex) return true;
		}
		return false;
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update()
	{
		// Nothing runs until the global data exists.
		if(PublicHolder.Instance.GlobalData == null) return;
		
		//if this trail is null,recreate
		if(PublicHolder.Instance.GlobalData.theGameState == GameState.Gaming && isInitPredefine)
		{
			//检测当前是否为空..
			if(TrLastTarget == null || !TrLastTarget.gameObject.activeSelf)
			{
				 if(TrLastTarget != null) print("less happen " + TrLastTarget.name);
				 // Falling back to the fixed anchor keeps the position checks below working when
				 // the last spawn has been destroyed or disabled.
				 TrLastTarget = TrFixTarget ;
			}

            // Releases the next step when the runner's distance times 20 exceeds the running
            // total, or when the last placed object is at or behind the anchor's x. For example, a
            // total of 2060 and a distance of 103.5 give 2070 > 2060, so the held entry spawns
            // now.
            if (CSNinja.singleNinja.flDistance * 20 > totalPosAdd || TrLastTarget.position.x <= TrFixTarget.position.x)
			{
				if(!string.IsNullOrEmpty(StrCurList))
				{
					// ListEnemy still holds the entry that InitEnemy parsed but held back for
					// being 35 or more ahead. It is shown here, and InitEnemy then parses the
					// entries after it.
					EnemyShowUp();
					
					InitEnemy();//init left emy in the cur tmp list.
				}
				else
				{
					// The group is used up: an end marker closes it and the next group is chosen.
					InitLastTarget();
					InitNextEnemy();
				}
			}

			// The distance mark is checked only once every 60 frames.
			if(Time.frameCount % 60 == 0)
			{
				//这里有同步的问题..
				if(CSNinja.singleNinja.flDistance >= PublicHolder.Instance.GlobalData.iShowMarkDis)
				{
					// Rounds the shown value down to a multiple of 250, so a distance of 760 shows
					// 750.
					PublicHolder.Instance.GlobalData.iShowMarkDis = (int)(CSNinja.singleNinja.flDistance / 250) * 250;

					// During a background change the threshold still advances, but the marker is
					// not shown.
					if(!CSNinja.isChangingBG)
					{
						TrDistanceMark.gameObject.SetActive(true);
						TrDistanceMark.GetComponent<CSOnEnable>().Show();

						STDistance.Text = PublicHolder.Instance.GlobalData.iShowMarkDis.ToString() + "m";

						iTween.Stop(TrDistanceMark.gameObject);
						// Cancelling the pending hide stops an earlier timer from cutting this
						// display short.
						CancelInvoke("DistanceMarkToHighPlaceForHiding");
						// ignoretimescale keeps the slide running even while the time scale is
						// changed.
						iTween.MoveTo(TrDistanceMark.gameObject,iTween.Hash("y",100,"time",0.5f,"islocal",true,"ignoretimescale",true)); 

						Invoke("DistanceMarkToHighPlaceForHiding",2);
					}
					

					// Sets the next threshold: +250 while below 500, +500 after that. So 250 leads
					// to 500, and 750 leads to 1250.
					if(PublicHolder.Instance.GlobalData.iShowMarkDis < 500)
					{
						PublicHolder.Instance.GlobalData.iShowMarkDis+=250;
					}
					else
					{
						PublicHolder.Instance.GlobalData.iShowMarkDis+=500;
					}

				}
			}
		}
	}

	/// <summary>
	/// Slides the marker up to local y 160 and calls HideDisMark on this object when the tween
	/// ends.
	/// </summary>
	private void DistanceMarkToHighPlaceForHiding()
	{
		iTween.Stop(TrDistanceMark.gameObject);
		iTween.MoveTo(TrDistanceMark.gameObject,iTween.Hash("y",160,"time",1.0f,"islocal",true,"ignoretimescale",true,
		                                                 "oncomplete","HideDisMark","oncompletetarget",gameObject)); 
	}

	/// <summary>
	/// Acts only on an active marker. It stops any tween and places the marker at y 160, the same
	/// height where the slide-out ends.
	/// </summary>
	public void HideDisMark()
	{
		if(TrDistanceMark.gameObject.activeSelf)
		{
			iTween.Stop(TrDistanceMark.gameObject);
			TrDistanceMark.GetComponent<CSOnEnable>().Hide();
			TrDistanceMark.localPosition = new Vector3(TrDistanceMark.localPosition.x,160,TrDistanceMark.localPosition.z);
		}
	}

	/// <summary>
	/// Shows the runner's distance at once at local y 100 with no timer to hide it. The int cast
	/// truncates, so 103.9 shows "103m".
	/// </summary>
	public void ShowDistance()
	{
		TrDistanceMark.gameObject.SetActive(true);
		TrDistanceMark.GetComponent<CSOnEnable>().Show();
		iTween.Stop(TrDistanceMark.gameObject);
		
		STDistance.Text = ((int)CSNinja.singleNinja.flDistance).ToString() + "m";
		TrDistanceMark.localPosition = new Vector3(TrDistanceMark.localPosition.x,100,TrDistanceMark.localPosition.z);
	}

	/// <summary>
	/// Tweens the runner's distance from the old value to the new one over 3 s. iTween calls
	/// OnUpdateDistance by name with each intermediate value.
	/// </summary>
	private void UpdateDistance(float _oldDis,float _newDis)
	{
		iTween.ValueTo(gameObject, iTween.Hash("from", _oldDis, "to", _newDis, "time", 3.0f, "onupdate", "OnUpdateDistance"));
	}
	
	private void OnUpdateDistance(float _distance)
	{
		CSNinja.singleNinja.flDistance = _distance;
	}
	
	/// <summary>
	/// Inits the magma.
	/// </summary>
	private void InitMagma()
	{
		// Each Init method first checks that the game state is not the enum's default value. Magma
		// needs at least five fields, passes the whole entry to its own InitData, and becomes both
		// the focus and the last target.
		if(PublicHolder.Instance.GlobalData.theGameState != default(GameState) && ListEnemy.Count > 4)
		{
			GameObject objMagma = Instantiate(ObjMagma, new Vector3(GetStuffPos(),ObjMagma.transform.position.y, 
															ObjMagma.transform.position.z), Quaternion.identity) as GameObject;
			
			objMagma.transform.parent = TrNinja.GetComponent<CSNinja>().TrLinesContainer;
			Enemy_Magma magma = objMagma.GetComponent<Enemy_Magma>();
			magma.InitData(ListEnemy);
			magma.targetNinja = TrNinja;
			magma.TrFallPoint = TrLineEndPoint;
			TrFocusTarget = TrLastTarget = magma.transform;
		}
	}
	
	private void InitShackle()
	{
		// A shackle needs at least seven fields and, like magma, reads the whole entry in its own
		// InitData.
		if(PublicHolder.Instance.GlobalData.theGameState != default(GameState) && ListEnemy.Count > 6)
		{
			GameObject objShackle = Instantiate(ObjShackle, new Vector3(GetStuffPos(),ObjMagma.transform.position.y, 
															ObjMagma.transform.position.z), Quaternion.identity) as GameObject;
			
			objShackle.transform.parent = TrNinja.GetComponent<CSNinja>().TrLinesContainer;
			Enemy_Shackle shackle = objShackle.GetComponent<Enemy_Shackle>();
			shackle.InitData(ListEnemy);
			shackle.TrFallPoint = TrLineEndPoint;
			TrFocusTarget = TrLastTarget = shackle.transform;
		}
	}
	
	private void InitHammer()
	{
		// A hammer needs at least three fields. It also gets the runner and the fall point before
		// becoming the focus and the last target.
		if(PublicHolder.Instance.GlobalData.theGameState != default(GameState) && ListEnemy.Count > 2)
		{
			GameObject objHammer = Instantiate(ObjHammer, new Vector3(GetStuffPos(),ObjHammer.transform.position.y, 
															ObjHammer.transform.position.z), Quaternion.identity) as GameObject;
			
			objHammer.transform.parent = TrNinja.GetComponent<CSNinja>().TrLinesContainer;
			Enemy_Hammer hammer = objHammer.GetComponent<Enemy_Hammer>();
			hammer.InitData(ListEnemy);
			hammer.targetNinja = TrNinja;
			hammer.TrFallPoint = TrLineEndPoint;
			TrFocusTarget = TrLastTarget = hammer.transform;
		}
	}
	
	private void InitDog()
	{
		// A dog needs at least four fields. It does not become the last target itself; the end
		// marker placed after it does, and that marker is placed even when the entry was too short
		// to spawn the dog.
		if(PublicHolder.Instance.GlobalData.theGameState != default(GameState) && ListEnemy.Count > 3)
		{
			GameObject objDog = Instantiate(ObjDog, new Vector3(GetStuffPos(),ObjMagma.transform.position.y, 
															ObjMagma.transform.position.z), Quaternion.identity) as GameObject;
			
			objDog.transform.parent = TrNinja.GetComponent<CSNinja>().TrLinesContainer;
			Enemy_Dog dog = objDog.GetComponent<Enemy_Dog>();
			dog.InitData(ListEnemy);
			dog.targetNinja = TrNinja;
			dog.TrFallPoint = TrLineEndPoint;
		}
		
		InitLastTarget();
	}
	
	/// <summary>
	/// Field 5 picks the ball prefab, falling back to 0 when unreadable or out of range. Fields 2
	/// to 4 give height, scale and speed factor. The ball becomes the focus, and an end marker
	/// becomes the last target.
	/// </summary>
	private void InitBall()
	{
		if(PublicHolder.Instance.GlobalData.theGameState != default(GameState))
		{
			int iBallTag = 0;
			
			if(ListEnemy.Count > 5)
			{
				if(!int.TryParse(ListEnemy[5], out iBallTag))
					iBallTag = 0;
				
				if(iBallTag < 0 || iBallTag >= ObjBall.Length) iBallTag = 0;
				
				GameObject ballDown = Instantiate(ObjBall[iBallTag], new Vector3(GetStuffPos(),ObjBall[iBallTag].transform.position.y, 
																ObjBall[iBallTag].transform.position.z), Quaternion.identity) as GameObject;
				ballDown.transform.parent = TrNinja.GetComponent<CSNinja>().TrLinesContainer;
				
				CSEnemy_Ball ballScript = ballDown.GetComponent<CSEnemy_Ball>();
				ballScript.TrFallPoint = TrLineEndPoint;
				ballScript.TrNinja = TrNinja;
				
				if(!int.TryParse(ListEnemy[2], out ballScript.Height)) 
					ballScript.Height = 0;
				if(!int.TryParse(ListEnemy[3], out ballScript.Scale)) 
					ballScript.Scale = 0;
				if(!float.TryParse(ListEnemy[4], out ballScript.SpeedFactor)) 
					ballScript.SpeedFactor = 1.0f;
				
				TrFocusTarget = ballDown.transform;
				ballScript.TrFollowTarget = GetLastTarget();
				
				ballScript.disgap = curPosAdd - prePosAdd;
			}
			
			InitLastTarget();
		}
	}
	
	/// <summary>
	/// Spawns even from a short entry, but reads settings only when there are at least four fields:
	/// field 2 is aim time, field 3 is kind, and the optional field 4 is a fixed y. The focus is
	/// the bamboo's aim transform, not the bamboo itself.
	/// </summary>
	private void InitFlyBamboo()
	{
		if(PublicHolder.Instance.GlobalData.theGameState != default(GameState))
		{
			GameObject objFlyBamboo = Instantiate(ObjFlyBamboo,new Vector3(GetStuffPos(),ObjFlyBamboo.transform.position.y, 
															ObjFlyBamboo.transform.position.z), Quaternion.identity) as GameObject;
			
			CSEnemy_flyBamAim flyBamScript = objFlyBamboo.GetComponent<CSEnemy_flyBamAim>();
			if(ListEnemy.Count > 3)
			{
				if(!float.TryParse(ListEnemy[2], out flyBamScript.AimTime)) 
					flyBamScript.AimTime = 0.0f; 
				
				if(!int.TryParse(ListEnemy[3], out flyBamScript.FlyBamKind)) 
					flyBamScript.FlyBamKind = 0; 

				//init ninja
				TrFocusTarget = flyBamScript.TrAim;
				flyBamScript.TrNinja = TrNinja;
				flyBamScript.TrFollowTarget = GetLastTarget();
				flyBamScript.disgap = curPosAdd - prePosAdd;

				if(ListEnemy.Count > 4)
				{	
					if(!float.TryParse(ListEnemy[4], out flyBamScript.flFixedY))
						flyBamScript.flFixedY = 0;
				}
			}
			
			InitLastTarget();
		}
	}
	
	/// <summary>
	/// Field 3 is parsed as a byte, so anything outside 0 to 255 becomes 0. It picks the prefab and
	/// is stored as the spider's tag. Field 2 is the height.
	/// </summary>
	private void InitSpider()
	{
		if(PublicHolder.Instance.GlobalData.theGameState != default(GameState) && ListEnemy.Count > 3)
		{
			byte btTag = 0;
			
			if(!byte.TryParse(ListEnemy[3], out btTag)) 
				btTag = 0;
			
			if(btTag < 0 || btTag >= ObjSpider.Length) btTag = 0;
			
			GameObject objSpider = Instantiate(ObjSpider[btTag], new Vector3(GetStuffPos(),ObjSpider[btTag].transform.position.y, 
															ObjSpider[btTag].transform.position.z), Quaternion.identity) as GameObject;
			
			CSEnemy_Spider scriptSpider = objSpider.GetComponent<CSEnemy_Spider>();
			scriptSpider.bTag = btTag;
			
			if(!int.TryParse(ListEnemy[2], out scriptSpider.Height)) 
				scriptSpider.Height = 0;
			
			scriptSpider.TrFollowTarget = GetLastTarget();
			
			TrFocusTarget = TrLastTarget = objSpider.transform;
			
			scriptSpider.disgap = curPosAdd - prePosAdd;
		}
	}


	/// <summary>
	/// Reuses a pooled bat when one is available and otherwise instantiates one. It needs at least
	/// eight fields: fields 2 to 7 give tag, height, curve, curve time, speed factor and kind.
	/// </summary>
	private void InitBat()
	{
		if(PublicHolder.Instance.GlobalData.theGameState != default(GameState))
		{
			GameObject newBat = null;
			CSEnemy_bat scriptBat = null;

			if(ListEnemy.Count > 7)
			{
				// The loop repeats only to skip pooled entries whose objects were destroyed.
				// Unity's overloaded == treats those as null.
				while(true)
				{
					if(qBat.Count <= 0)
					{
						newBat = Instantiate(ObjBat, new Vector3(GetStuffPos(),ObjBat.transform.position.y, 
																 ObjBat.transform.position.z), Quaternion.identity) as GameObject;
						scriptBat = newBat.GetComponent<CSEnemy_bat>();
					}
					else
					{
						newBat = qBat.Dequeue();
						if(newBat == null)	continue;
						else
						{
							newBat.transform.position = new Vector3(GetStuffPos(),newBat.transform.position.y, newBat.transform.position.z);
						}
						
						newBat.SetActive(true);
						scriptBat = newBat.GetComponent<CSEnemy_bat>();
						scriptBat.InitialData();
					}
					break;
				}

				if(scriptBat == null)	return;
				
				scriptBat.TrParent = TrBGParent;
				
				if(!int.TryParse(ListEnemy[2], out scriptBat.BatTag)) 
					scriptBat.BatTag = 0;
				if(!float.TryParse(ListEnemy[3], out scriptBat.Height)) 
					scriptBat.Height = 0.0f;
				if(!int.TryParse(ListEnemy[4], out scriptBat.Curve)) 
					scriptBat.Curve = 0;
				if(!float.TryParse(ListEnemy[5], out scriptBat.CurveTime)) 
					scriptBat.CurveTime = 1.0f;
				if(!float.TryParse(ListEnemy[6], out scriptBat.SpeedFactor)) 
					scriptBat.SpeedFactor = 1.0f;
				if(!int.TryParse(ListEnemy[7], out scriptBat.BatKind)) 
					scriptBat.BatKind = 0;
				
				TrFocusTarget = newBat.transform;
				
				scriptBat.TrFollowTarget = GetLastTarget();
				
				scriptBat.disgap = curPosAdd - prePosAdd;
			}
			
			InitLastTarget();
		}
	}
	
	/// <summary>
	/// Field 5 picks the dart prefab. Fields 2 to 4 give height, speed and scale, with defaults of
	/// 0, 1 and 1.
	/// </summary>
	private void InitDart()
	{
		if(PublicHolder.Instance.GlobalData.theGameState != default(GameState))
		{
			if(ListEnemy.Count > 5)
			{
				int dartTag = 0;
				if(!int.TryParse(ListEnemy[5], out dartTag))
					dartTag = 0;
				
				if(dartTag < 0 || dartTag >= ObjDart.Length) dartTag = 0;
				
				GameObject objDart = Instantiate(ObjDart[dartTag], new Vector3(GetStuffPos(),
                                                        ObjDart[dartTag].transform.position.y,ObjDart[dartTag].transform.position.z), 
                                                        Quaternion.identity) as GameObject;
				
				CSEnemy_dart enemyDart = objDart.GetComponent<CSEnemy_dart>();
				
				if(!float.TryParse(ListEnemy[2], out enemyDart.iHeight)) 
					enemyDart.iHeight = 0;
				if(!float.TryParse(ListEnemy[3], out enemyDart.Speed)) 
					enemyDart.Speed = 1;
				if(!float.TryParse(ListEnemy[4], out enemyDart.Scale)) 
					enemyDart.Scale = 1.0f;
				
				enemyDart.TrFollowTarget = GetLastTarget();
				
				enemyDart.disgap = curPosAdd - prePosAdd;
				
				TrFocusTarget = objDart.transform;
			}
			
			InitLastTarget();
		}
	}

    /// <summary>
    /// Field 6 picks the boomerang prefab. Fields 2 to 5 give height, speed, scale and return
    /// point, and the return point defaults to -400 when unreadable.
    /// </summary>
    private void InitBoomerang()
    {
        if(PublicHolder.Instance.GlobalData.theGameState != default(GameState))
        {
            if(ListEnemy.Count > 6)
            {
                int boomTag = 0;
                if(!int.TryParse(ListEnemy[6], out boomTag))
                    boomTag = 0;

                //0,1,2
                if(boomTag < 0 || boomTag >= ObjBoomerang.Length) boomTag = 0;
                GameObject enemyBoom = Instantiate(ObjBoomerang[boomTag], new Vector3(GetStuffPos(),
                        ObjBoomerang[boomTag].transform.position.y,ObjBoomerang[boomTag].transform.position.z),
                        Quaternion.identity) as GameObject;

                Enemy_Boomerang enemyBoomerang = enemyBoom.GetComponent<Enemy_Boomerang>();

                if(!float.TryParse(ListEnemy[2], out enemyBoomerang.iHeight))
                    enemyBoomerang.iHeight = 0;
                if(!float.TryParse(ListEnemy[3], out enemyBoomerang.speed))
                    enemyBoomerang.speed = 1;
                if(!float.TryParse(ListEnemy[4], out enemyBoomerang.scale))
                    enemyBoomerang.scale = 1.0f;
                if(!float.TryParse(ListEnemy[5], out enemyBoomerang.returnPoint))
                    enemyBoomerang.returnPoint = -400.0f;

                enemyBoomerang.TrFollowTarget = GetLastTarget();
                enemyBoomerang.disgap = curPosAdd - prePosAdd;
                TrFocusTarget = enemyBoom.transform;
            }

            InitLastTarget();
        }
    }
	
	private void InitCiWei()
	{
		if(PublicHolder.Instance.GlobalData.theGameState != default(GameState))
		{
			if(ListEnemy.Count > 3)
			{
				int index = 0;
				if(!int.TryParse(ListEnemy[2], out index))
					index = 0;
				
				// A 0 in field 2 picks one of the first two prefabs at random, and n picks prefab
				// n-1. For example, "3" gives index 2, or 0 if that index does not exist.
				if(index == 0){
					index = Random.Range(0,2);
				}else{
					index--;
				}
				
				if(index < 0 || index >= ObjCiWei.Length) index = 0;
				
				GameObject objCiWei = Instantiate(ObjCiWei[index], 
												  new Vector3(GetStuffPos(),ObjCiWei[index].transform.position.y, 
															  ObjCiWei[index].transform.position.z), 
												 Quaternion.identity) as GameObject;
				
				CSCiWei ciWeiScript = objCiWei.GetComponent<CSCiWei>();
				
				objCiWei.transform.parent = TrNinja.GetComponent<CSNinja>().TrLinesContainer;
				
				if(!float.TryParse(ListEnemy[3], out ciWeiScript.Speed))
					ciWeiScript.Speed = 0;
				
				ciWeiScript.TrFallPoint = TrLineEndPoint;
				
				ciWeiScript.TrFollowTarget = GetLastTarget();
				
				ciWeiScript.disgap = curPosAdd - prePosAdd;
				
				TrFocusTarget = objCiWei.transform;
			}
			InitLastTarget();
		}
	}

    /// <summary>
    /// Gear prefabs are stored in pairs. Field 5 chooses the pair in the same way as the CiWei
    /// index, and field 2 chooses the member of the pair. Fields 3 and 4 give speed and scale.
    /// </summary>
    private void InitGear()
    {
        if(PublicHolder.Instance.GlobalData.theGameState != default(GameState))
        {
            if(ListEnemy.Count > 5)
            {
                int index = 0;
                if(!int.TryParse(ListEnemy[5],out index))
                    index = 0;

                if(index == 0)
                    index = Random.Range(0,2);
                else
                    index--;
                //0,1
                if(index < 0 || index >= ObjGear.Length/2) index = 0;

                //跨越位置.
                int iGearDown = 1;//0--top,>0--down.
                if(!int.TryParse(ListEnemy[2],out iGearDown))
                    iGearDown = 1;

                // For example, field 5 "2" and field 2 "0" give pair 1, slot 3 and isDown true.
                // Field 2 "1" gives slot 2 and isDown false.
                index = index*2 + (iGearDown > 0 ? 0 : 1);

                GameObject objGear = Instantiate(ObjGear[index],new Vector3(GetStuffPos(),ObjGear[index].transform.position.y,
                                                                            ObjGear[index].transform.position.z),Quaternion.identity) as GameObject;

                Enemy_Gear gearScript = objGear.GetComponent<Enemy_Gear>();

                gearScript.transform.parent = TrNinja.GetComponent<CSNinja>().TrLinesContainer;

                if(!float.TryParse(ListEnemy[3], out gearScript.speed))
                    gearScript.speed = 0;

                float flscale = 1.0f;
                if(!float.TryParse(ListEnemy[4], out flscale))
                    flscale = 1.0f;

                gearScript.scale = flscale;

                gearScript.isDown = (iGearDown > 0 ? false : true);

                gearScript.TrFallPoint = TrLineEndPoint;
                gearScript.TrFollowTarget = GetLastTarget();
                gearScript.disgap = curPosAdd - prePosAdd;
                TrFocusTarget = gearScript.transform;
            }
            InitLastTarget();
        }
    }
	
	/// <summary>
	/// Uses the same pooling as bats. Fields 2 to 5 give direction, height, rotation and kind, and
	/// the blade becomes both the focus and the last target.
	/// </summary>
	private void InitBlade()
	{
		if(PublicHolder.Instance.GlobalData.theGameState != default(GameState))
		{
			GameObject newBlade = null;
			CSEnemy_Blade enemyBlade = null;

			if(ListEnemy.Count > 5)
			{
				while(true)
				{
					if(qBlade.Count <= 0)
					{
						newBlade = Instantiate(ObjBlade, new Vector3(GetStuffPos(),ObjBlade.transform.position.y, 
																 ObjBlade.transform.position.z), Quaternion.identity) as GameObject;
						enemyBlade = newBlade.GetComponent<CSEnemy_Blade>();
						
						newBlade.transform.parent = TrNinja.GetComponent<CSNinja>().TrLinesContainer;
						enemyBlade.TrFallPoint = TrLineEndPoint;
					}
					else
					{
						newBlade = qBlade.Dequeue();
						if(newBlade == null) continue;
						else
						{
							newBlade.transform.position = new Vector3(GetStuffPos(),newBlade.transform.position.y, newBlade.transform.position.z);
						}
						newBlade.SetActive(true);
						enemyBlade = newBlade.GetComponent<CSEnemy_Blade>();
						enemyBlade.InitialData();
					}
					break;
				}

				if(enemyBlade == null)	return;
				
				if(!int.TryParse(ListEnemy[2], out enemyBlade.Direction)) 
					enemyBlade.Direction = 0;
				if(!int.TryParse(ListEnemy[3], out enemyBlade.Height)) 
					enemyBlade.Height = 0;
				if(!int.TryParse(ListEnemy[4], out enemyBlade.Rotation)) 
					enemyBlade.Rotation = 0;
				if(!int.TryParse(ListEnemy[5], out enemyBlade.BladeKind)) 
					enemyBlade.BladeKind = 0;
			}
			
			enemyBlade.TrFollowTarget = GetLastTarget();
			
			enemyBlade.disgap = curPosAdd - prePosAdd;
			
			TrFocusTarget = TrLastTarget = newBlade.transform;
		}
	}

	/// <summary>
	/// Always spawns. Height, rotation and decorate type are read from fields 2 to 4 only when the
	/// entry has at least five fields.
	/// </summary>
	private void InitRoadBone()
	{
		if(PublicHolder.Instance.GlobalData.theGameState != default(GameState))
		{
            GameObject RoadBone = Instantiate(ObjRoadBone,new Vector3(GetStuffPos(),ObjRoadBone.transform.position.y,
                                                                      ObjRoadBone.transform.position.z),
                                              Quaternion.identity) as GameObject;
				
			RoadBone.transform.parent = TrNinja.GetComponent<CSNinja>().TrLinesContainer;

			CSEnemy_RoadBone boneScript = RoadBone.GetComponent<CSEnemy_RoadBone>();
			boneScript.TrFallPoint = TrLineEndPoint;

			if(ListEnemy.Count > 4)
			{
				if(!float.TryParse(ListEnemy[2], out boneScript.Height)) 
					boneScript.Height = 0.0f;
				if(!int.TryParse(ListEnemy[3], out boneScript.Rotation)) 
					boneScript.Rotation = 0;
				if(!int.TryParse(ListEnemy[4], out boneScript.DecorateType)) 
					boneScript.DecorateType = 0;
			}
			
			boneScript.TrFollowTarget = GetLastTarget();

			boneScript.disgap = curPosAdd - prePosAdd;
				
			TrFocusTarget = TrLastTarget = RoadBone.transform;
		}
	}
	
	/// <summary>
	/// Fills four hint strings from fields 2, 3 and 4 and from either field 5 or field 6. It also
	/// becomes the focus and the last target before the strings are set.
	/// </summary>
	private void initTutorialHint()
	{
		if(PublicHolder.Instance.GlobalData.theGameState != default(GameState))
		{
            GameObject CodeA = Instantiate(ObjTutorialHint,new Vector3(GetStuffPos(),ObjTutorialHint.transform.position.y,
                                                                       ObjTutorialHint.transform.position.z),
                                           Quaternion.identity) as GameObject;
			
			CSEndObject Hintscript = CodeA.GetComponent<CSEndObject>();
			
			Hintscript.TrFollowTarget = GetLastTarget();
			
			Hintscript.disgap = curPosAdd - prePosAdd;
			
			TrFocusTarget = TrLastTarget = CodeA.transform;

			if(ListEnemy.Count > 5)
			{
                Hintscript.StrTutorialHint = new string[4];
				Hintscript.StrTutorialHint[0] = ListEnemy[2];
				Hintscript.StrTutorialHint[1] = ListEnemy[3];
				Hintscript.StrTutorialHint[2] = ListEnemy[4];
				// Operation mode 0, or an entry with fewer than seven fields, uses field 5.
				// Otherwise field 6 is used, so a seven-field entry carries two versions of the
				// last string.
				if(PublicHolder.Instance.GlobalData.iOperationMode == 0)
				{
					Hintscript.StrTutorialHint[3] = ListEnemy[5];
				}
				else if(ListEnemy.Count < 7)
				{
					Hintscript.StrTutorialHint[3] = ListEnemy[5];
				}
				else
				{
					Hintscript.StrTutorialHint[3] = ListEnemy[6];
				}

				//检测是否需要聚焦
				//4 表示聚焦
				if(ListEnemy[3] == "4")
				{
					//查看后面是否有$..
					int iIndex = ListEnemy[4].IndexOf('$');
					// When field 3 is "4", the number before '$' in field 4 sets how many later
					// spawns the focus countdown waits for. The '$' must not be the first
					// character, and a parsed 0 leaves focus off.
					if(iIndex > 0)
					{
						if(!int.TryParse(ListEnemy[4].Substring(0,iIndex),out nextFocus))
							nextFocus = 0;
						//表示不是当前帧
						if(nextFocus != 0)
						{
							isNeedFocus = true;
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Needs at least six fields. Field 5 picks the prefab, and fields 2 to 4 give direction,
	/// height and growth distance, with growth defaulting to 200.
	/// </summary>
	private void InitGroundBamboo()
	{
		if( PublicHolder.Instance.GlobalData.theGameState != default(GameState) && ListEnemy.Count > 5)
		{
			int tag = 0;
			if(!int.TryParse(ListEnemy[5], out tag)) tag = 0;
			
			if(tag < 0 || tag >= ObjGroundBamboo.Length) tag = 0;
			
			GameObject objBamboo = Instantiate(ObjGroundBamboo[tag], new Vector3(GetStuffPos(),ObjGroundBamboo[tag].transform.position.y, 
															ObjGroundBamboo[tag].transform.position.z), Quaternion.identity) as GameObject;
			
			objBamboo.transform.parent = TrNinja.GetComponent<CSNinja>().TrLinesContainer;
			
			CSBamboo bambooScript = objBamboo.GetComponent<CSBamboo>();

			bambooScript.TrTarget = TrNinja;
			bambooScript.TrFallPoint = TrLineEndPoint;
			
			if(!int.TryParse(ListEnemy[2], out bambooScript.Direction))
				bambooScript.Direction = 0;
			if(!int.TryParse(ListEnemy[3], out bambooScript.Height))
				bambooScript.Height = 0;
			if(!int.TryParse(ListEnemy[4], out bambooScript.DistanceGrow))
				bambooScript.DistanceGrow = 200;
			
			bambooScript.TrFollowTarget = GetLastTarget();
			bambooScript.disgap = curPosAdd - prePosAdd;
			
			TrFocusTarget = TrLastTarget = objBamboo.transform;
		}
	}
	
	/// <summary>
	/// 鬼9是蝙蝠的一种
	/// </summary>
	private void InitGhost9()
	{
		// Instantiates ObjEndObject and fills its CSEnemy_bat settings from fields 2 to 6. The
		// object is not positioned, given a follow target or made the last target.
		if(PublicHolder.Instance.GlobalData.theGameState != default(GameState))
		{
			GameObject objGhost9 = Instantiate(ObjEndObject) as GameObject;
			
			CSEnemy_bat Ghost9Script = objGhost9.GetComponent<CSEnemy_bat>();
			Ghost9Script.TrParent = TrBGParent;
			
			if(ListEnemy.Count > 6)
			{
				if(!int.TryParse(ListEnemy[2], out Ghost9Script.BatTag)) 
					Ghost9Script.BatTag = 0;
				if(!float.TryParse(ListEnemy[3], out Ghost9Script.Height)) 
					Ghost9Script.Height = 0.0f;
				if(!int.TryParse(ListEnemy[4], out Ghost9Script.Curve)) 
					Ghost9Script.Curve = 0;
				if(!float.TryParse(ListEnemy[5], out Ghost9Script.CurveTime)) 
					Ghost9Script.CurveTime = 1.0f;
				if(!float.TryParse(ListEnemy[6], out Ghost9Script.SpeedFactor)) 
					Ghost9Script.SpeedFactor = 1.0f;
			}
		}
	}
	
	/// <summary>
	/// Needs at least four fields and uses the coin pool. Each coin gets the current bonus-block
	/// tag, a height from field 2 and a value from field 3 (default 1), and raises the runner's
	/// CoinTotalNum by one.
	/// </summary>
	private void InitGold()
	{
		if(PublicHolder.Instance.GlobalData.theGameState != default(GameState) && ListEnemy.Count >= 4)
		{
			GameObject newCoin = null;
			CSCoin myCoin = null;

			while(true)
			{
				if(qCoins.Count <= 0)
				{
					newCoin = Instantiate(ObjCoin,new Vector3(GetStuffPos(),ObjCoin.transform.position.y, 
															 ObjCoin.transform.position.z), Quaternion.identity) as GameObject;
					myCoin = newCoin.transform.GetComponent<CSCoin>();
				}
				else
				{
					newCoin = qCoins.Dequeue();
					if(newCoin == null) continue;
					else
					{
						newCoin.transform.position = new Vector3(GetStuffPos(),newCoin.transform.position.y, newCoin.transform.position.z);
					}
					newCoin.SetActive(true);
					myCoin = newCoin.transform.GetComponent<CSCoin>();
					myCoin.InitialData();
				}
				break;
			}

			if(myCoin == null)	return;
			
			myCoin.TargetNinja = TrNinja;
			myCoin.iCoinTag = iCurrentCoinTag;
			
			if(!float.TryParse(ListEnemy[2], out myCoin.Height)) 
				myCoin.Height = 0.0f;
			if(!int.TryParse(ListEnemy[3], out myCoin.coinValue)) 
				myCoin.coinValue = 1;
			
			myCoin.TrFollowTarget = GetLastTarget();

			myCoin.disgap = curPosAdd - prePosAdd;

			TrFocusTarget = TrLastTarget = newCoin.transform;

			CSNinja.singleNinja.CoinTotalNum+=1;
		}
	}

	/// <summary>
	/// Starts a new bonus block so the coins after it share one tag. Its signal object becomes the
	/// last target but not the focus.
	/// </summary>
	private void BeginNewCoinBlock()
	{
		if(PublicHolder.Instance.GlobalData.theGameState != default(GameState))
		{
			iCurrentCoinTag = PublicHolder.Instance.GlobalData.CoinBonus.BeginBonusBlock();

            GameObject CodeC = Instantiate(ObjCoinSignal,new Vector3(GetStuffPos(),ObjCoinSignal.transform.position.y,
                                                                     ObjCoinSignal.transform.position.z),
                                           Quaternion.identity) as GameObject;

			TrLastTarget = CodeC.transform;
		}
	}
	
	/// <summary>
	/// Needs at least six fields. Fields 2 to 5 give height, speed factor, curve (default 10) and
	/// curve time, and the coin joins the current bonus block.
	/// </summary>
	private void InitBigGold()
	{
		if(PublicHolder.Instance.GlobalData.theGameState != default(GameState) && ListEnemy.Count >= 6)
		{
			GameObject BigCoin = Instantiate(ObjBigCoin,new Vector3(GetStuffPos(),ObjBigCoin.transform.position.y,
																	ObjBigCoin.transform.position.z),
                                             Quaternion.identity) as GameObject;
				
			CSCoin myCoin = BigCoin.transform.GetComponent<CSCoin>();
			
			myCoin.TargetNinja = TrNinja;
			myCoin.iCoinTag = iCurrentCoinTag;
			
			if(!float.TryParse(ListEnemy[2], out myCoin.Height)) 
				myCoin.Height = 0.0f;
			
			if(!float.TryParse(ListEnemy[3], out myCoin.SpeedFactor)) 
				myCoin.SpeedFactor = 1.0f;
			
			if(!float.TryParse(ListEnemy[4], out myCoin.Curve)) 
				myCoin.Curve = 10.0f;
			
			if(!float.TryParse(ListEnemy[5], out myCoin.CurTime)) 
				myCoin.CurTime = 1.0f;
			
			myCoin.TrFollowTarget = GetLastTarget();
			
			myCoin.disgap = curPosAdd - prePosAdd;
			
			TrFocusTarget = TrLastTarget = BigCoin.transform;
		}
	}
	
	private void initSkillBall()
	{
		// Needs at least seven fields: height, type, speed, curve and curve time, read from fields
		// 2 to 6.
		if(PublicHolder.Instance.GlobalData.theGameState != default(GameState) && ListEnemy.Count > 6)
		{
			float height = 0;
			if(!float.TryParse(ListEnemy[2],out height))
				height = 0;
			
			int type = 0;
			if(!int.TryParse(ListEnemy[3],out type)) type = 0;
			
			float speedTime = 1.0f;
			if(!float.TryParse(ListEnemy[4],out speedTime)) speedTime = 1.0f;
			
			float curve = 1.0f;
			if(!float.TryParse(ListEnemy[5],out curve)) curve = 1.0f;
			
			float curTime = 1.0f;
			if(!float.TryParse(ListEnemy[6],out curTime)) curTime = 1.0f;
			
			if(type < 0 || type > ObjSkill.Length) type = 0;
			
			//如果配表是0~6的随机
			if(type == 0)
			{
				// The excluded upper bound makes type 0 pick from 1 to ObjSkill.Length inclusive.
				// The prefab index is then type - 1.
				type = Random.Range(1,ObjSkill.Length + 1);
			}
			
			// Placed 260 ahead of the camera instead of through GetStuffPos, and it does not
			// become the last target.
			GameObject skillBall = Instantiate(ObjSkill[type - 1],new Vector3(Camera.mainCamera.transform.position.x + 260,
			                              ObjSkill[type - 1].transform.position.y,ObjSkill[type - 1].transform.position.z),
			                              Quaternion.identity) as GameObject;
			//冲刺
			if(type != 5)
			{
				// The type 5 prefab is driven by CSCoin and every other type by CSItem_useful.
				// Both get the same five settings.
				CSItem_useful skillit = skillBall.GetComponent<CSItem_useful>();
				skillit.Height = height;
				skillit.SpeedFactor = speedTime;
				skillit.Curve = curve;
				skillit.CurTime = curTime;
				skillit.TrFollowTarget = GetLastTarget();
				skillit.disgap = curPosAdd - prePosAdd;
			}
			else
			{
				//计数器
				CSCoin skillit = skillBall.GetComponent<CSCoin>();
				skillit.Height = height;
				skillit.SpeedFactor = speedTime;
				skillit.Curve = curve;
				skillit.CurTime = curTime;
				skillit.TrFollowTarget = GetLastTarget();
				skillit.disgap = curPosAdd - prePosAdd;
			}

			TrFocusTarget = skillBall.transform;
		}
	}

	// Get the stuff pos
	private float GetStuffPos()
	{
		// This method changes state: it resets TrLastTarget to the anchor when the last target is
		// missing or less than 150 ahead of the camera. It returns the last x plus the spacing, so
		// a last target at 900 with offsets 120 and 80 gives 940. GetLastTarget uses 180, so an
		// object 150 to 180 ahead can be the position base without being the follow target.
		if(TrLastTarget == null || TrLastTarget.position.x - Camera.mainCamera.transform.position.x < 150.0f)
		{
			TrLastTarget = TrFixTarget;
		}
		//关键处理
		return TrLastTarget.transform.position.x + curPosAdd - prePosAdd;
	}

	/// <summary>
	/// Sets the game.
	/// </summary>
	/// <param name='_game'>
	/// _game.
	/// </param>
	public void SetGame(string _game)
	{
		// Loads the level-id list. Ids that are not numbers become -1, and the skip flag can start
		// reading at the fifth id.
		mySpliter.ResetContent(_game, ',');
	}
	
	/// <summary>
	/// Starts the init enemy.
	/// </summary>
	public void StartInitEnemy()
	{
		// Polls every 0.1 s until the state is Gaming.
		if(PublicHolder.Instance.GlobalData.theGameState != GameState.Gaming)
		{
			Invoke("StartInitEnemy",0.1f);
			return;
		}
		// Clears any other pending poll, so the setup below runs only once for this start.
		CancelInvoke("StartInitEnemy");
		
		StrCurList = string.Empty;
		TrLastTarget = null;
		curPosAdd = prePosAdd = 0.0f;
		// Seeding the total with the current scaled distance makes Update wait until the runner
		// moves past the starting point.
		totalPosAdd = CSNinja.singleNinja.flDistance * 20.0f;

		//检测单独测试
		if(isInitSingle)
		{
			// In test mode the stored group is played after 2 s, and level selection is skipped.
			string strSingle = PlayerPrefs.GetString("TestScriptEnemy", string.Empty);
			if(!string.IsNullOrEmpty(strSingle))
			{
				StrCurList = strSingle;
				isTestingSingleGroup = true;
				CancelInvoke("InitPreDefine");
				Invoke("InitPreDefine",2);
				return;
			}
			else
			{
				isTestingSingleGroup = false;
			}
		}
		
		iGroupIndex = -1;

		isInitDragonGold = false;
		listCurGroup.Clear();

		if(PublicHolder.Instance.GlobalData.playGameMode == PlayGameMode.Purgatory &&
		   !(PublicHolder.Instance.GlobalData.theGameMode == GameMode.Tutorial))
		{
			// Treasure scheduling reads the spliter index before it moves below.
			CreateTreasureInPurgatory();
		}

		// Takes the current level id and then advances. Past the end, reading wraps to the first
		// id.
		if(!mySpliter.GetCurrent(out iLevel))
		{
			mySpliter.First();
			if(!mySpliter.GetCurrent(out iLevel)) iLevel = 0;
		}
		else
		{
			mySpliter.Next();
		}

		//试玩的cur level当前场景的组名别．
		curLevel = CSLevelData.Instance.GetLevel(iLevel);
		// A level the level editor tested is played in place of each of the game's levels.
		string strLevel = isInitSingle ? PlayerPrefs.GetString("TestLevel", string.Empty) : string.Empty;
		if(!string.IsNullOrEmpty(strLevel)) curLevel = strLevel;
		//Remove first..
		if(CSNinja.singleNinja.isTutorialRestart)
		{
			// Cuts everything up to and including the first "-4@0;". The flag is cleared, so only
			// one start after a restart does this.
			string strRestart = "-4@0;";
			int iRestart = curLevel.IndexOf(strRestart);
			if(iRestart >= 0)
			{
				curLevel = curLevel.Substring(iRestart + strRestart.Length);
			}
			CSNinja.singleNinja.isTutorialRestart = false;
		}
		// Reads the first segment and spawns the first batch of its group.
		GetCurGroup();

		TrFocus.Clear();
	}

	/// <summary>
	/// Ends the init enemy.
	/// </summary>
	public void EndInitEnemy()
	{
		// Stops spawning by distance and hides the speed hint and the marker. Pending Invokes keep
		// running until EndInitAllStuff cancels them.
		HideSpeedUpHint();
		isInitPredefine = false;

		HideDisMark();
	}
	
	/// <summary>
	/// Increases the move rate.
	/// </summary>
	/// <param name='targetMoveRate'>
	/// Target move rate.
	/// </param>
	private void IncreaseMoveRate(float targetMoveRate)
	{
		// Only a positive target plays the speed-up sound and shows the hint for 2 s. The sign has
		// no other effect: -1.9 quietly applies 1.9.
		if(targetMoveRate > 0.0f)
		{
			CSAudioControl.singleAudio.PlayAU_SpeedUp();
			theSpeedUp = Instantiate(ObjSpeedUp) as GameObject;
			
			Invoke("HideSpeedUpHint",2);
		}
		
		//这里特异处置不受影响..
		if(CSNinja.isOpenRush || CSNinja.singleNinja.isOnBoosting || CSNinja.singleNinja.isBaifaGodSkill)
		{
			//this is the pre set value.
			TrNinja.GetComponent<CSNinja>().flPreMoveRate = Mathf.Abs(targetMoveRate);
		}
		else
		{
			// Reached only when none of the rush, boost or god-skill flags is set. Otherwise the
			// value went into the runner's flPreMoveRate instead of the global move rate.
			PublicHolder.Instance.GlobalData.flmoveRate = Mathf.Abs(targetMoveRate);
		}
	}

	private void HideSpeedUpHint()
	{
		// The null check lets both the 2 s timer and EndInitEnemy call this.
		if(theSpeedUp != null)
		{
			Destroy(theSpeedUp);
		}
	}
	
	/// <summary>
	/// Raises up horn.
	/// </summary>
	/// <param name='iDistance'>
	/// i distance.
	/// </param>
	private void RaiseUpHorn(int iDistance)
	{
		// Adds the pending spacing to the total before placing the horn. The horn follows the
		// current last target with the given distance and becomes both the last target and the
		// focus.
		totalPosAdd += curPosAdd - prePosAdd;

		GameObject objHornaa = Instantiate(ObjHorn) as GameObject;
		
		CSI_horn hor = objHornaa.GetComponent<CSI_horn>();

		hor.TrNinja = TrNinja;
		hor.Distance = iDistance;
		
		hor.TrFollowTarget = GetLastTarget();

		TrFocusTarget = TrLastTarget = objHornaa.transform;
	}

	/// <summary>
	/// Inits the pre define.
	/// </summary>
	private void InitPreDefine()
	{
		// Each group starts a new coin bonus block.
		iCurrentCoinTag = PublicHolder.Instance.GlobalData.CoinBonus.BeginBonusBlock();
		bool isbreaked = false;
		// Splits at the first '@': the text before it goes to StrCurLevel, and the text after it
		// is the list of entries.
		for(int i=0;i<StrCurList.Length;i++)
		{
			if(StrCurList[i] == '@')
			{
				StrCurLevel = StrCurList.Substring(0,i); //get new level.
				StrCurList = StrCurList.Substring(i+1,StrCurList.Length - i - 1);
				isbreaked = true;
				break;
			}
		}

		// A script with no '@' is skipped, and another group is chosen right away.
		if(!isbreaked)
		{
			GetCurGroup();
			return;
		}

		// Offsets restart at zero for each group, so field 1 of each entry is measured from the
		// group's start.
		prePosAdd = 0;
		curPosAdd = 0.0f;

		InitEnemy();

		// Set only after the first batch, which turns on Update's distance check for this group.
		isInitPredefine = true;
	}

	private void InitEnemy()
	{
		int iCount = 0;//防止概率极小的死锁.

		// Parses and spawns entries while they are less than 35 beyond the last one shown, for at
		// most eleven passes. For example, offsets 0, 20 and 60 show the first two; 60 - 20 = 40
		// stops the loop and leaves the third entry for Update.
		while((curPosAdd - prePosAdd) < 35 && iCount <= 10)
		{
			iCount++;
			ListEnemy.Clear();

			string mStrSingle = string.Empty;
			//主要是将StrCurlist中的一组数分开．
			for(int i=0;i<StrCurList.Length;i++)
			{
				// Collects fields up to ';', which also removes the entry from the script.
				if(StrCurList[i].ToString() == ",")
				{
					ListEnemy.Add(mStrSingle);
					mStrSingle = string.Empty;
				}
				else if(StrCurList[i].ToString() == ";")
				{
					ListEnemy.Add(mStrSingle);
					StrCurList = StrCurList.Substring(i + 1,StrCurList.Length - i - 1);
					break;
				}
				//时间
				else if(StrCurList[i].ToString() == "?")
				{
					// A '?' ends the group: the rest of the text is the trailing offset (20 if
					// unreadable) and is added to the total. The script is then emptied, so Update
					// closes the group.
					StrCurList = StrCurList.Substring(i + 1,StrCurList.Length - i - 1);
					if(!float.TryParse(StrCurList,out curPosAdd))
					{
						curPosAdd = 20.0f;
					}
					totalPosAdd += curPosAdd - prePosAdd;
					StrCurList = string.Empty;
					return;
				}
				else
				{
					mStrSingle += StrCurList[i].ToString();
				}
			}

			//做预先处理，生成．
			if(ListEnemy.Count >= 2)
			{
                curPosAdd = 0;
				// Field 1 is the entry's offset from the group's start, 50 if unreadable. Only its
				// increase over prePosAdd is added to the total.
				if(!float.TryParse(ListEnemy[1], out curPosAdd))
				{
					curPosAdd = 50.0f;
				}
				//有损耗忽略，(1个groupl来说）
				totalPosAdd += curPosAdd - prePosAdd;
			}
			else//无意义的代码..
			{
				// Entries with fewer than two fields are skipped. The pass still counts toward the
				// cap, which ends the loop once no entries are left.
				continue;
			}

			// Close entries are shown now. A far entry, or one parsed on the final pass, stays in
			// ListEnemy for Update to show.
			if(curPosAdd - prePosAdd < 35 && iCount <= 10)
			{
				EnemyShowUp();
			}
		}
	}
	
	/// <summary>
	/// Inits the last target.
	/// </summary>
	private Transform InitLastTarget()
	{
		// Places an end object at the next position, following the previous last target, and makes
		// it the new last target. GetStuffPos runs first and may already reset the last target to
		// the anchor.
		GameObject newObj =  Instantiate(ObjEndObject, new Vector3(GetStuffPos(),ObjEndObject.transform.position.y, 
																   ObjEndObject.transform.position.z),
                                         Quaternion.identity) as GameObject;
		
		CSEndObject EndObjectScript = newObj.GetComponent<CSEndObject>();
		
		EndObjectScript.TrFollowTarget = GetLastTarget();
		EndObjectScript.disgap = curPosAdd - prePosAdd;
		
		TrLastTarget = newObj.transform;

		return newObj.transform;
	}
	
	/// <summary>
	/// Gets the last target.
	/// </summary>
	/// <returns>
	/// The last target.
	/// </returns>
	private Transform GetLastTarget()
	{
		// Returns the anchor when the last target is missing or less than 180 ahead of the camera.
		// Unlike GetStuffPos, it does not change TrLastTarget.
		if(TrLastTarget == null || TrLastTarget.position.x - Camera.mainCamera.transform.position.x < 180.0f)
		{
			return TrFixTarget;
		}
		return TrLastTarget;
	}
	
	/// <summary>
	/// Gets the focus target.
	/// </summary>
	/// <returns>
	/// The focus target.
	/// </returns>
	private Transform GetFocusTarget()
	{
		// Falls back to the anchor when no focus has been set.
		if(TrFocusTarget == null)
		{
			return TrFixTarget;
		}
		return TrFocusTarget;
	}
	
	public Transform GetTutorialFocus()
	{
		// Returns null when no focus is queued.
		Transform trTmp = null;
		if(TrFocus.Count > 0)
		{
			//出列，中弹.
			trTmp = TrFocus.Dequeue();
		}
		return trTmp;
	}
	/// <summary>
	/// Enemys the show up.
	/// </summary>
	private void EnemyShowUp()
	{
		// An entry needs both a code and an offset.
		if(ListEnemy.Count < 2) return;

		try{
			// Codes not listed spawn nothing but still advance prePosAdd.
			switch(ListEnemy[0])
			{
			case "JB":
				InitGold();
				break;
			case "CS":
				BeginNewCoinBlock();
				break;
			case "BC":
				InitBigGold();
				break;
			case "TQ":
				InitBall();
				break;
			case "FM":
				InitFlyBamboo();
				break;
			case "ZZ":
				InitSpider();
				break;
			case "BF":
				InitBat();
				break;
			case "DC":
				InitBlade();
				break;
			case "DZ":
				InitGroundBamboo();
				break;
			case "YH":
				InitGhost9();
				break;
			case "SK":
				initSkillBall();
				break;
			case "KL":
				InitRoadBone();
				break;
			case "TH":
				initTutorialHint();
				break;
			case "FB":
				InitDart();
				break;
			case "CW":
				InitCiWei();
				break;
			case "YJ":
				InitMagma();
				break;
			case "SL":
				InitShackle();
				break;
			case "TC":
				InitHammer();
				break;
			case "XG":
				InitDog();
				break;
            case "HXB":
                InitBoomerang();
                break;
            case "CL":
                InitGear();
                break;
			default:
				break;
			}	

			//设置为聚焦模式
			if(isNeedFocus)
			{
				//为0则当前生成的物品为聚焦物品..
				if(nextFocus == 0)
				{
					// Focus countdown: a hint with count 2 lowers it to 1 in its own call, the
					// next spawn lowers it to 0, and the spawn after that queues its focus target.
					// A value of -1 just turns focus off.
					Transform trTmp = GetFocusTarget();
					if(trTmp != null) TrFocus.Enqueue(trTmp);
					isNeedFocus = false;
				}
				else if(nextFocus > 0)
				{
					nextFocus --;
				}
				else if(nextFocus == -1)
				{
					isNeedFocus = false;
				}
			}
			// Advancing prePosAdd makes the next spacing relative to this entry. It is skipped
			// when an Init method throws.
			prePosAdd = curPosAdd;
		}
		catch(System.Exception e)
		{
			// An exception from an Init method is logged as a warning and does not propagate.
			Debug.LogWarning(" enemy show up " + e.Message);
		}
	}

	/// <summary>
	/// pre Inits the enemy.
	/// </summary>
	private void InitNextEnemy()
	{
		// Clears the gate before choosing the next group. In test mode the same stored group is
		// reloaded from PlayerPrefs.
		isInitPredefine = false;
		
		if(isTestingSingleGroup)
		{
			StrCurList = PlayerPrefs.GetString("TestScriptEnemy", string.Empty);
			InitPreDefine();
		}
		else
		{
			GetCurGroup();
		}
	}
	
	/// <summary>
	/// Starts the init upgrade tool.
	/// </summary>
	public void StartInitUpgradeTool()
	{
		//进度条模式无需添加道具
		if(PublicHolder.Instance.GlobalData.playGameMode != PlayGameMode.Purgatory)
		{
			// Integer Random.Range excludes the maximum, so outside Purgatory the first tool comes
			// at 50 to 499 s and the second at 80 to 999 s. Toilet paper is scheduled in every
			// mode at 40 to 79 s.
			Invoke("InitUpgradeTool1",Random.Range(50,500));
			
			Invoke("InitUpgradeTool2",Random.Range(80,1000));
		}
		
		Invoke("initToiletPaper",Random.Range(40,80));
	}
	
	/// <summary>
	/// Inits the toilet paper.
	/// </summary>
	private void initToiletPaper()
	{
		// Outside Gaming nothing is rescheduled, so the toilet-paper chain stops.
		if(PublicHolder.Instance.GlobalData.theGameState == GameState.Gaming)
		{
			CancelInvoke("initToiletPaper");
			if(!CSNinja.isChangingBG && CSNinja.singleNinja.theHornCD == null)//add for some 敏感,move to 当前位置 is riskque.
			{ 
                if(!CSNinja.singleNinja.isHaveRoll)
                {
                    // The height is an integer from -70 to 49, not taken from the prefab.
                    GameObject newItem = Instantiate(ObjToiletPaper,
                                                     new Vector3(GetStuffPos(),Random.Range(-70,50), ObjToiletPaper.transform.position.z),
                                                     Quaternion.identity) as GameObject;
                    CSItem_useful InteractionScript = newItem.GetComponent<CSItem_useful>();
                    InteractionScript.TrFollowTarget = GetLastTarget();
                    InteractionScript.disgap = curPosAdd - prePosAdd;
                    InitLastTarget();
                }
				// The next roll is scheduled 60 to 159 s later, even when the runner already has a
				// roll and nothing spawned.
				Invoke("initToiletPaper",Random.Range(60,160));
			}
			else
			{
				// Retries every 10 s while a background change or the horn cooldown is active.
				Invoke("initToiletPaper",10);//delay,prevent that the hid is available.
			}
		}
	}

	/// <summary>
	/// Inits the upgrade tool1.不收集锤道具的出现概率小,每场景60个以上．
	/// </summary>
	private void InitUpgradeTool1()
	{
		if(PublicHolder.Instance.GlobalData.theGameState == GameState.Gaming)
		{
			CancelInvoke("InitUpgradeTool1");
			if(!CSNinja.isChangingBG && CSNinja.singleNinja.theHornCD == null)
			{
                // With no hammer bonus, the method returns without rescheduling, so this tool does
                // not appear in that run.
                if(PublicHolder.Instance.GlobalData.TotalHammerAdd <= 0)   //如果第一次不成，反复无念头..
                    return;
				GameObject newItem = Instantiate(ObjUpgradeTool, new Vector3(GetStuffPos(),ObjUpgradeTool.transform.position.y, 
                                                                 ObjUpgradeTool.transform.position.z), Quaternion.identity) as GameObject;
				CSItem_useful InteractionScript = newItem.GetComponent<CSItem_useful>();
				InteractionScript.iToolTag = 0;
				InteractionScript.TrFollowTarget = GetLastTarget();
				InteractionScript.disgap = curPosAdd - prePosAdd;
                 InitLastTarget();
			}
			else
			{
				Invoke("InitUpgradeTool1",5);
			}
		}
	}
	
	/// <summary>
	/// Inits the upgrade tool2.金牌道具的出现几率比较大
	/// </summary>
	private void InitUpgradeTool2()
	{
		if(PublicHolder.Instance.GlobalData.theGameState == GameState.Gaming)
		{
			CancelInvoke("InitUpgradeTool2");
			if(!CSNinja.isChangingBG && CSNinja.singleNinja.theHornCD == null)
			{
				// Only tags of 1 or more spawn. A roll of -1 ends this chain without rescheduling.
				int index = GetTreasureRndNum();
				PublicHolder.Instance.GlobalData.Logger(" init upgrade tools rnd is " + index.ToString());
				if(index >= 1)
				{
					GameObject newItem = Instantiate(ObjUpgradeTool, new Vector3(GetStuffPos(),ObjUpgradeTool.transform.position.y, 
                                                                                    ObjUpgradeTool.transform.position.z),
                                                     Quaternion.identity) as GameObject;
					CSItem_useful InteractionScript = newItem.GetComponent<CSItem_useful>();
					InteractionScript.iToolTag = index;
					InteractionScript.TrFollowTarget = GetLastTarget();
					InteractionScript.disgap = curPosAdd - prePosAdd;
                    InitLastTarget();
				}
			}
			else
			{
				Invoke("InitUpgradeTool2",5);
			}
		}
	}

	///生成特殊的宝箱
	private void InitSpecialTreasure()
	{
		// Rolls one tag from the fixed special table and retries every 5 s while a background
		// change or horn cooldown blocks it.
		if(PublicHolder.Instance.GlobalData.theGameState == GameState.Gaming)
		{
			CancelInvoke("InitSpecialTreasure");
			
			if(!CSNinja.isChangingBG && CSNinja.singleNinja.theHornCD == null)
			{
				int index = GetSpecialTreasureRndNum();
				if(index >= 0)
				{
					GameObject newItem = Instantiate(ObjUpgradeTool, new Vector3(GetStuffPos(),ObjUpgradeTool.transform.position.y, 
                                                                                 ObjUpgradeTool.transform.position.z),
                                                     Quaternion.identity) as GameObject;
					CSItem_useful InteractionScript = newItem.GetComponent<CSItem_useful>();
					InteractionScript.iToolTag = index;
					InteractionScript.TrFollowTarget = GetLastTarget();
					InteractionScript.disgap = curPosAdd - prePosAdd;
                    InitLastTarget();
				}
			}
			else
			{
				Invoke("InitSpecialTreasure",5);
			}
		}
	}
	/// <summary>
	/// 新的调用..
	/// </summary>
	public void InitSpecialTreasureNew(int index)
	{
		// Rolls from the probability table at the given index. If a background change or horn
		// cooldown blocks it, it gives up without retrying.
		if(PublicHolder.Instance.GlobalData.theGameState == GameState.Gaming)
		{
			if(!CSNinja.isChangingBG && CSNinja.singleNinja.theHornCD == null)
			{
				int index1 = GetTerasureRndNumNew(index);
				if(index1 >= 0)
				{
					GameObject newItem = Instantiate(ObjUpgradeTool, new Vector3(GetStuffPos(),ObjUpgradeTool.transform.position.y, 
                                                                                 ObjUpgradeTool.transform.position.z), 
                                                     Quaternion.identity) as GameObject;
					CSItem_useful InteractionScript = newItem.GetComponent<CSItem_useful>();
					InteractionScript.iToolTag = index1;
					InteractionScript.TrFollowTarget = GetLastTarget();
					InteractionScript.disgap = curPosAdd - prePosAdd;
                    InitLastTarget();
				}
			}
		}
	}
	
	/// <summary>
	/// 随机取一个道具序号
	/// </summary>
	/// <returns>The treasure rnd number.</returns>
	private int GetTreasureRndNum()
	{
		// Rolls up to five times. A roll that lands in a band whose stock count is zero rolls
		// again; for example, 12 with MeatAndMilkNum at 0 rerolls.
		int leftNum = 5;
		int index = 0;

		while(leftNum > 0)
		{
			index = Random.Range(0,100);
			PublicHolder.Instance.GlobalData.Logger(" get treasure rnd num " + index.ToString());
			if(index >= 0 && index < 10)
			{
				if(PublicHolder.Instance.GlobalData.GetFeatherNum > 0)
				{
					return 1;
				}
			}
			
			else if(index >= 10 && index < 15)
			{
				if(PublicHolder.Instance.GlobalData.MeatAndMilkNum > 0)
				{
					return 2;
				}
			}
			
			else if(index >= 15 && index < 20)
			{
				if(PublicHolder.Instance.GlobalData.MeatAndMilkNum > 0)
				{
					return 3;
				}
			}
			
			else if(index >= 20 && index < 22)
			{
				if(PublicHolder.Instance.GlobalData.WeaponHammerNum > 0)
				{
					return 4;
				}
			}
			
			else if(index >= 22 && index < 24)
			{
				if(PublicHolder.Instance.GlobalData.WeaponHammerNum > 0)
				{
					return 5;
				}
			}
			
			else if(index >= 24 && index < 26)
			{
				if(PublicHolder.Instance.GlobalData.WeaponHammerNum > 0)
				{
					return 6;
				}
			}
			
			else if(index >= 26 && index < 28)
			{
				if(PublicHolder.Instance.GlobalData.WeaponHammerNum > 0)
				{
					return 7;
				}
			}
			//这时是空的
			else
			{
				// Rolls of 28 to 99 return -1 at once without using the remaining tries.
				return -1;
			}
			leftNum--;
			print(leftNum);
		}
		return -1;
	}
	
	//Get Special Treasure
	private int GetSpecialTreasureRndNum()
	{
		int index = 0;
		// Bands of 40, 30, 8, 5, 5, 5, 3, 3 and 1 cover 0 to 99: 0–39 gives 18, 40–69 gives 15,
		// 70–77 gives 10, 78–82 gives 17, 83–87 gives 11, 88–92 gives 12, 93–95 gives 13, 96–98
		// gives 14 and 99 gives 16.
		index = Random.Range(0,100);
		
		if(index >= 0 && index < 40)
		{
			return 18;
		}
		
		else if(index >= 40 && index < 70)
		{
			return 15;
		}
		else if(index >= 70 && index < 78)
		{
			return 10;
		}
		else if(index >= 78 && index < 83)
		{
			return 17;
		}
		else if(index >= 83 && index < 88)
		{
			return 11;
		}
		else if(index >= 88 && index < 93)
		{
			return 12;
		}
		else if(index >= 93 && index < 96)
		{
			return 13;
		}
		else if(index >= 96 && index < 99)
		{
			return 14;
		}
		else if(index >= 99)
		{
			return 16;
		}
		//这时是空的
		else
		{
			return -1;
		}
	}

	/// <summary>
	/// 重新采用概率组的来产生道具..
	/// </summary>
	/// <returns>The rnd number new.</returns>
	/// <param name="index">Index.</param>
	private int GetTerasureRndNumNew(int index)
	{
		// probabilitys holds band bounds, and returnNum holds the tag for each band. With bounds
		// {0,50,80,100} and tags {10,11,12}, a roll of 65 falls in [50,80) and returns 11. A
		// missing table or no matching band returns -1.
		int mRand = 0;
		int mReturn = -1;
		mRand = Random.Range(0,100);
		//首先检测数量..边界处理
		if(probabilityLists != null && probabilityLists.Count > index)
		{
				ProbabilityTable mProbabilityTable = probabilityLists[index];
				// The loop does not stop at the first match, so when bands overlap the last match
				// wins.
				for(int i = 0;i < mProbabilityTable.probabilitys.Length - 1; i++)
				{
					if(mRand >= mProbabilityTable.probabilitys[i] && mRand < mProbabilityTable.probabilitys[i + 1])
					{
						//最终结果
						mReturn = mProbabilityTable.returnNum[i];
					}
				}
		}
		return mReturn;
	}

	//在随机的出的时间里面来随机的生成对应的道具..
	private void CreateTreasureInPurgatory()
	{
		// Only even level indexes schedule a treasure, using table index/2. Index 4 uses table 2
		// and waits a random time between its start and end times.
		int mTime = mySpliter.Cur_index;
		if(mTime%2==0)
		{
			//0-1,2-3,4-5
			useIndex = mTime/2;
			if(probabilityLists.Count > useIndex)
			{
				ProbabilityTable mTable = probabilityLists[useIndex];
				float mRanTime = Random.Range(mTable.ranStartTime,mTable.ranEndTime);
				Invoke("DealyCreateTreasureInP",mRanTime);
			}
		}
	}

	/// <summary>
	/// Invoked by name and uses useIndex as it stands when the timer fires.
	/// </summary>
	private void DealyCreateTreasureInP()
	{
		InitSpecialTreasureNew(useIndex);
	}

	/// <summary>
	/// Cancels every Invoke scheduled on this component, including the item timers, the horn
	/// continuation and a pending StartInitEnemy poll.
	/// </summary>
	public void EndInitAllStuff()
	{
		//cancel all the invokes
		this.CancelInvoke();
	}

	/// <summary>
	/// A int value splitor.
	/// </summary>
    public class IntSpliter
    {
        /// <summary>
        /// The default constructor leaves _words null, so GetCurrent fails until ResetContent is
        /// called.
        /// </summary>
        public IntSpliter() { _cur_index = 0; }
        public IntSpliter(string _content, params char[] _seperator)
        {
            ResetContent(_content, _seperator);
        }

        public int Cur_index { get { return _cur_index; } }

        public bool HasReachEnd
        {
            get
            {
                // True once the index has moved past the last id, or when no ids are loaded.
                return _words == null || _cur_index >= _words.Length;
            }
        }
		
		/// <summary>
		/// Resets the content.
		/// </summary>
		/// <param name='_content'>
		/// _content.
		/// </param>
		/// <param name='_seperator'>
		/// _seperator.
		/// </param>
        public void ResetContent(string _content, params char[] _seperator)
        {
            // split all into word array
            string[] words = _content.Split(_seperator);

            if (words == null || words.Length <= 0)
            {
                _words = null;
            }
            else
            {
                _words = new int[words.Length];
                for (int i = 0; i < words.Length; i++)
                {
					// An id that is not a number is stored as -1.
					if(!int.TryParse(words[i],out _words[i])) _words[i] = -1;
                }
            }
			//reset to 1 means new and skip the tutorial.
			if(CSNinja.singleNinja.iskip == 1){
				// When the runner's iskip is 1, reading starts at the fifth id (index 4) instead
				// of the first.
				setCurIndex(4);
			}else{
				First();
			}
        }
		
		//指定当前的关卡．
		public void setCurIndex(int index){
			_cur_index = index;
		}
		/// <summary>
		/// Firsts this instance.
		/// </summary>
        public void First()
        {
            _cur_index = 0;
        }
		
		/// <summary>
		/// Nexts this instance.
		/// </summary>
        public void Next()
        {
            _cur_index++;
        }
		
		/// <summary>
		/// Gets the current.
		/// </summary>
		/// <returns>
		/// The current.
		/// </returns>
		/// <param name='_word'>
		/// _word.
		/// </param>
        public bool GetCurrent(out int _word)
        {
            // Past the end it returns false and -1, and StartInitEnemy uses that result to wrap
            // back to the first id.
            if (_words == null || _cur_index >= _words.Length)
            {
                _word = -1;
                return false;
            }
            else
            {
                _word = _words[_cur_index];
            }

            return true;
        }

        private int[] _words;
        private int _cur_index;
    }
}
