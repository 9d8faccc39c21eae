/*
 * A falling toilet-paper effect that destroys itself after ExistTime seconds. While gaming it
 * moves down ever faster as ExistTime counts down, and it is removed at once on returning to the
 * menu.
 */
using UnityEngine;

public class CSToiletPaperFall : MonoBehaviour {

    public float ExistTime = 2;

	// Use this for initialization
	void Start () {
        Destroy(this.gameObject, ExistTime);
	}
	
	// Update is called once per frame
	void Update () {
        if (PublicHolder.Instance.GlobalData.theGameState == GameState.Gaming)
        {
            ExistTime -= CSNinja.adjustDeltaTime;
            transform.Translate(Vector3.down * 500 * (2 - ExistTime) * CSNinja.adjustDeltaTime);
        }

        if (PublicHolder.Instance.GlobalData.theGameState == GameState.MenuIndex)
        {
            Destroy(this.gameObject);
        }
	}
}
