/*
 * A popup parented to the main camera that previews a reward: item icons with counts taken from a
 * dictionary, plus a price in a fifth text slot, with ClickCancel hiding it.
 */
using UnityEngine;
using System.Collections.Generic;
public class RShowForAppCheck : MonoBehaviour {
	public CSReuseablePicture[] ItemAnima;
	public SpriteText[] ItemNum;
	public GameObject MainFrame;
	// Use this for initialization
	void Start () {
		transform.parent = Camera.mainCamera.transform;
		transform.localPosition = new Vector3(-14f, -1f, 127f);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	
	public void ClickCancel()
	{		
		this.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Iterates the dictionary in enumeration order with no cap, so it takes at most four entries
	/// for the four slots; ItemNum needs five entries, with index 4 showing rmb.
	/// </summary>
	public void ShowWhatWillReward(Dictionary<int, int> _dic, int rmb)
	{
        for (int i = 0; i < 4; ++i)
        {
            ItemAnima[i].gameObject.SetActive(false);
            ItemNum[i].gameObject.SetActive(false);
        }
        ItemNum[4].gameObject.SetActive(false);

        int idx = 0;
        foreach (KeyValuePair<int, int> kv in _dic)
        {
            ItemAnima[idx].DoAnim(kv.Key);
            ItemNum[idx].Text = "x" + kv.Value;
            ItemAnima[idx].gameObject.SetActive(true);
            ItemNum[idx].gameObject.SetActive(true);
            ++idx;
        }
        ItemNum[4].Text = rmb.ToString();
        ItemNum[4].gameObject.SetActive(true);
	}
}
