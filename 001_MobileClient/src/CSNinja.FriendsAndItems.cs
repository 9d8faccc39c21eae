/*
 * Handles the friend and ranking panels, the treasure shop slots and the shield and ice-sword
 * skill effects for the player's ninja. Clicking a friend, ranking entry or domain fills in the
 * character's current details, dresses the shared TrFriendNinja figure and moves it into a new
 * CSFriendWindow. CloseFriendWindow moves the figure back and hides it. Buying a treasure runs
 * HandleOpenItem, then OnHandleOpenItem once the network is up, then OnBuySkillBalls when the
 * server replies. csBtnManager.isBtnNotWork and iOpenIdx carry state between these steps, and
 * UpdateOpenItemView redraws the slots afterwards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SmoothMoves;
using GameProto;
using DataFormat;
using ClientProvider;

public partial class CSNinja : MonoBehaviour
{
    /// <summary>
    /// Opens the detail window for entry _idx of the friend list, or of the competition list when
    /// isRankList is true. It refreshes that character's detail rows, dresses TrFriendNinja to
    /// match, then builds the window and parents the figure into it. It stores _idx in ifriend for
    /// the window.
    /// </summary>
    public void ClickFriendBtn(int _idx,bool isRankList = false)
    {
        // The index is checked against the list chosen by isRankList. The call also returns when
        // either list is empty, whichever list was asked for.
        if(!isRankList && ( _idx < 0 || _idx >= PublicHolder.Instance.GlobalData.AllFriends.Count) || isRankList&&( _idx < 0 || _idx >= PublicHolder.Instance.GlobalData.AllCompetitions.Count) ||
            PublicHolder.Instance.GlobalData.AllFriends.Count == 0 || PublicHolder.Instance.GlobalData.AllCompetitions.Count == 0)
        {
            return;
        }
        // No window opens while isBonus is set.
        if (isBonus)
        {
            return;
        }
        CSGlobalData.CharacterDetails _CharDetails = null;
        if (!TrFriendNinja.gameObject.activeSelf)
        {
            TrFriendNinja.gameObject.SetActive(true);
        }
        int _iNinjaName = 0;
        string _weaponPic = string.Empty;
        byte _SkinIndex = 0;
        if (!isRankList)
        {
            // A null entry returns here after TrFriendNinja has already been activated above.
            if (PublicHolder.Instance.GlobalData.AllFriends.ListAllFriend[_idx] == null)
            {
                return;
            }
            CSGlobalData.FriendProperty _fProperty = PublicHolder.Instance.GlobalData.AllFriends.ListAllFriend[_idx];
            _CharDetails = _fProperty.CharDetails;
            // For the player's own entry, the detail rows are rebuilt from local data by
            // RefreshMyCharacterDetail, and the ninja in use is shown instead of the stored one.
            if (_fProperty.id == PublicHolder.Instance.GlobalData.myId)
            {
                _iNinjaName = (int)PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName;
                RefreshMyCharacterDetail(ref _CharDetails);
            }
            else
            {
                _iNinjaName = (int)_fProperty.ninja;
                // For another player, only the detail row for the ninja they are showing is
                // patched with the list entry's level, skin and weapon values. The window then
                // shows those values instead of older stored ones. With no matching row, nothing
                // is changed.
                CSGlobalData.FriendDetail _fd = _CharDetails == null ? null : _CharDetails.ListFriendDetail.Find(obj => { return obj.NinjaIndex == (uint)_fProperty.ninja; });
                if (_fd != null)
                {
                    _fd.NinjaIndex = (uint)_fProperty.ninja;
                    _fd.NinjaLv = _fProperty.NinjaLevel;
                    _fd.SkinIndex = _fProperty.SkinIndex;
                    _fd.WeaponId = (uint)_fProperty.weaponID;
                    _fd.WeaponLv = (uint)_fProperty.SwordLevel;
                    _fd.WeaponStar = PublicHolder.Instance.GlobalData.GetWeaponStarByID(_fProperty.weaponID);
                }
            }

            _SkinIndex = _fProperty.SkinIndex;
            _weaponPic = _fProperty.weaponPic;
            if (_fProperty.ninja == NinjaName.XiaoShimei || _fProperty.ninja == NinjaName.Yaoji)
            {
                //shimei
                Anim_FriendNinja.animation.Play("run-girl");
            }
            else if (_fProperty.ninja == NinjaName.Baifa)
            {
                //lufei
                Anim_FriendNinja.animation.Play("run-white");

            }
            else
            {
                //普通
                Anim_FriendNinja.animation.Play("run");
            }
        }
        else
        {
            // Same steps as the friend branch, read from the competition list.
            if (PublicHolder.Instance.GlobalData.AllCompetitions.ListAllCompetition[_idx] == null)
            {
                return;
            }
            CSGlobalData.CompetitionProperty _cProperty  = PublicHolder.Instance.GlobalData.AllCompetitions.ListAllCompetition[_idx];
            _CharDetails = _cProperty.CharDetails;
            if (_cProperty.id == PublicHolder.Instance.GlobalData.myId)
            {
                _iNinjaName = (int)PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName;
                RefreshMyCharacterDetail(ref _CharDetails);
            }
            else
            {
                CSGlobalData.FriendDetail _fprop = null;
                _iNinjaName = (int)_cProperty.ninja;
                _fprop = _CharDetails == null ? null : _CharDetails.ListFriendDetail.Find(obj => { return obj.NinjaIndex == (uint)_cProperty.ninja; });
                if (_fprop != null)
                {
                    _fprop.NinjaIndex = (uint)_cProperty.ninja;
                    _fprop.NinjaLv = _cProperty.NinjaLevel;
                    _fprop.SkinIndex = _cProperty.SkinIndex;
                    _fprop.WeaponId = (uint)_cProperty.weaponID;
                    _fprop.WeaponLv = (uint)_cProperty.SwordLevel;
                    _fprop.WeaponStar = PublicHolder.Instance.GlobalData.GetWeaponStarByID(_cProperty.weaponID);
                }
            }
            _SkinIndex = _cProperty.SkinIndex;
            _weaponPic = _cProperty.weaponPic;
            if (_cProperty.ninja == NinjaName.XiaoShimei || _cProperty.ninja == NinjaName.Yaoji)
            {
                //shimei
                Anim_FriendNinja.animation.Play("run-girl");
            }
            else if (_cProperty.ninja == NinjaName.Baifa)
            {
                //lufei
                Anim_FriendNinja.animation.Play("run-white");

            }
            else
            {
                //普通
                Anim_FriendNinja.animation.Play("run");
            }
        }
        // Without character details no window is built and the click is only logged.
        if (_CharDetails != null)
        {
           CSNinjaCustomer _customer = TrFriendNinja.GetComponent<CSNinjaCustomer>();
            // The name label is cleared, because ShowFriendNinja sets it on the same figure.
            _customer.STName.Text = string.Empty;
            _customer.PSWeapon.DoAnim(_weaponPic, false);
            ChangeFriendNinjaOutLook("ninja" + _iNinjaName.ToString(),_SkinIndex);
            ifriend = _idx;

            AddSkirtToCustomer((NinjaName)_iNinjaName,_SkinIndex);

			// Fades the black overlay to half alpha over 0.2 seconds behind the window.
			theBlack.active = true;
			iTween.ColorTo (theBlack, iTween.Hash ("a", 0.5f, "time", 0.2f));
            TheNewFriendWindow = Instantiate(ObjNewFriendWindow) as GameObject;
            TheNewFriendWindow.GetComponent<CSFriendWindow>().ShowFriendWindow(ifriend, isRankList);
            // The window's calls all read the same _CharDetails, so it must be non-null here.
            TheNewFriendWindow.GetComponent<CSFriendWindow>().SetScrollList(_CharDetails.ListFriendDetail);
            TheNewFriendWindow.GetComponent<CSFriendWindow>().SetDragonInfo(_CharDetails.ListDragon);
            TheNewFriendWindow.GetComponent<CSFriendWindow>().SetPvPWin((int)_CharDetails.PvpWin);

            // The figure is parented into the window, so it is shown at this local offset.
            // CloseFriendWindow moves it back out before the window is destroyed.
            TrFriendNinja.transform.parent = TheNewFriendWindow.transform;
            TrFriendNinja.localPosition = new Vector3(-80f, -17f, -5f);
            TrFriendNinja.localEulerAngles = Vector3.zero;
            
        }else
        { 
            PublicHolder.Instance.GlobalData.Logger(" click friend btn exception .", false);
        }
    }
    /// <summary>
    /// Rebuilds the player's own detail lists from local game data. Each unlocked ninja adds a row
    /// with its level, skin, weapon, weapon level and weapon star. The object is changed in place
    /// and a null argument is left alone.
    /// </summary>
    private void RefreshMyCharacterDetail(ref CSGlobalData.CharacterDetails _CharDetails)
    {
        if (_CharDetails == null)
        {
            return;
        }
        _CharDetails.ListFriendDetail.Clear();
        for (int idx = 0; idx < PublicHolder.Instance.GlobalData.NinjaKind; idx++)
        {
            uint iwstar = 0;
            if (!PublicHolder.Instance.GlobalData.NinjaList[idx].IsLocked)
            {
                CSGlobalData.NinjaProperty _np = PublicHolder.Instance.GlobalData.NinjaList[idx];
                iwstar = (uint)PublicHolder.Instance.GlobalData.GetWeaponStarByID(_np.Weapon.weaponID);
                _CharDetails.ListFriendDetail.Add(new CSGlobalData.FriendDetail((uint)idx, (uint)_np.Level, _np.SkinIndex, (uint)_np.Weapon.weaponID, (uint)_np.Weapon.curLevel, (int)iwstar));
            }
        }
        //龙
        _CharDetails.ListDragon.Clear();
        // DragonList slot 0 is skipped, and slot i+1 is stored as DragonIndex i. With DragonKind
        // 4, slots 1 to 3 are checked and become indices 0 to 2.
        for (int i = 0; i < PublicHolder.Instance.GlobalData.DragonKind - 1; i++)
        {
            if (!PublicHolder.Instance.GlobalData.DragonList[i + 1].IsLocked)
            {
                ViewDragonInfoData _vdd = new ViewDragonInfoData();
                _vdd.DragonIndex = (uint)i;
                _vdd.DragonLevel = PublicHolder.Instance.GlobalData.DragonList[i + 1].Level;
                _CharDetails.ListDragon.Add(_vdd);
            }
        }

    }
    /// <summary>
    /// Domain version of ClickFriendBtn: it dresses the figure and opens the window with
    /// ShowDomainInfo. A null domain does nothing.
    /// </summary>
    public void ClickDomainInfo(CSGlobalData.DomainProperty _Domain)
    {
        if(_Domain != null)
        {
            CSGlobalData.CharacterDetails _CharDetails = _Domain.CharDetails;
            if (!TrFriendNinja.gameObject.activeSelf)
            {
                TrFriendNinja.gameObject.SetActive(true);
            }
           // For the player's own domain, the ninja in use is written into _Domain.Ninja, so the
           // figure and the stored domain data agree.
           if (_Domain.ID == PublicHolder.Instance.GlobalData.myId)
            {
                _Domain.Ninja = PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName;
                RefreshMyCharacterDetail(ref _CharDetails);
            }
            if(_Domain.Ninja == NinjaName.XiaoShimei || _Domain.Ninja == NinjaName.Yaoji)
            {
                Anim_FriendNinja.animation.Play("run-girl");
            }
            else if(_Domain.Ninja == NinjaName.Baifa)
            {
                Anim_FriendNinja.animation.Play("run-white");
            }
            else
            {
                Anim_FriendNinja.animation.Play("run");
            }
            AddSkirtToCustomer(_Domain.Ninja, _Domain.SkinIndex);
            ChangeFriendNinjaOutLook("ninja" + ((int)_Domain.Ninja).ToString(), _Domain.SkinIndex);
            theBlack.active = true;
            iTween.ColorTo(theBlack, iTween.Hash("a", 0.5f, "time", 0.2f));
            TheNewFriendWindow = Instantiate(ObjNewFriendWindow) as GameObject;
            TheNewFriendWindow.GetComponent<CSFriendWindow>().ShowDomainInfo(_Domain);
            TheNewFriendWindow.GetComponent<CSFriendWindow>().SetScrollList(_CharDetails.ListFriendDetail);
            TheNewFriendWindow.GetComponent<CSFriendWindow>().SetDragonInfo(_CharDetails.ListDragon);
            TheNewFriendWindow.GetComponent<CSFriendWindow>().SetPvPWin((int)_CharDetails.PvpWin);

            TrFriendNinja.transform.parent = TheNewFriendWindow.transform;
            TrFriendNinja.GetComponent<CSNinjaCustomer>().PSWeapon.DoAnim(_Domain.weaponPic, false);
            TrFriendNinja.localPosition = new Vector3(-80f, -17f, -5f);
            TrFriendNinja.localEulerAngles = Vector3.zero;
        }
    }
	/// <summary>
	/// Sends energy to friend _idx through the client. It sets that friend's nextGiveEnergy locally
	/// to the server time plus 90 minutes, without waiting for a reply.
	/// </summary>
	public void ClickSendEnergy(int _idx){		
		if(_idx < 0 || _idx >= PublicHolder.Instance.GlobalData.AllFriends.ListAllFriend.Count || 
			PublicHolder.Instance.GlobalData.AllFriends.ListAllFriend[_idx] == null)
		{
			return;
		}
		uint _friendid = PublicHolder.Instance.GlobalData.AllFriends.ListAllFriend[_idx].id;
		PublicHolder.Instance.GlobalData.client.GiveEnergy(PublicHolder.Instance.GlobalData.myId, _friendid, false);
		PublicHolder.Instance.GlobalData.AllFriends.ListAllFriend[_idx].nextGiveEnergy = PublicHolder.Instance.GlobalData.ServerTime.AddMinutes(90.0);
	}
	/// <summary>
	/// Undoes ClickFriendBtn and ClickDomainInfo. The figure goes back under the camera's parent
	/// and up to a local y of 200, both windows are destroyed, and the overlay fades out.
	/// </summary>
	public void CloseFriendWindow(){
		// The figure is moved out before the windows are destroyed, so it is not destroyed with
		// them as a child.
		TrFriendNinja.transform.parent = Camera.mainCamera.transform.parent;
        TrFriendNinja.localPosition = new Vector3(TrFriendNinja.localPosition.x, 200f, TrFriendNinja.localPosition.z);

		if (theFriendWindow != null) {
			Destroy (theFriendWindow);
		}
        if(TheNewFriendWindow != null)
        {
            Destroy(TheNewFriendWindow);
        }
		// The fade to alpha 0 takes 0.3 seconds and then calls BlackATo0 on this object.
		iTween.ColorTo (theBlack, iTween.Hash ("a", 0, "time", 0.3f,"oncomplete","BlackATo0","oncompletetarget",this.gameObject));
        TrFriendNinja.gameObject.SetActive(false);
	}
    /// <summary>
    /// Shows on screen the characters whose weekly high score the current run has beaten, walking
    /// ListAllCharacter down from iFriendIndex. It reschedules itself with Invoke, every 0.2
    /// seconds while it waits and 5 seconds after each one is shown.
    /// </summary>
    private void ShowFriendNinja()
    {
        // Only runs in Ordinary mode, and no retry is scheduled for other modes.
        if(PublicHolder.Instance.GlobalData.theGameMode != GameMode.Ordinary)
        {
            return;
        }
        // While the background is changing, it retries every 0.2 seconds.
        if (isChangingBG)
        {
            Invoke("ShowFriendNinja", 0.2f);
            return;
        }
        if(iFriendIndex < 0 || iFriendIndex > PublicHolder.Instance.GlobalData.ListAllCharacter.Count -1)
        {
            return;
        }
        // The player's own entry is skipped by stepping one entry down. The step goes one entry
        // only, and the chain stops if that falls below 0.
        if(PublicHolder.Instance.GlobalData.ListAllCharacter[iFriendIndex].id == PublicHolder.Instance.GlobalData.myId)
        {
            iFriendIndex--;
            if(iFriendIndex < 0 )
            {
                return;
            }
        }
        try
        {
            // Waits until Score_Total, cast to int, is strictly above the entry's
            // thisWeekHighScore. Until then it polls again every 0.2 seconds.
            if (PublicHolder.Instance.GlobalData.ListAllCharacter[iFriendIndex] != null && (int)Score_Total > PublicHolder.Instance.GlobalData.ListAllCharacter[iFriendIndex].thisWeekHighScore)
            {
                if (!TrFriendNinja.GetComponent<CSNinjaCustomer>().isShowOnScreen)
                {
                    // The figure is reused only once its world y is above 100, which means it is
                    // not in use. Otherwise the call polls again.
                    if (TrFriendNinja.position.y > 100f)
                    {
                        if (!TrFriendNinja.gameObject.activeSelf)
                        {
                            TrFriendNinja.gameObject.SetActive(true);
                        }
                        TrFriendNinja.collider.enabled = true;
                        
                        CSNinjaCustomer _customer = TrFriendNinja.GetComponent<CSNinjaCustomer>();

                        int _Nin = (int)PublicHolder.Instance.GlobalData.ListAllCharacter[iFriendIndex].ninja;
                        string _Name = PublicHolder.Instance.GlobalData.ListAllCharacter[iFriendIndex].nickname;

                        _customer.PSWeapon.DoAnim(PublicHolder.Instance.GlobalData.ListAllCharacter[iFriendIndex].weaponPic, false);
                        ChangeFriendNinjaOutLook("ninja" + _Nin.ToString(), PublicHolder.Instance.GlobalData.ListAllCharacter[iFriendIndex].SkinIndex);
                        AddSkirtToCustomer((NinjaName)_Nin, PublicHolder.Instance.GlobalData.ListAllCharacter[iFriendIndex].SkinIndex);
                        _customer.STName.Text = _Name;
                        _customer.ShowOnScreen(iFriendIndex);
                        _customer.isShowOnScreen = true;
                        // After one entry is shown, the next lower entry is tried 5 seconds later.
                        // Once index 0 has been shown, the chain ends.
                        iFriendIndex--;
                        if (iFriendIndex >= 0)
                        {
                            Invoke("ShowFriendNinja", 5f);
                        }
                    }
                    else
                    {
                        Invoke("ShowFriendNinja", 0.2f);
                    }
                }
                else
                {
                    Invoke("ShowFriendNinja", 0.2f);
                }

            }
            else
            {
                Invoke("ShowFriendNinja", 0.2f);
            }
        }catch(Exception _ebug)
        {
            PublicHolder.Instance.GlobalData.Logger(" exception show friend ninja" + _ebug.Message, false);
        }
        
    }
    /// <summary>
    /// Fills listToTurn with exactly five ints parsed from strToTurn, which is split on ',' or ';'.
    /// A piece that fails to parse becomes 0. Text after the last separator is not added. For
    /// example, "3,5;7" gives 3 and 5, which are padded to [3,5,0,0,0]. An empty string gives five
    /// zeros, and extra values past the fifth are removed.
    /// </summary>
    private void StringTurnToIntList(string strToTurn, List<int> listToTurn)
    {
        listToTurn.Clear();
        string _intStr = string.Empty;
        for (int i = 0; i < strToTurn.Length; i++)
        {
            if (strToTurn[i].ToString() == "," || strToTurn[i].ToString() == ";")
            {
                int _intToTurn = 0;
                int.TryParse(_intStr, out _intToTurn);
                listToTurn.Add(_intToTurn);
                _intStr = string.Empty;

                continue;
            }
            _intStr += strToTurn[i].ToString();
        }
        if (listToTurn.Count < 5)
        {
            int cCount = listToTurn.Count;
            for (int i = cCount; i < 5; i++)
            {
                listToTurn.Add(0);
            }
        }
        if (listToTurn.Count > 5)
        {
            int cCount = listToTurn.Count;
            for (int i = cCount - 1; i >= 5; i--)
            {
                listToTurn.RemoveAt(i);
            }
        }

    }
    private void ClickOpenItem0()
    {
        HandleOpenItem(0);
    }
    /// <summary>
    /// This button opens slot 6, not slot 9.
    /// </summary>
    private void ClickOpenItem9()
    {
        HandleOpenItem(6);
    }
    private void ClickOpenItem1()
    {
        HandleOpenItem(1);
    }
    private void ClickOpenItem2()
    {
        HandleOpenItem(2);
    }
    private void ClickOpenItem3()
    {
        HandleOpenItem(3);
    }
    private void ClickOpenItem4()
    {
        HandleOpenItem(4);
    }
    private void ClickOpenItem5()
    {
        HandleOpenItem(5);
    }
    
    /// <summary>
    /// Starts buying one treasure for slot _idx. It blocks buttons for 5 seconds, applies the title
    /// discount, checks the balance and, when needed, waits for the network before OnHandleOpenItem
    /// sends the purchase. Each early return clears isBtnNotWork so the buttons work again.
    /// </summary>
    private void HandleOpenItem(int _idx)
    {
        // A purchase already in progress blocks new clicks.
        if(csBtnManager.isBtnNotWork)
        {
            return;
        }
        
        csBtnManager.DisableBtn(5f);    //5秒保护
        // iOpenIdx holds the slot until OnHandleOpenItem sends it to the server.
        iOpenIdx = _idx;
        uint _price = ListOpenCost[_idx];
        // A title at or above BENV_S pays 80% on every slot except 6. The cast drops the fraction,
        // so 99 becomes 79.
        if (PublicHolder.Instance.GlobalData.Title.Title >= CSGlobalData.TheGodOfWar.BENV_S && _idx != 6) 
        {
            _price = (uint)((float)_price * 0.8f);
        }
        // Slot 6 is checked against jades. The coin check after this runs for every slot, slot 6
        // included.
        if (PublicHolder.Instance.GlobalData.Bank.Jades < _price && _idx == 6)
        {
            csBtnManager.ShowBuyCoin(0);
            csBtnManager.isBtnNotWork = false;
            return;
        }
        if(PublicHolder.Instance.GlobalData.Bank.Coins < _price)
        {
            csBtnManager.ShowBuyCoin(1);
            csBtnManager.isBtnNotWork = false;
            return;
        }

        // If the heartbeat fails, the server is restarted and the purchase goes on in
        // OnHandleOpenItem when the network status event fires. Removing the handler before adding
        // it keeps it registered only once.
        if (!PublicHolder.Instance.GlobalData.client.HeartBeat())
        {
            PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= this.OnHandleOpenItem;
            PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent += this.OnHandleOpenItem;
            CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
            PublicHolder.Instance.GlobalData.EnableServer(false);
        }
        else
        {
            this.OnHandleOpenItem(true);
        }
    }

    /// <summary>
    /// Runs with the network result. It hides the wait circle and unsubscribes, then on success
    /// sends a request for one item at iOpenIdx. On failure, it does nothing further.
    /// </summary>
    private void OnHandleOpenItem(bool isSuccess)
    {
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= this.OnHandleOpenItem;

        if (isSuccess)
        {
            PublicHolder.Instance.NetworkCallback.Callback_BuySkillBalls_Event -= this.OnBuySkillBalls;
            PublicHolder.Instance.NetworkCallback.Callback_BuySkillBalls_Event += this.OnBuySkillBalls;
            CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
            PublicHolder.Instance.GlobalData.client.BuySkillBalls(PublicHolder.Instance.GlobalData.myId, (byte)iOpenIdx, 1, true);
        }
    }
    
    /// <summary>
    /// Reads the server's purchase reply. The first cell of row 0 is a result code: 0 is success,
    /// and -1 and -3 show a short message. A first cell that is not a number becomes -3. A code
    /// that matches no case skips every case, and then isBtnNotWork is cleared.
    /// </summary>
    private void OnBuySkillBalls(bool isSuccess, Table tab)
    {
        csBtnManager.isBtnNotWork = false;
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        PublicHolder.Instance.NetworkCallback.Callback_BuySkillBalls_Event -= this.OnBuySkillBalls;
        int iErr = 0;
        if (isSuccess && tab !=null && tab.Value.Count > 0 && !int.TryParse(tab.Value[0][0], out iErr))
        {
            iErr = -3;
        }
        switch (iErr)
        {
            case 0:
                CSAudioControl.singleAudio.PlayAu_UseCoinJade();
                int iOpenType = -1;
                if (!int.TryParse(tab.Value[0][1], out iOpenType))
                {
                    iOpenType = -1;
                }

                // Open type 111 reads the jade balance from column 5 and the cost from column 6.
                // Other types read the coin balance from column 3 and the cost from column 4.
                // Column 2 goes to Treasure.Reset.
                if (iOpenType == 111)
                {
                    PublicHolder.Instance.GlobalData.Bank.ResetJade(tab.Value[0][5],true);
                    // Only an open type defined in TreasureName updates treasure and shows a
                    // message; any other value only updates the balance.
                    if (Enum.IsDefined(typeof(TreasureName), (TreasureName)iOpenType))
                    {
                        int _cost = 0;
                        if (!int.TryParse(tab.Value[0][6], out _cost))
                        {
                            _cost = 0;
                        }
                        PublicHolder.Instance.GlobalData.Treasure.Reset((TreasureName)iOpenType, tab.Value[0][2]);
                        
                        CheckOpenItems((TreasureName)iOpenType,_cost);
                    }
                }
                else
                {
                        PublicHolder.Instance.GlobalData.Bank.ResetCoin(tab.Value[0][3],true);
                        if (Enum.IsDefined(typeof(TreasureName), (TreasureName)iOpenType))
                        {
                            int _cost = 0;
                            if (!int.TryParse(tab.Value[0][4], out _cost))
                            {
                                _cost = 0;
                            }
                            PublicHolder.Instance.GlobalData.Treasure.Reset((TreasureName)iOpenType, tab.Value[0][2]);
                            CheckOpenItems((TreasureName)iOpenType, _cost);
                        }
                }
                break;
            case -1:
                // On result -1, column 1 holds the coin balance, not the open type.
                PublicHolder.Instance.GlobalData.Bank.ResetCoin(tab.Value[0][1],true);
                CSReceiveRewardDialog.Instance.ShowReceivedWord("忍币不足！", 2f);
                break;
            case -3:
                CSReceiveRewardDialog.Instance.ShowReceivedWord("勾玉不足！", 2f);
                break;
        }
        csBtnManager.isBtnNotWork = false;

    }
    /// <summary>
    /// Shows the purchase message for _treasure with the cost placed between two strings from
    /// StrWordsInNinja. Skip adds an extra prefix string. The slot view is redrawn for every
    /// treasure, including ones no case handles.
    /// </summary>
    private void CheckOpenItems(TreasureName _treasure,int cost)
    {
        switch(_treasure)
        {
            case TreasureName.OpenRush:
                CSReceiveRewardDialog.Instance.ShowReceivedWord(PublicHolder.Instance.WordsInNinja.StrWordsInNinja[1] + cost.ToString() + PublicHolder.Instance.WordsInNinja.StrWordsInNinja[2], 2f);
                break;
            case TreasureName.Scroll:
                CSReceiveRewardDialog.Instance.ShowReceivedWord(PublicHolder.Instance.WordsInNinja.StrWordsInNinja[1] + cost.ToString() + PublicHolder.Instance.WordsInNinja.StrWordsInNinja[3], 2f);
                break;
            case TreasureName.Thunder:
                CSReceiveRewardDialog.Instance.ShowReceivedWord(PublicHolder.Instance.WordsInNinja.StrWordsInNinja[1] + cost.ToString() + PublicHolder.Instance.WordsInNinja.StrWordsInNinja[4], 2f);
                break;
            case TreasureName.Fire:
                CSReceiveRewardDialog.Instance.ShowReceivedWord(PublicHolder.Instance.WordsInNinja.StrWordsInNinja[1] + cost.ToString() + PublicHolder.Instance.WordsInNinja.StrWordsInNinja[5], 2f);
                break;
            case TreasureName.Wind:
                CSReceiveRewardDialog.Instance.ShowReceivedWord(PublicHolder.Instance.WordsInNinja.StrWordsInNinja[1] + cost.ToString() + PublicHolder.Instance.WordsInNinja.StrWordsInNinja[6], 2f);
                break;
            case TreasureName.Water:
                CSReceiveRewardDialog.Instance.ShowReceivedWord(PublicHolder.Instance.WordsInNinja.StrWordsInNinja[1] + cost.ToString() + PublicHolder.Instance.WordsInNinja.StrWordsInNinja[7], 2f);
                break;
            case TreasureName.Skip:
                CSReceiveRewardDialog.Instance.ShowReceivedWord(PublicHolder.Instance.WordsInNinja.StrWordsInNinja[32] + PublicHolder.Instance.WordsInNinja.StrWordsInNinja[1] + cost.ToString() + PublicHolder.Instance.WordsInNinja.StrWordsInNinja[20], 2f);
                break;
        }
        UpdateOpenItemView();
    }
    
    /// <summary>
    /// Shows or hides the disabled look of slot 6. Disabling hides its state and buy button.
    /// Enabling redraws slot 6 the same way UpdateOpenItemView does, including the weekly card
    /// override.
    /// </summary>
    public void SkipDisable(bool isDisable)
    {
        if(isDisable)
        {
            DisableIcon.gameObject.SetActive(true);
            TrOpenState[6].transform.localScale= Vector3.zero;
            TrOpenBtns[6].transform.localScale = Vector3.zero;
            TrSelectHint[6].localScale = Vector3.one;
        }else
        {
            DisableIcon.gameObject.SetActive(false);
            if (PublicHolder.Instance.GlobalData.Treasure.TreasureAmount(ListTreasureName[6]) > 0)
            {
                TrOpenState[6].transform.localScale = Vector3.one;
                TrOpenBtns[6].transform.localScale = Vector3.zero;
                TrSelectHint[6].localScale = Vector3.one;
                CCOpenItems[6].HintBadgeNum = PublicHolder.Instance.GlobalData.Treasure.TreasureAmount(ListTreasureName[6]);
            }
            else
            {
                TrOpenState[6].transform.localScale = Vector3.zero;
                TrOpenBtns[6].transform.localScale = Vector3.one;
                TrSelectHint[6].localScale = Vector3.zero;
                CCOpenItems[6].HintBadgeNum = 0;
            }
            if (PublicHolder.Instance.GlobalData.TheWeeklyCard.LeaveTime() > 0)
            {
                TrOpenState[6].transform.localScale = Vector3.one;
                TrOpenBtns[6].transform.localScale = Vector3.zero;
                TrSelectHint[6].localScale = Vector3.one;
            }
        }
    }
    /// <summary>
    /// Redraws every shop slot. It sets the price label, then either the owned look with a count
    /// badge when TreasureAmount is above 0, or the buy button. Slot 6 also resets its sprites and
    /// hides DisableIcon.
    /// </summary>
    public void UpdateOpenItemView()
    {
        for(int i=0;i<CCOpenItems.Length;i++)
        {
            if(i == 6)
            {
                STOpenItemPrice[i].Text = ListOpenCost[i].ToString();
                SkipSprite.DoAnim("1", false);
                ItemName.DoAnim("1200", false);
                ItemIcon.DoAnim("1200", false);
                DisableIcon.DoAnim("disable", false);
                DisableIcon.gameObject.SetActive(false);
            }else
            {
                if (PublicHolder.Instance.GlobalData.Title.Title < CSGlobalData.TheGodOfWar.BENV_S)
                {
                    STOpenItemPrice[i].Text = ListOpenCost[i].ToString();
                }
                else
                {
                    // The label shows the unrounded discounted price, for example 99 becomes
                    // "79.2", while HandleOpenItem charges 79.
                    STOpenItemPrice[i].Text = ((float)ListOpenCost[i] * 0.8f).ToString();
                }
            }
            if (PublicHolder.Instance.GlobalData.Treasure.TreasureAmount(ListTreasureName[i]) > 0)
            {
                TrOpenState[i].transform.localScale = Vector3.one;
                TrOpenBtns[i].transform.localScale = Vector3.zero;
                TrSelectHint[i].localScale = Vector3.one;
                CCOpenItems[i].HintBadgeNum = PublicHolder.Instance.GlobalData.Treasure.TreasureAmount(ListTreasureName[i]);
            }else
            {
                TrOpenState[i].transform.localScale = Vector3.zero;
                TrOpenBtns[i].transform.localScale = Vector3.one;
                TrSelectHint[i].localScale = Vector3.zero;
                CCOpenItems[i].HintBadgeNum = 0;
            }
            // While the weekly card has time left, slot 6 always shows the owned look, even with a
            // count of 0.
            if (i == 6 && PublicHolder.Instance.GlobalData.TheWeeklyCard.LeaveTime() > 0)
            {
                TrOpenState[i].transform.localScale = Vector3.one;
                TrOpenBtns[i].transform.localScale = Vector3.zero;
                TrSelectHint[i].localScale = Vector3.one;
            }
        }
    }
    /// <summary>
    /// Creates the shield effect only when none exists and makes it follow the ninja. Later calls
    /// only restart it for the given time.
    /// </summary>
    private void StartUnattackWarning(float time)
    {
        if(theZhenYuan == null)
        {
            theZhenYuan = Instantiate(ZhenYuan, myTrans.position, Quaternion.identity) as GameObject;
            theZhenYuan.transform.GetComponent<CSFollowPos>().Target = myTrans;
        }
        theZhenYuan.GetComponent<CSBlade_WuMingDao>().InitZhenYuan(time, false);
    }
    /// <summary>
    /// True only when iWeaponIndex is 0 and the weapon in use has exactly 10 stars.
    /// </summary>
    public bool is10StarWeapon()
    {
        if(PublicHolder.Instance.GlobalData.iWeaponIndex == 0 && 
                PublicHolder.Instance.GlobalData.ninjaInUse.GetWeponStar() == 10)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Always replaces the shield effect with a new one that lasts the weapon skill time. An
    /// existing theProShield is burst with ZhenYuanExp and destroyed first.
    /// </summary>
    private void CheckZhenYuanLv(bool _isWeaponTrigger)
    {
        float time = PublicHolder.Instance.GlobalData.ninjaInUse.GetWeaponSkillTime();
        if (theProShield != null)
        {
            ZhenYuanExp();
            Destroy(theProShield);
        }
        if (theZhenYuan != null)
        {
            Destroy(theZhenYuan);
        }
        theZhenYuan = Instantiate(ZhenYuan, myTrans.position, Quaternion.identity) as GameObject;
        theZhenYuan.transform.GetComponent<CSFollowPos>().Target = myTrans;
        theZhenYuan.GetComponent<CSBlade_WuMingDao>().InitZhenYuan(time, _isWeaponTrigger);
        // While skill collection is paused, and no skill reduction is running, an empty soul block
        // is started for the same duration.
        if (PublicHolder.Instance.GlobalData.isPauseCollectSkill)
        {
            if(!csSkillUp.isSkillReduce)
            {
                csSkillUp.StartEmptySoulBlock(true, time);
            }
        }
        CSAudioControl.singleAudio.PlayAu_ZhenYuan();
    }
    /// <summary>
    /// Monkey version of the shield. It runs only while gaming and when csSkillUp.Monkeyshield
    /// allows it at Time.time, and it lasts a fixed 5 seconds. It plays the burst effect for
    /// theProShield but does not destroy it.
    /// </summary>
    private void CheckZhenYuanMonkey()
    {
        if(PublicHolder.Instance.GlobalData.theGameState != GameState.Gaming)
        {
            return;
        }
        if (!csSkillUp.Monkeyshield(Time.time))
        {
            return;
        }
        if (theProShield != null)
        {
            ZhenYuanExp();
        }
        if (theZhenYuan != null)
        {
            Destroy(theZhenYuan);
        }
        theZhenYuan = Instantiate(zhenYuanMonkey, myTrans.position, Quaternion.identity) as GameObject;
        theZhenYuan.transform.GetComponent<CSFollowPos>().Target = myTrans;
        theZhenYuan.GetComponent<CSBlade_WuMingDao>().InitZhenYuan(5f, false);
        CSAudioControl.singleAudio.PlayAu_ZhenYuan();
    }
    /// <summary>
    /// Spawns the burst effect at the ninja and gives it the ninja's transform.
    /// </summary>
    public void ZhenYuanExp()
    {
        GameObject _exp = (GameObject)Instantiate(protectExp, myTrans.position, Quaternion.identity);
        _exp.GetComponent<CSClearScreen>().TrNinja = myTrans;
    }
    /// <summary>
    /// Replaces the ice sword effect. Its duration is the weapon's lastTime when the weapon
    /// triggers it, and the Water skill time otherwise.
    /// </summary>
    private void CheckIceSword(bool isWeaponTrigger = false)
    {
        float time = 0f;
        if(isWeaponTrigger)
        {
            BanWeapon _bw = PublicHolder.Instance.GlobalData.ninjaInUse.Weapon;
            time = _bw.lastTime;
        }else
        {
            time = PublicHolder.Instance.GlobalData.ninjaInUse.GetSkillTime(SkillName.Water);
        }
        if (theIceSword != null)
        {
            Destroy(theIceSword);
        }
        theIceSword = (GameObject)Instantiate(ObjIceSword);
        theIceSword.transform.position = transform.position;
        theIceSword.GetComponent<CSFollowPos>().Target = transform;
        theIceSword.GetComponent<CSIceSword>().InitIceBlae(isWeaponTrigger, time,isFiveYuanJian);
        // isFiveYuanJian is cleared after being passed on, so it affects only this one ice sword.
        isFiveYuanJian = false;
        // The soul block starts only for a weapon trigger, and only while collection is paused and
        // no skill reduction is running.
        if (PublicHolder.Instance.GlobalData.isPauseCollectSkill && !csSkillUp.isSkillReduce)
        {
            if(isWeaponTrigger)
            {
                csSkillUp.StartEmptySoulBlock(true, time);
            }
        }
    }
}
