/*
 * Fills one PVP history row for a finished match. Awake gathers the serialized head images, text
 * fields and number panels into index lists, so players can be placed by slot number. UpdateView
 * skips results that fail the same validity filter used by NinjaPVPHistory. For each other player,
 * in list order, it fills the next free slot with a head sprite, a nickname, and either a status
 * message or a score panel. The local player's entry sets only MyScore.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using GameProto;
public class NinjaPVPHistoryDetail : MonoBehaviour
{

    public Transform TrCoTitle;
    public Image PSHead_1;
    public Image PSHead_2;
    public Image PSHead_3;

    public Text STname_1;
    public Text STNum_1;
    public Text STname_2;
    public Text STNum_2;
    public Text STname_3;
    public Text STNum_3;

    public Text MyScore;

    public GameObject  NumberTextPanel_1;
    public GameObject NumberTextPanel_2;
    public GameObject NumberTextPanel_3;
    private ArrayList heads = new ArrayList();
    private ArrayList infoText = new ArrayList();
    private ArrayList scroces = new ArrayList();

    void Awake()
    {
        heads.Add(PSHead_1);
        heads.Add(PSHead_2);
        heads.Add(PSHead_3);
        // The order matters: indices 0 to 2 hold the score texts and 3 to 5 the nickname texts,
        // which UpdateView reaches as m and m + 3.
        infoText.Add(STNum_1);
        infoText.Add(STNum_2);
        infoText.Add(STNum_3);//score
        infoText.Add(STname_1);
        infoText.Add(STname_2);
        infoText.Add(STname_3);//nickname
        scroces.Add(NumberTextPanel_1);
        scroces.Add(NumberTextPanel_2);
        scroces.Add(NumberTextPanel_3);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void UpdateView(RealPvpResultModel realModel)
    {
        if (realModel.EndFlag!=2 && realModel.TimeOutTime >realModel.ServerTime&&realModel.Code==0)
        {
            int m = 0;
            foreach (PlayerPvpEndModel item in realModel.playInfos)
            {
                // Only opponents take a slot, so with players [me, A, B], A fills slot 0 and B
                // slot 1, and slot 2 is left unchanged.
                if (item.PlayerId != PublicHolder.Instance.GlobalData.myId)
                {
                    (heads[m] as Image).sprite = Resources.Load("sprite_head/" + item.IsSpecial, typeof(Sprite)) as Sprite;
                    // Negative scores are status codes shown as text in place of the number panel:
                    // -1 still running, -2 upload failed, -3 upload timed out, -4 abnormal score.
                    if (item.PlayerScore == -1)
                    {
                        (infoText[m] as Text).text = "仍在奔跑...";
                        (infoText[m] as Text).gameObject.SetActive(true);
                        (scroces[m] as GameObject).SetActive(false);
                    }
                    else if (item.PlayerScore == -2)
                    {
                        (infoText[m] as Text).text = "上传失败";
                        (infoText[m] as Text).gameObject.SetActive(true);
                        (scroces[m] as GameObject).SetActive(false);
                    }
                    else if (item.PlayerScore == -3)
                    {
                        (infoText[m] as Text).text = "上传超时";
                        (infoText[m] as Text).gameObject.SetActive(true);
                        (scroces[m] as GameObject).SetActive(false);
                    }
                    else if (item.PlayerScore == -4)
                    {
                        (infoText[m] as Text).text = "成绩异常";
                        (infoText[m] as Text).gameObject.SetActive(true);
                        (scroces[m] as GameObject).SetActive(false);
                    }
                    else
                    {
                        (infoText[m] as Text).text = item.PlayerScore.ToString()+"s";
                        (infoText[m] as Text).gameObject.SetActive(false);
                        (scroces[m] as GameObject).SetActive(true);
                        (scroces[m] as GameObject).GetComponent<NumberTextPanel>().SetContentforZero(item.PlayerScore.ToString() + "s");
                    }
                    (infoText[m + 3] as Text).text = item.PlayerNickName;
                    // Advances only after an opponent is written, so the local player never uses
                    // up a slot.
                    m++;
                }
                else if (item.PlayerScore < 0)
                {
                    // Any negative status for the local player is shown as a plain 0s.
                    MyScore.text = "0s";
                }
                else
                {
                    MyScore.text = item.PlayerScore.ToString() + "s";
                }
            }
        }

    }
}
