/*
 * Pops its object up to full scale over 0.5 s with a spring ease, unaffected by Time.timeScale.
 */
using UnityEngine;

/// <summary>
/// 画面弹出动画
/// </summary>
public class CSEnlargeBtn : MonoBehaviour 
{
	#region 初始化
	
	/// <summary>
	/// 播放画面弹出动画
	/// </summary>
	void Start ()
	{		
		iTween.ScaleTo(gameObject,iTween.Hash("scale", Vector3.one,
				"time", 0.5f,  "ignoretimescale",  true,"easetype",iTween.EaseType.spring));
	}
		
	#endregion
}
