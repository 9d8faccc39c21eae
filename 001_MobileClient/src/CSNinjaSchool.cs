/*
 * Ninja school panel attached to the main camera. It switches the game mode to Tutorial while it
 * exists and restores the earlier mode when destroyed. Enabling it slides both halves in and shows
 * the title-mission list if any title mission exists, otherwise the tutorial list. The two hide
 * methods slide the halves out and, when the right half's tween completes, either deactivate or
 * destroy the panel.
 */
using UnityEngine;

/// <summary>
/// 忍者学校的类（系统的讲解忍者学校的使用方法）
/// </summary>
public class CSNinjaSchool : MonoBehaviour
{
    #region field declaration

    public Vector3 vPosOnCamera;                    //相对于镜头的学校的位置
    public Transform TrSchoolLeft;                  //左半部分忍者学校
    public Transform TrSchoolRight;                 //右半部分忍者学校

    public CCScrollList SLTitleMission;
    public CCScrollList SLTutorial;

    public Transform[] BtnEnables;
    public Transform[] BtnDisables;
    public SpriteText[] STBtnStates;

    public CCTipsHint STNoFinishTitleMission;
    public CCTipsHint STNoFinishTutorial;
    private bool isShowTitleMission;
    private GameMode PreGameMode;

    #endregion
    void Start()
    {
        // 设置忍者学校的父节点为鏡頭
        this.transform.parent = Camera.mainCamera.transform;
        this.transform.localPosition = this.vPosOnCamera;
        PublicHolder.Instance.GlobalData.Tutorial.InitTutorialSystem();
        if (PublicHolder.Instance.GlobalData.Tutorial.CheckAnyTitleMission())
        {
            this.isShowTitleMission = true;
        }
        // The mode in use before the school opened is kept so OnDestroy can restore it.
        this.PreGameMode = PublicHolder.Instance.GlobalData.theGameMode;
        PublicHolder.Instance.GlobalData.theGameMode = GameMode.Tutorial;
    }

    void OnEnable()
    {
        // ShowSchool is delayed by 0.1 s; by then Start has run on first enable and set
        // isShowTitleMission.
        this.Invoke("ShowSchool", 0.1f);
    }

    /// <summary>
    /// 展现忍者学校
    /// </summary>
    public void ShowSchool()
    {
        iTween.MoveTo(this.TrSchoolLeft.gameObject, iTween.Hash("x", 0, "time", 0.5f, "delay", 0.2f,"islocal", true));
        iTween.MoveTo(this.TrSchoolRight.gameObject, iTween.Hash("x", 0, "time", 0.5f, "delay", 0.2f,"islocal", true));
        if (this.isShowTitleMission)
        {
            this.ShowTitleMission();
        }
        else
        {
            this.ShowTutorial();
        }
    }

    /// <summary>
    /// Index 0 highlights the title-mission tab and 1 the tutorial tab, and anything above 1 falls
    /// back to 0. BtnDisables and STBtnStates must be at least as long as BtnEnables. Badge counts
    /// are refreshed each time a tab is shown.
    /// </summary>
    private void ShowBtns(int idx)
    {
        if (idx > 1)
        {
            idx=0;
        }
        this.STNoFinishTitleMission.HintBadgeNum = PublicHolder.Instance.GlobalData.Tutorial.NotFinishTitleMissionCount();
        this.STNoFinishTutorial.HintBadgeNum = PublicHolder.Instance.GlobalData.Tutorial.NotFinishTutorialCount();
        for(int i=0;i<this.BtnEnables.Length;i++)
        {
            // Scaling to zero hides the unused button state rather than deactivating it.
            this.BtnEnables[i].localScale =Vector3.one* (i == idx ? 1 : 0);
            this.BtnDisables[i].localScale = Vector3.one*(i == idx ? 0 : 1);

            if (i == idx)
            {
                this.STBtnStates[i].Scolor = Color.black;
            }
            else
            {
                this.STBtnStates[i].Scolor = new Color(0.72f, 0.72f, 0.72f, 1);
            }
        }
    }

    private void ClickShowTitleMission()
    {
        this.ShowTitleMission();
    }

    private void ShowTitleMission()
    {
        this.isShowTitleMission = true;
        this.ShowBtns(0);
        this.SLTitleMission.gameObject.SetActive(true);
        this.SLTutorial.gameObject.SetActive(false);
        this.SLTitleMission.SetDataSource<CSGlobalData.TutorialProperty>(PublicHolder.Instance.GlobalData.Tutorial.ListOfTitleMission);
    }

    private void ShowTutorial()
    {
        this.isShowTitleMission = false;
        this.ShowBtns(1);
        this.SLTitleMission.gameObject.SetActive(false);
        this.SLTutorial.gameObject.SetActive(true);
        this.SLTutorial.SetDataSource<CSGlobalData.TutorialProperty>(PublicHolder.Instance.GlobalData.Tutorial.ListOfUnlockedTutorials);
    }

    /// <summary>
    /// 从忍者学校回到菜单界面
    /// </summary>
    private void ClickSchoolBackToMenu()
    {
        CSBtnManager.singleBtnManager.ClickSchoolBackToMenu();
    }

    /// <summary>
    /// 瞬间把忍者学校移走。
    /// </summary>
    public void HideSchoolForAMoment()
    {
        iTween.MoveTo(this.TrSchoolLeft.gameObject, iTween.Hash("x", -300, "time", 0.5f, "islocal", true));
        // Only the right half's tween carries the completion callback; both tweens take the same
        // time, so it fires once the school is fully off screen.
        iTween.MoveTo(this.TrSchoolRight.gameObject, iTween.Hash("x", 300, "time", 0.5f, "islocal", true,"oncomplete","DeactiveNinjaSchool","oncompletetarget",this.gameObject));
    }

    private void DeactiveNinjaSchool()
    {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// 把忍者学校移走后销毁。
    /// </summary>
    public void HideSchoolAndDestroy()
    {
        iTween.MoveTo(this.TrSchoolLeft.gameObject, iTween.Hash("x", -300, "time", 0.5f, "islocal", true));
        iTween.MoveTo(this.TrSchoolRight.gameObject, iTween.Hash("x", 300, "time", 0.5f, "islocal", true, "oncomplete", "DestroySelf", "oncompletetarget", this.gameObject));
    }

    private void DestroySelf()
    {
        // Refreshes the menu's unfinished-mission counts before the panel goes away.
        CSBtnManager.singleBtnManager.RefreshNoFinishTitleMissionAndTutorial();
        Destroy(this.gameObject);
    }
    #region detect 
    private void OnDestroy()
    {
        // Restores the game mode saved in Start and then triggers the time-limited gift click on
        // the ninja.
        PublicHolder.Instance.GlobalData.theGameMode = this.PreGameMode;
        CSNinja.singleNinja.ClickTimeLimitGift();
    }
    #endregion
}
