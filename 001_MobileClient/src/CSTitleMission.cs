/*
 * A list item for one title mission: it reads the tutorial bound as its data and shows the locked
 * or unfinished markers by state. Its button selects that mission and starts play. Missions that
 * are passed or locked, with index 0 to 3, take their label from the title's finish description
 * instead of the tutorial name.
 */
using UnityEngine;
using ClientProvider;
using DataFormat;

public class CSTitleMission : CCListItem
{
    public UIButton Btn_startTitleMission;

    public PackedSprite PSTitleName;
    public SpriteText STTitleMissionName;
    public SpriteText STBonusOfJade;

    public Transform TrNotFinish;
    public Transform TrLocked;

    int iTitleMissionIndex;

    public override void RefeshItemContent()
    {
        UpdateView();
    }

    public void UpdateView()
    {
        // A data holder of another type, or none, leaves the item unchanged.
        CSGlobalData.TutorialProperty curTutorial = mDataHold as CSGlobalData.TutorialProperty;

        if (curTutorial == null)
            return;

        Btn_startTitleMission.SetInputDelegate(StartTitleMission);
        iTitleMissionIndex = curTutorial.Index;
        PSTitleName.DoAnim(iTitleMissionIndex);

        // State None means locked, so the lock marker is shown and the unfinished marker is hidden
        // by zero scale.
        if (curTutorial.State == TutorialState.None)
        {
            TrLocked.localScale = Vector3.one;
            TrNotFinish.localScale = Vector3.zero;
        }

        if (curTutorial.State == TutorialState.NotPassed)
        {
            TrNotFinish.localScale = Vector3.one;
            TrLocked.localScale = Vector3.zero;

            // The jade bonus shown is index plus 2, so mission 0 reads "+2" and mission 3 reads
            // "+5".
            STBonusOfJade.Text = "+" + (iTitleMissionIndex + 2).ToString();
            STTitleMissionName.Text = curTutorial.Name;
        }
        else if (curTutorial.State == TutorialState.Passed)
        {
            TrNotFinish.localScale = Vector3.zero;
            TrLocked.localScale = Vector3.zero;
        }

        if (curTutorial.State != TutorialState.NotPassed)
        {
            // Indexes outside 0 to 3 keep whatever text the name label already held.
            switch (iTitleMissionIndex)
            {
                case 0:
                    STTitleMissionName.Text = PublicHolder.Instance.GlobalData.Title.GetFinishTitleMissionDes(TitleName.XiaRen, curTutorial.State);
                    break;
                case 1:
                    STTitleMissionName.Text = PublicHolder.Instance.GlobalData.Title.GetFinishTitleMissionDes(TitleName.ZhongRen, curTutorial.State);
                    break;
                case 2:
                    STTitleMissionName.Text = PublicHolder.Instance.GlobalData.Title.GetFinishTitleMissionDes(TitleName.ShangRen, curTutorial.State);
                    break;
                case 3:
                    STTitleMissionName.Text = PublicHolder.Instance.GlobalData.Title.GetFinishTitleMissionDes(TitleName.KuangRen, curTutorial.State);
                    break;
            }
        }
    }

    void StartTitleMission(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

        // This guards the list lookup below against an index outside the level data's tutorial
        // count.
        if (iTitleMissionIndex < 0 || iTitleMissionIndex >= CSLevelData.Instance.TutorialGameCount)
            return;

        // start title mission

        CSNinja.singleNinja.SelectedTP = PublicHolder.Instance.GlobalData.Tutorial.ListOfTitleMission[iTitleMissionIndex];

        // These static flags are set before play: tutorial mode with no free movement, and the
        // retry counter reset to zero.
        CSNinja.isTutorialNotControl = true;
        CSNinja.isFreeMove = false;
        CSNinja.iTryTutorialNum = 0;

		// init start play
		CSNinja.singleNinja.csBtnManager.ClickPlayBtn ();
    }

}
