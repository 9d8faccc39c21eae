/*
 * Shows the post-battle reward popup fixed to the main camera. It runs a timed cat animation
 * through Invoke and reveals the reward panel after two seconds. On accept it returns to the ninja
 * war screens and destroys itself along with the linked result object.
 */
using UnityEngine;
using SmoothMoves;
public class BattleWinReward : MonoBehaviour
{
    public GameObject result;
    public BoneAnimation cat;
    public GameObject shareFriend;
    public GameObject shareBtn;
    public GameObject showRewardObj;    
    public CSReuseablePicture item;
    public CSReuseablePicture itemName;
    public CCNumericSprite itemNum;
    public GameObject butAccept;

    void Start()
    {

        transform.parent = Camera.main.transform;
        transform.localPosition = new Vector3(0, 0, 15);
        // The sequence is "pull" now, "run" at 0.8 s, then "moe" from 2.3 s on; the reward panel
        // appears at 2 s.
        cat.animation.Play("pull");
        Invoke("CatRun", 0.8f);
        Invoke("ShowReward", 2f);
    }

    void ShowReward()
    {       
        if (showRewardObj!=null)
        {
            showRewardObj.SetActive(true);
        }
    }

    void CatRun()
    {
        cat.animation.Play("run");
        Invoke("CatMoe",1.5f);
    }

    void CatMoe()
    {
        cat.animation.Play("moe");
        // Reschedules itself, so "moe" replays every 5 seconds for as long as this component
        // exists.
        Invoke("CatMoe", 5);
    }

    void ShareFriend()
    {
        GameObject go = (GameObject)Instantiate(shareFriend);
        go.GetComponent<CSShareLogic>().TrParent = transform;
        go.GetComponent<CSShareLogic>().vPosOnCamera = new Vector3(0, 32, 15);
        if (shareBtn != null)
        {
            // Both buttons are hidden together while the share panel is open; OnCloseShareBtn
            // shows them again.
            butAccept.SetActive(false);
            shareBtn.SetActive(false);
        }
    }

      void OnCloseShareBtn()
     {
        if (shareBtn != null)
        {
            butAccept.SetActive(true);
            shareBtn.SetActive(true);
        }
    }
    void ClickAccept()
    {
        PublicHolder.Instance.GlobalData.isShowNinjawarResult = false;
        CSBtnManager.singleBtnManager.showNinjaWarInterface();
        CSBtnManager.singleBtnManager.showNinjaWarEntry();
        if (result!=null)
        {
            // The result object receives OnCloseReward before it is destroyed.
            result.SendMessage("OnCloseReward");
            Destroy(result);
        }
        Destroy(this.gameObject);

    }

    public void SetShowData(string itemID, string itemNumCount)
    {
        item.DoAnim(itemID, false);
        itemName.DoAnim(itemID, false);        
        itemNum.Text = "x" + itemNumCount;
    }

}
