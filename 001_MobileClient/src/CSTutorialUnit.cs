/*
 * Fills one tutorial row of a list from its held tutorial data and, when tapped, starts that
 * tutorial through the shared ninja and button manager.
 */
using UnityEngine;

public class CSTutorialUnit : CCListItem {
	
	public UIButton btnStartTutorial;
	
	public PackedSprite PSState;
	
	public SpriteText STTutorialName;
	
	public SpriteText STBonusOfFame;
	
	public SpriteText STBonusOfJade;
	
	public Transform TrNotFinish;
	
	public Transform TrFinishHint;
	
	public int iTutorialIndex;
	
	public override void RefeshItemContent ()
	{
		UpdateView ();
	}
	
	public void UpdateView ()
	{
		// If the held data is missing or of another type, the row is left unchanged, including its
		// button delegate.
		CSGlobalData.TutorialProperty curTutorialProp = mDataHold as CSGlobalData.TutorialProperty;
		if (curTutorialProp == null) {
			return;
		}
		btnStartTutorial.SetInputDelegate (StartTutorial);
		STTutorialName.Text = curTutorialProp.Name;
		iTutorialIndex = curTutorialProp.Index;
		// Unfinished tutorials show their fame and jade bonuses and sprite frame 0; any other
		// state shows the finish hint and frame 1.
		if (curTutorialProp.State == TutorialState.NotPassed) {
			TrNotFinish.localScale = Vector3.one;
			TrFinishHint.localScale = Vector3.zero;
			STBonusOfFame.Text = "+" + curTutorialProp.BonusOfFame;
			STBonusOfJade.Text = "+" + curTutorialProp.BonusOfJade;
			PSState.DoAnim (0);
		} else {
			TrNotFinish.localScale = Vector3.zero;
			TrFinishHint.localScale = Vector3.one;
			PSState.DoAnim (1);
		}
	}
	
	void StartTutorial (ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
			// The index saved by UpdateView is checked against the level data's tutorial count
			// before it picks from the global list.
			if (iTutorialIndex < 0 || iTutorialIndex >= CSLevelData.Instance.TutorialGameCount) {
				return;
			}
			CSNinja.singleNinja.SelectedTP = PublicHolder.Instance.GlobalData.Tutorial.ListOfTutorials [iTutorialIndex];
			CSNinja.isTutorialNotControl = true;
			CSNinja.isFreeMove = false;
			CSNinja.iTryTutorialNum = 0;
			CSNinja.singleNinja.csBtnManager.ClickPlayBtn ();
		}
	}
}
