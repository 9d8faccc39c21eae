/*
 * Shows one war-history entry for the local player. Awake caches the child elements by path, and
 * UpdateView fills them from a CSGlobalData.NinjaWarHistoryDetail, doing nothing when it is null.
 */
using UnityEngine;
using UnityEngine.UI;
using helper;

public class WarHistoryDetail : MonoBehaviour {

	private Image PS_head = null;
	private Image Title = null;
	private Text CopperText = null;
	private Text CupText = null;
	private Text FishText = null;
	private Text NumberText = null;
	private Text STMyname = null;
  
	
	private Image Copper = null;
	private RawImage Cup = null;
	private Image Fish = null;

	void Awake()
	{
		PS_head = this.transform.FindbyPath<Image> ("PS_head");
		Title = this.transform.FindbyPath<Image> ("Title");
		CopperText = this.transform.FindbyPath<Text> ("CopperText");
		CupText = this.transform.FindbyPath<Text> ("CupText");
		FishText = this.transform.FindbyPath<Text> ("FishText");
		NumberText = this.transform.FindbyPath<Text> ("NumberText");
		STMyname = this.transform.FindbyPath<Text> ("STMyname");

		Copper = this.transform.FindbyPath<Image> ("Copper");
		Cup = this.transform.FindbyPath<RawImage> ("Cup");
		Fish = this.transform.FindbyPath<Image> ("Fish");
	}

	public void UpdateView(CSGlobalData.NinjaWarHistoryDetail _Deatil)
	{
		if (_Deatil == null) {
			return;
		}
		// The head sprite comes from the ninja currently in use, not from the history entry.
		PS_head.sprite = (Resources.Load ("sprite_head/" + PublicHolder.Instance.GlobalData.ninjaInUse.Suffix, typeof(Sprite)) as Sprite);
		Title.sprite = (Resources.Load ("Renjie/"+(int)_Deatil.title, typeof(Sprite)) as Sprite);
		// Reward, cup and score values get a + prefix, so 5 shows as +5 and -5 as +-5.
		CopperText.text = "+" + _Deatil.Reword.ToString ();
		CupText.text = "+" + _Deatil.cupCount.ToString ();
		FishText.text = "+" + _Deatil.pvpScore.ToString ();
		// NickName is a byte array, decoded here as UTF-8.
		STMyname.text = System.Text.Encoding.UTF8.GetString (_Deatil.NickName);
		NumberText.text = _Deatil.myScore.ToString ();
	}
}
