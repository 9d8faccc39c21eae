/*
 * Shows the post-match PvP result panel, parented to the main camera, with a background texture
 * loaded in Start and released in OnDestroy. A spawner calls WinResult or LoseResult with both
 * players' PvpCompleteData and the opponent's nickname bytes. These fill titles, character
 * sprites, scores, distances and reward text, and switch shaders so the winning side is in colour
 * and the losing side uses NotColor. The button handlers then close the panel, open a reward
 * popup, or open a share dialog that hides and later restores buttons depending on jadeWin.
 * ShowNinjaWarHistoryDetail takes the first queued history entry and spawns a new result panel
 * from the prefab.
 */
using UnityEngine;
using System.Text;
using System.Runtime.InteropServices;


public class NinjaWarResult : MonoBehaviour
{
	/// <summary>
	/// Local offset applied in Start after the panel is reparented to the main camera, so the panel
	/// moves with the camera.
	/// </summary>
	public Vector3 vPosOnCamera;
	
	public Transform			TrMyTitle,TrCoTitle;
	private TitleName 			myTitle,coTitle;
	private NinjaName myName, coName;
	public  PackedSprite 		GameMode,MyResult,CoResult;
	public  SpriteText 			myNickName,coNickName;
	public  CCNumericSprite		myScore,coScore;
	public  SpriteText 			myDistance,coDistance;
	public  CSReuseablePicture 	Ps_MyChar,Ps_CoChar;
	
	public Transform BackGround;
	public Material	CoMat,MyMat;
	public Shader 	NotColor, WithColor;
	public Transform 		WinHint,LoseHint,WinLight,LoseLight;
	public SpriteText WinCoinAmount;
	public SpriteText WinCupAmount;
	public SpriteText WinFishAmount;
	public PackedSprite  WinCoinJade;
	public SpriteText LoseCupAmount;
	public SpriteText LoseFishAmount;
		
	/// <summary>
	/// Filled only by ShowNinjaWarHistoryDetail from a queued history entry, then handed to the
	/// newly spawned panel.
	/// </summary>
	private GameProto.PvpCompleteData 	CoData,MyData;
	private byte[] 						CoNickName;
	public GameObject 					ObjNinjaWarResult;
	/// <summary>
	/// Panel spawned from ObjNinjaWarResult; any previous one is destroyed before another is made,
	/// so this component keeps at most one alive.
	/// </summary>
	private GameObject 					TheNinjaWarResult;
	
	/// <summary>
	/// theGameBG is a runtime copy owned by this component and destroyed with it; picGameBG is the
	/// loaded resource it was copied from.
	/// </summary>
	private Texture2D	theGameBG;
	private UnityEngine.Object picGameBG;
	
	
	
	void Start()
	{
		// Reparenting must happen before localPosition is set, so that vPosOnCamera is measured
		// from the camera.
		transform.parent = Camera.mainCamera.transform;
		transform.localPosition = vPosOnCamera;
				
		//显示当前游戏背景
		if(theGameBG != null)
		{
			Destroy(theGameBG);
		}
		if(picGameBG != null)
		{
			Resources.UnloadAsset(picGameBG);
		}
		picGameBG = Resources.Load("bg13",typeof(Texture2D)) as Texture2D;
		// Copying the loaded texture lets the resource be unloaded on the next line while the copy
		// stays on the background material.
		theGameBG = Instantiate(picGameBG) as Texture2D;
		Resources.UnloadAsset(picGameBG);
		BackGround.renderer.material.mainTexture = theGameBG;
		BackGround.renderer.material.mainTextureOffset = Vector2.zero;
		
	}//Start
	
	
	void OnDestroy()
	{
		if(theGameBG != null)
		{
			Destroy(theGameBG);
		}
		if(picGameBG != null)
		{
			Resources.UnloadAsset(picGameBG);
		}
		// Refreshes the cup display on the war interface whenever the panel goes away, including
		// when the accept button destroys it.
		CSBtnManager.singleBtnManager.TheNinjaWarsInterface.GetComponent<CSNinjaWarsInterface>().RefleshCup();
	}
	
	/// <summary>
	/// Hides every mode marker and then shows one: index 1 for Speed, 2 for Purgatory and 0 for any
	/// other mode, so ObjGameMode needs at least three entries.
	/// </summary>
	void gameModeShow()
	{
		foreach(GameObject ob in ObjGameMode)
		{
			ob.SetActive(false);
		}
		switch(PublicHolder.Instance.GlobalData.playGameMode)
		{
		         case PlayGameMode.Speed:
					 ObjGameMode[1].SetActive(true);
					 break;
		         case PlayGameMode.Purgatory:
					 ObjGameMode[2].SetActive(true);
					 break;
		         default:
			         ObjGameMode[0].SetActive(true);
					 break;
		}
	}
	
	/// <summary>
	/// The background and own character get WithColor and the opponent gets NotColor. The
	/// opponent's sprite key joins ninjaIndex and godDresses with an underscore, so 3 and 2 give
	/// "3_2".
	/// </summary>
	public void WinResult(GameProto.PvpCompleteData _myData,GameProto.PvpCompleteData _coData,
	                      byte[] _coNickname)
	{
		BackGround.renderer.material.shader = WithColor;
		myTitle = (TitleName)(int)_myData.title;
		coTitle = (TitleName)(int)_coData.title;
		myName  = (NinjaName) _myData.ninjaIndex;
		coName  = (NinjaName) _coData.ninjaIndex;
		TrMyTitle.GetComponent<CSTitleControl>().ShowTitle(myTitle,PublicHolder.Instance.GlobalData.bSpecialTitle, true);
		TrCoTitle.GetComponent<CSTitleControl>().ShowTitle(coTitle,0, true);
		Ps_MyChar.DoAnim(PublicHolder.Instance.GlobalData.ninjaInUse.Suffix,false);
		Ps_CoChar.DoAnim(_coData.ninjaIndex +"_"+_coData.godDresses,false);
		MyResult.DoAnim((int)_coData.Result);
		CoResult.DoAnim((int)_myData.Result);
		MyResult.animation.Play("Ninjawar_Result_Animation");
		Ps_MyChar.renderer.material.shader = WithColor;
		Ps_CoChar.renderer.material.shader = NotColor;
		gameModeShow();
		
		myScore.Text 	   = _myData.score.ToString();
		coScore.Text 	   = _coData.score.ToString();
		myDistance.Text    = _myData.pvpDistance.ToString();
		coDistance.Text    = _coData.pvpDistance.ToString();
		myNickName.Text    = PublicHolder.Instance.GlobalData.myNickName;
		// The opponent's name arrives as raw bytes and is decoded as UTF-8, while the player's own
		// name comes from global data.
		coNickName.Text    = Encoding.UTF8.GetString(_coNickname);
		WinLight.gameObject.SetActive(true);
		LoseLight.gameObject.SetActive(false);
		WinHint.gameObject.SetActive(true);
		LoseHint.gameObject.SetActive(false);

		// Reward lines get a leading plus, so a reward of 150 shows "+150".
		WinCoinAmount.Text = "+" + _myData.reward.ToString();
		WinCupAmount.Text  = "+" + _myData.cupCount.ToString();
		WinFishAmount.Text = "+" + _myData.pvpScore.ToString();
		
		// A costMode of 1 shows frame 0 and 2 shows frame 1; any other value leaves the sprite
		// unchanged.
		if(_myData.costMode==1)
		{
			 WinCoinJade.DoAnim(0);
		}
		else if(_myData.costMode==2)
		{
			WinCoinJade.DoAnim(1);
		}

        // When jadeIn is set, the green button replaces btn, and jadeWin makes the share handlers
        // toggle btnGreen instead of the accept button.
        if (NinWarDataManager.Instance.jadeIn)
        {
            jadeWin = true;
            if (btn != null)
            {
                btn.SetActive(false);
            }
            if (btnGreen != null)
            {
                btnGreen.SetActive(true);
            }
        }
	}
	/// <summary>
	/// Mirrors WinResult with the colours swapped and the loss animation. It shows no coin or jade
	/// line, and cups get a minus sign (cupCount 5 shows "-5"), while pvpScore still shows as a
	/// gain.
	/// </summary>
	public void LoseResult(GameProto.PvpCompleteData _myData,GameProto.PvpCompleteData _coData,
	                      byte[] _coNickname)
	{
		BackGround.renderer.material.shader = NotColor;
		myTitle = (TitleName)(int)_myData.title;
		coTitle = (TitleName)(int)_coData.title;
		myName  = (NinjaName) _myData.ninjaIndex;
		coName  = (NinjaName) _coData.ninjaIndex;
		TrMyTitle.GetComponent<CSTitleControl>().ShowTitle(myTitle,PublicHolder.Instance.GlobalData.bSpecialTitle, true);
		TrCoTitle.GetComponent<CSTitleControl>().ShowTitle(coTitle,0, true);
		Ps_MyChar.DoAnim(PublicHolder.Instance.GlobalData.ninjaInUse.Suffix,false);
		Ps_CoChar.DoAnim(_coData.ninjaIndex +"_"+_coData.godDresses,false);
		MyResult.DoAnim((int)_coData.Result);
		CoResult.DoAnim((int)_myData.Result);
		MyResult.animation.Play("Ninjawar_Result_Animation_Lose");
		Ps_MyChar.renderer.material.shader = NotColor;
		Ps_CoChar.renderer.material.shader = WithColor;
		gameModeShow();
	
		myScore.Text 	   = _myData.score.ToString();
		coScore.Text 	   = _coData.score.ToString();
		myDistance.Text    = _myData.pvpDistance.ToString();
		coDistance.Text    = _coData.pvpDistance.ToString();
		myNickName.Text    = PublicHolder.Instance.GlobalData.myNickName;
		coNickName.Text    = Encoding.UTF8.GetString(_coNickname);
		WinLight.gameObject.SetActive(false);
		LoseLight.gameObject.SetActive(true);
		WinHint.gameObject.SetActive(false);
		LoseHint.gameObject.SetActive(true);
		LoseCupAmount.Text = "-" + _myData.cupCount.ToString();
		LoseFishAmount.Text = "+" + _myData.pvpScore.ToString();
	}
	
	/// <summary>
	/// Does nothing while isBtnNotWork is set. Otherwise it restores the shared materials to
	/// WithColor, clears the showing flag and reopens the war interface and entry before the panel
	/// destroys itself.
	/// </summary>
	void ClickAcceptBtn()
	{
		if(CSBtnManager.singleBtnManager.isBtnNotWork)
			return;
		MyMat.shader = WithColor;
		CoMat.shader = WithColor;
		PublicHolder.Instance.GlobalData.isShowNinjawarResult = false;
		CSBtnManager.singleBtnManager.showNinjaWarInterface();
		CSBtnManager.singleBtnManager.showNinjaWarEntry();
		
		Destroy(this.gameObject);
	}

    public GameObject jadereward;
    /// <summary>
    /// Spawns the reward popup with the stored win item data and gives it this panel as its result
    /// object.
    /// </summary>
    void ClickRewardBtn()
    {
        if (CSBtnManager.singleBtnManager.isBtnNotWork)
            return;
        GameObject ob = Instantiate(jadereward) as GameObject;
        ob.GetComponent<BattleWinReward>().SetShowData(NinWarDataManager.Instance.winData.rewardItem, NinWarDataManager.Instance.winData.rewardItemNum);
        ob.GetComponent<BattleWinReward>().result = this.gameObject;
    }
	
	/// <summary>
	/// Removes the oldest entry from resultListDetail, so each call uses up one entry, and does
	/// nothing on an empty list. A panel is spawned only when both records share pvpMode and one
	/// has Result 1 while the other has 0; any other pair is dropped without being shown.
	/// </summary>
	private void ShowNinjaWarHistoryDetail()
	{
		if(PublicHolder.Instance.GlobalData.resultListDetail.Count > 0)
		{
			MyData = PublicHolder.Instance.GlobalData.resultListDetail[0].selfData;
			CoData = PublicHolder.Instance.GlobalData.resultListDetail[0].compititorData;
			CoNickName = PublicHolder.Instance.GlobalData.resultListDetail[0].nickname;
			PublicHolder.Instance.GlobalData.resultListDetail.RemoveAt(0);

			if(MyData.pvpMode == CoData.pvpMode)
			{
				if((MyData.Result == 1 && CoData.Result == 0) || (MyData.Result == 0 && CoData.Result == 1))
				{
					
					
				    if((MyData.Result==1)&&(CoData.Result==0))
		       	    {
						if(TheNinjaWarResult != null)
						{
							Destroy(TheNinjaWarResult);
						}
					    TheNinjaWarResult = Instantiate(ObjNinjaWarResult) as GameObject;
					    TheNinjaWarResult.GetComponent<NinjaWarResult>().WinResult(MyData, CoData, CoNickName);
					    PublicHolder.Instance.GlobalData.isShowNinjawarResult = true;
					}
					else if((MyData.Result==0)&&(CoData.Result==1))
					{
						if(TheNinjaWarResult != null)
						{
							Destroy(TheNinjaWarResult);
						}
					    TheNinjaWarResult = Instantiate(ObjNinjaWarResult) as GameObject;
					    TheNinjaWarResult.GetComponent<NinjaWarResult>().LoseResult(MyData, CoData, CoNickName);
				        PublicHolder.Instance.GlobalData.isShowNinjawarResult = true;
				    }
				}
			}
		}
	}
	
	//以下是分享按钮
	public GameObject ObjShareFriend;
	public Transform TrAcceptBtn;
	public Transform TrShareBtn;

	public GameObject[] ObjGameMode;

    public GameObject btn;
    public GameObject btnGreen;
    /// <summary>
    /// Set only by WinResult when jadeIn is on; decides which dismiss button the share handlers
    /// hide and restore.
    /// </summary>
    bool jadeWin = false;


	/// <summary>
	/// While the share dialog is open, hides the share button and whichever dismiss button is in
	/// use; the dialog gets this transform as TrParent.
	/// </summary>
	void ClickShareBtn()
	{
		GameObject objShare = Instantiate(ObjShareFriend) as GameObject;
		objShare.GetComponent<CSShareLogic>().TrParent  = transform;
        if (jadeWin)
        {
            btnGreen.SetActive(false);
        }
        else
        {
		    TrAcceptBtn.gameObject.SetActive(false);
        }
		TrShareBtn.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Reverses ClickShareBtn by showing again the same button it hid, together with the share
	/// button.
	/// </summary>
	void OnCloseShareBtn()
	{
        if (jadeWin)
        {
            btnGreen.SetActive(true);
        }
        else
        {
         TrAcceptBtn.gameObject.SetActive(true);
        }
		TrShareBtn.gameObject.SetActive(true);
	}
	
	
}
