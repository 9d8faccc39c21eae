/*
 * Shows the ninja's energy as a row of icons and a recovery countdown, refreshing every 30th
 * frame. Each refresh asks the shared Energy data to apply recovery, shows the remaining time
 * unless it reads "MAX", and lights the first icons. When energy is exactly 1 it also asks the
 * button manager to show the refill button.
 */
using UnityEngine;

/// <summary>
/// 忍者的精力值
/// </summary>
public class CSEnergy : MonoBehaviour 
{
	public Transform[] TrEnergy;// 精力条
	public Transform TrText;// 恢复时间的显示
	private SpriteText LeftTime;// 恢复时间
	
	#region 初始化
	
	/// <summary>
	/// 初始化condition
	/// </summary>
	void Start ()
	{
		if(TrText != null)
		{
			LeftTime = TrText.GetComponent<SpriteText>();
		}
		if(TrEnergy.Length > PublicHolder.Instance.GlobalData.Energy.MaxEnergy)
		{
			Debug.LogWarning("TrEnergy.Length > PublicHolder.Instance.GlobalData.Energy.MaxEnergy");
		}
	}
	
	#endregion
	
	#region 逻辑帧
	
	/// <summary>
	/// 更新精力显示
	/// </summary>
	void Update ()
	{
		if(Time.frameCount % 30 == 0)
		{
			PublicHolder.Instance.GlobalData.Energy.CheckRecovery();
			if(LeftTime != null)
			{
				string left = PublicHolder.Instance.GlobalData.Energy.GetTimeLeft();
				if(left == "MAX")
				{
					LeftTime.Text = string.Empty;
				}
				else
				{
					LeftTime.Text = PublicHolder.Instance.GlobalData.Energy.GetTimeLeft();
				}
			}
			int energy = PublicHolder.Instance.GlobalData.Energy.Energy;
			if(energy == 1 && CSBtnManager.singleBtnManager != null)
			{
				CSBtnManager.singleBtnManager.ShowFanTuan();
			}
			for(int i = 0; i < TrEnergy.Length; ++i)
			{
				// Icon i is shown while i < energy; e.g. energy 3 lights icons 0, 1 and 2, and
				// energy 0 hides them all.
				TrEnergy[i].renderer.enabled = (i < energy );
			}
		}
	}
	
	#endregion
}
