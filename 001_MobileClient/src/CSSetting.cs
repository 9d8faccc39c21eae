using UnityEngine;
using System;
using System.Collections.Generic;

public class CSSetting : MonoBehaviour {

    public Vector3 vPosOnCamera;

    public Transform[] TrBtnDis;

    public Transform[] TrBtnEn;

    public SpriteText[] STDescribe;

    public Transform[] TrSettingItems;      //对应 0:GameSetting 1:ContactUs, 2:History

    string strActiveCode;

    ////////////////////Game Setting//////////////////
    public Transform TrBtnMusicOn;

    public Transform TrBtnMusicOff;

    public SpriteText STState0;

    public Transform TrBtnSoundOn;

    public Transform TrBtnSoundOff;

    public SpriteText STState1;

    public Transform TrBtnFanTuanOn;

    public Transform TrBtnFanTuanOff;

    public SpriteText STState2;

    public Transform TrGuestLogin;

    public Transform TrYixinLogin;

    public PackedSprite PSLeftRight;

    public PackedSprite PSUpDown;

    int preFanTuanRemin;

    ////////////////////Game Setting//////////////////

    public CCScrollList SLQA;

    public GameObject ObjQuickLooking;

    public SpriteText STVersion;

    public UnityEngine.UI.Text tVersion;

    public GameObject ObjGoToForumBtn;
    public GameObject ObjGameCenterBtn;

    public SpriteText STChangeNickNameFree;

    public Transform TrChangeNickNameCost;

    public GameObject ObjNameNinja;
    private GameObject theNameNinja;

    QASystem QandASystem = new QASystem();

    public class QASystem
    {
        List<AskAndAnswerUnit> mListOfQandA = new List<AskAndAnswerUnit>();

        public List<AskAndAnswerUnit> ListOfQandA
        {
            get { return mListOfQandA; }
        }

        public void AddANewQA(string _question, string _answer)
        {
            mListOfQandA.Add(new AskAndAnswerUnit(_question, _answer));
        }
    }

    public class AskAndAnswerUnit
    {
        string mQuestion;

        string mAnswer;

        public string Question
        {
            get { return mQuestion; }
        }

        public string Answer
        {
            get { return mAnswer; }
        }
        public AskAndAnswerUnit(string _question, string _answer)
        {
            mQuestion = _question;
            mAnswer = _answer;
        }
    }

	// Use this for initialization
	void Start () {
        transform.parent = Camera.mainCamera.transform;
        transform.localPosition = vPosOnCamera;
        preFanTuanRemin = PublicHolder.Instance.GlobalData.isFanTuanRemindOn;
        ShowBtn(0);
        ShowPrefsState();
        if (PublishChannelHandler.Singleton.ChannelType == PublishChannelTypes.Channel_Yixin)
        {
            ObjGameCenterBtn.SetActive(true);
            ObjGoToForumBtn.SetActive(true);
        }
        else
        {
            ObjGameCenterBtn.SetActive(true);
            ObjGameCenterBtn.transform.localPosition = new Vector3(-7.7f, ObjGameCenterBtn.transform.localPosition.y, ObjGameCenterBtn.transform.localPosition.z);
            ObjGoToForumBtn.SetActive(false);
        }

        if (PublishChannelHandler.Singleton.ChannelType == PublishChannelTypes.Channel_Yixin)
        {
            QandASystem.AddANewQA(PublicHolder.Instance.WordsInNinja.StrWordsInSetting[0], PublicHolder.Instance.WordsInNinja.StrWordsInSetting[1]);
        }
        else
        {
            QandASystem.AddANewQA(PublicHolder.Instance.WordsInNinja.StrWordsInSetting[2], PublicHolder.Instance.WordsInNinja.StrWordsInSetting[3]);
        }
        QandASystem.AddANewQA(PublicHolder.Instance.WordsInNinja.StrWordsInSetting[4], PublicHolder.Instance.WordsInNinja.StrWordsInSetting[5]);
        QandASystem.AddANewQA(PublicHolder.Instance.WordsInNinja.StrWordsInSetting[6], PublicHolder.Instance.WordsInNinja.StrWordsInSetting[7]);
        QandASystem.AddANewQA(PublicHolder.Instance.WordsInNinja.StrWordsInSetting[8], PublicHolder.Instance.WordsInNinja.StrWordsInSetting[9]);
        QandASystem.AddANewQA(PublicHolder.Instance.WordsInNinja.StrWordsInSetting[10], PublicHolder.Instance.WordsInNinja.StrWordsInSetting[11]);
        QandASystem.AddANewQA(PublicHolder.Instance.WordsInNinja.StrWordsInSetting[12], PublicHolder.Instance.WordsInNinja.StrWordsInSetting[13]);
        QandASystem.AddANewQA(PublicHolder.Instance.WordsInNinja.StrWordsInSetting[14], PublicHolder.Instance.WordsInNinja.StrWordsInSetting[15]);
        QandASystem.AddANewQA(PublicHolder.Instance.WordsInNinja.StrWordsInSetting[16], PublicHolder.Instance.WordsInNinja.StrWordsInSetting[17]);
        if (PublishChannelHandler.Singleton.ChannelType == PublishChannelTypes.Channel_Yixin)
        {
            QandASystem.AddANewQA(PublicHolder.Instance.WordsInNinja.StrWordsInSetting[18], PublicHolder.Instance.WordsInNinja.StrWordsInSetting[19]);
        }
        else
        {
            QandASystem.AddANewQA(PublicHolder.Instance.WordsInNinja.StrWordsInSetting[20], PublicHolder.Instance.WordsInNinja.StrWordsInSetting[21]);
        }
        QandASystem.AddANewQA(PublicHolder.Instance.WordsInNinja.StrWordsInSetting[22], PublicHolder.Instance.WordsInNinja.StrWordsInSetting[23]);
        QandASystem.AddANewQA(PublicHolder.Instance.WordsInNinja.StrWordsInSetting[24], PublicHolder.Instance.WordsInNinja.StrWordsInSetting[25]);

        QandASystem.AddANewQA(PublicHolder.Instance.WordsInNinja.StrWordsInSetting[26], PublicHolder.Instance.WordsInNinja.StrWordsInSetting[27]);
        QandASystem.AddANewQA(PublicHolder.Instance.WordsInNinja.StrWordsInSetting[28], PublicHolder.Instance.WordsInNinja.StrWordsInSetting[29]);

        SLQA.SetDataSource<AskAndAnswerUnit>(QandASystem.ListOfQandA);

        STVersion.Text = PublicHolder.Instance.WordsInNinja.StrWordsInSetting[30] + PublicHolder.Instance.GlobalData.Version;
        tVersion.text = PublicHolder.Instance.WordsInNinja.StrWordsInSetting[30] + PublicHolder.Instance.GlobalData.Version;


        if (PublicHolder.Instance.GlobalData.iSetNickNameCount >= 2)
        {
            TrChangeNickNameCost.localScale = Vector3.one;
            STChangeNickNameFree.gameObject.SetActive(false);
        }
        else
        {
            TrChangeNickNameCost.localScale = Vector3.zero;
            STChangeNickNameFree.gameObject.SetActive(true);
        }
    }

    void ShowPrefsState()
    {
        ShowMusicState();
        ShowSoundState();
        ShowFanTuanState();
        PSLeftRight.DoAnim(PublicHolder.Instance.GlobalData.iOperationMode);
        PSUpDown.DoAnim(PublicHolder.Instance.GlobalData.iOperationMode);
        if (PublicHolder.Instance.GlobalData.mySnType == 0)
        {
            TrGuestLogin.localScale = Vector3.one;
            TrYixinLogin.localScale = Vector3.zero;
        }
        else
        {
            TrGuestLogin.localScale = Vector3.zero;
            TrYixinLogin.localScale = Vector3.one;
        }
    }

    void ShowMusicState()
    {
        TrBtnMusicOn.gameObject.SetActive(!PublicHolder.Instance.GlobalData.isMusicOn);
        TrBtnMusicOff.gameObject.SetActive(PublicHolder.Instance.GlobalData.isMusicOn);
        if (PublicHolder.Instance.GlobalData.isMusicOn)
        {
            STState0.Text = PublicHolder.Instance.WordsInNinja.StrWordsInSetting[31];
        }
        else
        {
            STState0.Text = PublicHolder.Instance.WordsInNinja.StrWordsInSetting[32];
        } 
    }
    void ShowSoundState()
    {
        TrBtnSoundOn.gameObject.SetActive(!PublicHolder.Instance.GlobalData.isSoundEffect);
        TrBtnSoundOff.gameObject.SetActive(PublicHolder.Instance.GlobalData.isSoundEffect);
        if (PublicHolder.Instance.GlobalData.isSoundEffect)
        {
            STState1.Text = PublicHolder.Instance.WordsInNinja.StrWordsInSetting[31];
        }
        else
        {
            STState1.Text = PublicHolder.Instance.WordsInNinja.StrWordsInSetting[32];
        }
    }
    void ShowFanTuanState()
    {
        TrBtnFanTuanOn.gameObject.SetActive(PublicHolder.Instance.GlobalData.isFanTuanRemindOn == 0);
        TrBtnFanTuanOff.gameObject.SetActive(PublicHolder.Instance.GlobalData.isFanTuanRemindOn != 0);
        if (PublicHolder.Instance.GlobalData.isFanTuanRemindOn == 0)
        {
            STState2.Text = PublicHolder.Instance.WordsInNinja.StrWordsInSetting[32];
        }
        else
        {
            STState2.Text = PublicHolder.Instance.WordsInNinja.StrWordsInSetting[31];
        }
    }

    void ShowBtn(int _idx)
    {
        for (int i = 0; i < TrBtnEn.Length; i++)
        {
            TrBtnEn[i].localScale = Vector3.one * (float)(i == _idx ? 1 : 0);

            TrBtnDis[i].localScale = Vector3.one * (float)(i == _idx ? 0 : 1);

            STDescribe[i].Scolor = (i == _idx ? Color.black : new Color(0.72f, 0.72f, 0.72f , 1));

            TrSettingItems[i].gameObject.SetActive(i == _idx);
        }
    }

    void ClickGameSetting()
    {
        ShowBtn(0);
    }

    void ClickChangeYixinID()
    {
        if (CSBtnManager.singleBtnManager != null && CSBtnManager.singleBtnManager.isBtnNotWork)
        {
            return;
        }

        if (CSBtnManager.singleBtnManager != null)
        {
            CSBtnManager.singleBtnManager.DisableBtn(1f);
        }

        if (PublicHolder.Instance.GlobalData.client != null)
        {
            print(" click change yixin ID 0");
            PublicHolder.Instance.GlobalData.client.SetLogLogout(PublicHolder.Instance.GlobalData.myId, 0 , 0, 0, false);
            Invoke("OnClickChangeYixinID", 0.5f);
        }
        else
        {
            print(" click change yixin ID 1");
            OnClickChangeYixinID();
        }

    }

    void OnClickChangeYixinID()
    {
        print(" click change yixin ID 2");
        PublishChannelHandler.Singleton.ClearLocalSettings();
        print(" click change yixin ID 3");
        if (PublishChannelHandler.Singleton.Channel.isLoginByYinxin())
        {
            print(" click change yixin ID 4");
            CSNinja.singleNinja.DoYixinLogin();
            print(" click change yixin ID 5");
        }

        Destroy(gameObject);
    }

   

    void ClickYixinLogin()
    {
        PublicHolder.Instance.GlobalData.Logger(" click yixin login", false);
        CSNinja.singleNinja.OnGuestToYixinLogin();
    }

    void ClickChangeMusicOnOffState()
    {
        PublicHolder.Instance.GlobalData.isMusicOn = !PublicHolder.Instance.GlobalData.isMusicOn;
        PlayerPrefs.SetString("isMusicOn", !PublicHolder.Instance.GlobalData.isMusicOn ? "1" : "0");
        ShowMusicState();
        if (PublicHolder.Instance.GlobalData.isMusicOn)
        {
            CSAudioControl.singleAudio.PlayMenuMusic();
        }
        else
        {
            CSAudioControl.singleAudio.StopMenuMusic();
        }
    }

    void ClickChangeSoundOnOffState()
    {
        PublicHolder.Instance.GlobalData.isSoundEffect = !PublicHolder.Instance.GlobalData.isSoundEffect;
        PlayerPrefs.SetString("isSoundEffect", !PublicHolder.Instance.GlobalData.isSoundEffect ? "1" : "0");
        ShowSoundState();
    }

    void ClickChangeFanTuanRemindState()
    {
        if (PublicHolder.Instance.GlobalData.isFanTuanRemindOn == 0)
        {
            PublicHolder.Instance.GlobalData.isFanTuanRemindOn = 1;
        }
        else
        {
            PublicHolder.Instance.GlobalData.isFanTuanRemindOn = 0;
        }
        ShowFanTuanState();
    }

    void ClickChangeOperationModeToLeftRight()
    {
        PublicHolder.Instance.GlobalData.iOperationMode = 0;
        PlayerPrefs.SetInt("iOperationMode", 0);
        PSLeftRight.DoAnim(PublicHolder.Instance.GlobalData.iOperationMode);
        PSUpDown.DoAnim(PublicHolder.Instance.GlobalData.iOperationMode);
    }

    void ClickChangeOperationModeToUpDown()
    {
        PublicHolder.Instance.GlobalData.iOperationMode = 1;
        PlayerPrefs.SetInt("iOperationMode", 1);
        PSLeftRight.DoAnim(PublicHolder.Instance.GlobalData.iOperationMode);
        PSUpDown.DoAnim(PublicHolder.Instance.GlobalData.iOperationMode);
    }

    void ClickScreenUpDown()
    {
        PublicHolder.Instance.GlobalData.iOperationMode = 1;
    }

    void ClickScreenLeftRight()
    {
        PublicHolder.Instance.GlobalData.iOperationMode = 0;
    }

    void ClickContactUs()
    {
        ShowBtn(1);
    }

    void ClickHistory()
    {
        ShowBtn(2);
    }

    void ClickCloseSetting()
    {
        if (preFanTuanRemin != PublicHolder.Instance.GlobalData.isFanTuanRemindOn)
        {
            PublicHolder.Instance.GlobalData.client.HintWhenEnergyFull(PublicHolder.Instance.GlobalData.myId, (byte)PublicHolder.Instance.GlobalData.isFanTuanRemindOn, false);
        }

        Destroy(gameObject);
    }

    void ClickChangeNickName()
    {
        if (PublicHolder.Instance.GlobalData.iSetNickNameCount >= 2 && PublicHolder.Instance.GlobalData.Bank.Jades < 300)
        {
            CSBtnManager.singleBtnManager.ShowBuyCoin(0);
            return;
        }
        theNameNinja = (GameObject)Instantiate(ObjNameNinja);
        theNameNinja.GetComponent<CSNameNinja>().isReNameNinja = true;
        theNameNinja.GetComponent<CSNameNinja>().csSetting = this;
        theNameNinja.GetComponent<CSNameNinja>().TrCloseBtn.localScale = Vector3.one;
    }

    public void ResetChangeNinjaCost()
    {
        CSNinja.singleNinja.hasInitRankList = false;
        CSNinja.singleNinja.hasInitFriendList = false;
        if (PublicHolder.Instance.GlobalData.iSetNickNameCount >= 2)
        {
            TrChangeNickNameCost.localScale = Vector3.one;
            STChangeNickNameFree.gameObject.SetActive(false);
        }
        else
        {
            TrChangeNickNameCost.localScale = Vector3.zero;
            STChangeNickNameFree.gameObject.SetActive(true);
        }
    }

    void ClickGameForun()
    {
        CSNinja.singleNinja.ShowOnlineNotice("http://game-forum.example", true, PublicHolder.Instance.WordsInNinja.StrWordsInSetting[33]);
    }

    void ClickGameCenter()
    {
#if(UNITY_ANDROID)
        PublishChannelHandler.Singleton.StartSDKServer();
#else
        PublishChannelHandler.Singleton.StartSDKServer();
#endif
    }

    void ClickUpdateHistory()
    {
        Application.OpenURL("game-updates.example");
    }
}
