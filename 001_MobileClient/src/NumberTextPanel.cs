/*
 * Draws a string as a row of sprite images, one per character from Rank/ColorFont, spaced 60 units
 * apart. SetContent shifts the row left by half its width, while SetContentforZero starts at x =
 * 0. Both destroy the previous images first.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class NumberTextPanel : MonoBehaviour {

	private ArrayList images = null;

	public NumberTextPanel()
	{
		images = new ArrayList ();
	}

	public void SetContent(string content)
	{
		Clear ();
		GameObject prefabs = Resources.Load ("RealPvp/NumberImage", typeof(GameObject))as GameObject;
		char[] nums = content.ToCharArray ();
		int len = nums.Length;
		// The half width uses integer division. For "12s" it is 180/2, so the images sit at -90,
		// -30 and 30.
		int srcpos = len * 60;
		int xpos = -srcpos/2;
		foreach (char item in nums) {
			GameObject image = (GameObject)Instantiate (prefabs);
			image.GetComponent<Image> ().sprite = (Resources.Load ("Rank/ColorFont/"+item.ToString(), typeof(Sprite)) as Sprite);

			// Set before parenting. SetParent with worldPositionStays false then keeps this value
			// as the local position.
			image.transform.position = new Vector3 (xpos, 0, 0);
			xpos += 60;
			image.transform.SetParent (this.transform, false);
			images.Add (image);
		}
	}

	public void SetContentforZero(string content)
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
