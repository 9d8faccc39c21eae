/*
 * Slides a character status panel in from the right, fills it with the current ninja's name, level
 * and bonus percentages, then slides it back out and deactivates it. Enabling the object schedules
 * ShowCharacterStatus 0.1 seconds later. The second tween's oncomplete calls HideCharacterStatue.
 * OnDisable stops tweens and puts the panel back at x = 150, so the next enable starts from the
 * same place.
 */
using UnityEngine;

public class CSCharacterData : MonoBehaviour {
	public CSReuseablePicture PSNinjaName;
	public CCNumericSprite CCNinjaLv;
	public SpriteText STCoinAdd;
	public SpriteText STScoreAdd;
	public SpriteText STKillRate;
	public void  ShowCharacterStatus ( )  {
		// In tutorial mode nothing happens, so the panel stays active and where it is.
		if(PublicHolder.Instance.GlobalData.theGameMode == GameMode.Tutorial){
			return;
		}
		// Stopping running tweens first keeps an older slide-out from pulling a re-shown panel
		// away. Both MoveTo calls start together, but the second has a 3 second delay, so the
		// panel moves in over 1 second, stays for about 2, then leaves.
		iTween.Stop(gameObject);
		transform.localPosition = new Vector3(150,transform.localPosition.y,transform.localPosition.z);
		iTween.MoveTo(gameObject, iTween.Hash("x",0,
				"time",1f,"islocal",true,
				"easetype",iTween.EaseType.easeInBack));
		iTween.MoveTo(gameObject, iTween.Hash("x",150,
				"time",1f,"delay",3f,"islocal",true,
				"easetype",iTween.EaseType.easeOutBack,
				"oncomplete","HideCharacterStatue",
				"oncompletetarget",gameObject));
		if(PSNinjaName != null) {
			PSNinjaName.DoAnim( PublicHolder.Instance.GlobalData.ninjaInUse.Suffix,false);
		}
		if(CCNinjaLv != null) {
			CCNinjaLv.Text = PublicHolder.Instance.GlobalData.ninjaInUse.NinjaRealLevel.ToString();
		}
		int addCoinPower = 0;
		int addCritPower = 0;
		// FanTuan index 1 or 2 adds 5 or 10 to the score text, index 3 adds 20 to the kill rate,
		// and any other index adds nothing. Example: index 2 with level score add 10, title add 5
		// and weapon scoreAdd 3 gives "+28%".
		if(PublicHolder.Instance.GlobalData.iFanTuanIndex == 1) {
			addCoinPower = 5;
		}else if(PublicHolder.Instance.GlobalData.iFanTuanIndex == 2) {
			addCoinPower = 10;
		} else if(PublicHolder.Instance.GlobalData.iFanTuanIndex == 3) {
			addCritPower += 20;
		}
		if(STCoinAdd != null) {
			STCoinAdd.Text =  "+" + ((PublicHolder.Instance.GlobalData.ninjaInUse.GetLevelCoinAdd() + PublicHolder.Instance.GlobalData.Title.GetLevelAdd())).ToString() + "%";
		}
		if(STScoreAdd != null) {
			STScoreAdd.Text = "+"+ (PublicHolder.Instance.GlobalData.ninjaInUse.GetLevelScoreAdd() + PublicHolder.Instance.GlobalData.Title.GetLevelAdd() + PublicHolder.Instance.GlobalData.ninjaInUse.Weapon.scoreAdd + addCoinPower).ToString() + "%";
		}
		if(STKillRate != null) {
			// critOdds is truncated to int before the bonus is added, so 12.7 with index 3 shows
			// "+32%".
			STKillRate.Text =  "+" + (((int)PublicHolder.Instance.GlobalData.ninjaInUse.Weapon.critOdds + addCritPower)).ToString() + "%";
		}
	}
	
	private void  HideCharacterStatue ( )  {
		gameObject.SetActive(false);
	}
	
	private void  OnEnable ( )  {
		Invoke("ShowCharacterStatus", 0.1f);
	}
	
	private void  OnDisable ( )  {
		iTween.Stop(gameObject);
		transform.localPosition = new Vector3(150,transform.localPosition.y,transform.localPosition.z);
	}
}
