/*
 * Receives messages from the native SDK as one JSON string in OnSdkMsgCallback, reads its
 * callbackType, code and data fields, and routes each message to one private handler per type.
 * Login, logout and order-check results are forwarded to the IChannelAndroidCallbackPlugin held in
 * mChannel, which must be assigned through channel before those messages arrive. Init, leave and
 * continue messages are only logged, and an exit-view message quits the application.
 */
using System;
using UnityEngine;
using SimpleJSON;

public class SdkU3dCallbackMessage : MonoBehaviour {
    protected IChannelAndroidCallbackPlugin mChannel;

    public IChannelAndroidCallbackPlugin channel {
		get { return mChannel; }
        set { mChannel = value; }
    }

	public void OnSdkMsgCallback(string jsonstr){
		PublicHolder.Instance.GlobalData.Logger("UCCallbackMessage - OnUCGameSdkCallback message: jsonstr=" + jsonstr);

		var msgs = JSON.Parse (jsonstr);
        //从Json中获取消息体
        string callbackType = msgs["callbackType"].Value;
        //code
        int code = msgs["code"].AsInt;
        // message
        string msg = msgs["data"].Value;
        // Matching is exact and case-sensitive. The logout case is spelled onLogoutDone with a
        // lower-case o, and any type with no matching case is logged above and then dropped.
        switch (callbackType)
        {
            case "OnFinishInit":
                OnFinishInit(code, msg);
                break;
            case "OnLoginDone":
                OnLoginDone(code, msg);
                break;
            case "onLogoutDone":
                OnLogoutDone(code, msg);
                break;
            case "OnLeaveSdk":
                OnLeaveSdk(code, msg);
                break;
            case "OnOrderCheck":
                // ToString serialises the whole data node as JSON text, so an object payload
                // reaches OnOrderCheck intact, while msg holds only the node's plain string value.
                OnOrderCheck(code, msgs["data"].ToString());
                break;
            case "OnContinue":
                OnContinue(code, msg);
                break;
            case "OnExitView":
                OnExitView(code, msg);
                break;

        }
	}

    private void OnLoginDone(int code, string msg )
    {
        PublicHolder.Instance.GlobalData.Logger(string.Format("UCCallbackMessage - OnLoginDone: code={0}, msg={1}", code, msg));
        mChannel.onLoginDone(code, msg);
    }
    private void OnLogoutDone(int code, String msg)
    {
        PublicHolder.Instance.GlobalData.Logger(string.Format("UCCallbackMessage - OnLogoutDone: code={0}, msg={1}", code, msg));
        mChannel.onLogoutDone(code, msg);
    }

    private void OnLeaveSdk(int code, String msg)
    {
        PublicHolder.Instance.GlobalData.Logger(string.Format("UCCallbackMessage - OnLeaveSdk: code={0}, msg={1}", code, msg));
    }

    private void OnFinishInit(int code, String msg)
    {
        PublicHolder.Instance.GlobalData.Logger(string.Format("UCCallbackMessage - OnFinishInit: code={0}, msg={1}", code, msg));
    }

    private void OnContinue(int code, String msg)
    {
        PublicHolder.Instance.GlobalData.Logger(string.Format("UCCallbackMessage - OnContinue: code={0}, msg={1}", code, msg));
    }

    private void OnExitView(int code, String msg)
    {
        PublicHolder.Instance.GlobalData.Logger(string.Format("UCCallbackMessage - OnExitView: code={0}, msg={1}", code, msg));
        // Quitting happens here, when the plugin reports the exit view, rather than in
        // AndroidInvoker.exit, which only asks the plugin to exit.
        Application.Quit();
    }

    private void OnOrderCheck(int code, String jsonOrder)
    {
        PublicHolder.Instance.GlobalData.Logger(string.Format("UCCallbackMessage - OnOrderCheck: code={0} jsonOrder={1} ", code, jsonOrder));
        mChannel.onOrderCheck(code, jsonOrder);
    }

    /// <summary>
    /// 我的账号回调
    /// </summary>
    /// <param name="json_msg"></param>
    private void OnQueryMyAccountFinished(string json_msg)
    {
        // Goes through the channel property, which returns the same mChannel field the other
        // handlers use, so it is null until channel is assigned.
        channel.OnQueryMyAccountFinished(json_msg);
    }

    private void OnQueryFriendListFinished(string json_msg)
    {
        channel.OnQueryFriendListFinished(json_msg);
    }

    private void OnQueryAvailablesInviteesFinished(string json_msg)
    {
        channel.OnQueryAvailablesInviteesFinished(json_msg);
    }

    private void OnApplyFriendFinished(string json_msg)
    {
        channel.OnApplyFriendFinished(json_msg);
    }

}
