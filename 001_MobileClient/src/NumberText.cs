/*
 * Draws a string as a row of sprite images, one per character, each loaded from Rank/ColorFont
 * under the character itself. The images are spaced 60 units apart starting at x = 0, and
 * SetContent destroys the previous ones first.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class NumberText : MonoBehaviour {

	private ArrayList images = null;

	public NumberText()
	{
		images = new ArrayList ();
	}

	public void SetContent(string content)
	{
		Clear ();
		GameObject prefabs = Resources.Load ("RealPvp/NumberImage", typeof(GameObject))as GameObject;
		char[] nums = content.ToCharArray ();
		int xpos = 0;
		foreach (char item in nums) {
			GameObject image = (GameObject)Instantiate (prefabs);
			image.GetComponent<Image> ().sprite = (Resources.Load ("Rank/ColorFont/"+item.ToString(), typeof(Sprite)) as Sprite);

			image.transform.position = new Vector3 (xpos, 0, 0);
			xpos += 60;
			image.transform.SetParent (this.transform, false);
			images.Add (image);
		}
	}

	public void Clear()
	{
		while(images.Count > 0)
		{
			Destroy (images [0] as GameObject);
			images.RemoveAt (0);
		}
	}
}
