using UnityEngine;
using UnityEngine.UI;
using DataFormat;

/// <summary>
/// The nickname dialog: at the first login (no nickname yet) and from the settings (rename).
/// Confirm sends the typed name to the server (SetNickname); when the server takes it the name
/// becomes the player's, and a first naming goes on with the login pop-ups. The close button
/// is shown only for a rename.
/// </summary>
public class CSNameNinja : MonoBehaviour
{
    public bool isReNameNinja;
    public CSSetting csSetting;
    public Transform TrCloseBtn;
    public InputField IFNickName;

    string sNewName;

    void Awake()
    {
        // With nothing wired in the editor the input and the close button are made here, so a name
        // can still be typed.
        if (IFNickName == null)
        {
            IFNickName = GetComponentInChildren<InputField>();
        }
        if (IFNickName == null)
        {
            GameObject objInput = new GameObject("IFNickName");
            objInput.transform.parent = transform;
            IFNickName = objInput.AddComponent<InputField>();
        }
        if (TrCloseBtn == null)
        {
            GameObject objClose = new GameObject("TrCloseBtn");
            objClose.transform.parent = transform;
            TrCloseBtn = objClose.transform;
        }
    }

    void Start()
    {
        if (!isReNameNinja && TrCloseBtn != null)
        {
            TrCloseBtn.localScale = Vector3.zero;
        }
    }

    void ClickConfirmName()
    {
        sNewName = IFNickName != null && IFNickName.text != null ? IFNickName.text.Trim() : string.Empty;
        if (string.IsNullOrEmpty(sNewName))
        {
            return;
        }
        PublicHolder.Instance.NetworkCallback.Callback_SetNickname_Event -= OnSetNickname;
        PublicHolder.Instance.NetworkCallback.Callback_SetNickname_Event += OnSetNickname;
        CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
        PublicHolder.Instance.GlobalData.client.SetNickname(PublicHolder.Instance.GlobalData.myId, sNewName, true);
    }

    void OnSetNickname(bool isSuccess, Table tab)
    {
        PublicHolder.Instance.NetworkCallback.Callback_SetNickname_Event -= OnSetNickname;
        CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
        if (!isSuccess)
        {
            PublicHolder.Instance.GlobalData.Logger("set nickname failed: " + (tab != null ? tab.ToString() : "null"), true);
            return;
        }
        PublicHolder.Instance.GlobalData.myNickName = sNewName;
        PublicHolder.Instance.GlobalData.iSetNickNameCount++;
        // The reply's third column is the jade left: from the third naming on a rename costs jade.
        if (tab != null && tab.FieldCount >= 3)
        {
            PublicHolder.Instance.GlobalData.Bank.ResetJade(tab.Value[0][2], true);
        }
        if (csSetting != null)
        {
            csSetting.ResetChangeNinjaCost();
        }
        CloseNameNinja();
    }

    void ClickCloseBtn()
    {
        if (isReNameNinja)
        {
            CloseNameNinja();
        }
    }

    void CloseNameNinja()
    {
        PublicHolder.Instance.NetworkCallback.Callback_SetNickname_Event -= OnSetNickname;
        if (!isReNameNinja && CSNinja.singleNinja != null)
        {
            if (PublicHolder.Instance.GlobalData.IsNewSystemLoading)
            {
                CSNinja.singleNinja.NewLoadingPopUp();
            }
            else
            {
                CSNinja.singleNinja.ShowLoadingPopUp();
            }
        }
        Destroy(gameObject);
    }
}
