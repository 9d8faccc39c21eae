/*
 * Fades every skill-name transform to transparent at double scale, then places the first one 0.05
 * s later; ShowSkillName plays the chosen PackedSprite animation on the first four.
 */
using UnityEngine;

public class CSSkillNameControl : MonoBehaviour {
	
	public Transform[] TrSkillName;

	public void InitialSkillName() {
		for (int aa=0; aa<TrSkillName.Length; aa++) {
			iTween.ColorTo(TrSkillName[aa].gameObject, iTween.Hash("a", 0, "time", 0.01f));
			TrSkillName[aa].localScale = Vector3.one * 2f;
		}
		Invoke("MoveSkillNameToRightPlace", 0.05f);
	}

	void MoveSkillNameToRightPlace() {
		TrSkillName[0].localPosition = new Vector3(-6f, 57f, 0f);
	}

	public void ShowSkillName(int iIndex) {
		for (int aa=0; aa<4; aa++)
		((PackedSprite)TrSkillName[aa].GetComponent<PackedSprite>()).DoAnim(iIndex);
	}
}
