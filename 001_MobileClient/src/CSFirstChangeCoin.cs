using UnityEngine;

/// <summary>
/// Shows or hides two first-exchange hints with their counters: the first flag toggles hint 1 and
/// its count together, and the second flag toggles hint 2 and its count.
/// </summary>
public class CSFirstChangeCoin : MonoBehaviour {
	
	public Transform TrFirstChangeCoin1;// 皇宫首次兑换提示
	public Transform TrFirstChangeCoin2;// 商店首次兑换提示
	public Transform TrFirstChangeCoinNum1;//皇宫兑换次数
	public Transform TrFirstChangeCoinNum2; // 商店兑换次数
	
	public void ShowFirstChangeCoin(bool _isFirst1, bool _isFirst2)
	{
		TrFirstChangeCoin1.gameObject.SetActive(_isFirst1);
		TrFirstChangeCoinNum1.gameObject.SetActive(_isFirst1);
		TrFirstChangeCoin2.gameObject.SetActive(_isFirst2);
		TrFirstChangeCoinNum2.gameObject.SetActive(_isFirst2);
	}
}
