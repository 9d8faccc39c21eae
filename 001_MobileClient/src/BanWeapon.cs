/*
 * Holds the data of one weapon or material item for the weapon screens, along with its icon and
 * template. Most integer properties are stored XORed with GlobalData.myintSecretor and XORed again
 * on read. Most float properties are stored minus GlobalData.myfloatSecretor and have it added
 * back on read. Every masked initializer reads PublicHolder.Instance.GlobalData, so it must be
 * available before a BanWeapon is constructed. A material's owner count loads lazily, and the
 * Select methods record flagState and update the icon when one is attached.
 */
using UnityEngine;

public class BanWeapon {
	/// <summary>
	/// Example: setting weaponID to 7 stores 7 ^ myintSecretor, and the getter XORs with the same
	/// key to return 7. The 0 ^ key initializer makes a new weapon read 0. The key must stay the
	/// same between set and get, or the value read back changes.
	/// </summary>
	private int mWeaponID = 0 ^ PublicHolder.Instance.GlobalData.myintSecretor;
	public int weaponID{
		get{
			return mWeaponID ^ PublicHolder.Instance.GlobalData.myintSecretor;
		}
		set{ 
			mWeaponID = value ^ PublicHolder.Instance.GlobalData.myintSecretor;
		}
	}

	public ulong weaponInstID = 0;

	public string name = "Unnamed";
	public string weaponPictureID = "W001";
	public string namePictureID = "N001";

	public PropertyName property = PropertyName.None;

	/// <summary>
	/// Maps Wind, Thunder, Fire and Water to 0 through 3 and None to -1. Any other value is logged
	/// and gives -2.
	/// </summary>
	public int protertyIndex {
		get{ 
			if (property == PropertyName.None) {
				return - 1;
			}
			if (property == PropertyName.Wind) {
				return 0;
			}
			if (property == PropertyName.Thunder) {
				return 1;
			}
			if (property == PropertyName.Fire) {
				return 2;
			}
			if (property == PropertyName.Water) {
				return 3;
			}
			PublicHolder.Instance.GlobalData.Logger ("can not come here", true);
			return -2;
		}
	}

	/// <summary>
	/// Shifts by one, so an input of 1 becomes the PropertyName with underlying value 0, and 0
	/// becomes the value -1.
	/// </summary>
	public void SetProperty(int temp){
		property = ( PropertyName)(temp - 1);
	}

	public int star = 3;

	public string skillName;

	public string addSkill;

	private int mMaxLevel = 0 ^ PublicHolder.Instance.GlobalData.myintSecretor;
	public int maxLevel{ 
		get{
			return mMaxLevel ^ PublicHolder.Instance.GlobalData.myintSecretor;
		}
		set{ 
			mMaxLevel = value ^ PublicHolder.Instance.GlobalData.myintSecretor;
		}
	}

	private int mTargetWeaponID = 0 ^ PublicHolder.Instance.GlobalData.myintSecretor;
	public int targetWeaponID{
		get{ 
			return mTargetWeaponID ^ PublicHolder.Instance.GlobalData.myintSecretor;
		}
		set{
			mTargetWeaponID = value ^ PublicHolder.Instance.GlobalData.myintSecretor;
		}
	}

	/// <summary>
	/// Floats are masked by subtraction: setting 2.5 stores 2.5 minus myfloatSecretor, and the
	/// getter adds it back.
	/// </summary>
	private float mLastTime = -0 - PublicHolder.Instance.GlobalData.myfloatSecretor;
	public float lastTime{
		get{ 
			return mLastTime + PublicHolder.Instance.GlobalData.myfloatSecretor;
		}
		set{
			mLastTime = value - PublicHolder.Instance.GlobalData.myfloatSecretor;
		}
	}

	private float mCount = -0 - PublicHolder.Instance.GlobalData.myfloatSecretor;
	public float count{
		get{ 
			return mCount + PublicHolder.Instance.GlobalData.myfloatSecretor;
		}
		set{ 
			mCount = value - PublicHolder.Instance.GlobalData.myfloatSecretor;
		}
	}

	private int mSkillType = 0 ^ PublicHolder.Instance.GlobalData.myintSecretor;
	public int skillType {
		get { 
			return mSkillType ^ PublicHolder.Instance.GlobalData.myintSecretor;
		}
		set { 
			mSkillType = value ^ PublicHolder.Instance.GlobalData.myintSecretor;
		}
	}

	private int mSkillLevel = 0 ^ PublicHolder.Instance.GlobalData.myintSecretor;
	public int SkillLevel {
		get { 
			return mSkillLevel ^ PublicHolder.Instance.GlobalData.myintSecretor;
		}
		set { 
			mSkillLevel = value ^ PublicHolder.Instance.GlobalData.myintSecretor;
		}
	}

	private int mSkillBseEnergy = 0 ^ PublicHolder.Instance.GlobalData.myintSecretor;
	public int skillBaseEnergy {
		get { 
			return mSkillBseEnergy ^ PublicHolder.Instance.GlobalData.myintSecretor;
		}
		set { 
			mSkillBseEnergy = value ^ PublicHolder.Instance.GlobalData.myintSecretor;
		}
	}

	public string skillInfo;

	public string countInfo;

	public string weaponInfo;

	private int mCurLevel = 0 ^ PublicHolder.Instance.GlobalData.myintSecretor;
	public int curLevel {
		get {
			return mCurLevel ^ PublicHolder.Instance.GlobalData.myintSecretor;
		}
		set {
			mCurLevel = value ^ PublicHolder.Instance.GlobalData.myintSecretor;
		}
	}

	/// <summary>
	/// This field is public but holds the masked form; read scoreAdd for the real value.
	/// </summary>
	public float mScoreAdd = -0 - PublicHolder.Instance.GlobalData.myfloatSecretor;
	public float scoreAdd {
		get {
			return mScoreAdd + PublicHolder.Instance.GlobalData.myfloatSecretor;
		}
		set {
			mScoreAdd = value - PublicHolder.Instance.GlobalData.myfloatSecretor;
		}
	}

	private float mCritOdds = -0 - PublicHolder.Instance.GlobalData.myfloatSecretor;
	public float critOdds {
		get {
			return mCritOdds + PublicHolder.Instance.GlobalData.myfloatSecretor;
		}
		set {
			mCritOdds = value - PublicHolder.Instance.GlobalData.myfloatSecretor;
		}
	}

	/// <summary>
	/// Non-zero defaults: a new weapon reads eatExp 500, upgradeExp 3000 and curExp 200.
	/// </summary>
	private int mEatExp = 500 ^ PublicHolder.Instance.GlobalData.myintSecretor;
	public int eatExp {
		get {
			return mEatExp ^ PublicHolder.Instance.GlobalData.myintSecretor;
		}
		set {
			mEatExp = value ^ PublicHolder.Instance.GlobalData.myintSecretor;
		}
	}

	private int mUpgradeExp = 3000 ^ PublicHolder.Instance.GlobalData.myintSecretor;
	public int upgradeExp {
		get {
			return mUpgradeExp ^ PublicHolder.Instance.GlobalData.myintSecretor;
		}
		set {
			mUpgradeExp = value ^ PublicHolder.Instance.GlobalData.myintSecretor;
		}
	}
		
	private int mCurExp = 200 ^ PublicHolder.Instance.GlobalData.myintSecretor;
	public int curExp {
		get {
			return mCurExp ^ PublicHolder.Instance.GlobalData.myintSecretor;
		}
		set {
			mCurExp = value ^ PublicHolder.Instance.GlobalData.myintSecretor;
		}
	}

	public BanWeaponIcon banWeaponIcon;

	public BanWeaponTemp banWeaponTemp;

	public string addSkillInfo;

	private int mMaterialID = 0 ^ PublicHolder.Instance.GlobalData.myintSecretor;
	public int materialID {
		get {
			return mMaterialID ^ PublicHolder.Instance.GlobalData.myintSecretor;
		}
		set {
			mMaterialID = value ^ PublicHolder.Instance.GlobalData.myintSecretor;
		}
	}

	private int mMaterialCount = 0 ^ PublicHolder.Instance.GlobalData.myintSecretor;
	public int materialCount {
		get {
			return mMaterialCount ^ PublicHolder.Instance.GlobalData.myintSecretor;
		}
		set {
			mMaterialCount = value ^ PublicHolder.Instance.GlobalData.myintSecretor;
		}
	}

	private int mEvolutionCoin = 0 ^ PublicHolder.Instance.GlobalData.myintSecretor;
	public int evolutionCoin{
		get {
			return mEvolutionCoin ^ PublicHolder.Instance.GlobalData.myintSecretor;
		}
		set {
			mEvolutionCoin = value ^ PublicHolder.Instance.GlobalData.myintSecretor;
		}
	}

	/// <summary>
	/// owner is not masked, and a negative value means it has not been loaded. For a material id,
	/// the first read while negative fetches the count from Treasure.TreasureAmount and caches it.
	/// For other ids the getter returns the stored value, which is -1 until set.
	/// </summary>
	private int mOwner = -1; // < 0:uninit
	public int owner{
		get {
			if (BanTools.IsMaterial (weaponID) && mOwner < 0) {
				mOwner = PublicHolder.Instance.GlobalData.Treasure.TreasureAmount ((TreasureName)weaponID);
			}
			return mOwner;
		}
		set {
			mOwner = value;
		}
	}

	private int mIndex = 0 ^ PublicHolder.Instance.GlobalData.myintSecretor;
	public int index {
		get {
			return mIndex ^ PublicHolder.Instance.GlobalData.myintSecretor;
		}
		set {
			mIndex = value ^ PublicHolder.Instance.GlobalData.myintSecretor;
		}
	}

	private int mEvoluteInfo = 0 ^ PublicHolder.Instance.GlobalData.myintSecretor;
	public int evoluteInfo{
		get {
			return mEvoluteInfo ^ PublicHolder.Instance.GlobalData.myintSecretor;
		}
		set {
			mEvoluteInfo = value ^ PublicHolder.Instance.GlobalData.myintSecretor;
		}
	}

	/// <summary>
	/// Destroys the icon's GameObject and drops the reference; a second call only logs.
	/// </summary>
	public void DestroyIcon(){
		if (banWeaponIcon != null) {
			GameObject.Destroy (banWeaponIcon.gameObject);
			banWeaponIcon = null;
		} else {
			PublicHolder.Instance.GlobalData.Logger ("banWeaponIcon is aready null",true);
		}
	}

	/// <summary>
	/// flagState records the last selection call: 1 for weapon, 2 for material, 3 for shield, and 0
	/// after any deselect. An attached icon is told to show either the selection mark or the
	/// shield, never both from one call.
	/// </summary>
	public int flagState = 0;
	public void SelectWeapon(bool b, int star){
		if (b == true) {
			flagState = 1;
		} else {
			flagState = 0;
		}
		if (banWeaponIcon != null) {
			banWeaponIcon.ShowCurSelectAndShield (b, false, star);
		}
	}

	public void SelectMaterial(bool b, int star){
		PublicHolder.Instance.GlobalData.Logger (" select material count " + b.ToString ());
		if (b == true) {
			flagState = 2;
		} else {
			flagState = 0;
		}
		if (banWeaponIcon != null) {
			banWeaponIcon.ShowCurSelectAndShield (b, false, star);
		}
	}

	public void SelectShield(bool b, int star){
		if (b == true) {
			flagState = 3;
		} else {
			flagState = 0;
		}
		if (banWeaponIcon != null) {
			banWeaponIcon.ShowCurSelectAndShield (false, b, star);
		}
	} 

	/// <summary>
	/// Applies the change only if owner stays at or above 0, then shows "x" plus the count on the
	/// icon, using the not-enough color at 0. Reading owner first may load the count from the
	/// treasure store. Example: with owner 2, a change of -3 is ignored, while -2 shows x0 in the
	/// not-enough color. Ids that are not materials only log.
	/// </summary>
	public void MaterialCountChange(int change){
		if (BanTools.IsMaterial (weaponID)) {
			if (owner + change >= 0) {
				owner += change;
				if (banWeaponIcon != null) {
					banWeaponIcon.text_Info.gameObject.SetActive (true);
					banWeaponIcon.text_Info.Text = "x" + owner;
					if (owner <= 0) {
						banWeaponIcon.text_Info.color = banWeaponIcon.color_MaterialNotEnough;
					} else {
						banWeaponIcon.text_Info.color = banWeaponIcon.color_MaterialCount;
					}
				}
			}
		} else {
			PublicHolder.Instance.GlobalData.Logger ("can not come here", true);
		}
	}
}
