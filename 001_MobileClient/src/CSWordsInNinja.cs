using UnityEngine;

/// <summary>
/// Every word the screens show, one array per screen, held by PublicHolder. The words are
/// game data that is not in this source; each array has one empty entry per index the screens
/// read, so the screens run and show nothing where a word would be.
/// </summary>
public class CSWordsInNinja : MonoBehaviour
{
    // tips of the daily-mission board; the board wraps its index around the length
    public string[] sDailyTips = Blank(1);
    // one per NinjaName
    public string[] StrCharacterName = Blank(9);
    // level names; [2..7] are read by (level - 1) % 6
    public string[] StrChinese = Blank(10);
    // one per ninja
    public string[] StrChinese_CharDes = Blank(9);
    // one per ninja
    public string[] StrChinese_CharUp = Blank(9);
    // one per mount (DragonName - 1)
    public string[] StrChinese_DragonDes = Blank(5);
    // one per mount (DragonName - 1)
    public string[] StrChinese_DragonEvolveDes = Blank(5);
    // one per mount (DragonName - 1)
    public string[] StrChinese_DragonSkill = Blank(5);
    // one per mount (DragonName - 1)
    public string[] StrDraonFeed = Blank(5);
    // one per treasure icon of the treasure box
    public string[] StrTreasureDes = Blank(16);
    // one per treasure icon of the treasure box
    public string[] StrTreasureName = Blank(16);
    public string[] StrWordsInAddFriend = Blank(8);
    public string[] StrWordsInBtnManager = Blank(16);
    // one per buy-coin logo
    public string[] StrWordsInBuyCoin = Blank(4);
    public string[] StrWordsInCharacterControl = Blank(20);
    public string[] StrWordsInCharacterWeapon = Blank(7);
    public string[] StrWordsInContinueInfo = Blank(7);
    public string[] StrWordsInContinueNinjaLogic = Blank(12);
    public string[] StrWordsInDailyMission = Blank(5);
    public string[] StrWordsInDragonControl = Blank(22);
    public string[] StrWordsInFriendWindow = Blank(5);
    public string[] StrWordsInMsgControl = Blank(23);
    public string[] StrWordsInNinja = Blank(33);
    public string[] StrWordsInNinjaWarsInterface = Blank(12);
    public string[] StrWordsInPurchasedJadeReward = Blank(3);
    public string[] StrWordsInSetting = Blank(34);
    public string[] StrWordsInShareLogic = Blank(12);
    public string[] StrWordsInTutorialHint = Blank(3);
    public string[] StrWordsInWeaponGuide = Blank(21);

    static string[] Blank(int _count)
    {
        string[] words = new string[_count];
        for (int i = 0; i < _count; i++)
        {
            words[i] = string.Empty;
        }
        return words;
    }
}
