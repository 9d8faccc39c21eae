/*
 * Shows a reward popup attached to the main camera. ShowRewardFromTab parses a table row into a
 * reward dictionary and pushes weapon, coin, jade and item changes into global data. ShowReward
 * then lays out up to four weapon or item icons, or ShowContentInMiddle falls back to plain text.
 * Fame and title are held in fields and applied only in CloseDialog, which also refreshes the bank
 * and menu badges before destroying the dialog.
 */
using UnityEngine;
using System.Collections.Generic;
using MobileClient;
using System;
using DataFormat;

/// <summary>
/// CSRewardDialog 的目的是显示奖励
/// 现在继续复用，使它在不同情况下持有不同参数
/// </summary>
public class CSRewardDialog : MonoBehaviour {

    public Vector3 vPosOnCamera;

    /// <summary>
    /// ShowReward sets this when key 3 is among the rewards, and CloseDialog applies fame and title
    /// only when it is true.
    /// </summary>
    private bool isFameAdd;

    private string sFame;

    private string sTitle;

    public Transform[] TrRewards;

    public SpriteText STTitle;

    public SpriteText STContent;

    public SpriteText STLongContent;

    public GameObject ObjRewardWeapon;

    public GameObject ObjRewardTreasure;

    public Canvas canParent;

    /// <summary>
    /// Maps reward id to amount for the current table. It is cleared at the start of each
    /// ShowRewardFromTab, and the first amount added for an id wins.
    /// </summary>
    Dictionary<int, int> DicReward = new Dictionary<int, int>();

    void Start()
    {
        // Attaching the dialog to the main camera keeps it fixed in view. When a UI camera exists,
        // the canvas is given that camera to render on.
        transform.parent = Camera.mainCamera.transform;
        transform.localPosition = vPosOnCamera;

        if (CSNinja.singleNinja.uiCamera != null)
        {
            canParent.worldCamera = CSNinja.singleNinja.uiCamera;
        }
    }

    public void ShowRewardFromTab(Table tab , string _content)
    {
        DicReward.Clear();
        // These defaults come from the third and fourth columns of the first group. A later id 3
        // group overrides them.
        sFame = tab.Value[0][3];
        sTitle = tab.Value[0][4];
        int outInt = 0;
        int treasureNum = 0;

        // Columns come in groups of four starting at column 1: id, count, then two values whose
        // meaning depends on the id. With FieldCount 9, groups start at 1 and 5; with 8, the group
        // at 5 fails the i + 3 check and is skipped.
        for (int i = 1; i < tab.FieldCount; i += 4)
        {
            if (int.TryParse(tab.Value[0][i], out outInt) && (i + 3) < tab.FieldCount)
            {
                if (PublicHolder.Instance.GlobalData.IsWeaponIDCorrect(outInt))
                {
                    ulong weaponGuid = 0;

                    // A weapon group without a parsable guid is dropped entirely, while an
                    // unparsable level falls back to 1.
                    if (!ulong.TryParse(tab.Value[0][i + 2], out weaponGuid))
                        continue;

                    int weaponLevel = 1;
                    if (!int.TryParse(tab.Value[0][i + 3], out weaponLevel))
                    {
                        weaponLevel = 1;
                    }
                        
                    PublicHolder.Instance.GlobalData.list_BanWeaponTemp.Add(new BanWeaponTemp(outInt, weaponLevel, weaponGuid));
                    // For weapons, the dictionary holds the level, not a count.
                    AddRewardToDic(outInt, weaponLevel);
                }
                else if (Enum.IsDefined(typeof(TreasureName), (TreasureName)(outInt)))                             //道具
                {
                    // An item with a missing or non-positive count still has its value applied
                    // below; it just gets no icon.
                    if (int.TryParse(tab.Value[0][i + 1], out treasureNum) && treasureNum > 0)
                        AddRewardToDic(outInt, treasureNum);

                    if (outInt == 2)
                    {
                        // The value in column i + 3 is passed to the bank to reset the coin
                        // amount, and jade and other items follow the same pattern.
                        PublicHolder.Instance.GlobalData.Bank.ResetCoin(tab.Value[0][i + 3], true);
                    }
                    else if (outInt == 1)
                    {
                        PublicHolder.Instance.GlobalData.Bank.ResetJade(tab.Value[0][i + 3], true);
                    }
                    else if (outInt == 3)
                    {
                        // Fame and title are only stored here and reach global data in
                        // CloseDialog.
                        sFame = tab.Value[0][i + 3];
                        sTitle = tab.Value[0][i + 2];
                    }
                    else
                    {
                        PublicHolder.Instance.GlobalData.Treasure.Reset(tab.Value[0][i], tab.Value[0][i + 3]);
                        
                    }
                }
            }
        }

        // An empty dictionary means there is no icon to show, so the text is centred instead, or
        // the dialog is destroyed when there is no text.
        if (DicReward.Count > 0)
            ShowReward(DicReward , sFame , sTitle , _content);
        else
            ShowContentInMiddle(_content);
    }

    void AddRewardToDic(int _type , int _num)
    {
        if (!DicReward.ContainsKey(_type))
            DicReward.Add(_type, _num);
    }

    //TreasureName = 1.玉石, 2.金钱,  3.声望
   
    public void ShowReward(Dictionary<int, int> _dic, string _sfame, string _stitle, string _content)                       //服务端反过来的奖励
    {
        int _count = _dic.Count;
        // TrRewards has four slots in use. For example, six rewards become a count of 4, and the
        // loop stops after placing the fourth.
        _count = Mathf.Clamp(_count, 0, 4);
        sFame = _sfame;
        sTitle = _stitle;
        if (_count > 0)
        {
            ShowCount(_count);
            int clientRank = 0;
            foreach (KeyValuePair<int, int> pair in _dic)
            {
                //fame = 3
                if (pair.Key == 3)
                {
                    isFameAdd = true;
                }

                GameObject tempObj = null;
                if (PublicHolder.Instance.GlobalData.IsWeaponIDCorrect(pair.Key))
                {
                    tempObj = (GameObject)Instantiate(ObjRewardWeapon);
                    tempObj.GetComponent<CSRewardWeapon>().ShowWeapon(pair.Key , pair.Value);
                }
                else
                {
                    tempObj = (GameObject)Instantiate(ObjRewardTreasure);
                    tempObj.GetComponent<CSRewardTreasure>().ShowTreasure(pair.Key , pair.Value);
                }

                if (tempObj != null)
                {
                    // Each icon is attached to the next slot and centred in it, so slot order
                    // follows the dictionary's enumeration order.
                    tempObj.transform.parent = TrRewards[clientRank];
                    tempObj.transform.localPosition = Vector3.zero;
                    clientRank++;
                    if (clientRank > 3)
                        break;
                }
            }

            // Slot positions depend on the count: one to three rewards stack in a single column,
            // and four form a two-by-two grid.
            switch(_count)
            {
                case 1: TrRewards[0].localPosition = new Vector3(-5, -5, 0f); break;
                case 2: TrRewards[0].localPosition = new Vector3(-5, 7, 0f); 
                        TrRewards[1].localPosition = new Vector3(-5, -15, 0f); 
                        break;
                case 3: TrRewards[0].localPosition = new Vector3(-5, 18, 0f); 
                        TrRewards[1].localPosition = new Vector3(-5, -2, 0f); 
                        TrRewards[2].localPosition = new Vector3(-5, -22, 0f); 
                        break;
                case 4: TrRewards[0].localPosition = new Vector3(-50, 10, 0f); 
                        TrRewards[1].localPosition = new Vector3(-50, -15, 0f); 
                        TrRewards[2].localPosition = new Vector3(38, 10, 0f); 
                        TrRewards[3].localPosition = new Vector3(38, -15, 0f); 
                        break;
            }
        }
        else
        {
            ShowContentInMiddle(_content);
        }
    }

    void ShowContentInMiddle(string _content)
    {
        // Null or empty text leaves nothing to show, so the dialog removes itself.
        if (!string.IsNullOrEmpty(_content))
        {
            STLongContent.transform.localPosition = new Vector3(0, -5, -5);
            STLongContent.Text = _content;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void ShowTitleContent(string _title, string _content)
    {
        if (STTitle != null)
        {
            STTitle.Text = _title;
        }
        if (STContent != null)
        {
            STContent.Text = _content;
        }
    }

    void ShowCount(int _count)
    {
        for (int i = 0; i < TrRewards.Length; i++)
        {
            if (i < _count)
            {
                TrRewards[i].gameObject.SetActive(true);
            }
            else
            {
                TrRewards[i].gameObject.SetActive(false);
            }
        }
    }


    void CloseDialog()
    {
        // The title change is applied only when a fame reward was shown and both strings are set.
        // A true result triggers the level-up refresh.
        if (isFameAdd && !string.IsNullOrEmpty(sFame) && !string.IsNullOrEmpty(sTitle))
        {
            if (PublicHolder.Instance.GlobalData.Title.ResetTitleAndFame(sFame, sTitle))           //排行榜主界面称号发生改变
            {
                CSNinja.singleNinja.InitLevelUp();
            }
        }
        PublicHolder.Instance.GlobalData.Bank.OnChange();
        CSBtnManager.singleBtnManager.CheckMenuNewLogoState();

        Destroy(gameObject);
    }

    
}
