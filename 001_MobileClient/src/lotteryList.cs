/*
 * Shows one exchangeable material: its name and picture sprites, the owned count and the fish per
 * material. It keeps the owned count that ExchangeFishByMaterial reads to size an exchange and to
 * measure how much was spent.
 */
using UnityEngine;
using UnityEngine.UI;

public class LotteryList : MonoBehaviour {

    public Image nameImg;
    public Image pictureImg;
    public Text materialNumTxt;
    public Text fishNumTxt;
    public Image[] starsImg;
    public Button exchangeBt;
    public string id;
    public int fishNum;
    public Toggle exchangeAllToggle;
    public GameObject splitLine;

    int myMaterialNum;
    
    void Start () {
	
	}

    void Update () {
	
	}

    public void set(string id, int materialNum,int fishNum) {
        this.id = id;
        this.fishNum = fishNum;
        // Sprite paths are the Restore prefixes followed by the id; a missing resource leaves a
        // null sprite.
        Sprite nameSpt = Resources.Load(Restore.Instance.materialName + id, typeof(Sprite)) as Sprite;
        Sprite pictureSpt = Resources.Load(Restore.Instance.materialPicture + id, typeof(Sprite)) as Sprite;

        set(nameSpt,pictureSpt,materialNum,fishNum);
    }

    public void set(Sprite name,Sprite picture,int materialNum,int fishNum) {
        nameImg.sprite = name;
        pictureImg.sprite = picture;
        materialNumTxt.text = "共拥有此道具" + materialNum + "个";
        fishNumTxt.text = fishNum.ToString();
        myMaterialNum = materialNum;
    }

    public void setMaterialNum(int materialNum) {
        materialNumTxt.text = "共拥有此道具" + materialNum + "个";
        myMaterialNum = materialNum;
    }

    public void setLight(bool isShow) {
        splitLine.SetActive(isShow);
    }

    /// <summary>
    /// With the toggle on, the whole owned stock is exchanged (for example 7); otherwise the amount
    /// is 1.
    /// </summary>
    public int getExchangeNum() {
        if (exchangeAllToggle.isOn) {
            return myMaterialNum;
        } else {
            return 1;
        }
    }

    public int getMaterialNum() {
        return myMaterialNum;
    }
}
