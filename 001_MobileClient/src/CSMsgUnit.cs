using UnityEngine;

/// <summary>
/// List row for one message of the inbox's open tab; the bound data is a CSGlobalData.MsgUnit and
/// the row's index is the message's index in that tab's list. A tap on the row opens the message.
/// </summary>
public class CSMsgUnit : CCListItem
{
	public SpriteText STTitle;
	public SpriteText STContent;

	public override void RefeshItemContent ()
	{
		UpdateView();
	}

	public void UpdateView()
	{
		CSGlobalData.MsgUnit data = MsgUnit;
		if (data == null)
		{
			return;
		}
		STTitle.Text = data.Title;
		STContent.Text = data.MsgContent;
	}

	public override void OnClicked()
	{
		if (this.MsgUnit == null)
		{
			return;
		}
		// The inbox reads the message at this index of its open tab, the list this row shows.
		PublicHolder.Instance.GlobalData.MsgControl.ClickReadMsg(mIdx);
	}

	public CSGlobalData.MsgUnit MsgUnit
	{
		get{ return mDataHold as CSGlobalData.MsgUnit;}
	}
}
