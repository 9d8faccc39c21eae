using UnityEngine;
using DataFormat;

/// <summary>
/// The seven-day login reward: the reward of each day of the round, the days already taken and
/// today's. Take asks the server for today's reward (TakeLoginReward); its answer books the
/// reward and the dialog closes, going on with the login pop-ups.
/// </summary>
public class CS7DaysReward : MonoBehaviour
{
    public CSReuseablePicture[] PSRewards;
    public SpriteText[] STRewards;
    public Transform[] TrReceived;
    public Transform TrToday;

    void Start()
    {
        CSGlobalData.DailyRewardSystem daily = PublicHolder.Instance.GlobalData.DailyRewardSingleton;
        // Today counts the days of the round from 1; the received tag is how many are taken.
        int today = (int)daily.Today - 1;
        for (int i = 0; i < daily.TheDailyRewardUnits.Length && i < STRewards.Length; i++)
        {
            CSGlobalData.DailyRewardUnit unit = daily.TheDailyRewardUnits[i];
            PSRewards[i].DoAnim(unit.RewardType);
            STRewards[i].Text = PublicHolder.Instance.GlobalData.GetDesByRewardName((TreasureName)unit.RewardType) + "x" + unit.RewardNum.ToString();
            TrReceived[i].gameObject.SetActive(i < daily.ReceivedDailyRewardTag);
            if (i == today)
            {
                TrToday.parent = STRewards[i].transform;
                TrToday.localPosition = Vector3.zero;
            }
        }
    }

    void ClickTakeReward()
    {
        PublicHolder.Instance.NetworkCallback.Callback_TakeLoginReward_Event -= OnTakeLoginReward;
        PublicHolder.Instance.NetworkCallback.Callback_TakeLoginReward_Event += OnTakeLoginReward;
        CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
        PublicHolder.Instance.GlobalData.client.TakeLoginReward(PublicHolder.Instance.GlobalData.myId, true);
    }

    /// <summary>
    /// The answer holds the reward's type and amount, then the player's coins and jade; a reward
    /// other than coins or jade is added to the treasures.
    /// </summary>
    void OnTakeLoginReward(bool isSuccess, Table tab)
    {
        PublicHolder.Instance.NetworkCallback.Callback_TakeLoginReward_Event -= OnTakeLoginReward;
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        if (isSuccess)
        {
            PublicHolder.Instance.GlobalData.Bank.Reset(tab.Value[0][2], tab.Value[0][3], true);
            int type;
            int num;
            if (int.TryParse(tab.Value[0][0], out type) && type > (int)TreasureName.Coin && int.TryParse(tab.Value[0][1], out num))
            {
                PublicHolder.Instance.GlobalData.Treasure.AddTreasure((TreasureName)type, num);
            }
        }
        else
        {
            PublicHolder.Instance.GlobalData.Logger("take login reward failed: " + (tab != null ? tab.ToString() : "null"), true);
        }
        PublicHolder.Instance.GlobalData.DailyRewardSingleton.HasDailyReward = false;
        Destroy(gameObject);
        if (PublicHolder.Instance.GlobalData.IsNewSystemLoading)
        {
            CSNinja.singleNinja.NewLoadingPopUp();
        }
        else
        {
            CSNinja.singleNinja.ShowLoadingPopUp();
        }
    }
}
