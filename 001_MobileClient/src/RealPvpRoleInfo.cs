/*
 * One player's panel on the PvP end screen. UpdateInfo fills the whole panel and records PlayerId,
 * which NinjaPvpEnd.UpdateScore later uses to route refreshed models to UpdateInfoScore.
 * UpdateInfoScore changes only the score area. Scores -1 to -4 are status codes shown as text, and
 * any other value is drawn as digits by NumberTextPanel.
 */
using UnityEngine;
using UnityEngine.UI;
using helper;

public class RealPvpRoleInfo : MonoBehaviour {

	private Text playerMeter = null;
	private Image PS_head = null;
	private Text playerName = null;
	private Image Title = null;
	private Text LvText = null;
	public uint PlayerId;
	/// <summary>
	/// Awake replaces this with the child named NumberTextPanel, whose NumberTextPanel component
	/// draws the score.
	/// </summary>
	public GameObject NumberTextPanel;

	void Awake()
	{
		playerMeter = this.transform.FindbyPath<Text> ("playerMeter");
		PS_head = this.transform.FindbyPath<Image> ("inkCircle/PS_head");
		playerName = this.transform.FindbyPath<Text> ("playerName");
		Title = this.transform.FindbyPath<Image> ("Title");
		LvText = this.transform.FindbyPath<Text> ("LvText");
		NumberTextPanel = this.transform.FindbyPath ("NumberTextPanel");
	}

	public void UpdateInfo(PlayerPvpEndModel model)
	{
		
		PlayerId = model.PlayerId;
		// The codes mean: -1 still running, -2 score upload failed, -3 score upload timed out, -4
		// abnormal score. Unlike UpdateInfoScore, the -1 case here leaves playerMeter's active
		// state unchanged.
		if (model.PlayerScore == -1) {
			playerMeter.text = "仍在奔跑中...";
			NumberTextPanel.SetActive (false);
		} else if(model.PlayerScore == -2) {
			playerMeter.text = "上传成绩失败";
			NumberTextPanel.SetActive (false);
			playerMeter.gameObject.SetActive (true);
		}else if(model.PlayerScore == -3) {
			playerMeter.text = "上传成绩超时";
			NumberTextPanel.SetActive (false);
			playerMeter.gameObject.SetActive (true);
		} else if(model.PlayerScore == -4) {
			playerMeter.text = "成绩异常";
			NumberTextPanel.SetActive (false);
			playerMeter.gameObject.SetActive (true);
		}
		else {
			// Every other value, including negatives below -4, goes to the digit panel with an s
			// suffix. For 125 the panel draws 1, 2, 5 and s. The meter text is still set but stays
			// hidden.
			playerMeter.text = model.PlayerScore.ToString()+"S";
			playerMeter.gameObject.SetActive (false);
			NumberTextPanel.SetActive (true);
			NumberTextPanel.GetComponent<NumberTextPanel> ().SetContent (model.PlayerScore.ToString()+"s");
		}
		playerName.text = model.PlayerNickName;
		LvText.text = model.NinjaLevel.ToString();
		Title.sprite = (Resources.Load ("Renjie/"+model.NinjaTitle, typeof(Sprite)) as Sprite);
		PS_head.sprite = (Resources.Load ("sprite_head/" + model.IsSpecial, typeof(Sprite)) as Sprite);
	}

	public void UpdateInfoScore(PlayerPvpEndModel model)
	{
		if (model.PlayerScore == -1) {
			playerMeter.text = "仍在奔跑中...";
			NumberTextPanel.SetActive (false);
			playerMeter.gameObject.SetActive (true);
		} else if(model.PlayerScore == -2) {
			playerMeter.text = "上传成绩失败";
			NumberTextPanel.SetActive (false);
			playerMeter.gameObject.SetActive (true);
		}else if(model.PlayerScore == -3) {
			playerMeter.text = "上传成绩超时";
			NumberTextPanel.SetActive (false);
			playerMeter.gameObject.SetActive (true);
		} else if(model.PlayerScore == -4) {
			playerMeter.text = "成绩异常";
			NumberTextPanel.SetActive (false);
			playerMeter.gameObject.SetActive (true);
		}
		else {
			playerMeter.text = model.PlayerScore.ToString()+"S";
			playerMeter.gameObject.SetActive (false);
			NumberTextPanel.SetActive (true);
			NumberTextPanel.GetComponent<NumberTextPanel> ().SetContent (model.PlayerScore.ToString()+"s");
		}
	}
}
