/*
 * Forwards image-share requests to the same Android plugin instance that AndroidInvoker uses, with
 * each method mapping to one Java method by name.
 */
using System.Security.Permissions;
using UnityEngine;

public class ShareUtility
{
    /// <summary>
    /// 分享图片
    /// </summary>
    /// <param name="isSession">true,指定微信好友会话,false表示微信朋友圈</param>
    public void SendImageMessageWithData(bool isSession, byte[] imgData, string descrption)
    {
        // isSession is sent as the int 1 or 0 rather than as a bool. This call alone appends an
        // empty string as a fourth argument, so the Java method must take four parameters.
        PublishChannelHandler.Singleton.AnrdoidPlguinInstance.Call("SendImageMessageWithData", isSession ? 1 : 0, imgData, descrption, string.Empty);
    }

    /// <summary>
    /// 分享url图片
    /// </summary>
    /// <param name="isSession">true,指定微信好友会话,false表示微信朋友圈</param>
    public void SendImageMessageWithUrl(bool isSession, string url, string descrption)
    {
        PublishChannelHandler.Singleton.AnrdoidPlguinInstance.Call("SendImageMessageWithUrl", isSession ? 1 : 0, url, descrption);
    }

    /// <summary>
    /// 分享路径图片
    /// </summary>
    /// <param name="isSession">true,指定微信好友会话,false表示微信朋友圈</param>
    public void SendImageMessageWithPath(bool isSession, string path, string descrption)
    {
        PublishChannelHandler.Singleton.AnrdoidPlguinInstance.Call("SendImageMessageWithPath", isSession ? 1 : 0, path, descrption);
    }

    /// <summary>
    /// 图片分享微信平台
    /// </summary>
    /// <param name="isSession">true,指定微信好友会话,false表示微信朋友圈</param>
    public void ShareImageMessageToWX(bool isSession, byte[] imgData, string descrption)
    {
        // Targets the Java ShareImageToWx method with three arguments, unlike the four that
        // SendImageMessageWithData sends with the same kind of data.
        PublishChannelHandler.Singleton.AnrdoidPlguinInstance.Call("ShareImageToWx", isSession ? 1 : 0, imgData, descrption);
    }
}
