/*
 * Scroll list item for one weapon. When its bound BanWeaponTemp changes, it redraws every picture
 * and label and sets the tap handler. When the data is the same as last time, it only refreshes
 * the selection mark, the special background and the owner head. A tap passes the weapon to the
 * button manager's ShowWeaponInfo. The layer overrides move the head, weapon and star objects
 * between the Default and myMask layers.
 */
using UnityEngine;

public class CSCharacterWeaponCell : CCListItem 
{
    public CSReuseablePicture PSWeapon;
	public CSReuseablePicture PSWeaponName;
	
	public PackedSprite PSWeaponLogo;
	public PackedSprite PSWeaponProperty;
	public SpriteText STWeaponSkill;

	public UIButton Btn_Click;
    
	public PackedSprite PSWeaponInUse;

	public SpriteText STWeaponLv;

    public string sAoyi;

	public Transform TrStars;

    public CSReuseablePicture PSHead;

	public override void RefeshItemContent()
	{
		UpdateView();
	}

	/// <summary>
	/// The last data drawn in full. Comparing against it lets repeated refreshes of the same weapon
	/// skip the full redraw.
	/// </summary>
	protected BanWeaponTemp mLastData = null;

    public GameObject weapon3BG_en;
    public GameObject weapon3BG_dis;

	public void UpdateView()
	{
        BanWeaponTemp _btp = mDataHold as BanWeaponTemp;
        BanWeapon _bw = null;
        // Null data only returns, which leaves the previous content on screen.
        if(_btp == null ||
           mLastData == _btp)
        {
            if(_btp != null)
            {
                _bw = _btp.ToBanWeapon();
                showActive(_bw.star, PublicHolder.Instance.GlobalData.iCurrentWeaponInstID == _bw.weaponInstID);

                if(PublicHolder.Instance.GlobalData.IsNinjaIndexCorrect(_bw.owner))
			    {
				    PSHead.gameObject.SetActive(true);
				    PSHead.DoAnim(PublicHolder.Instance.GlobalData.NinjaList[_bw.owner].Suffix);
			    }
			    else 
			    {
				    PSHead.gameObject.SetActive(false);
                }
            }
            
            return ;
        }

        mLastData = _btp;
        _bw = _btp.ToBanWeapon();

        Btn_Click.SetInputDelegate(ClickChangeWeapon);


        if(PublicHolder.Instance.GlobalData.IsNinjaIndexCorrect(_bw.owner))
			{
				PSHead.gameObject.SetActive(true);
				PSHead.DoAnim(PublicHolder.Instance.GlobalData.NinjaList[_bw.owner].Suffix);
			}
			else 
			{
				PSHead.gameObject.SetActive(false);
			}
		
		PSWeapon.DoAnim(_bw.weaponPictureID);
		PSWeaponName.DoAnim(_bw.namePictureID);
		
		PSWeaponLogo.DoAnim(_bw.skillType -1);
		
		// None hides the icon by scaling it to zero; any other value picks the frame numbered by
		// the enum value.
		if(_bw.property == PropertyName.None)
		{
			PSWeaponProperty.transform.localScale = Vector3.zero;
		}
		else
		{
			PSWeaponProperty.transform.localScale = Vector3.one;
			PSWeaponProperty.DoAnim((int)_bw.property);
		}
		
		STWeaponSkill.Text = "[ "+sAoyi+"-" + _bw.skillName + "]";

		showActive(_bw.star,PublicHolder.Instance.GlobalData.iCurrentWeaponInstID == _bw.weaponInstID);

		// Weapon reads mDataHold, which here is the same object as _btp.
		STWeaponLv.Text = Weapon.curLevel.ToString();

		TrStars.GetComponent<CSWeaponStars>().ShowWeaponStars(_bw.star);
    }

	void ClickChangeWeapon(ref POINTER_INFO ptr)
	{
		// Only a tap with bound data reacts; other pointer events and empty cells are ignored.
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP 
		   && Weapon!=null)
		{
			CSBtnManager.singleBtnManager.ShowWeaponInfo(Weapon.ToBanWeapon());
		}
	}
	

	public override void ResetLayer()
	{
		PSHead.gameObject.layer = LayerMask.NameToLayer("Default");
		PSWeapon.gameObject.layer = LayerMask.NameToLayer("Default");

		foreach(Transform tr in TrStars.GetComponent<CSWeaponStars>().TrWeaponStars)
		{
			tr.gameObject.layer = LayerMask.NameToLayer("Default");
		}
	}

	public override void SetLayer()
	{
		PSHead.gameObject.layer = LayerMask.NameToLayer("myMask");
		PSWeapon.gameObject.layer = LayerMask.NameToLayer("myMask");
		foreach(Transform tr in TrStars.GetComponent<CSWeaponStars>().TrWeaponStars)
		{
			tr.gameObject.layer = LayerMask.NameToLayer("myMask");
		}
	}

	public BanWeaponTemp Weapon
    {
        get { return mDataHold as BanWeaponTemp; }
    }


    /// <summary>
    /// The selection mark uses frame 1 when this weapon matches GlobalData.iCurrentWeaponInstID and
    /// frame 0 otherwise. Only star-10 weapons use the extra backgrounds, showing the enabled one
    /// when selected and the disabled one when not. All other weapons hide both, and either
    /// background may be unassigned.
    /// </summary>
    void showActive(int star, bool isSelect)
    {
		if(isSelect)
			PSWeaponInUse.DoAnim(1);
		else 
			PSWeaponInUse.DoAnim(0);
	     
		if(star == 10)
	    {
	       if(weapon3BG_en != null)
           {
              weapon3BG_en.SetActive(isSelect);
           }

          if(weapon3BG_dis != null)
          {
              weapon3BG_dis.SetActive(!isSelect); 
          }
        }
       else
       {
           if(weapon3BG_en != null)
           {
              weapon3BG_en.SetActive(false);
           }

           if(weapon3BG_dis != null)
          {
              weapon3BG_dis.SetActive(false); 
          }
       }
    }
}
