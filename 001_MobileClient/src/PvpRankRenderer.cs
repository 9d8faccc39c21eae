/*
 * Shows one player's row in a rank list. Awake caches the child UI elements by path, and
 * UpdateInfo fills them from a PlayerPvpEndModel.
 */
using UnityEngine;
using UnityEngine.UI;
using helper;

public class PvpRankRenderer : MonoBehaviour {

	private Image PS_head = null;
	private Text playerName = null;
	private Image Title = null;
	private Text LvText = null;
	private Text ScoreText = null;
	private Image rank = null;

	void Awake()
	{
		PS_head = this.transform.FindbyPath<Image> ("inkCircle/PS_head");
		playerName = this.transform.FindbyPath<Text> ("playerName");
		rank = this.transform.FindbyPath<Image> ("Rank");
		Title = this.transform.FindbyPath<Image> ("Title");
		LvText = this.transform.FindbyPath<Text> ("LvText");
		ScoreText = this.transform.FindbyPath<Text> ("ScoreText");
	}
	
	public void UpdateInfo(PlayerPvpEndModel model)
	{
		// Any negative score, including the status codes RealPvpRoleInfo shows as text, appears
		// here as 0s.
		if (model.PlayerScore < 0) {
			ScoreText.text = "0s";
		} else {
			ScoreText.text = model.PlayerScore.ToString()+"s";
		}
		playerName.text = model.PlayerNickName;
		LvText.text = "lv."+model.NinjaLevel.ToString();
		// Sprites are loaded by id. For example, Rank 3 loads Rank/SmallRank/3, and the head uses
		// the IsSpecial string.
		Title.sprite = (Resources.Load ("Renjie/"+model.NinjaTitle, typeof(Sprite)) as Sprite);
		PS_head.sprite = (Resources.Load ("sprite_head/" + model.IsSpecial, typeof(Sprite)) as Sprite);
		rank.sprite = (Resources.Load ("Rank/SmallRank/" + model.Rank.ToString(), typeof(Sprite)) as Sprite);
	}
}
