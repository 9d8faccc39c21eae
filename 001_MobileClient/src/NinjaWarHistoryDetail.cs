/*
 * Renders one entry of the ninja war history list from the data object the list gives it. It sets
 * the opponent's title, head animation and nickname, then the score, currency icon and reward
 * amounts.
 */
using UnityEngine;
using System.Text;
using GameProto;

public class NinjaWarHistoryDetail : CCListItem
{

	public Transform TrCoTitle;
	public CSReuseablePicture PSHead;
	private TitleName coTitle;
	private NinjaName coHead;
    public SpriteText coName;
    public CCNumericSprite MyScore;

    public PackedSprite WinCoinJade;

    public SpriteText coin;
    public SpriteText cup;
    public SpriteText fish;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{

	}
    public override void RefeshItemContent()
    {
        UpdateView();
    }
	public void UpdateView()
	{
        // If the held data is missing or of another type, the method returns and the item keeps
        // its current content.
        CSGlobalData.NinjaWarHistoryDetail detailData = mDataHold as CSGlobalData.NinjaWarHistoryDetail;
        if (detailData == null)
        {
            return;
        }

        coTitle = (TitleName)((int)detailData.title);
        coHead = (NinjaName)((int)detailData.ninjaIndex);
        TrCoTitle.GetComponent<CSTitleControl>().ShowTitle(coTitle);
        PSHead.DoAnim(detailData.Suffix);

        // NickName is stored as raw bytes and decoded here as UTF-8.
        coName.Text = Encoding.UTF8.GetString(detailData.NickName);
        MyScore.Text = detailData.myScore.ToString();
        // costMode 1 selects frame 0 and 2 selects frame 1; any other value leaves the icon's
        // current frame.
        if (detailData.costMode == 1) //jade
        {
            WinCoinJade.DoAnim(0);
        }
        else if (detailData.costMode == 2) //coin
        {
            WinCoinJade.DoAnim(1);
        }
        coin.Text = "+" + detailData.Reword;
        cup.Text = "+" + detailData.cupCount;
        fish.Text = "+" + detailData.pvpScore;
	}

    public void WinResult(GameProto.PvpCompleteData _myData, GameProto.PvpCompleteData _coData, int _errorCode, byte[] _coNickname)
    {

    }

    public void LoseResult(GameProto.PvpCompleteData _myData, GameProto.PvpCompleteData _coData, int _errorCode, byte[] _coNickname)
    {

    }
}
