/*
 * Fills a detail dialog for one ninja and skin, and destroys itself when closed.
 */
using UnityEngine;

public class CSCharacterDetail : MonoBehaviour 
{
	public CSReuseablePicture PSCharacter;
	public SpriteText STNinjaDescribe;
	public SpriteText STNinjaSkill;
	public string sNoSkillDes;

	public PackedSprite PSNinjaProperty;

	public void ShowNinjaDetails(int _ninja,int _skin, string _describe)
	{
		// HandleNinja must run first, because the Property and the skill description read below
		// come from whichever ninja the handler currently holds.
		PublicHolder.Instance.GlobalData.ninjaHandler.HandleNinja((NinjaName)_ninja);

		PSCharacter.DoAnim(_ninja.ToString()+"_"+_skin.ToString(),false);

		PSNinjaProperty.DoAnim((int)PublicHolder.Instance.GlobalData.ninjaHandler.Property);

		STNinjaDescribe.Text = _describe;

		string _skillDes = PublicHolder.Instance.GlobalData.ninjaHandler.GetSkillDescribeOnMenu(_skin,true);
		if(string.IsNullOrEmpty(_skillDes))
		{
			_skillDes = sNoSkillDes;
		}

		STNinjaSkill.Text = _skillDes;
	}

	void ClickCloseDialog()
	{
		Destroy(gameObject);
	}
}
