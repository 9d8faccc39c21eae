/*
 * Runs the weapon upgrade screen. A selected weapon is fed up to materialMaxCount other weapons or
 * material items, and their converted experience is previewed as a target level. The upgrade then
 * spends coins and plays an animated progress bar. StartWeapon rebuilds and sorts list_Weapon from
 * the controller's temp list and selects the weapon. SelectMaterial adds and removes list_Material
 * entries, and UpdateMaterialExp turns those entries into tempToLevel and tempToCurExp. BtnUpgrade
 * checks the choice and either sends a request or calls DoUpgrade, whose coroutine writes the new
 * level back and rebuilds everything. b_InAnim blocks input while the effect plays.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class BanWeaponUpgrade : MonoBehaviour {
	/// <summary>
	/// Stars up to this count are drawn one by one, and a higher star adds a "+n" badge. Any chosen
	/// material at or above this star count triggers a confirmation dialog in CheckUpgrade.
	/// </summary>
	public const int I_WarningStarCount = 4;

	/// <summary>
	/// Multipliers on a card's eatExp. Material items give more than weapons, and a card whose
	/// property matches the selected weapon gives more. For example, eatExp 100 gives 150 for a
	/// matching material and 60 for a non-matching weapon.
	/// </summary>
	public const float F_SamePropertyMaterialTransRate = 1.5f;
	public const float F_DifferentPropertyMaterialTransRate = 1.0f;
	public const float F_SamePropertyTransRate = 0.9f;
	public const float F_DifferentPropertyTransRate = 0.6f;

	/// <summary>
	/// Coin cost for each entry in list_Material. UpdateCoin and the offline branch of DoUpgradeIE
	/// both use it.
	/// </summary>
	public const int I_PerMaterialNeedCoin = 100;
	
	public GameObject[] stars;
	public PackedSprite spriteSkillIcon;
	public SpriteText textSkillName;

	public BanResourceTexture textureWeaponName;
	public CCNumericSprite numberAdd;
	public BanResourceTexture textureWeapon;
	public PackedSprite[] textureWeaponProperty;
	public PackedSprite[] textureWeaponStar;
	
	public CCNumericSprite numberCurLevel;
	public CCNumericSprite numberCurLevelTo;
	public CCNumericSprite numberMaxLevel;
	public CCNumericSprite numberMaxLevelTo;
	public SpriteText textScoreAdd;
	public SpriteText textScoreAddTo;
	public SpriteText textCritOdds;
	public SpriteText textCritOddsTo;
	
	public static BanWeaponUpgrade Instance;

	private BanWeapon selectedBanWeapon;

	private bool isClickUpgrade = false;

	public BanProcess expProcess;
	public SpriteText textCurLeftExp;
	public SpriteText textAllLeftExp;
	public SpriteText textGainLeftExp;

	public GameObject prefab_BigIcon;
	public Vector3 localOffset = new Vector3(0f,0f,220f);
	/// <summary>
	/// Number of material slots. Start reads go_BtnMaterials up to this count, and the BtnMaterial
	/// handlers address slots 0 to 4.
	/// </summary>
	public int materialMaxCount = 5;
	public GameObject[] go_BtnMaterials;

	public BanAlert banAlert;

	public BanWeaponTemp selectedWeaponTemp;

	public BanWeaponUpgradeScroll banWeaponUpgradeScroll;

	public CCNumericSprite number_NeedCoin;

	//selected skill icon
	public PackedSprite sprite_SkillIcon;

	public GameObject go_BtnUpgrade;
	public GameObject go_BtnAlreadyMax;

	public CCTipsHint STWeaponFreeLottery;

	/// <summary>
	/// Icons are kept packed from slot 0, so icon i shows list_Material[i] and list_Material.Count
	/// is the first free slot.
	/// </summary>
	public List<BanWeaponIcon> list_WeaponIcon = new List<BanWeaponIcon>();//fixed count icon of materials

	/// <summary>
	/// A material item can appear here more than once, because the same BanWeapon is added again on
	/// each tap while its count lasts.
	/// </summary>
	public List<BanWeapon> list_Material = new List<BanWeapon>();//all valid material list
	public List<BanWeapon> list_Weapon = new List<BanWeapon>();//all weapon list

	//target upgrade level and exp
	private int tempToLevel;
	/// <summary>
	/// Both are written only by UpdateMaterialExp. CheckUpgrade and DoUpgradeIE read them without
	/// recomputing.
	/// </summary>
	private int tempToCurExp;

	public float f_MainDelayTime;
	public float f_MaterialDelayTime;
	public float f_WeaponDelayTime;

	public GameObject prefab_FX_Material;
	public GameObject prefab_FX_Weapon;

	public Transform TrBtnUpgrade;
	public Transform TrBtnBack;
	
	/// <summary>
	/// Starting at float.MinValue keeps b_InAnim false until the first DoAnim call.
	/// </summary>
	[HideInInspector]
	public float f_LastAnimTime = float.MinValue;
	public float f_ProcessAnimTime = 2.0f;
	public bool b_InAnim{
		get{
			// True for f_MainDelayTime + f_ProcessAnimTime seconds after DoAnim. Every input
			// handler checks this before acting.
			return (Time.time < f_LastAnimTime + f_TotalFXTime) ? true : false;
		}
	}
	public float f_TotalFXTime{
		get{
			return f_MainDelayTime + f_ProcessAnimTime;
		}
	}
	/// <summary>
	/// Records the start time first so b_InAnim blocks input at once. It then runs the bar,
	/// material and weapon effects in parallel.
	/// </summary>
	public void DoAnim(){
		f_LastAnimTime = Time.time;
		StartCoroutine(DoAnimIE());
		StartCoroutine(DiappearMaterial());
		StartCoroutine(DisappearWeapon());
	}
	/// <summary>
	/// Plays the bar one segment per level. count is the number of level-ups, plus one partial
	/// segment unless the target is the max level. For current level 3, target 5 and max 10, that
	/// gives 3 segments of 2/3 s each.
	/// </summary>
	private IEnumerator DoAnimIE(){
		yield return new WaitForSeconds(f_MainDelayTime);

		int curLevel = selectedBanWeapon.curLevel;
		int targetLevel = tempToLevel;
		// The count is zero only when the target level is not above the current level and is at or
		// beyond max.
		int count = targetLevel - curLevel + ((targetLevel >= selectedBanWeapon.maxLevel)?0:1);
		float perTime = f_ProcessAnimTime / count;
		float leftTime = perTime;

		// Recomputed after the delay from list_Material and selectedBanWeapon. DoUpgradeIE leaves
		// both untouched until the full effect time has passed.
		int totalExp = CalculateMaterialExp();
		int curExp = selectedBanWeapon.curExp;

		int allLeftExp = 0;
		for (int level = curLevel; level < selectedBanWeapon.maxLevel; level++) {
			allLeftExp += Mathf.FloorToInt (BanDataManager.Instance.GetWeaponExp (level).Exp);
		}
		allLeftExp -= selectedBanWeapon.curExp;

		while (totalExp > 0) {
			int needExp = Mathf.FloorToInt (BanDataManager.Instance.GetWeaponExp (curLevel).Exp);

			int totalExpFrom = totalExp;
			// Takes only what the current level still needs. With curExp 30, need 100 and 150
			// gained: to = 80, so 70 is added and the bar runs 0.3 to 1.0. The next level (need
			// 120) then takes the remaining 80, and the bar stops at 0.667.
			int totalExpTo = totalExp - (needExp - curExp);
			if(totalExpTo < 0) totalExpTo = 0;
			int addedExp = totalExpFrom - totalExpTo;

			float expProcessFrom = (float)curExp / (float)needExp;
			float expProcessTo = (float)(curExp + addedExp) / (float)needExp;

			int curLeftExpFrom = (needExp - curExp);
			int curLeftExpTo = curLeftExpFrom - addedExp;

			int allLeftExpFrom = allLeftExp;
			int allLeftExpTo = allLeftExpFrom - addedExp;

			// leftTime keeps any overshoot below zero. Adding perTime at the end of a segment then
			// shortens the next segment, so the total stays near f_ProcessAnimTime.
			while (leftTime >= 0){
				leftTime -= Time.deltaTime;
				float process = (perTime - leftTime) / perTime;

				expProcess.SetAmount(BanTools.ProcessValue(expProcessFrom, expProcessTo, process));
				textGainLeftExp.Text = string.Empty + Mathf.FloorToInt(BanTools.ProcessValue(totalExpFrom, totalExpTo, process));
				textCurLeftExp.Text = string.Empty + Mathf.FloorToInt (BanTools.ProcessValue (curLeftExpFrom, curLeftExpTo, process));
				textAllLeftExp.Text = string.Empty + Mathf.FloorToInt (BanTools.ProcessValue (allLeftExpFrom, allLeftExpTo, process));

				if(leftTime <= 0){
					if(curExp + addedExp >= needExp){
						//update weapon scroe add and crit
						curLevel += 1;
						curExp = 0;
						textScoreAdd.Text =  BanDataManager.Instance.GetScoreAdd(curLevel, selectedBanWeapon.star) + "%";
						textCritOdds.Text = BanDataManager.Instance.GetCritRate(curLevel, selectedBanWeapon.star) + "%";
						numberCurLevel.Text = string.Empty + curLevel;
					}

					leftTime += perTime;
					allLeftExp = allLeftExpTo;

					// Reaching max throws away any leftover experience and shows an empty bar. The
					// same happens in UpdateMaterialExp.
					if(curLevel >= selectedBanWeapon.maxLevel){
						totalExp = 0;
						textGainLeftExp.Text = "0";
						textCurLeftExp.Text = string.Empty + BanDataManager.Instance.GetWeaponExp(curLevel).Exp;
						textAllLeftExp.Text = "0";
						expProcess.SetAmount(0f);
					}else{
						totalExp = totalExpTo;
					}
					break;
				}
				yield return null;
			}

			yield return null;
		}
	}

	/// <summary>
	/// Shrinks each visible material icon to zero and spawns an effect 10 units toward the camera
	/// on each one. ClearMaterial later restores the icon scale.
	/// </summary>
	private IEnumerator DiappearMaterial(){
		yield return new WaitForSeconds(f_MaterialDelayTime);
		foreach(BanWeaponIcon icon in list_WeaponIcon){
			if(icon.gameObject.activeSelf == true){
				MiniItween.ScaleTo(icon.gameObject, Vector3.zero, 0.2f);
				GameObject temp = BanTools.CreateObject(prefab_FX_Material, icon.transform.position + Vector3.back * 10f, prefab_FX_Weapon.transform.rotation);
				temp.transform.parent = Camera.main.transform;
				Destroy(temp, 3f);
			}
		}
	}
	/// <summary>
	/// Spawns the weapon effect in front of the weapon picture and parents it to the main camera.
	/// </summary>
	private IEnumerator DisappearWeapon(){
		yield return new WaitForSeconds(f_WeaponDelayTime);
		GameObject temp = BanTools.CreateObject(prefab_FX_Weapon, textureWeapon.transform.position + Vector3.back * 10f, prefab_FX_Weapon.transform.rotation);
		temp.transform.parent = Camera.main.transform;

	}

	

	/// <summary>
	/// Gives the same per-card value that CalculateMaterialExp sums. It returns 0 when no weapon is
	/// selected, which would make SortWeapon see every value as equal.
	/// </summary>
	public int CalculateWeaponEatExp(BanWeapon aBanWeapon){
		if (selectedBanWeapon != null) {
			if (BanTools.IsMaterial (aBanWeapon.weaponID)) {
				if (selectedBanWeapon.property == aBanWeapon.property) {
					return Mathf.FloorToInt (aBanWeapon.eatExp * F_SamePropertyMaterialTransRate);
				} else {
					return Mathf.FloorToInt (aBanWeapon.eatExp * F_DifferentPropertyMaterialTransRate);
				}
			} else {
				if (selectedBanWeapon.property == aBanWeapon.property) {
					return Mathf.FloorToInt (aBanWeapon.eatExp * F_SamePropertyTransRate);
				} else {
					return Mathf.FloorToInt (aBanWeapon.eatExp * F_DifferentPropertyTransRate);
				}
			}
		}else{
			Debug.Log("you must set selectedBanWeapon first");
			return 0;
		}
	}

	void Awake(){
		Instance = this;
	}

	void Start () {
		// Pins the screen to the main camera at localOffset.
		transform.parent = Camera.main.transform;
		transform.localPosition = localOffset;

		list_WeaponIcon = new List<BanWeaponIcon>();
		for(int i = 0; i < materialMaxCount; i++){
			// One icon per material button, placed 5 units toward the camera and hidden until a
			// material fills it.
			GameObject temp = BanTools.CreateObject(prefab_BigIcon, go_BtnMaterials[i].transform.position + Vector3.back * 5f);
			temp.transform.parent = go_BtnMaterials[i].transform.parent;
			BanWeaponIcon aIcon = temp.GetComponent<BanWeaponIcon>();
			list_WeaponIcon.Add(aIcon);
			aIcon.gameObject.SetActive(false);
		}

		// The scroll is detached from this object, so OnDestroy and MySetActive destroy it
		// explicitly.
		banWeaponUpgradeScroll.transform.parent = null;

		Invoke ("FristSetWeapon", 0.2f);
	}

	private void FristSetWeapon(){
		if(PublicHolder.Instance.GlobalData.isNewWeaponGuide){
			// Only used during the new-weapon guide, 0.2 s after Start.
			textureWeaponName.Load(505);
			textureWeapon.Load(505);
		}
	}

	//generate data for weaponlist from uicController's weaponlist
	private void GenerateWeaponData(){
		// Writes each chosen material's owner count back through Treasure.Reset. It runs before
		// list_Weapon is rebuilt, while list_Material still holds the chosen entries.
		foreach (BanWeapon aBanWeapon in list_Material) {
			if(BanTools.IsMaterial(aBanWeapon.weaponID)){
				PublicHolder.Instance.GlobalData.Treasure.Reset((TreasureName)aBanWeapon.weaponID, aBanWeapon.owner.ToString());
			}
		}

		list_Weapon.Clear();
		foreach (BanWeaponTemp temp in BanUIController.Instance.list_BanWeaponTemp) {
			// Material items are listed only while their owner count is above zero. Other weapons
			// are listed only when BanTools.HasOwner is false for their owner value, and never the
			// weapon being upgraded.
			if(BanTools.IsMaterial(temp.id)){
				if(temp.owner > 0){
					list_Weapon.Add(temp.ToBanWeapon());
				}
			}else{
				if((!BanTools.HasOwner(temp.owner)) && (temp != selectedWeaponTemp)){
					list_Weapon.Add(temp.ToBanWeapon());
				}
			}
		}
	}

	public void StartWeapon(){
		Invoke ("LaterStartWeapon", 0.01f);
	}

	/// <summary>
	/// selectedBanWeapon is set before SortWeapon because the sort ranks cards by
	/// CalculateWeaponEatExp. Indexes are renumbered after sorting because OnTap looks cards up by
	/// index.
	/// </summary>
	private void LaterStartWeapon(){
		GenerateWeaponData ();

		selectedBanWeapon = selectedWeaponTemp.ToBanWeapon();

		SortWeapon ();

		//reset the weapon index
		for (int i = 0; i < list_Weapon.Count; i++) {
			list_Weapon[i].index = i;
		}

		banWeaponUpgradeScroll.Read ();

		SelectWeapon (selectedBanWeapon);
	}

	/// <summary>
	/// Exchange sort that puts material items before weapons, each group ordered by descending
	/// converted exp. Equal values are not swapped, and the sort is not stable.
	/// </summary>
	private void SortWeapon(){
		for (int i = 0; i < list_Weapon.Count - 1; i++) {
			for (int j = i + 1; j < list_Weapon.Count; j++) {
				BanWeapon weapon1 = list_Weapon [i];
				BanWeapon weapon2 = list_Weapon [j];
				int index1 = CalculateWeaponEatExp (weapon1);
				int index2 = CalculateWeaponEatExp (weapon2);

				bool isM1 = BanTools.IsMaterial(weapon1.weaponID);
				bool isM2 = BanTools.IsMaterial(weapon2.weaponID);
				if(isM1){
					if(isM2){
						//both m
						if(index2 > index1){
							SwapWeapon(i ,j);
						}
					}else{
						//true m, false not
						//do nothing
					}
				}else{
					if(isM2){
						SwapWeapon(i ,j);
					}else{
						//both not
						if(index2 > index1){
							SwapWeapon(i ,j);
						}
					}
				}
			}
		}
	}

	private void SwapWeapon(int index1, int index2){
		BanWeapon temp = list_Weapon [index1];
		list_Weapon [index1] = list_Weapon [index2];
		list_Weapon [index2] = temp;
	}

	// called when scroll one daoju :
	public void SelectWeapon(BanWeapon banWeapon){
		// Fills both the current and the "To" labels with current values. UpdateMaterialExp
		// overwrites only the "To" labels.
		selectedBanWeapon = banWeapon;

		textureWeaponName.Load (banWeapon.namePictureID);
		textureWeapon.Load (banWeapon.weaponPictureID);
		foreach (PackedSprite property in textureWeaponProperty) {
			property.gameObject.SetActive(false);
		}
		textureWeaponProperty [banWeapon.protertyIndex].gameObject.SetActive (true);
		
		numberCurLevel.Text = string.Empty + banWeapon.curLevel;//this is text，so are other *labels*
		numberMaxLevel.Text = string.Empty + banWeapon.maxLevel;//does not change
		numberCurLevelTo.Text = string.Empty + banWeapon.curLevel;
		numberMaxLevelTo.Text = string.Empty + banWeapon.maxLevel;//does not change
		textScoreAdd.Text = string.Empty + banWeapon.scoreAdd + "%";
		textCritOdds.Text = string.Empty + banWeapon.critOdds + "%";
		textScoreAddTo.Text = string.Empty + banWeapon.scoreAdd + "%";
		textCritOddsTo.Text = string.Empty + banWeapon.critOdds + "%";

		textSkillName.Text = string.Empty + banWeapon.skillName;

		// The skill icon animation index is skillType - 1.
		sprite_SkillIcon.defaultAnim = banWeapon.skillType - 1;
		sprite_SkillIcon.PlayAnim(sprite_SkillIcon.defaultAnim);

		int star = banWeapon.star;
		// Maps stars 1 to 10 onto at most 5 drawn stars plus a badge. A star of 6 shows 4 stars
		// and "+2", a 7 shows 5 stars with no badge, and a 9 shows 5 stars and "+2".
		if(star <= I_WarningStarCount){							//star ∈[1,4]
			numberAdd.gameObject.SetActive(false);
		}else if(star <= 6){		//star ∈[5,6]
			numberAdd.gameObject.SetActive(true);
			numberAdd.Text = "+" + (star - I_WarningStarCount);
			star = I_WarningStarCount;
		}else if(star == 7){
			numberAdd.gameObject.SetActive(false);
			star = 5;
		}else if(star <= 10){		//star ∈[8,10]
			numberAdd.gameObject.SetActive(true);
			numberAdd.Text = "+" + (star - 7);
			star = 5;
		}else{
			Debug.Log("can not come here");
		}
		for(int i = 0; i < textureWeaponStar.Length; i++){		
			if(i < star){
				textureWeaponStar[i].renderer.enabled = true;
			}else{
				textureWeaponStar[i].renderer.enabled = false;
			}
		}

		// Selecting a weapon always drops any chosen materials, because UpdateLeftExp calls
		// ClearMaterial.
		UpdateLeftExp();

		if(selectedBanWeapon.curLevel >= selectedBanWeapon.maxLevel){
			go_BtnUpgrade.SetActive(false);
			go_BtnAlreadyMax.SetActive(true);
		}else{
			go_BtnUpgrade.SetActive(true);
			go_BtnAlreadyMax.SetActive(false);
		}
	}

   //special method for materialID
	private bool CheckIfAnySameMaterialID(int _weaponID){
		int count = 0;
		for (int i = 0; i < list_Material.Count; i++) {
			if(list_Material[i].weaponID == _weaponID){
				count += 1;
			}
		}
		return count >= 2;
	}

	//called when scroll two times or when click the icons on the top
	public void SelectMaterial(BanWeapon banWeapon, bool isBtn = false){
		// During the guide, only item 201 reacts, and only before the guide has registered a
		// selection. The guide then points at the upgrade button.
		if(b_InAnim){Debug.Log("InAnim");return;}
		if(PublicHolder.Instance.GlobalData.isNewWeaponGuide){
			//选了加载卡片的入手牌就不反应了
			if (CSNinja.singleNinja.theNewWeaponGuide.GetComponent<CSWeaponGuide> ().isGuideSelect ||banWeapon.weaponID != 201 ) {
				return;
			}
			CSNinja.singleNinja.ShowNewWeaponGuide (TrBtnUpgrade, 6);
		}
		
		//判断是不是材料，如果是材料但是拖放点击的不反应
		bool b = true;
		// A tap from the scroll (isBtn false) on a material item always goes to the add path and
		// adds another copy. A weapon card tapped again goes to the remove path. Only the slot
		// buttons remove material items.
		if(isBtn == false && BanTools.IsMaterial(banWeapon.weaponID)){b = false;}
		//click one of the material icon:remove it from list_Material
		if(b && list_Material.Contains(banWeapon)){
			//check if material
			//if so, plus owner's count
			//if not, reset its star, old method

			//different when meet d materials
			if(BanTools.IsMaterial(banWeapon.weaponID)){
				// Gives back the count that the add path took.
				banWeapon.MaterialCountChange(1);//add one
				//not the same it itself
				if(!CheckIfAnySameMaterialID(banWeapon.weaponID)){
					banWeapon.SelectMaterial(false,banWeapon.star);
				}
			}else{
				banWeapon.SelectMaterial(false,banWeapon.star);
			}
			//find which one?
			int index = 0;
			for(; index < list_WeaponIcon.Count; index++){
				BanWeaponIcon icon = list_WeaponIcon[index];
				if(icon.gameObject.activeSelf && icon.referWeapon == banWeapon){
					icon.gameObject.SetActive(false);
					break;
				}
			}

			//correct other material icons' position
			for(; index < list_WeaponIcon.Count - 1; index++){
				if(list_WeaponIcon[index + 1].gameObject.activeSelf){
					list_WeaponIcon[index].gameObject.SetActive(true);
					list_WeaponIcon[index].Read(list_WeaponIcon[index + 1].referWeapon,true,true,0,false,0,true,true);
					list_WeaponIcon[index].ShowCurSelectAndShield(true, false, list_WeaponIcon[index + 1].referWeapon.star);
				}else{
					list_WeaponIcon[index].gameObject.SetActive(false);
					break;
				}
			}
			//Max num is 5 so the last one must be unactive
			list_WeaponIcon[list_WeaponIcon.Count - 1].gameObject.SetActive(false);

			// Checked before Remove. If the list was full, the other cards were shielded, and they
			// are unshielded once there is room again.
			bool isTruncated = list_Material.Count >= materialMaxCount;

			//display all the other weapon cards by selecting and removing shield
			list_Material.Remove(banWeapon);
			UpdateMaterialExp();

			if(isTruncated){
				foreach (BanWeapon aBanWeapon in list_Weapon) {
					if(list_Material.Contains(aBanWeapon) == false && aBanWeapon != selectedBanWeapon){
						aBanWeapon.SelectShield(false, aBanWeapon.star);
					}
				}
			}
		}else{
			//click one of the weaponcards on the bottom
			//material count + 1
			//add one material icon
			//if not alredy shown, add all material cards to display mode by removing their shields and showing cur select
			if(list_Material.Count < materialMaxCount){
				// The card is marked selected before the owner check, so a material item with a
				// count of zero is marked but not added.
				banWeapon.SelectMaterial(true, banWeapon.star);

				//当类型为材料的时候
				if(BanTools.IsMaterial(banWeapon.weaponID)){

					//自有材料
					if(banWeapon.owner > 0){
						banWeapon.MaterialCountChange(-1);

						// Slot index equals the current count because the icons are packed.
						BanWeaponIcon icon = list_WeaponIcon[list_Material.Count];
						icon.gameObject.SetActive(true);
						icon.Read(banWeapon,true,true,0,false,0,true,true);

						list_Material.Add(banWeapon);
						UpdateMaterialExp();

							//材料卡片全部进入展示状态
							if(list_Material.Count == materialMaxCount){
								foreach (BanWeapon aBanWeapon in list_Weapon) {
									if(list_Material.Contains(aBanWeapon) == false && aBanWeapon != selectedBanWeapon){
										aBanWeapon.SelectShield(true, aBanWeapon.star);
									}
								}
							}
					}else{
						//不出现
					}
				}else{
					BanWeaponIcon icon = list_WeaponIcon[list_Material.Count];
					icon.gameObject.SetActive(true);
					icon.Read(banWeapon,true,true,0,false,0,true,true);

					list_Material.Add(banWeapon);
					UpdateMaterialExp();

					//材料卡片全部进入展示状态
					if(list_Material.Count == materialMaxCount){
						foreach (BanWeapon aBanWeapon in list_Weapon) {
							if(list_Material.Contains(aBanWeapon) == false && aBanWeapon != selectedBanWeapon){
								aBanWeapon.SelectShield(true, aBanWeapon.star);
							}
						}
					}
				}
				banAlert.DisableVisible(0.5f);
			}else{
				Debug.LogWarning("already max count");
			}
		}
	}

	/// <summary>
	/// Sums the converted value of each entry, so duplicates count once each. Two copies of a
	/// matching material with eatExp 50 give 75 + 75 = 150.
	/// </summary>
	private int CalculateMaterialExp(){
		int exp = 0;
		foreach (BanWeapon aBanWeapon in list_Material) {
			if(BanTools.IsMaterial(aBanWeapon.weaponID)){
				if(aBanWeapon.property == selectedBanWeapon.property){
					exp += Mathf.FloorToInt(aBanWeapon.eatExp * F_SamePropertyMaterialTransRate);
				}else{
					exp += Mathf.FloorToInt(aBanWeapon.eatExp * F_DifferentPropertyMaterialTransRate);
				}
			}else{
				if(aBanWeapon.property == selectedBanWeapon.property){
					exp += Mathf.FloorToInt(aBanWeapon.eatExp * F_SamePropertyTransRate);
				}else{
					exp += Mathf.FloorToInt(aBanWeapon.eatExp * F_DifferentPropertyTransRate);
				}
			}
		}
		return exp;
	}

	private void UpdateMaterialExp(){
		// Does nothing at max level except refresh the coin cost.
		if(selectedBanWeapon.curLevel < selectedBanWeapon.maxLevel){
			int selectedGainExp = CalculateMaterialExp();
			textGainLeftExp.Text = string.Empty + selectedGainExp;//item 1
			// This preview can go past a full bar when the gain crosses a level.
			expProcess.SetAmount((float)(selectedGainExp + selectedBanWeapon.curExp) / (float)selectedBanWeapon.upgradeExp);//item 2

			//tempExp used to update tempLevel , tempCurExp and tempVisualExp
			int tempCalExp = selectedGainExp + selectedBanWeapon.curExp;
			tempToLevel = selectedBanWeapon.curLevel;
			int selectedNeedExp = Mathf.FloorToInt(BanDataManager.Instance.GetWeaponExp (tempToLevel).Exp);
			// Walks the level table. For level 3, curExp 30, gain 150 and needs 100 and 120, it
			// reaches level 4 with 80 exp. Reaching max sets the exp to 0.
			while(true){
				if(tempCalExp >= selectedNeedExp){
					tempToLevel += 1;
					//if to max level then cur exp will be 0
					if(tempToLevel >= selectedBanWeapon.maxLevel){
						//after all upgrade and tolevel == max set temp 0
						tempCalExp = 0;
						break;
					}else{
						tempCalExp -= selectedNeedExp;
						selectedNeedExp = Mathf.FloorToInt(BanDataManager.Instance.GetWeaponExp (tempToLevel).Exp);
					}
				}else{
					break;
				}
			}
			tempToCurExp = tempCalExp;

			//item 3 it will not add all time
			numberCurLevelTo.Text = string.Empty + tempToLevel;
			textScoreAddTo.Text = BanDataManager.Instance.GetScoreAdd(tempToLevel, selectedBanWeapon.star) + "%";
			textCritOddsTo.Text = BanDataManager.Instance.GetCritRate(tempToLevel, selectedBanWeapon.star) + "%";
		}
		UpdateCoin();
	}

	private void ClearMaterial(){
		list_Material.Clear();
		foreach (BanWeaponIcon icon in list_WeaponIcon) {
			//scale back
			icon.transform.localScale = Vector3.one * 0.480191f;
			icon.gameObject.SetActive(false);
		}
	}

	private void UpdateCoin(){
		//when update count and big icon
		number_NeedCoin.Text = string.Empty + (list_Material.Count * I_PerMaterialNeedCoin);
	}
	
	/// <summary>
	/// Remaining exp for the current level is upgradeExp - curExp, with the bar set to 0 when
	/// upgradeExp is 0. The total to max sums the needs from the current level up to max - 1 and
	/// subtracts curExp. For needs 100 and 120 with curExp 30, that is 190.
	/// </summary>
	private void UpdateLeftExp(){
		ClearMaterial();

		textCurLeftExp.Text = string.Empty + (selectedBanWeapon.upgradeExp - selectedBanWeapon.curExp);
		if(selectedBanWeapon.upgradeExp == 0){
			expProcess.SetAmount(0);
		}else{
			expProcess.SetAmount((float)selectedBanWeapon.curExp / (float)selectedBanWeapon.upgradeExp);
		}
		int allLeftExp = 0;
		for (int level = selectedBanWeapon.curLevel; level < selectedBanWeapon.maxLevel; level++) {
			allLeftExp += Mathf.FloorToInt(BanDataManager.Instance.GetWeaponExp(level).Exp);
		}
		allLeftExp -= selectedBanWeapon.curExp;
		textAllLeftExp.Text = string.Empty + allLeftExp;

		//updatecoin here and clear count
		UpdateCoin();
	}

	/// <summary>
	/// Linear search by the index that LaterStartWeapon and DoUpgradeIE assign after sorting.
	/// Returns null when no card has that index.
	/// </summary>
	private BanWeapon GetWeaponUseIndex(int index){
		foreach(BanWeapon banWeapon in list_Weapon){
			if(banWeapon.index == index){
				return banWeapon;
			}
		}
		return null;
	}
	public void OnTap(int index){
		BanWeapon aBanWeapon = GetWeaponUseIndex(index);
		SelectMaterial(aBanWeapon);
	}

	public void OnHold(int index){
		Debug.Log("BanWeaponUpgrade hold:" + index);
	}

	public void BtnUpgrade(){
		// Refreshes the coin total from the bank before CheckUpgrade compares against it.
		BanUIController.Instance.i_Coin = PublicHolder.Instance.GlobalData.Bank.Coins;

		if(CheckUpgrade()){
			ReadyUpgrade();
			isClickUpgrade = true;
			// Blocks repeated clicks. DoUpgradeIE re-enables the collider only when isClickUpgrade
			// was set here.
			go_BtnUpgrade.GetComponent<BoxCollider>().enabled = false;
		}

	}
	private void ReadyUpgrade(){
		// Online mode sends a request through the controller. Offline mode upgrades at once with
		// no ack.
		if(BanUIController.Instance.b_UseInternet){
			RequestUpgrade();
		}else{
			DoUpgrade();
		}
	}

	/// <summary>
	/// Checks run in order: animation, no materials (string 7), coins (string 8 with a buy option),
	/// high-star material (string 6 with a confirm) and the target level (string 18). The star
	/// confirm goes straight to ReadyUpgrade and skips the level check.
	/// </summary>
	private bool CheckUpgrade(){
		//check if inAnim
		if(b_InAnim == true){return false;}

		//satis0 is there has material or not
		bool satisfy0 = false;
		if(list_Material.Count > 0){
			satisfy0 = true;
		}
		if(satisfy0 == false){
			BanUIController.Instance.ComeDialogView(BanStringController.Instance.GetString(7), DialogOK);
			return false;
		}

		//satisfy1 is there enough coin or not
		bool satisfy1 = true;
		// Compares against 100 coins per material.
		if(BanUIController.Instance.i_Coin < (ulong)list_Material.Count * 100){
			satisfy1 = false;
		}
		if(satisfy1 == false){
			BanUIController.Instance.ComeDialogView(BanStringController.Instance.GetString(8), DialogBuyCoin, DialogOK);
			return false;
		}

		//satisfy1 is there is any high star card
		bool satisfy2 = true;
		foreach (BanWeapon aBanWeapon in list_Material) {
			if(aBanWeapon.star >= I_WarningStarCount){
				satisfy2 = false;
				break;
			}
		}
		if(satisfy2 == false){
			BanUIController.Instance.ComeDialogView(BanStringController.Instance.GetString(6), DialogComfirmStar, DialogOK);
			return false;
		}

		if(tempToLevel < selectedBanWeapon.curLevel){
			BanUIController.Instance.ComeDialogView(BanStringController.Instance.GetString(18), DialogOK);
			return false;
		}

		return true;
	}
	private void DialogOK(){
		BanUIController.Instance.DestroyDialogView();
	}
	private void DialogBuyCoin(){
		if(BanUIController.Instance.b_UseInternet){
			RedUICamera.SetCameraEnable(false);
			
			//get coins
			CSBtnManager.singleBtnManager.ShowPurchaseView(1);
		}else{
			// Offline mode grants 1000 coins locally and skips the purchase view.
			BanUIController.Instance.i_Coin += 1000;
		}
		BanUIController.Instance.DestroyDialogView();
	}
	private void DialogComfirmStar(){
		BanUIController.Instance.DestroyDialogView();
		
		ReadyUpgrade();
	}

	private void RequestUpgrade(){
		BanUIController.Instance.WeaponUpgradeRequest();
	}

	public void DoUpgrade(GameProto.WeaponStrengthenAck ack = null){
		PublicHolder.Instance.GlobalData.isNeedReadSystemActivity = true;
		if (PublicHolder.Instance.GlobalData.isNewWeaponGuide) {
			// 常规升级成功的打开
			CSNinja.singleNinja.theNewWeaponGuide.GetComponent<CSWeaponGuide> ().HideGuide ();
		}

		StartCoroutine (DoUpgradeIE (ack));
	}

	/// <summary>
	/// Turns off the RedUICamera component while the effect plays and turns it back on at the end.
	/// DoAnim starts first, and its coroutines read list_Material and selectedBanWeapon after their
	/// delays.
	/// </summary>
	private IEnumerator DoUpgradeIE(GameProto.WeaponStrengthenAck ack = null){
		RedUICamera.redUICamera.enabled = false;

		DoAnim();

		if(ack != null){
			//if request success
			BanUIController.Instance.i_Coin = PublicHolder.Instance.GlobalData.Bank.Coins;
		}else{
			BanUIController.Instance.i_Coin -= (ulong)(list_Material.Count * I_PerMaterialNeedCoin);
		}
		BanUIController.Instance.UpdateCoin();

		number_NeedCoin.Text = "0";

		foreach (BanWeapon aBanWeapon in list_Material) {
			if(BanTools.IsMaterial(aBanWeapon.weaponID)){
				// A material item stays in the temp list until its owner count reaches 0. A
				// consumed weapon is always removed.
				if(aBanWeapon.banWeaponTemp.owner == 0){
					BanUIController.Instance.list_BanWeaponTemp.Remove(aBanWeapon.banWeaponTemp);
				}
			}else{
				BanUIController.Instance.list_BanWeaponTemp.Remove(aBanWeapon.banWeaponTemp);
			}
		}

		// Stores the target from the last UpdateMaterialExp call. GenerateWeaponData then runs
		// while list_Material still holds the consumed entries, so their counts reach
		// Treasure.Reset.
		selectedWeaponTemp.curLevel = tempToLevel;
		selectedWeaponTemp.curExp = tempToCurExp;

		GenerateWeaponData();
		
		SortWeapon();
		
		//reset the weapon index
		for (int i = 0; i < list_Weapon.Count; i++) {
			list_Weapon[i].index = i;
		}

		banWeaponUpgradeScroll.Read ();

		//播放升级过程&音效
		yield return new WaitForSeconds(0.33f);
		CSAudioControl.singleAudio.PlayAu_UpgradeWep();
		yield return new WaitForSeconds(f_TotalFXTime - 0.33f);

		if(PublicHolder.Instance.GlobalData.isNewWeaponGuide){
			CSNinja.singleNinja.ShowNewWeaponGuide (TrBtnBack, 7);
		}

		// Rebuilt from the updated temp so the screen shows the new level. The old object was read
		// by DoAnimIE during the effect.
		selectedBanWeapon = selectedWeaponTemp.ToBanWeapon();

		ClearMaterial();
		SelectWeapon (selectedBanWeapon);

		RedUICamera.redUICamera.enabled = true;

		if(isClickUpgrade){
			isClickUpgrade = false;
			go_BtnUpgrade.GetComponent<BoxCollider>().enabled = true;
		}
	}

	/// <summary>
	/// Ignored during the effect. It closes this screen and opens the lottery view for the selected
	/// weapon's temp.
	/// </summary>
	public void BtnCat(){
		if(b_InAnim == true){return;}
		
		MySetActive (false);
		BanUIController.Instance.ComeLotteryView(selectedBanWeapon.banWeaponTemp);
	}

	public void BtnBack(){
		if(b_InAnim == true){return;}
		
		MySetActive (false);
		BanUIController.Instance.ComeWeaponSystem(selectedBanWeapon.banWeaponTemp);
	}

	public void BtnMaterial1(){
		BtnFunc (0);
	}
	public void BtnMaterial2(){
		BtnFunc (1);
	}
	public void BtnMaterial3(){
		BtnFunc (2);
	}		
	public void BtnMaterial4(){
		BtnFunc (3);
	}		
	public void BtnMaterial5(){
		BtnFunc (4);
	}

	/// <summary>
	/// Passes isBtn = true, which is the only way to remove a chosen material item. Empty slots are
	/// ignored.
	/// </summary>
	private void BtnFunc(int index){
		if(b_InAnim) return;
		if(list_WeaponIcon[index].gameObject.activeSelf){
			SelectMaterial(list_WeaponIcon[index].referWeapon, true);
		}
	}

	/// <summary>
	/// The argument is ignored. The call always destroys both the scroll and this screen.
	/// </summary>
	public void MySetActive(bool b){
		Destroy (banWeaponUpgradeScroll.gameObject);
		Destroy (gameObject);
	}

	void OnEnable(){
		// Sets the hint badge to the total key count and shows the detached scroll again.
		STWeaponFreeLottery.HintBadgeNum = PublicHolder.Instance.GlobalData.GetTotalKeyNum();
		banWeaponUpgradeScroll.gameObject.SetActive (true);
	}
	void OnDestroy(){
		// The scroll was detached in Start, so it has to be destroyed here.
		if(banWeaponUpgradeScroll != null){
			Destroy(banWeaponUpgradeScroll.gameObject);
		}
	}
}
