/*
 * Runs the dragon screen opened from the menu. It has a draggable carousel of dragon heads with
 * inertia and snap-to-centre, a detail panel for the centred dragon, and server round trips for
 * unlock, select, level-up, feed, feed-reward and evolve. Update reads touch input and moves
 * TrItemsContainer, and CheckListPos scales each item by its distance to TrShowPos. Once motion
 * stops, CheckDragonPos picks the centred slot and ShowDragon fills the panel. Each server action
 * first calls client.HeartBeat; on failure it subscribes a reconnect handler, otherwise it calls
 * that handler directly. The handler then subscribes the response event and sends the request, and
 * the response handler unsubscribes itself and writes the parsed row into GlobalData.
 */
using UnityEngine;
using System;
using DataFormat;
using System.Collections.Generic;
using System.Text;
using MobileClient;
using UnityEngine.UI;

/// <summary>
/// Dragon indexes run 0 to 4 throughout. The matching DragonName is index + 1, and
/// GlobalData.DragonList is indexed by DragonName, so dragon index i lives at DragonList[i + 1].
/// </summary>
public class CSDragonControl : MonoBehaviour
{
    /// <summary>
    /// Update ignores all input and timers until ShowSelf sets this to true.
    /// </summary>
    public bool isShowingSelf = false;

    /// <summary>
    /// Carousel objects indexed by dragon index. ShowSelf copies them into ListSelectItems in the
    /// order given by ListIntItems.
    /// </summary>
    public GameObject[] ObjItems;
    /// <summary>
    /// Items in carousel slot order. iListPos, and every scale test in Update, CheckDragonPos and
    /// ClickChooseDragon, index into this list.
    /// </summary>
    public List<GameObject> ListSelectItems;
    /// <summary>
    /// Maps a carousel slot to a dragon index. ShowSelf fills it with 0..4, so slot i shows dragon
    /// i.
    /// </summary>
    public List<int> ListIntItems;

    /// <summary>
    /// World-space centre mark. Each item's world-x distance from it drives that item's
    /// enlargement, tilt and lift.
    /// </summary>
    public Transform TrShowPos;

    /// <summary>
    /// World-x radius around TrShowPos inside which items are enlarged. CheckListPos and ShowSelf
    /// divide by it, so it must be non-zero.
    /// </summary>
    public int intShowDis;
    /// <summary>
    /// Local y lift an item gets when it sits exactly on TrShowPos; it falls off linearly to 0 at
    /// intShowDis.
    /// </summary>
    public int intYoffset;

    /// <summary>
    /// Parent of all carousel items. Scrolling only changes its local x, which is kept between
    /// ILeftValue and IRightValue.
    /// </summary>
    public Transform TrItemsContainer;
    Ray ray;
    /// <summary>
    /// Container position recorded when a drag starts on the scroll area.
    /// </summary>
    public Vector3 preContainerPos;
    /// <summary>
    /// Mouse x at press time. On release, a total travel of more than 30 pixels from it counts as a
    /// swipe rather than a tap.
    /// </summary>
    public float preMousePos;
    /// <summary>
    /// Mouse x of the previous frame while dragging. The per-frame drag delta and the release speed
    /// are both measured from it.
    /// </summary>
    public float curMousePos;

    /// <summary>
    /// True only after a press whose ray hit a collider tagged "scrollArea". It gates dragging and
    /// the release logic, so presses elsewhere do not scroll.
    /// </summary>
    bool isTouchArea = false;
    /// <summary>
    /// Release velocity in pixels per second, taken from the last frame's mouse delta only.
    /// </summary>
    public float speed;
    /// <summary>
    /// Inertia speed in local units per second. It starts at half the release speed capped at 600
    /// and decays toward 0 each frame; below 80 the inertia ends and snapping begins.
    /// </summary>
    public float flStopDis;

    /// <summary>
    /// Inertia moving the container toward +x, set by a rightward swipe. CheckListPos clears it
    /// when the right bound is hit.
    /// </summary>
    public bool isSpeedDown = false;
    /// <summary>
    /// Inertia moving the container toward -x, set by a leftward swipe. CheckListPos clears it when
    /// the left bound is hit.
    /// </summary>
    public bool isSpeedUp = false;

    /// <summary>
    /// Left scroll bound, derived in ShowSelf as IRightValue - 70 * Count.
    /// </summary>
    public int ILeftValue;
    /// <summary>
    /// Right scroll bound, and also the container x that corresponds to slot 0 being nearest the
    /// centre side.
    /// </summary>
    public int IRightValue;

    /// <summary>
    /// Local x spacing between neighbouring items at layout time; slot i is placed at i *
    /// IitemSpace.
    /// </summary>
    public int IitemSpace;

    //show treasure
    public bool isTreasureMove = false;
    /// <summary>
    /// Carousel slot currently being snapped to or treated as selected. Its dragon index is
    /// ListIntItems[iListPos].
    /// </summary>
    public int iListPos = 0;
    /// <summary>
    /// Copy of iListPos taken on every mouse release.
    /// </summary>
    public int iPrePos = 0;
    /// <summary>
    /// Multiplier on snap speed. Each frame the container moves distance * Time.deltaTime * factor
    /// toward centring the target item.
    /// </summary>
    public int factor;

    /// <summary>
    /// Extra scale at the exact centre, so an item peaks at 1 + flEnlargeFactor. Scale &gt;= 1 +
    /// flEnlargeFactor / 2, meaning within half of intShowDis of the centre, counts as centred.
    /// </summary>
    public float flEnlargeFactor;

    /// <summary>
    /// Declared here; the shown methods never read or write it.
    /// </summary>
    bool isCharacterMove = false;

    /// <summary>
    /// Local position this panel takes after ShowSelf parents it under the main camera.
    /// </summary>
    public Vector3 vPosOnCamera;

    public Transform Tr_DragonState;
    public PackedSprite PS_DragonState;
    public Transform TrDragonSelect;
    /// <summary>
    /// ShowDragon shows at most one of these lock panels, by scale one versus zero, according to
    /// the locked dragon's unlock type.
    /// </summary>
    public Transform TrDragonLockByMoney;
	public Transform TrDragonLockByPiece;
	public Transform TrDragonLockBy7Days;
    public Transform TrDragonBuyBtn;
    public SpriteText STDragonCurPiece;
    public PackedSprite PS_DragonMoneyLogo;
    public CCNumericSprite ST_DragonCost;
    /// <summary>
    /// One lock badge per dragon index, shown or hidden by scale in CheckDragonLockState.
    /// </summary>
    public PackedSprite[] PSDragonLockLogo;
    /// <summary>
    /// One in-use badge per dragon index. Frame 1 marks the equipped dragon and frame 0 the others.
    /// </summary>
    public PackedSprite[] PSDragonUseState;

    public Transform TrDragonNewLogo;
    public SpriteText STDragonScore;
    public SpriteText STDragonDis;
    public SpriteText STDragonDes;
    public SpriteText STCuteDragonSkill;
    /// <summary>
    /// Texture instance owned by this component and put on the shown dragon model. It is destroyed
    /// before each replacement and when leaving the screen.
    /// </summary>
    Texture2D thePic;
    /// <summary>
    /// Last texture asset loaded from Resources; it is unloaded once thePic has been instantiated
    /// from it.
    /// </summary>
    UnityEngine.Object picDragon;
    public SpriteText STDragonSelectState;
    public SpriteText STDragonSkill;

    #region DragonFeed
    public SpriteText STDragonFeed;
    public Transform TrDragonSelected;
    public Transform TrAllFeedStates;
    /// <summary>
    /// One panel per feed state 0..3. ShowFeedOutlook activates only the one matching the state.
    /// </summary>
    public Transform[] TrFeedDragonState;
    public SpriteText STTimeLeft;
    public SpriteText STFeedNumLeft;
    /// <summary>
    /// True only while feed state 1, waiting for the reward, is shown. Update then refreshes the
    /// countdown text.
    /// </summary>
    bool isFindingTreasure = false;
    public GameObject ObjReward;
    /// <summary>
    /// Reward type to amount for the reward dialog. It is cleared before each feed action and
    /// filled by AddRewardToDic.
    /// </summary>
    Dictionary<int, int> DicReward = new Dictionary<int, int>();
    #endregion

    #region DragonLevelUp
    public SpriteText txFlyBonusValue;
    public SpriteText txFlyBonusNextValue;
    public SpriteText txFeedBonusValue;
    public SpriteText txFeedBonusNextValue;
    public GameObject BtnBeastLvUp;
    public GameObject levelupItem1;
    public GameObject levelupItem2;
    public GameObject levelupItem3;
    public SpriteText txItem1Value;
    public SpriteText txItem2Value;
    public SpriteText txItem3Value;
    public SpriteText fullLevelTips;
    public SpriteText levelTips;
    public GameObject btnContent;
    public GameObject doLevelupBtn;
    public GameObject levelUpDisable;
    public SpriteText txItem1CurValue;
    public SpriteText txItem2CurValue;
    public SpriteText txItem3CurValue;
    public GameObject goItem1FinishoMark1;
    public GameObject goItem1FinishoMark2;
    public GameObject goItem2FinishoMark1;
    public GameObject goItem2FinishoMark2;
    public GameObject goItem3FinishoMark1;
    public GameObject goItem3FinishoMark2;

    /// <summary>
    /// Level-keyed table of fly and feed bonus percentages, with one column per dragon.
    /// </summary>
    private DragonAdditionTable dragonAddTable;
    /// <summary>
    /// Level-keyed table of level-up material costs: meat and milk per dragon, feather for the
    /// fourth.
    /// </summary>
    private DragonUsedTable dragonUsedTable;

    /// <summary>
    /// Prefab spawned under this panel when level-up materials are short.
    /// </summary>
    public GameObject TipDlg;

    /// <summary>
    /// Dragon index last passed to ShowDragon. Level-up and evolve requests, their effects and
    /// OnEnable all use it.
    /// </summary>
    int m_nBeastPos = 0;
    #endregion

    public GameObject ObjUpEffect_Dragon;

    /// <summary>
    /// DragonList entry of the dragon shown by ShowDragon. The feed logic reads its counters and
    /// timers.
    /// </summary>
    CSGlobalData.DragonProperty CurrentDraon = null;

    /// <summary>
    /// DragonName in use when the screen opened. ClickDragonBackToShop compares it to decide
    /// whether the server must be told of a new selection.
    /// </summary>
    byte preDragon;

    public SpriteText STDragonLv;
    public Transform TrDragonLv;

    public CSReuseablePicture PSDragonName;

    #region evolve
    public Transform[] TrBtnEn;
    public Transform[] TrBtnDis;
    public Transform[] TrItems;
    public Text[] STDescribe;
    public Text DrgonDesEvolveText;
    public CSReuseablePicture materialEvolve;
    public CSReuseablePicture materialNameEvolve;
    public Text haveMatrialNumText;
    public Text totalMatrialNumText;
    public Text maxLevelText;
    public Text abilityText;
    public GameObject ObjEvolveButton;
    public GameObject ObjTreasure;
    public GameObject ObjBlackButton;
    public GameObject[] LCs;
    public CSReuseablePicture[] PSDragonHeads;
    /// <summary>
    /// Number of carousel slots in play: 5 in the main view, 4 in the evolve view, where the fifth
    /// item is hidden.
    /// </summary>
    int Count = 5;
    /// <summary>
    /// True while the evolve tab is active. It switches textures and head sprites to their evolved
    /// names and changes lock badges to show evolve status.
    /// </summary>
    bool isShowEvolve = false;
    public GameObject ObjLackMaterial;
    public GameObject ObjLowLevel;

    #endregion

    /// <summary>
    /// Runs before Start, so both tables are cached before ShowSelf triggers Do_UpdateData. A
    /// missing manager or table is only logged.
    /// </summary>
    void Awake()
    {
        // TableManager comes from the SystemEnv service registry; each table is then fetched by
        // its type.
        TableManager tableMgr = SystemEnv.GetInstance().GetManager<TableManager>();

        if(null == tableMgr)
        {
            PublicHolder.Instance.GlobalData.Logger("tableMgr == null",true);
        }
        dragonAddTable = tableMgr.GetTable<MobileClient.DragonAdditionTable>();

        if(null == dragonAddTable)
        {
            PublicHolder.Instance.GlobalData.Logger("DragonAdditionTable == null",true);
        }
        dragonUsedTable = tableMgr.GetTable<MobileClient.DragonUsedTable>();

        if(null == dragonUsedTable)
        {
            PublicHolder.Instance.GlobalData.Logger("DragonUsedTable == null",true);
        }
    }
    // Use this for initialization
    void Start()
    {
        // Tab 0, the main view, is shown first; ShowBtn also refreshes the head sprites for the
        // current Count.
        ShowBtn(0);
        ShowSelf();

        // Hides the menu's top-left group while this panel is open. OnClickDragonBackToShop shows
        // it again.
        CSBtnManager.singleBtnManager.TrMenu_LeftUp.gameObject.SetActive(false);
    }
    // Update is called once per frame
    void Update()
    {
        // All carousel and feed-timer work is limited to the Menu game state and to after ShowSelf
        // has run.
        if ((int)PublicHolder.Instance.GlobalData.theGameState == (int)GameState.Menu)
        {
            if (isShowingSelf)
            {
                #region DragonFeed
                // Feed countdown refresh, active only in feed state 1.
                if (isFindingTreasure)
                {
                    if (CurrentDraon != null)
                    {
                        // Refreshes every 30th frame. An empty string from GetTimeLeft means the
                        // wait is over, so ShowFeedState recomputes which feed panel to show.
                        if (Time.frameCount % 30 == 0)
                        {
                            string strLeft = CurrentDraon.GetTimeLeft();
                            if (string.IsNullOrEmpty(strLeft))
                            {
                                ShowFeedState();
                            }
                            else
                            {
                                STTimeLeft.Text = strLeft;
                            }
                        }
                    }
                    else
                    {
                        // Without a current dragon there is nothing to count down, so the timer
                        // flag is dropped.
                        isFindingTreasure = false;
                    }
                }
                #endregion

                // Press: only a hit on a "scrollArea" collider starts a drag.
                if (Input.GetMouseButtonDown(0))
                {
                    ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                    RaycastHit theHit;
                    if (Physics.Raycast(ray, out theHit, Mathf.Infinity))
                    {
                        // Any running inertia or snap is cancelled so the finger takes direct
                        // control of the container.
                        if (theHit.collider.tag == "scrollArea")
                        {                                                    
                            isSpeedUp = false;
                            isSpeedDown = false;
                            isTreasureMove = false;
                            preContainerPos = TrItemsContainer.transform.localPosition;
                            preMousePos = Input.mousePosition.x;
                            curMousePos = Input.mousePosition.x;

                            isTouchArea = true;
                        }
                    }
                }
                // Held: inertia is suppressed on every held frame, even when the press began
                // outside the scroll area.
                if (Input.GetMouseButton(0))
                {
                    isSpeedUp = false;
                    isSpeedDown = false;

                    if (isTouchArea)
                    {
                        // Items are rescaled for the container's current position before it moves
                        // this frame.
                        CheckListPos();

						// Drag ratio of 0.4: a 100-pixel finger move shifts the container 40 local
						// units.
						float theOffset = (Input.mousePosition.x - curMousePos)*0.4f;
                        curMousePos = Input.mousePosition.x;
                        TrItemsContainer.transform.localPosition += new Vector3(theOffset, 0, 0);
                        // Hard clamp to the scroll range after every drag step.
                        if (TrItemsContainer.localPosition.x > IRightValue)
                        {
                            TrItemsContainer.localPosition = new Vector3(IRightValue, TrItemsContainer.localPosition.y, TrItemsContainer.localPosition.z);
                        }
                        if (TrItemsContainer.localPosition.x < ILeftValue)
                        {
                            TrItemsContainer.localPosition = new Vector3(ILeftValue, TrItemsContainer.localPosition.y, TrItemsContainer.localPosition.z);
                        }
                    }
                }
                // Release: decides between inertia (swipe) and no inertia (tap). In both cases
                // CheckDragonPos later settles the selection.
                if (Input.GetMouseButtonUp(0))
                {
                    iPrePos = iListPos;
                    if (isTouchArea)
                    {
                        // Example: a last-frame move of 12 pixels over 0.016 s gives a speed of
                        // 750.
                        speed = (Input.mousePosition.x - curMousePos) / Time.deltaTime ;
                        isSpeedUp = false;
                        isSpeedDown = false;
                        // Total travel of 30 pixels or less is a tap, so neither inertia flag is
                        // set.
                        if (Mathf.Abs(Input.mousePosition.x - preMousePos) > 30)
                        {
                            // A rightward or zero speed sets isSpeedDown (container moves +x); a
                            // leftward speed sets isSpeedUp (container moves -x).
                            if (speed >= 0)
                            {
                                isSpeedDown = true;
                            }
                            else
                            {
                                isSpeedUp = true;
                            }
                        }
                        // Example: speed 750 gives 375. Speed -2000 gives 1000, which is capped at
                        // 600.
                        flStopDis = Mathf.Abs(speed) * 0.5f;
                        if (flStopDis > 600)
                        {
                            flStopDis = 600;
                        }
                        isTouchArea = false;

                        // Delayed check; CheckDragonPos re-invokes itself every 0.1 s until
                        // inertia and snapping have stopped.
                        Invoke("CheckDragonPos",0.1f);

                    }
                }
                // Leftward inertia: the container's x falls until the speed decays below 80.
                if (isSpeedUp)
                {
                    CheckListPos();
                    // iTween.FloatUpdate eases flStopDis toward 0 at rate 3 each frame.
                    flStopDis = iTween.FloatUpdate(flStopDis, 0, 3f);                    
                    
                    if (flStopDis > 80)
                    {
                        // Speed is in units per second, so it is scaled by Time.deltaTime.
                        // Example: 300 * 0.02 moves 6 units this frame.
                        TrItemsContainer.localPosition -= new Vector3(flStopDis * Time.deltaTime, 0, 0);
                    }
                    else
                    {
                        // Once slow, the first enlarged item is searched from the last slot down
                        // to slot 1. That slot becomes the snap target and inertia ends either
                        // way.
                        for(int i=(Count-1); i>0; --i)
                        {
                            if(ListSelectItems[i].transform.localScale.x > 1.0f)
                            {
                                iListPos = i;
                                isTreasureMove = true;
                                break;
                            }
                        }
                        isSpeedUp = false;
                    }
                }
                // Rightward inertia mirrors the branch above with the opposite sign.
                if (isSpeedDown)
                {
                    CheckListPos();
                    flStopDis = iTween.FloatUpdate(flStopDis, 0, 3f);

                    if (flStopDis > 80)
                    {
                        TrItemsContainer.localPosition += new Vector3(flStopDis * Time.deltaTime, 0, 0);
                    }
                    else
                    {
                        // Here the search runs from slot 0 upward, so the leftmost enlarged item
                        // is chosen.
                        for (int i = 0; i < Count; ++i)
                        {
                            if (ListSelectItems[i].transform.localScale.x > 1.0f)
                            {
                                iListPos = i;
                                isTreasureMove = true;
                                break;
                            }
                        }
                        isSpeedDown = false;
                    }
                }

                // Snap: moves the container until the target item's world x is within 5 units of
                // TrShowPos.
                if (isTreasureMove)
                {
                    // Target right of centre, so the container moves -x. The step uses the full 3D
                    // distance between item and centre mark, not just the x gap.
                    if (ListSelectItems[iListPos].transform.position.x - TrShowPos.position.x > 5.0f)
                    {
                        // Example: distance 20, deltaTime 0.02, factor 5 gives a 2-unit step, so
                        // the approach slows as the gap closes.
                        TrItemsContainer.localPosition -= new Vector3((ListSelectItems[iListPos].transform.position - TrShowPos.position).magnitude * Time.deltaTime * factor, 0, 0);
                    }
                    else if (ListSelectItems[iListPos].transform.position.x - TrShowPos.position.x < -5.0f)
                    {
                        TrItemsContainer.localPosition += new Vector3((ListSelectItems[iListPos].transform.position - TrShowPos.position).magnitude * Time.deltaTime * factor, 0, 0);
                    }
                    else
                    {
                        // Within ±5 units the snap is finished; the container is not nudged to an
                        // exact match.
                        isTreasureMove = false;
                    }
                    // Rescales after the move so item sizes follow the container.
                    CheckListPos();
                }
            }
        }
    }

    /// <summary>
    /// Recomputes each item's scale, tilt and lift from its distance to TrShowPos, then enforces
    /// the scroll bounds. Update, CheckListPos callers and showSwitch rely on these scales to tell
    /// which item is centred.
    /// </summary>
    void CheckListPos()
    {
        // Items are reshaped only while the container is inside its range. An out-of-range frame
        // is first clamped below and reshaped on the next call.
        if (TrItemsContainer.localPosition.x <= IRightValue && TrItemsContainer.localPosition.x >= ILeftValue)
        {
            for (int i = 0; i < Count; i++)
            {
	            // Outside intShowDis an item returns to its neutral shape: scale 1, no rotation, y
	            // 0.
	            if (Mathf.Abs(ListSelectItems[i].transform.position.x - TrShowPos.position.x) > intShowDis)
	            {
	                ListSelectItems[i].transform.localScale = Vector3.one;
	                ListSelectItems[i].transform.localEulerAngles = Vector3.zero;
	                ListSelectItems[i].transform.localPosition = new Vector3(ListSelectItems[i].transform.localPosition.x, 0, ListSelectItems[i].transform.localPosition.z);
	
	            }
	            else
	            {
	                // t = (intShowDis - distance) / intShowDis runs from 1 at the centre to 0 at
	                // the edge. Example: intShowDis 100, distance 25, flEnlargeFactor 0.5 gives t
	                // = 0.75, scale 1.375, tilt 22.5° and y = 0.75 * intYoffset.
	                ListSelectItems[i].transform.localScale = Vector3.one * (1 + (intShowDis - Mathf.Abs(ListSelectItems[i].transform.position.x - TrShowPos.position.x)) / intShowDis * flEnlargeFactor);
	                ListSelectItems[i].transform.localEulerAngles = new Vector3(0, 0, (intShowDis - Mathf.Abs(ListSelectItems[i].transform.position.x - TrShowPos.position.x)) / intShowDis * 30.0f);
	                ListSelectItems[i].transform.localPosition = new Vector3(ListSelectItems[i].transform.localPosition.x, (intShowDis - Mathf.Abs(ListSelectItems[i].transform.position.x - TrShowPos.position.x)) / intShowDis * intYoffset, ListSelectItems[i].transform.localPosition.z);                
	            }
	
            }
        }
        // Hitting the right bound ends rightward inertia, and the left bound ends leftward
        // inertia. This keeps the container from pushing past the wall every frame.
        if (TrItemsContainer.localPosition.x > IRightValue)
        {
            isSpeedDown = false;
            TrItemsContainer.localPosition = new Vector3(IRightValue, TrItemsContainer.localPosition.y, TrItemsContainer.localPosition.z);                
           
        }
        if (TrItemsContainer.localPosition.x < ILeftValue)
        {
            isSpeedUp = false;
            TrItemsContainer.localPosition = new Vector3(ILeftValue, TrItemsContainer.localPosition.y, TrItemsContainer.localPosition.z);                
        }
    }

    /// <summary>
    /// Settles the selection once the carousel is still. It picks the first centred slot, or an end
    /// slot if none is centred, starts a snap to it and shows that dragon.
    /// </summary>
    void CheckDragonPos()
    {
        // Polls every 0.1 s until inertia and snapping are both over.
        if(isTreasureMove || isSpeedUp || isSpeedDown)
        {
            Invoke("CheckDragonPos",0.1f); 
        }
        else
        {
            bool flag = false;
            for(int i=0; i<Count; ++i)
            {
                // Scale at least 1 + flEnlargeFactor / 2 means the item is within half of
                // intShowDis of the centre.
                if(ListSelectItems[i].transform.localScale.x >= (1.0f+flEnlargeFactor*0.5f))
                {
                    flag = true;

                    iListPos = i;
                    isTreasureMove = true;
                    break;
                }
            }
            // Nothing is centred: snap to an end slot according to which half of the range the
            // container sits in.
            if(!flag)
            {
                // Example: IRightValue 140 and Count 5 give ILeftValue -210 and a midpoint of -35.
                // A container x above -35 snaps to slot 0, otherwise to the last slot.
                if(TrItemsContainer.localPosition.x > (ILeftValue+IRightValue)*0.5f)
                {
                    iListPos = 0;
                }
                else
                {
                    iListPos = Count-1;
                }
                isTreasureMove = true;
            }
            // Passes false, so ShowDragon returns early when the handler already holds this
            // dragon, avoiding a redundant rebuild.
            ShowDragon(ListIntItems[iListPos], false);
        }
    }

    /// <summary>
    /// Loads dragon iDragon into the shared handler, then shows its carousel item and appends it to
    /// ListIntItems only when HavePiece is above 0; otherwise the item is hidden by zero scale.
    /// </summary>
    void CheckDragonUnlockState(int iDragon)
    {
        PublicHolder.Instance.GlobalData.dragonHandler.HandleDragon((DragonName)(iDragon + 1));

        if (PublicHolder.Instance.GlobalData.dragonHandler.HavePiece > 0)
        {
            ObjItems[iDragon].transform.localScale = Vector3.one;
            ListIntItems.Add(iDragon);
        }
        else
        {
            ObjItems[iDragon].transform.localScale = Vector3.zero;
        }
    }
    /// <summary>
    /// Returns the carousel slot showing dragon index iValue among the first Count slots, or 0 when
    /// it is not found.
    /// </summary>
    int FindTreasurePos(int iValue)
    {
        for (int i = 0; i < Count; i++)
        {
            if (ListIntItems[i] == iValue)
            {
                return i;
            }
        }
        return 0;
    }

    /// <summary>
    /// Invoked 0.05 s after ShowSelf to set the name sprite for the initially selected slot again.
    /// </summary>
    void FirstSetHead()
    {
        string name = getName(iListPos);
        PSDragonName.DoAnim(name, false);
    }

    /// <summary>
    /// Builds the carousel for the first display. It fills the slot lists, computes the left bound,
    /// shows the equipped dragon, lays out and shapes the items, attaches the panel to the camera
    /// and refreshes the lock badges.
    /// </summary>
    void ShowSelf()
    {
        isShowingSelf = true;

        ListSelectItems.Clear();
        ListIntItems.Clear();
        // Fixed order: slot i is dragon i, so slot and dragon index coincide while this list is
        // unchanged.
        ListIntItems = new List<int>() { 0, 1, 2, 3, 4 };
        ListIntItems.Sort();

        for (int i = 0; i < Count; i++)
        {
            ListSelectItems.Add(ObjItems[ListIntItems[i]]);
        }

        // Each slot adds 70 units of scroll range. Example: IRightValue 140 with 5 slots gives
        // ILeftValue -210, and with 4 slots -140.
        ILeftValue = IRightValue - 70 * Count;

        // Starts on the equipped dragon; DragonName minus 1 turns it into a dragon index.
        iListPos = FindTreasurePos((int)PublicHolder.Instance.GlobalData.ninjaInUse.DragonName - 1);
        preDragon = (byte)PublicHolder.Instance.GlobalData.ninjaInUse.DragonName;

        // isRequireChange true forces a full rebuild of the panel for the starting dragon.
        ShowDragon(iListPos,true);
        Invoke("FirstSetHead",0.05f);

        // Snaps the carousel to iListPos on the first Update frames.
        isTreasureMove = true;

        //set up  
        for (int i = 0; i < Count; i++)
        {
            // Initial layout from local x 0 in steps of IitemSpace; the container's own position
            // decides which item is near TrShowPos.
            ListSelectItems[i].transform.localPosition = new Vector3((0 + i * IitemSpace), 0, 0);
        }
        for (int i = 0; i < Count; i++)
        {
			if (Mathf.Abs(ListSelectItems[i].transform.position.x - TrShowPos.position.x) > intShowDis)
	        {
	            ListSelectItems[i].transform.localScale = Vector3.one;
	            ListSelectItems[i].transform.localPosition = new Vector3(ListSelectItems[i].transform.localPosition.x, 0, ListSelectItems[i].transform.localPosition.z);
	
	        }
	        else
	        {
	            // This first pass uses t without flEnlargeFactor (scale up to 2) and no tilt.
	            // CheckListPos overwrites the shapes on the first snap frame.
	            ListSelectItems[i].transform.localScale = Vector3.one * (1 + (intShowDis - Mathf.Abs(ListSelectItems[i].transform.position.x - TrShowPos.position.x)) / intShowDis);
	            ListSelectItems[i].transform.localPosition = new Vector3(ListSelectItems[i].transform.localPosition.x, (intShowDis - Mathf.Abs(ListSelectItems[i].transform.position.x - TrShowPos.position.x)) / intShowDis * intYoffset, ListSelectItems[i].transform.localPosition.z);                
	        }      
        }
        // Parents the panel under the main camera so it stays fixed on screen at vPosOnCamera.
        transform.parent = Camera.main.transform;
        transform.localPosition = vPosOnCamera;

        CheckDragonLockState();

        // The "new" badge shows while the "DragonNewSatan" key still holds "0" and that dragon is
        // locked. ShowDragon sets the key to "1" when a fish-unlocked dragon is displayed.
        if (CSDataTool.Instance.GetString("DragonNewSatan", "0", true) == "0" && PublicHolder.Instance.GlobalData.DragonList[(int)DragonName.Satan].IsLocked)
        {
            TrDragonNewLogo.localScale = Vector3.one;
        }

        // Leaves the shared handler set to DragonName.Nothing after setup.
        PublicHolder.Instance.GlobalData.dragonHandler.HandleDragon(DragonName.Nothing);
    }

    /// <summary>
    /// Head-button handlers: each snaps the carousel to the slot of one dragon index (0 to 4).
    /// </summary>
    void ClickDragon1()
    {
        TreasureToShowPos(FindTreasurePos(0));
    }
    void ClickDragon2()
    {
        TreasureToShowPos(FindTreasurePos(1));
    }
    void ClickDragon3()
    {
        TreasureToShowPos(FindTreasurePos(2));
    }
    void ClickDragon4()
    {
        TreasureToShowPos(FindTreasurePos(3));
    }
    void ClickDragon5()
    {
        TreasureToShowPos(FindTreasurePos(4));
    }
    /// <summary>
    /// Starts a snap to slot pos; CheckListPos reshapes the items as the container moves.
    /// </summary>
    void TreasureToShowPos(int pos)
    {
        isTreasureMove = true;
        iListPos = pos;
    }
    /// <summary>
    /// Choose button: waits for motion to stop, then tries to equip, or unlock, the centred dragon
    /// through ChangeDragon.
    /// </summary>
    void ClickChooseDragon()
    {
        if(isTreasureMove || isSpeedUp || isSpeedDown)
        {
            // Retries every 0.1 s until the carousel is still, so the centred slot is reliable.
            Invoke("ClickChooseDragon",0.1f);
        }
        else
        {
            // If no item is centred, iListPos keeps its previous value.
            for(int i=0; i<Count; ++i)
            {
                if(ListSelectItems[i].transform.localScale.x >= (1.0f+flEnlargeFactor*0.5f))
                {
                    iListPos = i;
                    break;
                }
            }

            // ChangeDragon works on whatever dragon the shared handler holds, so the handler is
            // loaded first.
            PublicHolder.Instance.GlobalData.dragonHandler.HandleDragon((DragonName)(ListIntItems[iListPos] + 1));

            ChangeDragon();
        }
    }
    void BlackATo0()
    {
        CSNinja.singleNinja.theBlack.SetActive(false);
    }
    /// <summary>
    /// Equips the handler's dragon, or for a locked dragon routes to the action its unlock check
    /// requires.
    /// </summary>
    public void ChangeDragon()
    {
        if (PublicHolder.Instance.GlobalData.dragonHandler.IsLocked)
        {
            // This dragon is not unlocked here: it opens the lottery interface and hides this
            // panel. OnEnable refreshes the panel when it is shown again.
            if (PublicHolder.Instance.GlobalData.dragonHandler.Name == DragonName.Satan)
            {
                // Ignored while the button manager's cooldown is active; DisableBtn starts a new
                // 0.5 s cooldown.
                if (CSBtnManager.singleBtnManager.isBtnNotWork)
                {
                    return;
                }
                CSBtnManager.singleBtnManager.DisableBtn(0.5f);
                CSBtnManager.singleBtnManager.showLotteryInterface(false);
                gameObject.SetActive(false);
                return;
            }

            // Result codes: 0 sends an unlock request; -2, -3 and -5 open the currency purchase
            // dialog with modes 1, 0 and 3; -4 shows a piece count. -1 leaves the switch and
            // continues into the equip steps below.
            int checkResult = PublicHolder.Instance.GlobalData.dragonHandler.CheckUnlockCondition();
            switch (checkResult)
            {
                case 0://条件满足
                    // Dead connection: reconnect first; OnChangeDragon runs once the network
                    // status event fires. The -=/+= pair keeps the handler subscribed only once.
                    if (!PublicHolder.Instance.GlobalData.client.HeartBeat())
                    {
                        PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnChangeDragon;
                        PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent += OnChangeDragon;
                        CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
                        PublicHolder.Instance.GlobalData.EnableServer(false);
                    }
                    else
                    {
                        OnChangeDragon(true);
                    }
                    return;
                case -1:
                    break;
                case -2:
                    CSBtnManager.singleBtnManager.ShowBuyCoin(1);
                    return;
                case -3:
                    CSBtnManager.singleBtnManager.ShowBuyCoin(0);
                    return;
                case -4:
                    uint curHavePiecNum = PublicHolder.Instance.GlobalData.dragonHandler.HavePiece;
                    // Example: 3 pieces owned with a cost of 10 shows "3/10".
                    string tipStr = curHavePiecNum.ToString() + "/" + PublicHolder.Instance.GlobalData.dragonHandler.UnlockCost.ToString();
                    CSBtnManager.singleBtnManager.ShowNotEnoughLv(tipStr, true, 0);
                    return;
                case -5:
                    CSBtnManager.singleBtnManager.ShowBuyCoin(3);
                    return;
                default:
                    return;
            }
        }

        // Unlocked path: equips locally only. The server learns of the selection in
        // ClickDragonBackToShop, where ninjaInUse is compared with preDragon.
        TrDragonSelected.gameObject.SetActive(true);
        TrDragonSelected.animation.Play();

        CSNinja.singleNinja.iDragonIndex = (int)PublicHolder.Instance.GlobalData.dragonHandler.Name - 1;
        PublicHolder.Instance.GlobalData.ninjaInUse.ChangeDragon(PublicHolder.Instance.GlobalData.dragonHandler.Name);
        ShowDragon(CSNinja.singleNinja.iDragonIndex,true);
        
        PublicHolder.Instance.GlobalData.DragonInuse = PublicHolder.Instance.GlobalData.dragonHandler.Name;

        UpdateDragonView();

        CheckDragonLockState();
    }

    /// <summary>
    /// Runs after a reconnect attempt or directly. On success it listens for the unlock reply and
    /// sends the unlock request with the handler's dragon index.
    /// </summary>
    void OnChangeDragon(bool isSuccess)
    {
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;

        PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnChangeDragon;
        
        if (isSuccess)
        {
            PublicHolder.Instance.NetworkCallback.Callback_UnlockDragon_Event -= OnUnlockDragon;
            PublicHolder.Instance.NetworkCallback.Callback_UnlockDragon_Event += OnUnlockDragon;

            CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
            PublicHolder.Instance.GlobalData.client.UnlockDragon(PublicHolder.Instance.GlobalData.myId, ((byte)((int)(PublicHolder.Instance.GlobalData.dragonHandler.Name) - 1)), true);
        }
    }

    /// <summary>
    /// Applies an unlock reply from row 0. Field 0 is a flag (-1 or unparsable aborts) and field 1
    /// a type (1 to 4) choosing which dragon's record is reset from field 2. Field 0 equal to 0
    /// also equips the dragon and plays the unlock effects.
    /// </summary>
    void OnUnlockDragon(bool isSuccess,Table tab)
    {
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;

        PublicHolder.Instance.NetworkCallback.Callback_UnlockDragon_Event -= OnUnlockDragon;

        if (isSuccess)
        {
            if (tab != null)
            {
                // An empty result skips the update but still reaches CheckDragonLockState at the
                // end.
                if (tab.Value.Count > 0)
                {
                    int flag = 0;
                    if (!int.TryParse(tab.Value[0][0], out flag))
                    {
                        flag = -1;
                    }
                    if (flag == -1)
                    {
                        return;
                    }
                    else
                    {
                        int type = 0;
                        if (!int.TryParse(tab.Value[0][1], out type))
                        {
                            type = 0;
                        }

                        // Types 1 and 2 reset the bank from fields 4 and 3 when the row has more
                        // than 4 fields. Types 3 and 4 reset feather or fish from field 3 when it
                        // has more than 3. Type 0 resets nothing, and any other type returns at
                        // once.
                        switch (type)
                        {
                        case 0:
                            break;
                        case 1:
                                PublicHolder.Instance.GlobalData.DragonList[(int)DragonName.GreenDragon].Reset(tab.Value[0][2]);
                                if (tab.FieldCount > 4)
                                {
                                    PublicHolder.Instance.GlobalData.Bank.Reset(tab.Value[0][4], tab.Value[0][3],true);
                                }

                            break;
                        case 2:
                                PublicHolder.Instance.GlobalData.DragonList[(int)DragonName.CuteDragon].Reset(tab.Value[0][2]);
                                if (tab.FieldCount > 4)
                                {
                                    PublicHolder.Instance.GlobalData.Bank.Reset(tab.Value[0][4], tab.Value[0][3],true);
                                }

                            break;
                        case 3:
                                PublicHolder.Instance.GlobalData.DragonList[(int)DragonName.Phenix].Reset(tab.Value[0][2]);
                                if (tab.FieldCount > 3)
                                {
                                    PublicHolder.Instance.GlobalData.Treasure.Reset(TreasureName.Feather, tab.Value[0][3]);
                                }
                            break;
                        case 4:
                                PublicHolder.Instance.GlobalData.DragonList[(int)DragonName.Satan].Reset(tab.Value[0][2]);
                                if (tab.FieldCount > 3)
                                {
                                    PublicHolder.Instance.GlobalData.Treasure.Reset(TreasureName.Fish,tab.Value[0][3]);
                                }
                            break;
                        default:
                            return;
                        }

                        

                        PublicHolder.Instance.GlobalData.Logger(" unlock dragon " + flag.ToString() + "tab is " + tab.ToString(),false);
                        // Only flag 0 equips. Other non-negative flags have already applied the
                        // data above but change no selection.
                        if (flag == 0)
                        {
                            //发一下时间奖励
                            CSNinja.singleNinja.isSyncTimeGift = true;

                            // Purchase hint mode by unlock type: coin 1, jade 0, fish 2.
                            if(PublicHolder.Instance.GlobalData.dragonHandler.TypeOfUnlock == UnlockType.ByCoin)
                            {
                                CSBtnManager.singleBtnManager.InitPurchaseHint(1);
                            }
                            else if(PublicHolder.Instance.GlobalData.dragonHandler.TypeOfUnlock == UnlockType.ByJade)
                            {
                                CSBtnManager.singleBtnManager.InitPurchaseHint(0);
                            }
                            else if(PublicHolder.Instance.GlobalData.dragonHandler.TypeOfUnlock == UnlockType.ByFish)
                            {
                                CSBtnManager.singleBtnManager.InitPurchaseHint(2);
                            }

                            CSNinja.singleNinja.iDragonIndex = (int)PublicHolder.Instance.GlobalData.dragonHandler.Name - 1;
                            PublicHolder.Instance.GlobalData.ninjaInUse.ChangeDragon(PublicHolder.Instance.GlobalData.dragonHandler.Name);

                            // Fades the menu's black overlay to alpha 0 over 0.2 s; BlackATo0 then
                            // deactivates it.
                            iTween.ColorTo(CSNinja.singleNinja.theBlack, iTween.Hash("a", 0, "time", 0.2f, "oncomplete","BlackATo0","oncompletetarget",gameObject));
                            PublicHolder.Instance.GlobalData.DragonInuse = PublicHolder.Instance.GlobalData.dragonHandler.Name;

                            GameObject objUiEffect = (GameObject)GameObject.Instantiate(ObjUpEffect_Dragon);
                            objUiEffect.transform.parent = Camera.main.transform;
                            objUiEffect.transform.localPosition = new Vector3(-130, 0, 20);
                            // type is used directly as the dragon index for the level-up animation
                            // and for ShowDragon.
                            CSNinja.singleNinja.AnimTransporter[type].animation.Play("lvlup");
                            
                            ShowDragon(type, true);

                        }
                    }
                }
            }
        }
        // Refreshes the lock badges whenever the reply was processed without an early return,
        // whether the unlock succeeded or not.
        CheckDragonLockState();
    }
    /// <summary>
    /// Activates only the model at index pos among all transporters and deactivates the rest.
    /// </summary>
    void ActiveDragon(int pos)
    {
        for (int i = 0; i < CSNinja.singleNinja.Transporter.Length; ++i)
        {
            CSNinja.singleNinja.Transporter[i].gameObject.SetActive(i == pos);
        }
    }

    /// <summary>
    /// Picks the fly-bonus column for the dragon: the first four names map to columns 1 to 4, and
    /// any other name falls to column 5.
    /// </summary>
    int GetFlyBonus(DragonName nName,DragonAddition itemData)
    {
        if (nName == DragonName.BlackDragon)
        {
            return itemData.ScoreAdd_1;
        }
        else if(nName == DragonName.GreenDragon)
        {
            return itemData.ScoreAdd_2;
        }
        else if(nName == DragonName.CuteDragon)
        {
            return itemData.ScoreAdd_3;
        }
        else if(nName == DragonName.Phenix)
        {
            return itemData.ScoreAdd_4;
        }
        else
        {
            return itemData.ScoreAdd_5;
        }
    }

    /// <summary>
    /// Same column choice as GetFlyBonus, but for the feed (money) bonus.
    /// </summary>
    int GetFeedBonus(DragonName nName,DragonAddition itemData)
    {
        if (nName == DragonName.BlackDragon)
        {
            return itemData.MoneyAdd_1;
        }
        else if(nName == DragonName.GreenDragon)
        {
            return itemData.MoneyAdd_2;
        }
        else if(nName == DragonName.CuteDragon)
        {
            return itemData.MoneyAdd_3;
        }
        else if(nName == DragonName.Phenix)
        {
            return itemData.MoneyAdd_4;
        }
        else
        {
            return itemData.MoneyAdd_5;
        }
    }

    /// <summary>
    /// Fills the level and bonus panel for dragon index nPos. The layout differs for locked,
    /// equipped and unlocked-but-not-equipped dragons, and only the equipped dragon gets the
    /// level-up material rows.
    /// </summary>
    void Do_UpdateData(int nPos)
    {
        Tr_DragonState.gameObject.SetActive(true);
        PublicHolder.Instance.GlobalData.Logger("Do_UpdateData is called", true);

        DragonName nName = (DragonName)(nPos + 1);
        byte nLevel = PublicHolder.Instance.GlobalData.DragonList[(int)nName].Level;

        // Locked dragons hide the next-value labels, both the renderer and the object; unlocked
        // ones show them.
        if (PublicHolder.Instance.GlobalData.DragonList[(int)nName].IsLocked)
        {
            txFlyBonusNextValue.renderer.enabled = false;
            txFlyBonusNextValue.gameObject.SetActive(false);
            txFeedBonusNextValue.renderer.enabled = false;
            txFeedBonusNextValue.gameObject.SetActive(false);
        }
        else
        {
            txFlyBonusNextValue.renderer.enabled = true;
            txFlyBonusNextValue.gameObject.SetActive(true);
            txFeedBonusNextValue.renderer.enabled = true;
            txFeedBonusNextValue.gameObject.SetActive(true);
        }

        // The level readout "level/currentMaxLevel" appears only from level 1; example "3/10".
        if (nLevel >= 1)
        {
            TrDragonLv.gameObject.SetActive(true);
            STDragonLv.Text = nLevel.ToString() + "/" + PublicHolder.Instance.GlobalData.DragonList[(int)nName].currentMaxLevel.ToString ();
        }
        else
        {
            TrDragonLv.gameObject.SetActive(false);
        }
        
        // Level 0 is read as level 1 for the bonus table lookups, so a locked dragon shows its
        // level-1 values.
        if (nLevel < 1)
        {
            nLevel = 1;
        }
        DragonAddition itemData = dragonAddTable.GetRecordByKey(nLevel);
        DragonAddition itemNextData = null;

        PublicHolder.Instance.GlobalData.Logger(string.Format("now level is : {0}, next level is {1}", nLevel, nLevel + 1), true);
        // Next-level data is fetched only while isShowUpgrade allows another level, so at the cap
        // itemNextData stays null and the "full" layout is used.
        if(isShowUpgrade(nPos))
        {
            itemNextData = dragonAddTable.GetRecordByKey((byte)(nLevel + 1));
        }

        if (null == itemNextData)
        {
            PublicHolder.Instance.GlobalData.Logger(string.Format("{0} item next data is null ", nName), true);
        }

        PublicHolder.Instance.GlobalData.Logger(string.Format("dragon name {0}", nName), true);
        if (PublicHolder.Instance.GlobalData.DragonList[(int)nName].IsLocked)
        {
            Tr_DragonState.gameObject.SetActive(true);
            PublicHolder.Instance.GlobalData.Logger(string.Format("{0} is locked", nName), true);
            BtnBeastLvUp.gameObject.SetActive(false);

            if (null != itemData)
            {
                PublicHolder.Instance.GlobalData.Logger(string.Format("{0} itemData is not null {1}, {2}",nName,itemData.ScoreAdd_1,itemData.MoneyAdd_1), true);
                txFlyBonusValue.Text = string.Format("{0}%", GetFlyBonus(nName, itemData));
                PublicHolder.Instance.GlobalData.Logger(string.Format("{0} text is ", txFlyBonusValue.Text), true);

                txFeedBonusValue.Text = string.Format("{0}%", GetFeedBonus(nName, itemData));

                if (null != itemNextData)
                {
                    // Bonus label shows the next fly value and 35% of it truncated. Example: next
                    // value 40 gives "-->40%(… 14%)".
                    txFlyBonusNextValue.Text = string.Format("-->{0}%({1} {2}%)", GetFlyBonus(nName, itemNextData),PublicHolder.Instance.WordsInNinja.StrWordsInDragonControl[0],(int)(GetFlyBonus(nName, itemNextData) * 0.35));
                    txFeedBonusNextValue.Text = string.Format("-->{0}%", GetFeedBonus(nName, itemNextData));
                }
                else
                {
                    PublicHolder.Instance.GlobalData.Logger(string.Format("{0} itemData is null",nName), true);
                    // With no next level, the 35% figure is taken from the dragon's current
                    // DragonScoreAdd instead.
                    txFlyBonusNextValue.Text = string.Format("-->({0} {1}%)", PublicHolder.Instance.WordsInNinja.StrWordsInDragonControl[0], (int)(PublicHolder.Instance.GlobalData.DragonList[(int)nName].DragonScoreAdd(false) * 0.35));
                    txFeedBonusNextValue.Text = string.Empty;
                }
            }
        }
        else
        {
            PublicHolder.Instance.GlobalData.Logger(string.Format("{0} is unlocked", nName), true);
            // Equipped dragon: shows the level-up button and either the level-up controls or the
            // full-level state.
            if (nName == PublicHolder.Instance.GlobalData.ninjaInUse.DragonName)
            {
                PublicHolder.Instance.GlobalData.Logger(string.Format("current dragon is {0}",nName), true);
            
                BtnBeastLvUp.gameObject.SetActive(true);
                TrDragonSelected.gameObject.SetActive(false);
                STDragonSelectState.gameObject.SetActive(false);

                if (null != itemData)
                {
                    txFlyBonusValue.Text = string.Format("{0}%", GetFlyBonus(nName, itemData));
                    txFeedBonusValue.Text = string.Format("{0}%", GetFeedBonus(nName, itemData));

                    if (null != itemNextData)
                    {
                        Tr_DragonState.gameObject.SetActive(true);
                        txFeedBonusNextValue.Text = string.Format("-->{0}%", GetFeedBonus(nName, itemNextData));

                        txFlyBonusNextValue.Text = string.Format("-->{0}%({1} {2}%)"
                            , GetFlyBonus(nName, itemNextData), PublicHolder.Instance.WordsInNinja.StrWordsInDragonControl[0]
                            , (int)(GetFlyBonus(nName, itemNextData) * 0.35));

                        levelTips.Text = "升级";
                        btnContent.SetActive(true);
                        fullLevelTips.gameObject.SetActive(false);
                        doLevelupBtn.SetActive(true);
                        levelUpDisable.SetActive(false);

                    }
                    else
                    {
                        txFlyBonusNextValue.Text = string.Format("-->({0} {1}%)"
                            , PublicHolder.Instance.WordsInNinja.StrWordsInDragonControl[0]
                            , (int)(PublicHolder.Instance.GlobalData.DragonList[(int)nName].DragonScoreAdd(false) * 0.35));
                        txFeedBonusNextValue.Text = string.Empty;

                        fullLevelTips.Text = "满级";
                        btnContent.SetActive(false);
                        fullLevelTips.gameObject.SetActive(true);
                        doLevelupBtn.SetActive(false);
                        levelUpDisable.SetActive(true);

                        Tr_DragonState.gameObject.SetActive(false);
                    }
                }
                else
                {
                    // Without level data the material rows below are left untouched.
                    return;
                }

				// Material costs are keyed by the real stored level, not the clamped nLevel, so a
				// level-0 record may be looked up here.
				DragonUsed useItem = dragonUsedTable.GetRecordByKey(PublicHolder.Instance.GlobalData.DragonList[(int)nName].Level);
               
                int nMeat = PublicHolder.Instance.GlobalData.Treasure.TreasureAmount(TreasureName.Meat);
                int nMilk = PublicHolder.Instance.GlobalData.Treasure.TreasureAmount(TreasureName.Milk);

			    bool isLack;

                // Each dragon reads its own cost column (suffix 1 to 5). The fourth uses feathers
                // in item slot 3; the others use meat and milk in slots 1 and 2.
                switch (nName)
                {
                    case DragonName.BlackDragon:
                        levelupItem3.gameObject.SetActive(false);
                        levelupItem1.gameObject.SetActive(true);
                        levelupItem2.gameObject.SetActive(true);

					    if(null == useItem)
					    {
						    PublicHolder.Instance.GlobalData.Logger("useItem == null",true);
						    return;
					    }

					    if(null == PublicHolder.Instance.GlobalData.Treasure)
					    {
						    PublicHolder.Instance.GlobalData.Logger("GlobalData Treasure == null",true);
					    }

					    // Mark 1 shows when the amount is short and mark 2 when enough; the
					    // "have/need" text turns red when short. Example: 3 meat against 5 needed
					    // gives a red "3/5".
					    isLack = (nMeat < useItem.Gigot_1);
					    goItem1FinishoMark1.gameObject.SetActive(isLack);
					    goItem1FinishoMark2.gameObject.SetActive(!isLack);
					    txItem1Value.Text = string.Empty;
					    txItem1CurValue.Text = nMeat.ToString() + "/" + useItem.Gigot_1.ToString();
                        if (nMeat >= useItem.Gigot_1)
                        {
                            txItem1CurValue.Scolor = Color.white;
                        }
                        else
                        {
                            txItem1CurValue.Scolor = Color.red;
                        }

					    isLack = (nMilk < useItem.Milk_1);
					    goItem2FinishoMark1.gameObject.SetActive(isLack);
					    goItem2FinishoMark2.gameObject.SetActive(!isLack);
					    txItem2Value.Text = string.Empty;
					    txItem2CurValue.Text = nMilk.ToString() + "/" + useItem.Milk_1.ToString();
                        if (nMilk >= useItem.Milk_1)
                        {
                            txItem2CurValue.Scolor = Color.white;
                        }
                        else
                        {
                            txItem2CurValue.Scolor = Color.red;
                        }
                        break;
                    case DragonName.GreenDragon:
                        levelupItem3.gameObject.SetActive(false);
                        levelupItem1.gameObject.SetActive(true);
                        levelupItem2.gameObject.SetActive(true);

					    if(null == useItem)
					    {
						    PublicHolder.Instance.GlobalData.Logger("useItem == null",true);
						    return;
					    }

					    if(null == PublicHolder.Instance.GlobalData.Treasure)
					    {
						    PublicHolder.Instance.GlobalData.Logger("GlobalData Treasure == null",true);
					    }
					    isLack = (nMeat < useItem.Gigot_2);
					    goItem1FinishoMark1.gameObject.SetActive(isLack);
					    goItem1FinishoMark2.gameObject.SetActive(!isLack);
					    txItem1Value.Text = string.Empty;
					    txItem1CurValue.Text = nMeat.ToString() + "/" + useItem.Gigot_2.ToString();
                        if (nMeat >= useItem.Gigot_2)
                        {
                            txItem1CurValue.Scolor = Color.white;
                        }
                        else
                        {
                            txItem1CurValue.Scolor = Color.red;
                        }

					    isLack = (nMilk < useItem.Milk_2);
					    goItem2FinishoMark1.gameObject.SetActive(isLack);
					    goItem2FinishoMark2.gameObject.SetActive(!isLack);
					    txItem2Value.Text = string.Empty;
					    txItem2CurValue.Text = nMilk.ToString() + "/" + useItem.Milk_2.ToString();
                        if (nMilk >= useItem.Milk_2)
                        {
                            txItem2CurValue.Scolor = Color.white;
                        }
                        else
                        {
                            txItem2CurValue.Scolor = Color.red;
                        }
                        break;
                    case DragonName.CuteDragon:
                        levelupItem3.gameObject.SetActive(false);
                        levelupItem1.gameObject.SetActive(true);
                        levelupItem2.gameObject.SetActive(true);

					    if(null == useItem)
					    {
						    PublicHolder.Instance.GlobalData.Logger("useItem == null",true);
						    return;
					    }

					    if(null == PublicHolder.Instance.GlobalData.Treasure)
					    {
						    PublicHolder.Instance.GlobalData.Logger("GlobalData Treasure == null",true);
					    }
					    isLack = (nMeat < useItem.Gigot_3);
					    goItem1FinishoMark1.gameObject.SetActive(isLack);
					    goItem1FinishoMark2.gameObject.SetActive(!isLack);
					    txItem1Value.Text = string.Empty;
					    txItem1CurValue.Text = nMeat.ToString() + "/" + useItem.Gigot_3.ToString();
                        if (nMeat >= useItem.Gigot_3)
                        {
                            txItem1CurValue.Scolor = Color.white;
                        }
                        else
                        {
                            txItem1CurValue.Scolor = Color.red;
                        }

					    isLack = (nMilk < useItem.Milk_3);
					    goItem2FinishoMark1.gameObject.SetActive(isLack);
					    goItem2FinishoMark2.gameObject.SetActive(!isLack);
					    txItem2Value.Text = string.Empty;
					    txItem2CurValue.Text = nMilk.ToString() + "/" + useItem.Milk_3.ToString();
                        if (nMilk >= useItem.Milk_3)
                        {
                            txItem2CurValue.Scolor = Color.white;
                        }
                        else
                        {
                            txItem2CurValue.Scolor = Color.red;
                        }
                        break;
                    case DragonName.Phenix:
                        levelupItem3.gameObject.SetActive(true);
                        levelupItem1.gameObject.SetActive(false);
                        levelupItem2.gameObject.SetActive(false);

					    if(null == useItem)
					    {
						    PublicHolder.Instance.GlobalData.Logger("phenix DragonUsed == null",true);
						    return;
					    }

					    int curFeather = PublicHolder.Instance.GlobalData.Treasure.TreasureAmount(TreasureName.Feather);
					    
					    isLack = (curFeather < useItem.Feather_4);
					    goItem3FinishoMark1.gameObject.SetActive(isLack);
					    goItem3FinishoMark2.gameObject.SetActive(!isLack);
					    // This dragon's row splits the text: the held count goes in
					    // txItem3CurValue and "/need" in txItem3Value.
					    txItem3Value.Text = string.Format("/{0}", useItem.Feather_4);
					    txItem3CurValue.Text = curFeather.ToString();
                        if (isLack)
                        {
                            txItem3CurValue.Scolor = Color.red;
                        }
                        else
                        {
                            txItem3CurValue.Scolor = Color.white;
                        }
                        break;
                    case DragonName.Satan:
                        levelupItem3.gameObject.SetActive(false);
                        levelupItem1.gameObject.SetActive(true);
                        levelupItem2.gameObject.SetActive(true);

                        if(null == useItem)
                        {
                            PublicHolder.Instance.GlobalData.Logger("useItem == null",true);
					        return;
                        }

                        if(null == PublicHolder.Instance.GlobalData.Treasure)
					    {
						    PublicHolder.Instance.GlobalData.Logger("GlobalData Treasure == null",true);
					    }
					    isLack = (nMeat < useItem.Gigot_5);
					    goItem1FinishoMark1.gameObject.SetActive(isLack);
					    goItem1FinishoMark2.gameObject.SetActive(!isLack);
					    txItem1Value.Text = string.Empty;
					    txItem1CurValue.Text = nMeat.ToString() + "/" + useItem.Gigot_5.ToString();
                        if (nMeat >= useItem.Gigot_5)
                        {
                            txItem1CurValue.Scolor = Color.white;
                        }
                        else
                        {
                            txItem1CurValue.Scolor = Color.red;
                        }

					    isLack = (nMilk < useItem.Milk_5);
					    goItem2FinishoMark1.gameObject.SetActive(isLack);
					    goItem2FinishoMark2.gameObject.SetActive(!isLack);
					    txItem2Value.Text = string.Empty;
					    txItem2CurValue.Text = nMilk.ToString() + "/" + useItem.Milk_5.ToString();
                        if (nMilk >= useItem.Milk_5)
                        {
                            txItem2CurValue.Scolor = Color.white;
                        }
                        else
                        {
                            txItem2CurValue.Scolor = Color.red;
                        }
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // Unlocked but not equipped: shows the select state label and no level-up button,
                // with bonus values only.
                PublicHolder.Instance.GlobalData.Logger(string.Format("{0} is not current",nName), true);
                STDragonSelectState.gameObject.SetActive(true);
                BtnBeastLvUp.gameObject.SetActive(false);

                if (null != itemData)
                {
                    PublicHolder.Instance.GlobalData.Logger(string.Format("{0} itemData is not null",nName), true);
                    txFlyBonusValue.Text = string.Format("{0}%", GetFlyBonus(nName, itemData));
                    txFeedBonusValue.Text = string.Format("{0}%", GetFeedBonus(nName, itemData));

                    if (null != itemNextData)
                    {
                        PublicHolder.Instance.GlobalData.Logger(string.Format("{0} itemNextData is not null",nName), true);
                        txFlyBonusNextValue.Text = string.Format("-->{0}%({1} {2}%)", GetFlyBonus(nName, itemNextData), PublicHolder.Instance.WordsInNinja.StrWordsInDragonControl[0], (int)(GetFlyBonus(nName, itemNextData) * 0.35));
                        txFeedBonusNextValue.Text = string.Format("-->{0}%", GetFeedBonus(nName, itemNextData));
                    }
                    else
                    {
                        txFlyBonusNextValue.Text = string.Format("-->({0} {1}%)", PublicHolder.Instance.WordsInNinja.StrWordsInDragonControl[0], (int)(PublicHolder.Instance.GlobalData.DragonList[(int)nName].DragonScoreAdd(false) * 0.35));
                        txFeedBonusNextValue.Text = string.Empty;
                    }
                }
            }
        }
    }

    #region 骑兽喂养
    /// <summary>
    /// Central refresh for dragon index pos. It loads the dragon into the shared handler, swaps in
    /// and poses the model, fills texts and feed state, lays out the lock or select controls, then
    /// updates the evolve UI, stats and level panel.
    /// </summary>
    public void ShowDragon(int pos,bool isRequireChange)
    {
        // Skips the rebuild when the handler already holds this dragon, unless the caller forces
        // it with isRequireChange.
        if ((int)PublicHolder.Instance.GlobalData.dragonHandler.Name == pos + 1 && !isRequireChange)
        {
            return;
        }

        m_nBeastPos = pos;
        PublicHolder.Instance.GlobalData.dragonHandler.HandleDragon((DragonName)(pos+1));

        PublicHolder.Instance.GlobalData.Logger(string.Format("dragon name {0}", PublicHolder.Instance.GlobalData.dragonHandler.Name), true);
        // CurrentDraon follows the shown dragon; the feed methods depend on it.
        CurrentDraon = PublicHolder.Instance.GlobalData.DragonList[(int)PublicHolder.Instance.GlobalData.dragonHandler.Name];
        Debug.Log("Do Change???" + pos);
        string name = getName(pos);
        PSDragonName.DoAnim(name, false);

        // Points the shared ninja's dragon slots at this model and its animation before
        // positioning them.
        CSNinja.singleNinja.TrDragon = CSNinja.singleNinja.Transporter[pos];
        CSNinja.singleNinja.DragonAnim = CSNinja.singleNinja.AnimTransporter[pos];

        ActiveDragon(pos);
        PutTextureOnDragon(pos);
        
        // The model is reparented under this panel at 0.3 scale while the screen is open.
        // OnClickDragonBackToShop reparents every transporter to the camera's parent.
        CSNinja.singleNinja.TrDragon.parent = transform;
        CSNinja.singleNinja.TrDragon.localScale = Vector3.one * 0.3f;
        ResetDragonPosAndRot(pos);
        // Restarts the "fly" loop only if nothing is playing, so a running clip such as "lvlup" is
        // not cut off.
        if(!CSNinja.singleNinja.DragonAnim.animation.isPlaying)
        {
            CSNinja.singleNinja.DragonAnim.animation.Play("fly");
        }
        CSNinja.singleNinja.DragonAnim.updateColors = true;

        STDragonDes.Text = PublicHolder.Instance.WordsInNinja.StrChinese_DragonDes[pos];
        STDragonSkill.Text = PublicHolder.Instance.WordsInNinja.StrChinese_DragonSkill[pos];
        STDragonFeed.Text = PublicHolder.Instance.WordsInNinja.StrDraonFeed[pos];
        ShowFeedState();

        // Loads the handler for pos again before its lock and unlock-type fields are read below.
        PublicHolder.Instance.GlobalData.dragonHandler.HandleDragon((DragonName)(pos + 1));

        // Locked: shows the buy button and, by unlock type, either the currency cost (logo frame 0
        // coin, 1 jade, 2 fish), the piece counter, or the other-condition panel without a buy
        // button.
        if (PublicHolder.Instance.GlobalData.dragonHandler.IsLocked)
        {
            TrDragonSelected.gameObject.SetActive(false);
            PS_DragonState.DoAnim(1);
            TrDragonBuyBtn.localScale = Vector3.one;
            Tr_DragonState.localPosition = new Vector3(0, Tr_DragonState.localPosition.y, Tr_DragonState.localPosition.z);
            TrDragonSelect.localScale = Vector3.zero;
            TrDragonLockByMoney.localScale = Vector3.zero;
			TrDragonLockByPiece.localScale = Vector3.zero;
			TrDragonLockBy7Days.localScale = Vector3.zero;

            if (PublicHolder.Instance.GlobalData.dragonHandler.TypeOfUnlock == UnlockType.ByCoin)
            {
                TrDragonLockByMoney.localScale = Vector3.one;
                PS_DragonMoneyLogo.DoAnim(0);
                ST_DragonCost.Text = PublicHolder.Instance.GlobalData.dragonHandler.UnlockCost.ToString();
            }
            else if (PublicHolder.Instance.GlobalData.dragonHandler.TypeOfUnlock == UnlockType.ByJade)
            {
                TrDragonLockByMoney.localScale = Vector3.one;
                PS_DragonMoneyLogo.DoAnim(1);
                ST_DragonCost.Text = PublicHolder.Instance.GlobalData.dragonHandler.UnlockCost.ToString();
            }
            else if (PublicHolder.Instance.GlobalData.dragonHandler.TypeOfUnlock == UnlockType.ByFish)
            {
                TrDragonLockByMoney.localScale = Vector3.one;
                PS_DragonMoneyLogo.DoAnim(2);
                ST_DragonCost.Text = PublicHolder.Instance.GlobalData.dragonHandler.UnlockCost.ToString();

                // Viewing a fish-unlocked dragon marks the "new" badge as seen, shrinks it over
                // 0.5 s and hides the menu's matching badge.
                if (CSDataTool.Instance.GetString("DragonNewSatan", "0", true) == "0")
                {
                    CSDataTool.Instance.SetString("DragonNewSatan", "1", true);
                }
                iTween.ScaleTo(TrDragonNewLogo.gameObject, iTween.Hash("scale", Vector3.zero, "time", 0.5f));
                CSBtnManager.singleBtnManager.TrMenuNewLogo[2].localScale = Vector3.zero;
            }
            else if (PublicHolder.Instance.GlobalData.dragonHandler.TypeOfUnlock == UnlockType.ByPiece)
            {
                PS_DragonState.DoAnim(0);
                TrDragonLockByPiece.localScale = Vector3.one;
                // Piece progress as "have/cost"; example "4/20".
                STDragonCurPiece.Text = PublicHolder.Instance.GlobalData.dragonHandler.HavePiece.ToString() + "/" + PublicHolder.Instance.GlobalData.dragonHandler.UnlockCost.ToString();
            }
			else if (PublicHolder.Instance.GlobalData.dragonHandler.TypeOfUnlock == UnlockType.ByOther)
			{
				TrDragonLockBy7Days.localScale = Vector3.one;
				PS_DragonState.DoAnim(0);
				TrDragonBuyBtn.localScale = Vector3.zero;
			}
        }
        else
        {
            TrDragonLockByMoney.localScale = Vector3.zero;
            TrDragonLockByPiece.localScale = Vector3.zero;
            TrDragonLockBy7Days.localScale = Vector3.zero;
            // Unlocked and equipped: no buy or select controls, only the level-up button.
            if (PublicHolder.Instance.GlobalData.dragonHandler.Name == PublicHolder.Instance.GlobalData.ninjaInUse.DragonName)
            {
                TrDragonBuyBtn.localScale = Vector3.zero;
                BtnBeastLvUp.gameObject.SetActive(true);
                TrDragonSelected.gameObject.SetActive(false);
                STDragonSelectState.gameObject.SetActive(false);
            }
            else
            {
                // Unlocked but not equipped: shows the select button with its label, using word 1
                // of the dragon-control word list.
                STDragonSelectState.gameObject.SetActive(true);
                BtnBeastLvUp.gameObject.SetActive(false);
                TrDragonBuyBtn.localScale = Vector3.one;
                TrDragonSelected.gameObject.SetActive(false);
                PS_DragonState.DoAnim(1);
                Tr_DragonState.localPosition = new Vector3(0, Tr_DragonState.localPosition.y, Tr_DragonState.localPosition.z);
                TrDragonSelect.localScale = Vector3.one;
                STDragonSelectState.Text = PublicHolder.Instance.WordsInNinja.StrWordsInDragonControl[1];
                TrDragonLockByMoney.localScale = Vector3.zero;
            }
        }
        
        // In the evolve tab, the evolve material panel is refreshed as well.
        if(isShowEvolve)
        {
            showEvolveUI(pos);
        }
        
        UpdateDragonView();
        Do_UpdateData(pos);
    }

    /// <summary>
    /// Level-up button: checks the shown dragon's materials against its level's cost. If enough, it
    /// reconnects if needed and sends the request; if short, it opens the shortage dialog for that
    /// dragon.
    /// </summary>
    void ClickBeastLevelUp()
    {
        DragonName nName = (DragonName)(m_nBeastPos + 1);
        DragonUsed useItem = dragonUsedTable.GetRecordByKey(PublicHolder.Instance.GlobalData.DragonList[(int)nName].Level);

        if (null == useItem)
        {
            PublicHolder.Instance.GlobalData.Logger("CuteDragon DragonUsed == null",true);
            return;
        }
        bool isCanLevelUp = false;

        int curItem1 = PublicHolder.Instance.GlobalData.Treasure.TreasureAmount(TreasureName.Meat);
        int curItem2 = PublicHolder.Instance.GlobalData.Treasure.TreasureAmount(TreasureName.Milk);
        int curItem3 = PublicHolder.Instance.GlobalData.Treasure.TreasureAmount(TreasureName.Feather);

        // Same per-dragon cost columns as Do_UpdateData; every required material must be at or
        // above its cost.
        if (nName == DragonName.BlackDragon)
        {
            if (curItem1 >= useItem.Gigot_1 && curItem2 >= useItem.Milk_1)
                    isCanLevelUp = true;
        }
        else if (nName == DragonName.GreenDragon)
        {
            if (curItem1 >= useItem.Gigot_2 && curItem2 >= useItem.Milk_2)
                    isCanLevelUp = true;
        }
        else if (nName == DragonName.CuteDragon)
        {
            if (curItem1 >= useItem.Gigot_3 && curItem2 >= useItem.Milk_3)
                    isCanLevelUp = true;
        }
        else if (nName == DragonName.Phenix)
        {
            if (curItem3 >= useItem.Feather_4)
                    isCanLevelUp = true;
        }
        else if (nName == DragonName.Satan)
        {
            if (curItem1 >= useItem.Gigot_5 && curItem2 >= useItem.Milk_5)
                    isCanLevelUp = true;
        }

        if(isCanLevelUp)
        {
            if (!PublicHolder.Instance.GlobalData.client.HeartBeat())
            {
                PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnClickBeastLevelUp;
                PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent += OnClickBeastLevelUp;
                CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
                PublicHolder.Instance.GlobalData.EnableServer(false);
            }
            else
            {
                OnClickBeastLevelUp(true);
            }            
        }
        else
        {
            // The shortage dialog is a child of this panel, placed 50 units toward the camera so
            // it draws in front.
            GameObject go = Instantiate(TipDlg) as GameObject;
            go.transform.parent = transform;
            go.transform.localPosition = new Vector3(0, 0, -50);

            BeastLackMaterialProcess process = go.GetComponent<BeastLackMaterialProcess>();

            if(null != process)
            {
                process.UpdateData(m_nBeastPos);
            }
        }
    }

    /// <summary>
    /// Runs after the connection check. On success it listens for the operate reply and sends the
    /// level-up request for m_nBeastPos.
    /// </summary>
    void OnClickBeastLevelUp(bool isSuccess)
    {
        PublicHolder.Instance.GlobalData.Logger(" On click beast level up " + isSuccess.ToString(), false);
        PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnClickBeastLevelUp;
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        if (isSuccess)
        {
            PublicHolder.Instance.NetworkCallback.Callback_OperateDragon_Event -= OnOperateDragon;
            PublicHolder.Instance.NetworkCallback.Callback_OperateDragon_Event += OnOperateDragon;

            CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
            PublicHolder.Instance.GlobalData.client.OperateDragon(PublicHolder.Instance.GlobalData.myId, (byte)m_nBeastPos, true);
        }
    }

    /// <summary>
    /// Applies a level-up reply from row 0. Field 0 is the flag, field 1 the dragon index, field 2
    /// the new level, and fields 3/4 and 5/6 two treasure type and amount pairs. The panel is
    /// redrawn at the end in every case.
    /// </summary>
    void OnOperateDragon(bool isSuccess, Table tab)
    {
        PublicHolder.Instance.GlobalData.Logger(" on operate dragon " + isSuccess.ToString() + " tab is " + (null == tab ? "null" : tab.ToString()), false);
        PublicHolder.Instance.NetworkCallback.Callback_OperateDragon_Event -= OnOperateDragon;

        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;

        if (isSuccess)
        {
            if (null != tab)
            {
                int flag = -1;
                string tip = string.Empty;

                // An unparsable flag is treated as -1, which only shows a message.
                if (!int.TryParse(tab.Value[0][0], out flag))
                {
                    flag = -1;
                }
                // -1 to -4 choose a message from the dragon-control word list (entries 2 to 5); 0
                // plays the level-up sound, effect and animation.
                switch (flag)
                {
                    case -1:
                        tip = PublicHolder.Instance.WordsInNinja.StrWordsInDragonControl[2];
                        break;
                    case -2:
                        tip = PublicHolder.Instance.WordsInNinja.StrWordsInDragonControl[3];
                        break;
                    case -3:
                        tip = PublicHolder.Instance.WordsInNinja.StrWordsInDragonControl[4];
                        break;
                    case -4:
                        tip = PublicHolder.Instance.WordsInNinja.StrWordsInDragonControl[5];
                        break;
                    case 0:
                        CSNinja.singleNinja.isSyncTimeGift = true;
                        //播放音效
                        CSAudioControl.singleAudio.PlayAu_UpgradeDragon();

                        GameObject objUiEffect = (GameObject)GameObject.Instantiate(ObjUpEffect_Dragon);
                        objUiEffect.transform.parent = Camera.main.transform;
                        objUiEffect.transform.localPosition = new Vector3(-130, 0, 20);
                        CSNinja.singleNinja.AnimTransporter[m_nBeastPos].animation.Play("lvlup");
                        break;
                }

                // Every flag except -1 applies the returned data, including -2 to -4 and unlisted
                // codes.
                if (flag != -1)
                {
                    byte dragonType = 0;
                    if (byte.TryParse(tab.Value[0][1], out dragonType))
                    {
                        // The new level is stored only when the reply concerns the dragon being
                        // shown.
                        if (dragonType == m_nBeastPos)
                        {
                            byte dragonLevel = 0;
                            if (byte.TryParse(tab.Value[0][2], out dragonLevel))
                            {
                                PublicHolder.Instance.GlobalData.DragonList[(int)dragonType + 1].Level = dragonLevel;
                            }
                        }
                    }

                    int treasureType = 0;
                    int treasureNum = 0;
                    // Each treasure pair is applied only when both its type and amount parse.
                    if (int.TryParse(tab.Value[0][3], out treasureType) && int.TryParse(tab.Value[0][4], out treasureNum))
                    {
                        PublicHolder.Instance.GlobalData.Treasure.Reset((TreasureName)treasureType, treasureNum.ToString());
                    }
                    if (int.TryParse(tab.Value[0][5], out treasureType) && int.TryParse(tab.Value[0][6], out treasureNum))
                    {
                        PublicHolder.Instance.GlobalData.Treasure.Reset((TreasureName)treasureType, treasureNum.ToString());
                    }
                }

                if(!string.IsNullOrEmpty(tip))
                {
                    CSReceiveRewardDialog.Instance.ShowReceivedWord(tip, 2.0f);
                }
            }
        }
        Do_UpdateData(m_nBeastPos);
    }

    /// <summary>
    /// Chooses the feed panel for CurrentDraon. Locked or missing hides everything; no feeds left
    /// and not fed is 3; can feed is 0; fed and due is 2; fed and still waiting is 1.
    /// </summary>
    void ShowFeedState()
    {
        if(null == CurrentDraon || CurrentDraon.IsLocked)
        {
            isFindingTreasure = false;
            TrAllFeedStates.gameObject.SetActive(false);
            return;
        }

        TrAllFeedStates.gameObject.SetActive(true);
        // State 3 only when no feeds remain and nothing is pending. A pending feed still reaches
        // its reward states even at FeedNum 0.
        if (CurrentDraon.FeedNum <= 0 && !CurrentDraon.HasFeed)
        {
            ShowFeedOutlook(3);
        }
        else
        {
            STFeedNumLeft.Text = CurrentDraon.FeedNum.ToString();
            
            if (!CurrentDraon.HasFeed)
            {
                ShowFeedOutlook(0);
            }
            else
            {
                // Example: TimeToGetReward ten minutes ahead gives state 1, and Update's countdown
                // then runs until GetTimeLeft returns empty.
                if (DateTime.Now > CurrentDraon.TimeToGetReward)
                {
                    ShowFeedOutlook(2);
                }
                else
                {
                    ShowFeedOutlook(1);
                }
            }
        }
    }

    /// <summary>
    /// Activates only panel _state and turns the countdown on exactly for state 1.
    /// </summary>
    void ShowFeedOutlook(int _state)
    {
        isFindingTreasure = (_state == 1);
        for (int i = 0; i < TrFeedDragonState.Length; ++i )
        {
            TrFeedDragonState[i].gameObject.SetActive(i == _state);
        }
    }
    #endregion

    /// <summary>
    /// Updates the lock and in-use badges for dragon indexes 0 to DragonKind-2, reading
    /// DragonList[i + 1] for each.
    /// </summary>
    public void CheckDragonLockState()
    {
        for (int i = 0; i < PublicHolder.Instance.GlobalData.DragonKind - 1; ++i)
        {
            if (PublicHolder.Instance.GlobalData.DragonList[i + 1].IsLocked)
            {
                PSDragonLockLogo[i].transform.localScale = Vector3.one;
                PSDragonUseState[i].transform.localScale = Vector3.zero;
            }
            else
            {
                // In the evolve tab an unlocked dragon shows the lock badge until it has evolved,
                // and the in-use badge is hidden for all.
                if(isShowEvolve)
                {
                    if(PublicHolder.Instance.GlobalData.DragonList[i+1].isEvolve)
                    {
                        PSDragonLockLogo[i].transform.localScale = Vector3.zero;
                        PSDragonUseState[i].transform.localScale = Vector3.zero;
                    }
                    else
                    {
                        PSDragonLockLogo[i].transform.localScale = Vector3.one;
                        PSDragonUseState[i].transform.localScale = Vector3.zero;
                    }
                    continue;
                }
                PSDragonLockLogo[i].transform.localScale = Vector3.zero;
                PSDragonUseState[i].transform.localScale = Vector3.one;
                // In the main view the equipped dragon's badge uses frame 1 and the others frame
                // 0.
                if ((int)PublicHolder.Instance.GlobalData.ninjaInUse.DragonName == (i + 1))
                {
                    PSDragonUseState[i].DoAnim(1);
                }
                else
                {
                    PSDragonUseState[i].DoAnim(0);
                }
            }
        }
    }

    /// <summary>
    /// Replaces the model texture for dragon index _idx. It loads "dragon" + index, with "_up" in
    /// the evolve tab or for an evolved dragon (example: index 2 evolved gives "dragon2_up"), and
    /// puts an instantiated copy on the model.
    /// </summary>
    void PutTextureOnDragon(int _idx)
    {
        // The previous copy is destroyed and the previous asset unloaded before loading, so only
        // one copy is held at a time.
        if(thePic != null)
        {
            Destroy(thePic);
        }
        if(picDragon != null)
        {
            Resources.UnloadAsset(picDragon);
        }

        string s = "dragon" + _idx.ToString();
        if (isShowEvolve || PublicHolder.Instance.GlobalData.DragonList[_idx + 1].isEvolve)
        {
            s += "_up";
        }

        picDragon = Resources.Load(s, typeof(Texture2D));
        // A copy is instantiated so the loaded asset itself can be unloaded right after; the copy
        // stays alive in thePic.
        thePic = (Texture2D)GameObject.Instantiate(picDragon);
        CSNinja.singleNinja.Transporter[_idx].renderer.material.mainTexture = thePic;
        Resources.UnloadAsset(picDragon);
    }

    /// <summary>
    /// Shows fly distance and score bonus for whichever dragon the shared handler currently holds.
    /// </summary>
    public void UpdateDragonView()
    {
        STDragonDis.Text = PublicHolder.Instance.GlobalData.dragonHandler.FlyDistance.ToString() + "m";
        STDragonScore.Text = PublicHolder.Instance.GlobalData.dragonHandler.DragonScoreAdd(false).ToString() + "%";
    }

    /// <summary>
    /// Fixed local pose per dragon index within this panel. Values outside 0 to 5 leave the current
    /// pose unchanged.
    /// </summary>
    void ResetDragonPosAndRot(int pos)
    {
        switch (pos)
        {
            case 0:
                CSNinja.singleNinja.TrDragon.localPosition = new Vector3(-118, 22, -20);
                CSNinja.singleNinja.TrDragon.localEulerAngles = new Vector3(-3, 180, 350);
                break;
            case 1:
                CSNinja.singleNinja.TrDragon.localPosition = new Vector3(-118, 20, -20);
                CSNinja.singleNinja.TrDragon.localEulerAngles = new Vector3(3, 180, 340);
                break;
            case 2:
                CSNinja.singleNinja.TrDragon.localPosition = new Vector3(-108, 15, -20);
                CSNinja.singleNinja.TrDragon.localEulerAngles = new Vector3(0, 180, -35);
                break;
            case 3:
                CSNinja.singleNinja.TrDragon.localPosition = new Vector3(-98, 25, -20);
                CSNinja.singleNinja.TrDragon.localEulerAngles = new Vector3(0, 0, 10);
                break;
            case 4:
                CSNinja.singleNinja.TrDragon.localPosition = new Vector3(-108, 12, -20);
                CSNinja.singleNinja.TrDragon.localEulerAngles = new Vector3(0, 180, -20);
                break;
            case 5:
                CSNinja.singleNinja.TrDragon.localPosition = new Vector3(-130, 20, -20);
                CSNinja.singleNinja.TrDragon.localEulerAngles = new Vector3(0, 180, 0);
                break;
        }
    }

    void ClickShowCoins()
    {
        CSBtnManager.singleBtnManager.ClickShowCoins();
    }

    void ClickShowJade()
    {
        CSBtnManager.singleBtnManager.ClickShowJade();
    }

    /// <summary>
    /// Back button: when the equipped dragon changed since the screen opened, it reconnects if
    /// needed and sends a select request; otherwise it leaves at once.
    /// </summary>
    public void ClickDragonBackToShop()
    {
        if (preDragon != (byte)PublicHolder.Instance.GlobalData.ninjaInUse.DragonName)
        {
            if (!PublicHolder.Instance.GlobalData.client.HeartBeat())
            {
                PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnChangeSelectDragon;
                PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent += OnChangeSelectDragon;
                CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
                PublicHolder.Instance.GlobalData.EnableServer(false);
            }
            else
            {
                OnChangeSelectDragon(true);
            }
        }
        else
        {
            OnClickDragonBackToShop(true);
        }
    }

    /// <summary>
    /// Runs after the connection check. On success it listens for the select reply and sends
    /// CSNinja's iDragonIndex as the new selection.
    /// </summary>
    void OnChangeSelectDragon(bool isSuccess)
    {
        PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnChangeSelectDragon;
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;

        if (isSuccess)
        {
            PublicHolder.Instance.NetworkCallback.Callback_SelectDragon_Event -= OnSelectDragon;
            PublicHolder.Instance.NetworkCallback.Callback_SelectDragon_Event += OnSelectDragon;
            CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
            PublicHolder.Instance.GlobalData.client.SelectDragon(PublicHolder.Instance.GlobalData.myId, (byte)CSNinja.singleNinja.iDragonIndex, true);
        }
    }

    /// <summary>
    /// Applies a select reply. Flag 0 or -2 take the in-use dragon from field 1 and reset each
    /// dragon's record; 0 then leaves, -2 shows a message and stays, and other codes show an error
    /// with the code.
    /// </summary>
    void OnSelectDragon(bool isSuccess, Table tab)
    {
        PublicHolder.Instance.NetworkCallback.Callback_SelectDragon_Event -= OnSelectDragon;
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;

        if (isSuccess)
        {
            int nFlag = 0;
            // An unparsable flag becomes 1, which lands in the error branch.
            if (!int.TryParse(tab.Value[0][0], out nFlag))
            {
                nFlag = 1;
            }

            bool isChange = (nFlag == 0 || nFlag == -2);

            if (isChange)
            {
                byte nCurDragon = 0;
                if (!byte.TryParse(tab.Value[0][1], out nCurDragon))
                {
                    nCurDragon = 0;
                }

                PublicHolder.Instance.GlobalData.DragonInuse = (DragonName)(nCurDragon + 1);
                // Dragon record i comes from field 2 + i. Example: DragonKind 6 reads fields 3 to
                // 7 for DragonList[1] to DragonList[5].
                for (int i = 1; i < PublicHolder.Instance.GlobalData.DragonKind; ++i)
                {
                    PublicHolder.Instance.GlobalData.DragonList[i].Reset(tab.Value[0][2 + i]);
                }
            }

            PublicHolder.Instance.GlobalData.Logger(" on select dragn " + nFlag.ToString(), false);

            switch (nFlag)
            {
                case 0:
                    OnClickDragonBackToShop(true);
                    break;
                case -2:
                    {
                        CSReceiveRewardDialog.Instance.ShowReceivedWord(PublicHolder.Instance.WordsInNinja.StrWordsInDragonControl[6], 2.0f);
                        CheckDragonLockState();
                        UpdateDragonView();
                    }
                    break;
                default:
                    CSReceiveRewardDialog.Instance.ShowReceivedWord(PublicHolder.Instance.WordsInNinja.StrWordsInDragonControl[7] + "Error Code:" + nFlag.ToString(), 2.0f);
                    break;
            }
        }
    }

    /// <summary>
    /// Leaves the screen. It restores the menu, hides the dragon models and reparents them to the
    /// camera's parent, and copies the equipped dragon into the player's own competition and friend
    /// entries. It then releases the texture and destroys this panel.
    /// </summary>
    void OnClickDragonBackToShop(bool isSuccess)
    {
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        if (isSuccess)
        {
            CSBtnManager.singleBtnManager.ChangeAllMenuItemsState(true);

            for (int i = 0; i < CSNinja.singleNinja.Transporter.Length; ++i)
            {
                CSNinja.singleNinja.Transporter[i].gameObject.SetActive(false);
                CSNinja.singleNinja.Transporter[i].parent = Camera.main.transform.parent;
            }
            //竞赛实时刷新
            CSGlobalData.CompetitionProperty theCompetition = PublicHolder.Instance.GlobalData.AllCompetitions.ListAllCompetition.Find(obj => (obj == null ? false : obj.id == PublicHolder.Instance.GlobalData.myId));
            if (theCompetition != null)
            {
                theCompetition.dragon = PublicHolder.Instance.GlobalData.ninjaInUse.DragonName;
            }
            CSGlobalData.FriendProperty theFriend = PublicHolder.Instance.GlobalData.AllFriends.ListAllFriend.Find(obj => (obj == null ? false : obj.id == PublicHolder.Instance.GlobalData.myId));
            if (theFriend != null)
            {
                theFriend.dragon = PublicHolder.Instance.GlobalData.ninjaInUse.DragonName;
            }
            CSNinja.singleNinja.PlayAtMenuAnim();
            CSNinja.singleNinja.UpdateMenu1View();
            if (thePic != null)
            {
                Destroy(thePic);
            }
            if (picDragon != null)
            {
                Resources.UnloadAsset(picDragon);
            }
            // Destroy takes effect at the end of the frame, so the menu calls after it still run.
            Destroy(gameObject);
            CSBtnManager.singleBtnManager.ClickBackToMenu();
            CSBtnManager.singleBtnManager.TrMenu_LeftUp.gameObject.SetActive(true);
        }
    }

    #region 骑兽的宝物
    /// <summary>
    /// Feed button. With nothing pending it feeds (needs at least 2 energy); with a feed pending it
    /// collects once the reward time has passed, or shows a not-ready message naming the dragon.
    /// </summary>
    void ClickFeedDragon()
    {
        // Nothing happens when no feeds remain and no feed is pending.
        if (null == CurrentDraon || (CurrentDraon.FeedNum <= 0 && !CurrentDraon.HasFeed))
        {
            return;
        }
        DicReward.Clear();
        if (!CurrentDraon.HasFeed)
        {
            if (PublicHolder.Instance.GlobalData.Energy.Energy < 2)
            {
                CSBtnManager.singleBtnManager.ShowBuyEnergy();
                return;
            }

            if (!PublicHolder.Instance.GlobalData.client.HeartBeat())
            {
                PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnClickFeedDragon;
                PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent += OnClickFeedDragon;
                CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
                PublicHolder.Instance.GlobalData.EnableServer(false);
            }
            else
            {
                OnClickFeedDragon(true);
            }
        }
        else
        {
            // Collection is allowed from the exact due time on (>=). ShowFeedState only switches
            // to state 2 strictly after it (>).
            if (DateTime.Now >= CurrentDraon.TimeToGetReward)
            {
                if (!PublicHolder.Instance.GlobalData.client.HeartBeat())
                {
                    PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnGetFeedReward;
                    PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent += OnGetFeedReward;
                    CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
                    PublicHolder.Instance.GlobalData.EnableServer(false);
                }
                else
                {
                    OnGetFeedReward(true);
                }
            }
            else
            {
                // The message uses the evolved nickname when the dragon has evolved.
                CSReceiveRewardDialog.Instance.ShowReceivedWord(CurrentDraon.isEvolve ? CurrentDraon.NickNameEvolve + PublicHolder.Instance.WordsInNinja.StrWordsInDragonControl[8] : CurrentDraon.NickName + PublicHolder.Instance.WordsInNinja.StrWordsInDragonControl[8], 2.0f);
            }
        }
    }

    /// <summary>
    /// Runs after the connection check. On success it listens for the reward reply and requests the
    /// feed reward for CurrentDraon's dragon index.
    /// </summary>
    void OnGetFeedReward(bool isSuccess)
    {
        PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnGetFeedReward;
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        if (isSuccess)
        {
            PublicHolder.Instance.NetworkCallback.Callback_GetDragonFeedReward_Event -= OnGetDraonFeedReward;
            PublicHolder.Instance.NetworkCallback.Callback_GetDragonFeedReward_Event += OnGetDraonFeedReward;
            CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
            PublicHolder.Instance.GlobalData.client.GetDragonFeedReward(PublicHolder.Instance.GlobalData.myId, (byte)(CurrentDraon.Name - 1), true);
        }
    }
    /// <summary>
    /// Keeps the first amount per reward type; a later amount for the same type is ignored.
    /// </summary>
    void AddRewardToDic(int _type,int _num)
    {
        if(!DicReward.ContainsKey(_type))
        {
            DicReward.Add(_type, _num);
        }
    }

    /// <summary>
    /// Applies a feed-reward reply, then refreshes the feed panel. When rewards were collected it
    /// opens the reward dialog with a random flavour line naming the dragon; any tip is shown last.
    /// </summary>
    void OnGetDraonFeedReward(bool isSuccess, Table tab)
    {
        PublicHolder.Instance.NetworkCallback.Callback_GetDragonFeedReward_Event -= OnGetDraonFeedReward;
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;

        string tips = string.Empty;
        DicReward.Clear();
        if (isSuccess && tab != null)
        {

            int flag = -2;
            if (!int.TryParse(tab.Value[0][0], out flag))
            {
                flag = -2;
            }
            switch (flag)
            {
                // Success: field 1 is the dragon index, fields 2, 3 and 10 the new feed state,
                // fields 4 and 5 the reward type and amount, field 6 its new total, field 7 bonus
                // coins, and fields 8 and 9 the bank.
                case 0:
                    byte nType = 0;
                    if (!byte.TryParse(tab.Value[0][1], out nType))
                    {
                        nType = 0;
                    }
                    if (nType >= 0 && nType < PublicHolder.Instance.GlobalData.DragonKind)
                    {
                        PublicHolder.Instance.GlobalData.DragonList[nType + 1].ResetFeedState(tab.Value[0][2], tab.Value[0][3], tab.Value[0][10]);
                        byte nRewardType = 0;
                        if (!byte.TryParse(tab.Value[0][4], out nRewardType))
                        {
                            nRewardType = 0;
                        }
                        int nRewardNum = 0;
                        if (!int.TryParse(tab.Value[0][5], out nRewardNum))
                        {
                            nRewardNum = 0;
                        }
                        int nRewardCoin = 0;
                        if (!int.TryParse(tab.Value[0][7], out nRewardCoin))
                        {
                            nRewardCoin = 0;
                        }
                        if (nRewardCoin > 0)
                        {
                            // Bonus coins are added before the item reward, so when the item
                            // reward is also coin (type 5) only the field-7 amount reaches the
                            // dialog.
                            AddRewardToDic((int)RewardTypeInUse.Coin, nRewardCoin);
                        }
                        PublicHolder.Instance.GlobalData.Bank.Reset(tab.Value[0][8],tab.Value[0][9]);

                        if (nRewardNum > 0)
                        {
                            // Reward type codes 0 to 7 map to rush, scroll, wind, fire, thunder,
                            // coin, iron and jade. Each resets the matching total from field 6;
                            // unknown codes add nothing.
                            switch (nRewardType)
                            {
                                case 0:
                                    AddRewardToDic((int)RewardTypeInUse.AccRush, nRewardNum);
                                    PublicHolder.Instance.GlobalData.Treasure.Reset(TreasureName.OpenRush, tab.Value[0][6]);
                                    break;
                                case 1:
                                    AddRewardToDic((int)RewardTypeInUse.Scroll, nRewardNum);
                                    PublicHolder.Instance.GlobalData.Treasure.Reset(TreasureName.Scroll, tab.Value[0][6]);
                                    break;
                                case 2:
                                    AddRewardToDic((int)RewardTypeInUse.Wind, nRewardNum);
                                    PublicHolder.Instance.GlobalData.Treasure.Reset(TreasureName.Wind, tab.Value[0][6]);
                                    break;
                                case 3:
                                    AddRewardToDic((int)RewardTypeInUse.Fire, nRewardNum);
                                    PublicHolder.Instance.GlobalData.Treasure.Reset(TreasureName.Fire, tab.Value[0][6]);
                                    break;
                                case 4:
                                    AddRewardToDic((int)RewardTypeInUse.Thunder, nRewardNum);
                                    PublicHolder.Instance.GlobalData.Treasure.Reset(TreasureName.Thunder, tab.Value[0][6]);
                                    break;
                                case 5:
                                    AddRewardToDic((int)RewardTypeInUse.Coin, nRewardNum);
                                    PublicHolder.Instance.GlobalData.Bank.ResetCoin(tab.Value[0][6]);
                                    break;
                                case 6:
                                    AddRewardToDic((int)RewardTypeInUse.Iron, nRewardNum);
                                    PublicHolder.Instance.GlobalData.Treasure.Reset(TreasureName.Hammer_Iron, tab.Value[0][6]);
                                    break;
                                case 7:
                                    AddRewardToDic((int)RewardTypeInUse.Jade, nRewardNum);
                                    PublicHolder.Instance.GlobalData.Bank.ResetJade(tab.Value[0][6]);
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                    break;
                // Not ready yet: the feed state is refreshed only when the row has at least 11
                // fields, and a not-ready tip naming the dragon is prepared.
                case -1:
                    if (!byte.TryParse(tab.Value[0][1], out nType))
                    {
                        nType = 0;
                    }
                    if (tab.FieldCount >= 11 && nType >= 0 && nType < PublicHolder.Instance.GlobalData.DragonKind)
                    {
                        PublicHolder.Instance.GlobalData.DragonList[nType + 1].ResetFeedState(tab.Value[0][2], tab.Value[0][3], tab.Value[0][10]);
                    }
                    if (PublicHolder.Instance.GlobalData.DragonList[nType + 1].isEvolve)
                    {
                        tips = PublicHolder.Instance.GlobalData.DragonList[nType + 1].NickNameEvolve + PublicHolder.Instance.WordsInNinja.StrWordsInDragonControl[8];
                    }
                    else
                    {
                        tips = PublicHolder.Instance.GlobalData.DragonList[nType + 1].NickName + PublicHolder.Instance.WordsInNinja.StrWordsInDragonControl[8];
                    }
                    break;
                default:
                    break;
            }

            ShowFeedState();

            //额外显示奖励
            if (DicReward.Count > 0)
            {
                // Picks a random flavour text index from 0 to E_MAX-1 and maps it to its word-list
                // entry; "XX" in the text is then replaced by the dragon's nickname.
                int nRandomRewardInfo = UnityEngine.Random.Range(0, (int)EnumDragonRewardInfo.E_MAX);
               string  strRewardInfo = string.Empty;
                switch (nRandomRewardInfo)
                {
                    case (int)EnumDragonRewardInfo.E_ACC_RUSH:
                        strRewardInfo = PublicHolder.Instance.WordsInNinja.StrWordsInDragonControl[9];
                        break;
                    case (int)EnumDragonRewardInfo.E_SCROLL:
                        strRewardInfo = PublicHolder.Instance.WordsInNinja.StrWordsInDragonControl[10];
                        break;
                    case (int)EnumDragonRewardInfo.E_WIND:
                        strRewardInfo = PublicHolder.Instance.WordsInNinja.StrWordsInDragonControl[11];
                        break;
                    case (int)EnumDragonRewardInfo.E_FIRE:
                        strRewardInfo = PublicHolder.Instance.WordsInNinja.StrWordsInDragonControl[12];
                        break;
                    case (int)EnumDragonRewardInfo.E_FEATHER:
                        strRewardInfo = PublicHolder.Instance.WordsInNinja.StrWordsInDragonControl[13];
                        break;
                    case (int)EnumDragonRewardInfo.E_FISH:
                        strRewardInfo = PublicHolder.Instance.WordsInNinja.StrWordsInDragonControl[14];
                        break;
                    case (int)EnumDragonRewardInfo.E_IRON:
                        strRewardInfo = PublicHolder.Instance.WordsInNinja.StrWordsInDragonControl[15];
                        break;
                    default:
                        strRewardInfo = PublicHolder.Instance.WordsInNinja.StrWordsInDragonControl[16];
                        break;
                }

                if(CurrentDraon.isEvolve)
                {
                    strRewardInfo = strRewardInfo.Replace("XX",CurrentDraon.NickNameEvolve);
                }
                else
                {
                    strRewardInfo = strRewardInfo.Replace("XX",CurrentDraon.NickName);
                }

                // A new dialog instance is created for each reward reply.
                GameObject objReward = (GameObject)GameObject.Instantiate(ObjReward);
                objReward.GetComponent<CSRewardDialog>().ShowReward(DicReward,string.Empty,string.Empty,string.Empty);
                objReward.GetComponent<CSRewardDialog>().ShowTitleContent(PublicHolder.Instance.WordsInNinja.StrWordsInDragonControl[17], strRewardInfo);
            }
        }

        if (!string.IsNullOrEmpty(tips))
        {
            CSReceiveRewardDialog.Instance.ShowReceivedWord(tips, 2.0f);
        }
    }

    /// <summary>
    /// Runs after the connection check. On success it listens for the feed reply and sends the feed
    /// request for CurrentDraon's dragon index.
    /// </summary>
    void OnClickFeedDragon(bool isSuccess)
    {
        PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnClickFeedDragon;
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;

        if (isSuccess)
        {
            PublicHolder.Instance.NetworkCallback.Callback_FeedDragon_Event -= OnFeedDragon;
            PublicHolder.Instance.NetworkCallback.Callback_FeedDragon_Event += OnFeedDragon;

            CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
            PublicHolder.Instance.GlobalData.client.FeedDragon(PublicHolder.Instance.GlobalData.myId, (byte)(CurrentDraon.Name - 1), true);
        }
    }

    /// <summary>
    /// Applies a feed reply. Flag 0 plays the animation, activity credit and dragon sound. Flags 0,
    /// -2 and -3 update the feed state (fields 2, 3 and 6) and energy (fields 4 and 5); -1 or an
    /// unparsable flag only shows a message.
    /// </summary>
    void OnFeedDragon(bool isSuccess, Table tab)
    {
        PublicHolder.Instance.NetworkCallback.Callback_FeedDragon_Event -= OnFeedDragon;
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;

        string tip = string.Empty;
        if (isSuccess)
        {
            if (null != tab)
            {
                int flag = 0;
                if (!int.TryParse(tab.Value[0][0], out flag))
                {
                    flag = -1;
                }
                switch(flag)
                {
                    case 0:
                        CSNinja.singleNinja.DragonAnim.animation.Play("lvlup");
                        tip = PublicHolder.Instance.WordsInNinja.StrWordsInDragonControl[18];
                        // Each successful feed counts 1 toward the feed-dragon activity.
                        PublicHolder.Instance.GlobalData.CheckIfNeedReadSystemActivity(ActivityType.FeedDragon, 1);

                        if(null != CurrentDraon)
                        {
                            // Only the first four dragons have a feed sound; the fifth plays none.
                            switch(CurrentDraon.Name)
                            {
                                case DragonName.BlackDragon:
                                    CSAudioControl.singleAudio.PlayAu_BlackDragonSound();
                                    break;
                                case DragonName.GreenDragon:
                                    CSAudioControl.singleAudio.PlayAu_GreenDragonSound();
                                    break;
                                case DragonName.CuteDragon:
                                    CSAudioControl.singleAudio.PlayAu_CuteDragonSound();
                                    break;
                                case DragonName.Phenix:
                                    CSAudioControl.singleAudio.PlayAu_PhenixSound();
                                    break;
                            }
                        }

                        break;
                    case -2:
                        tip = PublicHolder.Instance.WordsInNinja.StrWordsInDragonControl[19];
                        break;
                    case -1:
                        tip = PublicHolder.Instance.WordsInNinja.StrWordsInDragonControl[20];
                        break;
                    case -3:
                        tip = PublicHolder.Instance.WordsInNinja.StrWordsInDragonControl[21];
                        break;
                }

                if (flag == 0 || flag == -2 || flag == -3)
                {
                    byte nType = 0;
                    if (!byte.TryParse(tab.Value[0][1], out nType))
                    {
                        nType = 0;
                    }
                    if (nType >= 0 && nType < PublicHolder.Instance.GlobalData.DragonKind)
                    {
                        PublicHolder.Instance.GlobalData.DragonList[nType + 1].ResetFeedState(tab.Value[0][2], tab.Value[0][3], tab.Value[0][6]);
                        PublicHolder.Instance.GlobalData.Energy.Reset(tab.Value[0][4], tab.Value[0][5]);
                        ShowFeedState();
                    }
                }
            }
        }

        if(!string.IsNullOrEmpty(tip))
        {
            CSReceiveRewardDialog.Instance.ShowReceivedWord(tip, 2.0f);
        }
    }
    #endregion

    /// <summary>
    /// On destruction it re-shows the menu's feed-reward counter and removes the select-dragon
    /// handlers.
    /// </summary>
    void OnDestroy()
    {
        CSBtnManager.singleBtnManager.STFeedRewardNum.gameObject.SetActive(true);
        CSBtnManager.singleBtnManager.ShowDragonFeedRewardNum();

        PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnChangeSelectDragon;
        PublicHolder.Instance.NetworkCallback.Callback_SelectDragon_Event -= OnSelectDragon;
    }

    /// <summary>
    /// Unity calls OnEnable before Start, so on first activation this shows dragon index 0 before
    /// ShowSelf picks the equipped dragon. Later it redraws the last shown dragon when the panel is
    /// reactivated.
    /// </summary>
    void OnEnable()
    {
        CheckDragonLockState();
        ShowDragon(m_nBeastPos,true);
        // Restarts the fly loop after 0.2 s in case no animation is running by then.
        Invoke("EnsureDragonFly", 0.2f);
    }

    /// <summary>
    /// Plays "fly" only when the model's animation is idle.
    /// </summary>
    void EnsureDragonFly()
    {
        if(!CSNinja.singleNinja.DragonAnim.animation.isPlaying)
        {
            CSNinja.singleNinja.DragonAnim.animation.Play("fly");
        }
    }

    /// <summary>
    /// Switches tabs: the selected index gets its enabled button, black caption and visible
    /// content, and the others get the disabled button and grey caption. Head sprites are refreshed
    /// afterwards.
    /// </summary>
    void ShowBtn(int _idx)
    {
        for(int bi=0;bi<TrBtnEn.Length;++bi)
        {
            TrBtnEn[bi].localScale = Vector3.one*(bi==_idx?1:0);
            TrBtnDis[bi].localScale = Vector3.one*(bi==_idx?0:1);
            if(bi==_idx)
            {
                STDescribe[bi].color = Color.black;
            }
            else
            {
                STDescribe[bi].color = new Color(0.72f,0.72f,0.72f,1.0f);
            }

            TrItems[bi].gameObject.SetActive(bi==_idx);        
        }
        showHeads();
    }

    /// <summary>
    /// Main tab: all five slots are back in play and any pending evolve-tab retry is cancelled.
    /// </summary>
    void ClickMainView()
    {
        isShowEvolve = false;
        Count = 5;
        CancelInvoke("ClickEvolveView");
        showSwitch(0);
    }
    /// <summary>
    /// Evolve tab: only four slots are in play.
    /// </summary>
    void ClickEvolveView()
    {
        isShowEvolve = true;
        Count = 4;
        // When slot 4, which has no evolve slot, is selected, the container is placed 70 units
        // left of the right bound with leftward inertia. The method re-runs after 0.5 s, once
        // snapping has chosen another slot.
        if(iListPos == 4)
        {
            isSpeedUp = true;
            TrItemsContainer.localPosition = new Vector3(IRightValue - 70,TrItemsContainer.localPosition.y,TrItemsContainer.localPosition.z);
            Invoke("ClickEvolveView",0.5f);
        }
        
        showSwitch(1);
    }

    /// <summary>
    /// Reshapes the items, switches the tab, rebuilds the panel for the current slot's dragon and
    /// refreshes the badges, in that order.
    /// </summary>
    void showSwitch(int index)
    {
        CheckListPos();
        ShowBtn(index);
        ShowDragon(ListIntItems[iListPos], true);
        CheckDragonLockState();
    }

    /// <summary>
    /// Name sprite key: dragon index + 1, with "_1" in the evolve tab or for an evolved dragon.
    /// Example: index 2 gives "3", or "3_1".
    /// </summary>
    string getName(int pos)
    {
        string name = (pos + 1).ToString();
        if (isShowEvolve || PublicHolder.Instance.GlobalData.DragonList[pos+1].isEvolve)
        {
            return name + "_1";
        }
        return name;
    }

    /// <summary>
    /// Refreshes the first Count head sprites; the fifth item and its LCs entry are visible only
    /// outside the evolve tab.
    /// </summary>
    void showHeads()
    {
        for (int i = 0; i < Count; ++i)
        {
            showHead(i);
        }
        ObjItems[4].SetActive(!isShowEvolve);
        LCs[4].SetActive(!isShowEvolve);
    }

    /// <summary>
    /// Uses the same naming rule as getName, applied to carousel head pos.
    /// </summary>
    void showHead(int pos)
    {
        string name = (pos + 1).ToString();
        if (isShowEvolve || PublicHolder.Instance.GlobalData.DragonList[pos + 1].isEvolve)
        {
            name += "_1";
        }
        PSDragonHeads[pos].DoAnim(name, false);
    }

    /// <summary>
    /// Fills the evolve panel: description for pos, material icon and name, the held count against
    /// the required count, max level and ability text, then the evolve button state.
    /// </summary>
    void showEvolveUI(int pos)
    {
        DrgonDesEvolveText.text = PublicHolder.Instance.WordsInNinja.StrChinese_DragonEvolveDes[pos];

        // The handler is loaded from m_nBeastPos, which ShowDragon sets to pos just before calling
        // this.
        PublicHolder.Instance.GlobalData.dragonHandler.HandleDragon((DragonName)(m_nBeastPos+1));

        int materialType = PublicHolder.Instance.GlobalData.dragonHandler.matrialNameEvolve;
        materialEvolve.DoAnim(materialType.ToString(),false);
        materialNameEvolve.DoAnim(materialType.ToString(),false);

        int haveMantial = PublicHolder.Instance.GlobalData.Treasure.TreasureAmount((TreasureName)materialType);
        haveMatrialNumText.text = haveMantial.ToString();

        int totalNumMatrial = PublicHolder.Instance.GlobalData.dragonHandler.needMatrialNumEvolve;
        totalMatrialNumText.text = "/" + totalNumMatrial;
        // The held count shows black when it covers the requirement and red when short; example
        // "7" red against "/10".
        if (haveMantial >= totalNumMatrial)
        {
            haveMatrialNumText.color = Color.black;
        }
        else
        {
            haveMatrialNumText.color = Color.red;
        }

        maxLevelText.text = "[" + PublicHolder.Instance.GlobalData.dragonHandler.maxLevel + "级]";
        abilityText.text = PublicHolder.Instance.GlobalData.dragonHandler.ablityEvolve;
        showEvolveButton();
    }

    /// <summary>
    /// For an evolved dragon the evolve button and material panel are hidden and the inactive
    /// button is shown; otherwise the reverse.
    /// </summary>
    void showEvolveButton()
    {
        bool isShow = PublicHolder.Instance.GlobalData.dragonHandler.isEvolve;


        ObjEvolveButton.SetActive(!isShow);
        ObjTreasure.SetActive(!isShow);
        ObjBlackButton.SetActive(isShow);
    }

    /// <summary>
    /// Evolve button: when the connection is dead, queued outgoing packages are cleared before
    /// reconnecting; otherwise the request is sent at once.
    /// </summary>
    void ClickEvolve()
    {
        if (!PublicHolder.Instance.GlobalData.client.HeartBeat())
        {
            PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnSendEvolve;
            PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent += OnSendEvolve;
            CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
            PublicHolder.Instance.GlobalData.client.ClearAllSendPackages();
            PublicHolder.Instance.GlobalData.EnableServer(false);
        }
        else
        {
            OnSendEvolve(true);
        }
    }

    /// <summary>
    /// Starts a 0.5 s button cooldown, then on success listens for the evolve reply and sends the
    /// evolve request for m_nBeastPos.
    /// </summary>
    void OnSendEvolve(bool isSuccess)
    {
        CSBtnManager.singleBtnManager.DisableBtn(0.5f);
        PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnSendEvolve;
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;

        if (isSuccess)
        {
            CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
            PublicHolder.Instance.NetworkCallback.Callback_EvolveDragon_Event -= OnDragonEvolve;
            PublicHolder.Instance.NetworkCallback.Callback_EvolveDragon_Event += OnDragonEvolve;
            PublicHolder.Instance.GlobalData.client.EvolveDragon(PublicHolder.Instance.GlobalData.myId, (uint)m_nBeastPos, true);
        }
    }
    /// <summary>
    /// Applies an evolve reply from row 0; an unparsable flag is treated as -2, which takes the
    /// default message.
    /// </summary>
    void OnDragonEvolve(bool isSuccess, Table tab)
    {
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        PublicHolder.Instance.NetworkCallback.Callback_EvolveDragon_Event -= OnDragonEvolve;
        if (isSuccess)
        {
            if (null != tab)
            {
                if (tab.Value.Count > 0)
                {
                    int value;
                    if (!int.TryParse(tab.Value[0][0], out value))
                    {
                        value = -2;
                    }

                    switch (value)
                    {
                        // Success: field 1 is the dragon index, field 2 the new level, field 3 the
                        // material type and field 5 its remaining amount. The button, badges and
                        // upgrade effect are then refreshed.
                        case 0:
                            int type;
                            if (!int.TryParse(tab.Value[0][1], out type))
                            {
                                type = 0;
                            }
                            byte level;
                            if (!byte.TryParse(tab.Value[0][2], out level))
                            {
                                level = 0;
                            }
                            int materialType;
                            if (!int.TryParse(tab.Value[0][3], out materialType))
                            {
                                materialType = 0;
                            }

                            int materialNum;
                            if (!int.TryParse(tab.Value[0][5], out materialNum))
                            {
                                materialNum = 0;
                            }
                            PublicHolder.Instance.GlobalData.DragonList[type + 1].Level = level;
                            PublicHolder.Instance.GlobalData.Treasure.Reset((TreasureName)materialType, materialNum.ToString());
                            showEvolveButton();
                            CheckDragonLockState();
                            EffectUpgrade();
                            break;
                        // -4 opens the material shortage dialog, -6 instantiates the low-level
                        // dialog under this panel, and -5, -7 and other codes show a short
                        // message.
                        case -4:
                            // lack
                            showLackMaterial();
                            break;
                        case -5:
                            CSReceiveRewardDialog.Instance.ShowReceivedWord("已经进阶过了", 2.0f);
                            break;
                        case -6:
                            GameObject go = (GameObject)GameObject.Instantiate(ObjLowLevel);
                            go.transform.parent = transform;
                            go.transform.localPosition = new Vector3(0, 0, -40);
                            break;
                        case -7:
                            CSReceiveRewardDialog.Instance.ShowReceivedWord("无法升级", 2.0f);
                            break;
                        default:
                            CSReceiveRewardDialog.Instance.ShowReceivedWord("无法升级", 2.0f);
                            break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shows the material shortage dialog under this panel with the held and required counts and
    /// the material type of the shown dragon.
    /// </summary>
    void showLackMaterial()
    {
        GameObject go = (GameObject)GameObject.Instantiate(ObjLackMaterial);
        go.transform.parent = transform;
        go.transform.localPosition = new Vector3(0, 0, -40);

        PublicHolder.Instance.GlobalData.dragonHandler.HandleDragon((DragonName)(m_nBeastPos + 1));
        int materialType = PublicHolder.Instance.GlobalData.dragonHandler.matrialNameEvolve;
        int haveMatrial = PublicHolder.Instance.GlobalData.Treasure.TreasureAmount((TreasureName)materialType);
        int needMatrial = PublicHolder.Instance.GlobalData.dragonHandler.needMatrialNumEvolve;
        go.GetComponent<DragonEvolveHint>().ShowTreasure(haveMatrial, needMatrial, materialType.ToString());
    }
    /// <summary>
    /// Material icon click: opens the shortage dialog only when the handler's dragon lacks enough
    /// evolve material.
    /// </summary>
    void ClickMaterial()
    {
        int materialType = PublicHolder.Instance.GlobalData.dragonHandler.matrialNameEvolve;
        int haveMatrial = PublicHolder.Instance.GlobalData.Treasure.TreasureAmount((TreasureName)materialType);
        int needMatrial = PublicHolder.Instance.GlobalData.dragonHandler.needMatrialNumEvolve;
        if (haveMatrial < needMatrial)
        {
            showLackMaterial();
        }
    }

    /// <summary>
    /// Shared upgrade feedback: flags the time gift for syncing, plays the upgrade sound, spawns
    /// the effect under the camera and plays "lvlup" on the shown dragon.
    /// </summary>
    void EffectUpgrade()
    {
        //发一下时间奖励
        CSNinja.singleNinja.isSyncTimeGift = true;
        //播放音效
        CSAudioControl.singleAudio.PlayAu_UpgradeDragon();

        GameObject objUiEffect = (GameObject)GameObject.Instantiate(ObjUpEffect_Dragon);
        objUiEffect.transform.parent = Camera.main.transform;
        objUiEffect.transform.localPosition = new Vector3(-130, 0, 20);
        CSNinja.singleNinja.AnimTransporter[m_nBeastPos].animation.Play("lvlup");
    }

    /// <summary>
    /// True while the dragon of index pos can still level. It is false at level 10 or at/above
    /// maxLevel; example: level 7 with maxLevel 7 gives false, so Do_UpdateData shows the
    /// full-level layout.
    /// </summary>
    bool isShowUpgrade(int pos)
    {
        CSGlobalData.DragonProperty theDragon = PublicHolder.Instance.GlobalData.DragonList[pos + 1];
        if (theDragon.Level == 10 || theDragon.Level >= theDragon.maxLevel)
        {
            return false;
        }
        return true;
    }

}
