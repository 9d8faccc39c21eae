/*
 * Shows a message panel and quits. Show activates this object and sets its text, and ExitGame
 * exits through the publish channel once it is initialized, otherwise through Application.Quit.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 获取等级提示退出游戏
/// </summary>
public class ShowStopTips : MonoBehaviour
{
    public Text tips;
    public void Show(string content)
    {
        this.gameObject.SetActive(true);
        this.tips.text = content;
    }

    //退出游戏此不能运行时测试
    public void ExitGame()
    {

        if (PublicHolder.Instance.PublishChannelHanderer.Channel.isInit)
        {
            PublicHolder.Instance.PublishChannelHanderer.Channel.exit();
        }
        else
        {
            Application.Quit();
        }
    }
}
