/*
 * Scene-wide holder for the client's shared components, reached through the static Instance that
 * Awake sets. InitHolder initialises global data and the network callback when they are assigned.
 * It then creates a new GameObject carrying a publish channel handler set to the configured
 * channel type, and finally initialises SystemEnv, logging an error if that fails. ClientAssistant
 * delivers incoming server tables to NetworkCallback through Instance.
 */
using System.Runtime.InteropServices;
using UnityEngine;
using MobileClient;

public class PublicHolder : MonoBehaviour
{
    /// <summary>
    /// Stays null until Awake runs, and points to the last holder to wake if there is more than
    /// one.
    /// </summary>
    public static PublicHolder Instance = null;

    /// <summary>
    /// Account kinds sent as snType (GlobalData.mySnType). 0 is a guest on this device and 1 and 2
    /// are accounts checked for a guest account first; the UC channel's accounts follow.
    /// </summary>
    public enum SnType : byte
    {
        UC = 3,
        UCBT = 4,
    }

    public CSGlobalData GlobalData;

    public CSWordsInNinja WordsInNinja;

    public CSNetWorkCallBack NetworkCallback;

	public PublishChannelHandler PublishChannelHanderer;

    public PublishChannelTypes ChannelTypes = PublishChannelTypes.Channel_Yixin;

    public bool mIsLoggin = false;

    protected bool mIsReLoggin = false;

    /// <summary>
    /// __Internal binds these to native functions linked into the app itself rather than to a
    /// separate library.
    /// </summary>
    [DllImport("__Internal")]
    public static extern void GetVerdorID();

    [DllImport("__Internal")]
    public static extern void GetIDFA();

    [DllImport("__Internal")]
    public static extern void rateApp();

    void Awake()
    {
        Instance = this;
    }
    public void InitHolder()
    {
        if (GlobalData != null)
        {
            GlobalData.InitAllMembers();
        }

        if (NetworkCallback != null)
        {
            NetworkCallback.InitAllMembers();
        }

		// A new object is created on each call, so calling InitHolder twice makes two handlers.
		GameObject channelhandlerObj = new GameObject ("PublishChannelHandler");
		PublishChannelHanderer = channelhandlerObj.AddComponent<PublishChannelHandler> ();
		PublishChannelHanderer.ChannelType = ChannelTypes;
		PublishChannelHanderer.InitChannel ();
        
        // init SystemEnv
        SystemEnv env = SystemEnv.GetInstance();

        // A failure stops only this step; everything above has already been initialised.
        if (env == null || !env.Init())
        {
            Debug.LogError("init System Env failed");
            return;
        }


    }
    public bool IsReLoggin
    {
        get
        {
            return mIsReLoggin;
        }
        set
        {
            mIsReLoggin = value;
        }
    }
}
