/*
 * Shows a weekly-card reward popup parented under the main camera, with its canvas drawn by the UI
 * camera from CSMainCamera. ChangeContent fills in the icon, title and count, and a click on the
 * background destroys the popup and opens the loading popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeeklyGotConfirm : MonoBehaviour {
    
    public Canvas canvas;
    public Image item;
    public Text Num;
    public Text Title;
    public Image ClickBg;   
	
	void Start () {
        transform.parent = Camera.main.transform;

        CSMainCamera csMainCameraInstance = Camera.main.gameObject.GetComponent<CSMainCamera>();
        Camera curCamera = csMainCameraInstance.TrUICamera.gameObject.GetComponent<Camera>();
        canvas.worldCamera = curCamera;
	}

    public void ChangeContent(int itemType,int itemNum)
    {
        if (itemType == 1)
        {
            item.sprite = Resources.Load("UI/material/Item/1", typeof(Sprite)) as Sprite;
            Title.text = "周卡首次奖励";
            Num.text = itemNum.ToString();
        }
        else 
        {
            item.sprite = Resources.Load("UI/material/Item/4", typeof(Sprite)) as Sprite;
            Title.text = "周卡每日奖励";
        }
        // Both branches end here, so the count always shows with an "x" prefix, replacing the
        // plain number written for type 1.
        Num.text = "x" + itemNum.ToString();
    }

    void OnEnable()
    {
        EventTriggerListener.Get(ClickBg.gameObject).onClick = ClickSure;
    }

    void OnDisable()
    {
        EventTriggerListener.Get(ClickBg.gameObject).onClick -= ClickSure;
    }

    public void ClickSure(GameObject obj)
    {
        // Destroy takes effect at the end of the frame, so the loading popup calls below still
        // run.
        GameObject.Destroy(gameObject);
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
