/*
 * Shows a forced-exit message on a dialog attached to the main camera at vPosOnCamera. The text is
 * chosen by iForceHint, with the error code appended unless ErrorCode is -100. Its button then
 * clears local settings and logs in again, or returns to the main menu, depending on the same
 * index, and closes the dialog.
 */
using UnityEngine;

public class CSForceQuit : MonoBehaviour 
{
	public Vector3 vPosOnCamera;
	public SpriteText STForceHint;
	public string[] StrForceHint;
	public int iForceHint;
	public int ErrorCode;
	
	#region 初始化
	
	/// <summary>
	/// 显示强制退出的信息
	/// </summary>
	void Start ()
	{
		transform.parent = Camera.mainCamera.transform;
		transform.localPosition = vPosOnCamera;
		
		if(ErrorCode != -100)//!< -100表示不需要输出ErrorCode
		{
			// The index is clamped; e.g. iForceHint 7 with four strings shows the last one, and
			// ErrorCode 12 appends "( Error:12)".
			STForceHint.Text = StrForceHint[Mathf.Clamp(iForceHint,0,StrForceHint.Length-1)]+"( Error:" + ErrorCode.ToString()  + ")";
		}
		else
		{
			STForceHint.Text = StrForceHint[Mathf.Clamp(iForceHint,0,StrForceHint.Length-1)];
		}
	}
	
	#endregion
	
	#region 方法
	
	/// <summary>
	/// 点击强制退出按钮
	/// </summary>
	void ClickForceQuit ()
	{
		// The unclamped value is used here: 0, 1 and 3 clear settings and log in again, 2 returns
		// to the menu, and any other value only closes the dialog.
		switch(iForceHint)
		{
			// 清除本地设置并重新登录
			case 0:
			case 1:
			case 3:
				PublishChannelHandler.Singleton.ClearLocalSettings();
				CSNinja.singleNinja.DoYixinLogin();
				break;
			case 2:			
				// 返回主菜单
				CSBtnManager.singleBtnManager.ClickEndSceneToMenu();
				break;				
			default:
				break;
		}
		Destroy(gameObject);
	}
	
	#endregion
}
