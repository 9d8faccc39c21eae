/*
 * Reward popup for the player's rank. It parents itself to the main camera and fills its rank text
 * from NinWarDataManager, plus one picture and one count slot per merged reward. On accept it
 * requests the reward from the server and closes.
 */
using UnityEngine;
using UnityEngine.UI;

public class NinwarShowMyReward : MonoBehaviour {
    public Text rank;
    public Text[] Num;
    public CSReuseablePicture[] pic;
    public Vector3 pos;
    void Start() {
       transform.parent = Camera.main.transform;
       transform.localPosition = pos;
       rank.text = NinWarDataManager.Instance.myInfo.rank.ToString();
       int a= NinWarDataManager.Instance.realRewardInfo.Count;
        // Slot i shows reward i; slots past the reward count are left as they are.
        for(int i = 0; i < a; i++)
       {

           RankRewardInfoItem rwInfo = new RankRewardInfoItem();
           rwInfo =NinWarDataManager.Instance.realRewardInfo[i];
             Debug.Log(rwInfo.picId);
           
            pic[i].gameObject.SetActive(true);
           pic[i].DoAnim(NinWarDataManager.Instance.realRewardInfo[i].picId, false);
           Num[i].text = NinWarDataManager.Instance.realRewardInfo[i].num;
       }
    }

    void AcceptReward() {
        if (PublicHolder.Instance.GlobalData.IsNewSystemLoading)
            CSNinja.singleNinja.NewLoadingPopUp();
        else
            CSNinja.singleNinja.ShowLoadingPopUp();
       PublicHolder.Instance.GlobalData.client.GetDomainRankReward(PublicHolder.Instance.GlobalData.myId, true);
       // Removing before adding keeps one subscription, and the handler removes itself when the
       // reply arrives.
       PublicHolder.Instance.NetworkCallback.CallBack_AcceptReward_Event -= NinWarDataManager.Instance.GetAcceptRewardResult;
       PublicHolder.Instance.NetworkCallback.CallBack_AcceptReward_Event += NinWarDataManager.Instance.GetAcceptRewardResult;
       //领取按钮关闭。
        Destroy(this.gameObject);
    }
}
