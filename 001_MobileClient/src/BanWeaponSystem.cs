/*
 * Shows the weapon list screen: it rebuilds the non-material weapons from the controller's
 * templates, sorts them, hands them to a detached scroll view and fills the detail panel for the
 * selected weapon. Taps in the scroll arrive as list indices, which map straight back into
 * list_Weapon because each weapon's index is rewritten after sorting. The upgrade, evolve and
 * lottery buttons hide this panel and its scroll together, then pass the selected weapon's
 * template to BanUIController. Going back destroys the panel, which also destroys the scroll and
 * unloads the textures recorded in BanResourceTexture.list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BanWeaponSystem : MonoBehaviour {
	public GameObject[] stars;
	public PackedSprite spriteSkillIcon;
	
	public CCTipsHint STWeaponFreeLottery;
	
	public SpriteText textSkillName;
	public SpriteText textSkillInfo;
	public BanResourceTexture textureWeaponName;
	public BanResourceTexture textureWeapon;
	public PackedSprite[] textureWeaponProperty;
	public PackedSprite[] textureWeaponStar;
	
	public SpriteText weaponInfo;
	public SpriteText addSkillInfo;

	public Transform trans_RightBorder;
	
	/// <summary>
	/// Rebuilt on each LaterStartWeapon call; its order is the scroll order, and the position of
	/// each entry is stored in its index field.
	/// </summary>
	public List<BanWeapon> list_Weapon = new List<BanWeapon>();
	
	public CCNumericSprite numberCurLevel;
	public CCNumericSprite numberMaxLevel;
	public SpriteText textScoreAdd;
	public SpriteText textCritOdds;
	public SpriteText textLastTime;
	public SpriteText textSkillCountInfo;
	public SpriteText textSkillCount;
	public SpriteText textExtraSkill;
	public static BanWeaponSystem Instance;
	
	public class BanWeaponCompare : IComparer<BanWeapon>
    {
        /// <summary>
        /// Weapons whose owner is a valid ninja index come first, ordered by owner ascending. The
        /// rest are ordered by star, then weaponID, then curLevel, each descending. For example,
        /// two unowned 5-star weapons with the same ID at levels 3 and 7 sort as level 7, then
        /// level 3.
        /// </summary>
        public int Compare(BanWeapon _left, BanWeapon _right)
        {
			if(PublicHolder.Instance.GlobalData.IsNinjaIndexCorrect(_left.owner) && PublicHolder.Instance.GlobalData.IsNinjaIndexCorrect(_right.owner))
			{
				return _left.owner.CompareTo(_right.owner);
			}
			else if(PublicHolder.Instance.GlobalData.IsNinjaIndexCorrect(_left.owner))
			{
				return -1;
			}
			else if(PublicHolder.Instance.GlobalData.IsNinjaIndexCorrect(_right.owner))
			{
				return 1;
			}
			
			if (_left.star == _right.star) {
				if (_left.weaponID == _right.weaponID) {
					return - _left.curLevel.CompareTo (_right.curLevel);
				} else {
					return - _left.weaponID.CompareTo (_right.weaponID);
				}
			} else {
				return - _left.star.CompareTo(_right.star);
			}
		}
	}

	private BanWeapon selectedBanWeapon = null;
	public BanWeaponTemp selectedWeaponTemp;
	
	public BanWeaponSystemScroll banWeaponSystemScroll;

	public Vector3 localOffset=new Vector3(0f,0f,220f);
	public GameObject go_BtnEvoluteDisable;
	public GameObject go_BtnEvolute;
	public SpriteText text_EvoluteDisable;
	
	public GameObject go_BtnUpgradeDisable;
	public GameObject go_BtnUpgrade;
	public PackedSprite sprite_SkillIcon;
	
	
	public Transform TrBtnBack;
	
	/// <summary>
	/// Finds the weapon built from the remembered template. With no match, or no template, it falls
	/// back to the first entry, so the list must hold at least one weapon.
	/// </summary>
	public BanWeapon GetSelectedWeapon(){
		if(selectedWeaponTemp!=null)
		{
			foreach(BanWeapon itm in list_Weapon)
			{
				if(itm.banWeaponTemp == selectedWeaponTemp)
				{
					return itm;
				}
			}
		}
		
		return list_Weapon[0];
	}
  
  void Awake () {
    Instance = this;
  }

	// Use this for initialization
	void Start () {
		transform.parent = Camera.main.transform;
		transform.localPosition=localOffset;
		banWeaponSystemScroll.transform.parent=null;
	}
	
	public void StartWeapon(){
		// The rebuild is deferred by 0.01 seconds instead of running inside this call.
		Invoke("LaterStartWeapon",0.01f);
	}
	
	/// <summary>
	/// Old icons are destroyed before the list is cleared, because the list is the only place these
	/// icons are held here.
	/// </summary>
	void LaterStartWeapon(){
		//这里要销毁之前保存的galleryItem
		for (int i = 0; i < list_Weapon.Count; i++) {
			if(list_Weapon[i].banWeaponIcon != null){
				Destroy(list_Weapon[i].banWeaponIcon.gameObject);
			}
	    }
		list_Weapon.Clear();
		
		foreach (BanWeaponTemp w in BanUIController.Instance.list_BanWeaponTemp) {
			// Material items are left out, so they never appear in the scroll or the detail panel.
			if(!BanTools.IsMaterial(w.id)){
				list_Weapon.Add(w.ToBanWeapon());
			}			
		}
		
		list_Weapon.Sort(new BanWeaponCompare());
		
		// Indices must be assigned after sorting, because the scroll reports taps by position and
		// OnTap looks them up by position.
		for (int i = 0; i < list_Weapon.Count; i++) {
		      list_Weapon[i].index = i;
		}
		
		banWeaponSystemScroll.Read ();
		
		SelectWeapon(GetSelectedWeapon());
	}

  void SortWeapon () {
    for (int i = 0; i < list_Weapon.Count - 1; i++) {
      for (int k = i + 1; k < list_Weapon.Count; k++) {
        BanWeapon w1 = list_Weapon[i];
        BanWeapon w2 = list_Weapon[k];
        if (!BanTools.HasOwner(w1.owner)) {
          if (!BanTools.HasOwner(w2.owner)) {
            if (w2.star > w1.star) {
              SwapWeapon(i, k);
            } else if (w2.star == w1.star && w2.curLevel > w1.curLevel) {
              SwapWeapon(i, k);
            }
          } else {
            SwapWeapon(i, k);
          }
        } else {
          if (!BanTools.HasOwner(w2.owner)) {
            continue;
          }
          if (w2.curLevel > w1.curLevel) {
            SwapWeapon(i, k);
          }
        }
      }
    }
  }
  
  void SwapWeapon (int index1, int index2) {
    BanWeapon temp = list_Weapon[index1];
    list_Weapon[index1] = list_Weapon[index2];
    list_Weapon[index2] = temp;
  }
  
  /// <summary>
  /// Selecting the weapon that is already selected does nothing. Otherwise the old weapon is
  /// deselected before the new one is highlighted and every panel field is refilled.
  /// </summary>
  public void SelectWeapon (BanWeapon banWeapon) {
    if (selectedBanWeapon != null) {
      if (banWeapon == selectedBanWeapon) {
        return;
      } else {
        selectedBanWeapon.SelectWeapon(false,selectedBanWeapon.star);
      }
    }
    selectedBanWeapon = banWeapon;
    banWeapon.SelectWeapon(true,banWeapon.star);
    textureWeaponName.Load(banWeapon.namePictureID);
    textureWeapon.Load(banWeapon.weaponPictureID);
    foreach (PackedSprite item in textureWeaponProperty) {
      item.gameObject.SetActive(false);
    }
    // A negative protertyIndex leaves every property sprite hidden.
    if (banWeapon.protertyIndex >= 0) {
      textureWeaponProperty[banWeapon.protertyIndex].gameObject.SetActive(true);
    }
    
    weaponInfo.Text = "" + banWeapon.weaponInfo;
    addSkillInfo.Text = "" + banWeapon.addSkill;
    numberCurLevel.Text = "" + banWeapon.curLevel;
    numberMaxLevel.Text = "" + banWeapon.maxLevel;
    textScoreAdd.Text = "" + banWeapon.scoreAdd + "%";
    textCritOdds.Text = "" + banWeapon.critOdds + "%";
    
    textLastTime.Text = "" + banWeapon.lastTime +"s";
    textSkillName.Text = "" + banWeapon.skillName + "( Lv." + banWeapon.SkillLevel + " )";
    textSkillInfo.Text = "" + banWeapon.skillInfo;
    // Skill types start at 1 and animations at 0, so skill type 1 plays animation 0.
    sprite_SkillIcon.defaultAnim = banWeapon.skillType - 1;
    sprite_SkillIcon.PlayAnim(sprite_SkillIcon.defaultAnim);
    if (banWeapon.count <= 0) {
      textSkillCount.gameObject.SetActive(false);
      textSkillCountInfo.gameObject.SetActive(false);
    } else {
      textSkillCount.gameObject.SetActive(true);
      textSkillCountInfo.gameObject.SetActive(true);
      textSkillCountInfo.Text = banWeapon.countInfo + ":";
      // Counts of 1 or more are shown as whole numbers with group separators. Counts between 0 and
      // 1 are shown with two decimals in seconds, so 0.5 shows as 0.50s.
      if(banWeapon.count >= 1)
      {
        textSkillCount.Text = "" + banWeapon.count.ToString("n0");
      }
      else
      {
      	textSkillCount.Text = "" + banWeapon.count.ToString("n2") + "s";
      }
    }
   
   
    // The star value is clamped for display: 1–4 stays as it is, 5–6 shows 4 stars, and 7 or more
    // shows 5. A star value of 8 therefore lights the first five star sprites.
    int tempStar = banWeapon.star;
    if (tempStar <= 4)
    {
    	
    }
    else if (tempStar <= 6)
    {
    	tempStar = 4;
    }
    else if (tempStar <= 9)
    {
    	tempStar = 5;
    }
    else
    {
    	tempStar = 5;
    }
    
    
    for (int s = 0; s < textureWeaponStar.Length; s++) {
      if (s < tempStar) {
        textureWeaponStar[s].renderer.enabled = true;
      } else {
        textureWeaponStar[s].renderer.enabled = false;
      }
    }
    
    
    // Upgrading is offered only while curLevel is below maxLevel.
    bool check1 = false;
    if(selectedBanWeapon.curLevel >= selectedBanWeapon.maxLevel)	check1 = false;
    else	check1 = true;
    
    // Evolving is offered only when the weapon names a nonzero target weapon.
    bool check2 = false;
    if(selectedBanWeapon.targetWeaponID != 0)	check2 = true;
    else	check2 = false;
    
    if(check1)
    {
    	go_BtnUpgrade.SetActive(true);
    	go_BtnUpgradeDisable.SetActive(false);
    }
    else
    {
    	go_BtnUpgrade.SetActive(false);
    	go_BtnUpgradeDisable.SetActive(true);
    }
    
    if(check2)
    {
    	go_BtnEvolute.SetActive(true);
    	go_BtnEvoluteDisable.SetActive(false);
    }
    else
    {
    	go_BtnEvolute.SetActive(false);
    	go_BtnEvoluteDisable.SetActive(true);
    }
  }
  
  
  
  /// <summary>
  /// Appends one numbered line only for a non-empty string, and advances the caller's counter. With
  /// the counter at 0 and the string "X", it appends "1:X" and a newline, and the counter becomes
  /// 1.
  /// </summary>
  void AddExtraSkill (ref int tempCount, string addedString) {
    if (!string.IsNullOrEmpty(addedString)) {
      tempCount++;
      textExtraSkill.Text += tempCount + ":";
      textExtraSkill.Text += addedString;
      textExtraSkill.Text += "\n";
    }
  }
  
  public void OnTap (int index) {
    SelectWeapon(list_Weapon[index]);
  }
  
  public void OnHold(int index) {
  	Debug.Log("BanWeaponSystem hold:"+index);
  }
  
  
  public void BtnUpgrade()
  {
  	go_BtnUpgrade.transform.localScale = Vector3.one*0.9f;
  	MiniItween.ScaleTo(go_BtnUpgrade,Vector3.one,0.1f,MiniItween.EasingType.EaseOutCubic);
  	
  	StopCoroutine("BtnUpgradeIE");
  	StartCoroutine(BtnUpgradeIE());
  }
  
  /// <summary>
  /// The 0.1-second wait lets the button's scale-back animation play before the panel is hidden.
  /// Online, the upgrade view opens only once materials have been read.
  /// </summary>
  IEnumerator BtnUpgradeIE()
	{
		yield return new WaitForSeconds(0.1f);
		
		if(BanUIController.Instance.b_UseInternet)
		{
			if(BanUIController.Instance.IsMaterialReaded())
			{
				MySetActive(false);
		  		BanUIController.Instance.ComeWeaponUpgrade(selectedBanWeapon.banWeaponTemp);
			}
			else
			{
				Debug.Log("have not recieve material");
			}
		}
		else
		{
			MySetActive(false);
		  	BanUIController.Instance.ComeWeaponUpgrade(selectedBanWeapon.banWeaponTemp);
		}
		
	}
  
  public void BtnEvolute()
  {
  	go_BtnEvolute.transform.localScale = Vector3.one*0.9f;
  	MiniItween.ScaleTo(go_BtnEvolute,Vector3.one,0.1f,MiniItween.EasingType.EaseOutCubic);
  	
  	StopCoroutine("BtnEvoluteIE");
  	StartCoroutine(BtnEvoluteIE());
  }
  
  IEnumerator BtnEvoluteIE()
	{
		yield return new WaitForSeconds(0.1f);
		MySetActive(false);
		BanUIController.Instance.ComeWeaponEvolute(selectedBanWeapon.banWeaponTemp);
	}
  
  
  public void BtnCat()
  {
  	MySetActive(false);
  	BanUIController.Instance.ComeLotteryView(selectedBanWeapon.banWeaponTemp);
  }
  
  /// <summary>
  /// The panel is destroyed before the upgrade and evolve views are torn down. Loaded weapon
  /// textures are then unloaded and the shared list is emptied.
  /// </summary>
  public void BtnBack()
  {
  	if(PublicHolder.Instance.GlobalData.isNewWeaponGuide)
  	{
  		CSNinja.singleNinja.ShowNewWeaponGuide(CSNinja.singleNinja.AllNewWeaponGuides[1],8);
  	}
  	
  	CSBtnManager.singleBtnManager.ChangeAllMenuItemsState(true);
  	Destroy(gameObject);
  	BanUIController.Instance.DestroyWeaponUpgrade();
  	BanUIController.Instance.DestroyWeaponEvolute();
  	
	if(BanResourceTexture.list.Count>0)
	{
  		foreach(Texture2D itm in BanResourceTexture.list)
  		{
  			Resources.UnloadAsset(itm);
  		}
  		
  		BanResourceTexture.list.Clear();
  	}
  }
  
  /// <summary>
  /// Start detached the scroll from this object, so the scroll has to be shown and hidden
  /// separately to match the panel.
  /// </summary>
  public void MySetActive(bool b)
  {
  	gameObject.SetActive(b);
  	banWeaponSystemScroll.gameObject.SetActive(b);
  }

	/// <summary>
	/// Re-showing the panel also re-shows the detached scroll and refreshes the free-lottery badge
	/// with the current key total.
	/// </summary>
	void OnEnable()
	{
		banWeaponSystemScroll.gameObject.SetActive(true);
		
		STWeaponFreeLottery.HintBadgeNum = PublicHolder.Instance.GlobalData.GetTotalKeyNum();
	}
	

	/// <summary>
	/// The scroll is destroyed explicitly because, once detached, it is not removed along with this
	/// object.
	/// </summary>
	void OnDestroy(){
		if(banWeaponSystemScroll!=null){
			Destroy(banWeaponSystemScroll.gameObject);
		}
	
		CSNinja.singleNinja.ClickTimeLimitGift();
	}
}
