/*
 * Shows player labels and a spinning match indicator during matchmaking. Callers fill a slot with
 * setRole, show it with setActive and toggle the indicator with setMatch. Each frame Update moves
 * every active slot above the character it tracks, and hideUI switches everything off.
 */
using MobileClient;
using UnityEngine;
using UnityEngine.UI;

public class MatchUI : MonoBehaviour
{
	public GameObject[] ObjRoles;

	public Image[] titles;

	public Text[] nickNames;

	public Text[] levels;

	public GameObject matchTitle;

	public GameObject matchTitleImage;

	private int total = 4;

	private void Start()
	{
		base.transform.localPosition = new Vector3(0f, 0f, 200f);
		// Start hides only the first total (4) slots, while hideUI walks the whole array.
		for (int i = 0; i < total; i++)
		{
			ObjRoles[i].SetActive(value: false);
		}
	}

	private void Update()
	{
		for (int i = 0; i < total; i++)
		{
			if (ObjRoles[i].activeSelf)
			{
				Vector3 localPosition;
				// Slot 0 follows singleNinja and slot i follows otherNinjas[i - 1], so slot 2
				// tracks the second entry.
				if (i == 0)
				{
					localPosition = CSNinja.singleNinja.transform.localPosition;
				}
				else
				{
					localPosition = CSNinja.singleNinja.otherNinjas[i - 1].transform.localPosition;
				}
				// The offset grows with the slot's x scale: at 0.5 the label sits 21.5 units up. Z
				// is pinned to 0.
				ObjRoles[i].transform.localPosition = new Vector3(localPosition.x, localPosition.y + 43f * ObjRoles[i].transform.localScale.x, 0f);
			}
		}
		if (matchTitle.activeSelf)
		{
			matchTitleImage.transform.localEulerAngles += new Vector3(0f, 0f, CSNinja.adjustDeltaTime * 500f);
		}
	}

	public void setRole(int index, string nickname, string level, TitleName titleName)
	{
		nickNames[index].text = nickname;
		levels[index].text = "Lv." + level;
		Sprite sprite = Resources.Load(Restore.Instance.renjiName + (int)titleName, typeof(Sprite)) as Sprite;
		titles[index].sprite = sprite;
	}

	public void setActive(int index, bool isActive)
	{
		ObjRoles[index].SetActive(isActive);
	}

	public void setMatch(bool isMatch)
	{
		matchTitle.SetActive(isMatch);
	}

	public void setScale(float scale)
	{
		// Begins at 1, so slot 0 keeps its own scale.
		for (int i = 1; i < ObjRoles.Length; i++)
		{
			ObjRoles[i].transform.localScale = Vector3.one * scale;
		}
	}

	public void hideUI()
	{
		matchTitle.SetActive(value: false);
		for (int i = 0; i < ObjRoles.Length; i++)
		{
			ObjRoles[i].SetActive(value: false);
		}
	}
}
