/*
 * Fills a time-limited gift panel from the global limit gift and attaches it to the main camera at
 * a set offset; with no gift it destroys itself at once. When message payment is off, the panel
 * hides that option and centres the jade payment option horizontally by zeroing its x.
 */
using UnityEngine;
using ClientProvider;
using DataFormat;

public class CSTimeLimitInterface : MonoBehaviour {

    public Vector3 vPosOnCamera;

    public SpriteText STTitle;
    public SpriteText STDisapperDescribe;
    public SpriteText STContent;
    public SpriteText STLeftCount;
    public SpriteText STOriginalPrice;
    public CCNumericSprite STJadeCost;

    public Transform TrMessagePay;
    public Transform TrJadePay;

    public string[] sErrorDescribe;

    public GameObject ObjReward;

	// Use this for initialization
	void Start ()
    {
        // The return is needed because Destroy takes effect only at the end of the frame, so
        // without it the field reads below would still run on a null gift.
        if (PublicHolder.Instance.GlobalData.LimitGift == null)
        {
            Destroy(gameObject);
            return;
        }

        transform.parent = Camera.mainCamera.transform;
        transform.localPosition = vPosOnCamera;

        CSGlobalData.TimeLimitGift limitGift = PublicHolder.Instance.GlobalData.LimitGift;
        STTitle.Text = limitGift.Title;
        STDisapperDescribe.Text = limitGift.DisappearDescribe;
        STContent.Text = limitGift.Content;
        STLeftCount.Text = limitGift.BuyCountLeft.ToString();
        STJadeCost.Text = limitGift.JadeCost.ToString();
        STOriginalPrice.Text = limitGift.ShowValue;

        if (!limitGift.IsMessagePayOpen)
        {
            TrMessagePay.gameObject.SetActive(false);
            TrJadePay.localPosition = new Vector3(0, TrJadePay.localPosition.y, TrJadePay.localPosition.z);
        }
	}

    private void ClickCloseTimeGift()
    {
        Destroy(gameObject);
    }
}
