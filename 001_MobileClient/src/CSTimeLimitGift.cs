/*
 * Places a time-limited gift button under the ninja war entry. It destroys itself once the global
 * limit gift reports its time is up, and the check runs every 60 frames.
 */
using UnityEngine;
using ClientProvider;
using DataFormat;

public class CSTimeLimitGift : MonoBehaviour {

    public GameObject ObjLimitGiftInterface;

	void Start ()
    {
        print(" time gift start");
        transform.parent = CSBtnManager.singleBtnManager.ObjNinjaWarEntry.transform;
        transform.localPosition = new Vector3(0, 58, 0);
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Checking only on frames divisible by 60 runs the expiry test about once a second at 60
        // fps. A null gift leaves the button in place.
        if (Time.frameCount % 60 == 0)
        {
            if (PublicHolder.Instance.GlobalData.LimitGift != null)
            {
                if (PublicHolder.Instance.GlobalData.LimitGift.CheckIfTimeUp())
                {
                    Destroy(gameObject);
                }
            }
        }
	}

    private void ClickTimeLimitGift()
    {
        Instantiate(ObjLimitGiftInterface);
    }

    void OnDestroy()
    {
        print(" not to be destroy time gift ");
    }
}
