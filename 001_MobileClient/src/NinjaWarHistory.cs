/*
 * Shows the ninja war history panel on the main camera and hands its entries to a CCScrollList.
 * Closing it destroys the panel and clears the reference held by the ninja wars interface.
 */
using UnityEngine;
using System.Collections.Generic;
using GameProto;

public class NinjaWarHistory : MonoBehaviour
{
    public Vector3 vPosOnCamera;

    public CCScrollList NinjaWarHistroy;
    public Transform histroyTips;
    // Use this for initialization
    void Start()
    {
        transform.parent = Camera.mainCamera.transform;
        transform.localPosition = vPosOnCamera;
    }

    // Update is called once per frame
    void Update()
    {

    }

    void ClickCloseNinjaWarHistory()
    {
        if (gameObject != null)
        {
            Destroy(gameObject);
        }
        // Unity destroys objects at the end of the frame, so this line still runs after the
        // Destroy call above.
        CSBtnManager.singleBtnManager.TheNinjaWarsInterface.GetComponent<CSNinjaWarsInterface>().TheNinjaWarHistory = null;
    }

    public void SetScrollList(List<CSGlobalData.NinjaWarHistoryDetail> historyDetail)
    {
        NinjaWarHistroy.SetDataSource(historyDetail);
        // The tips object is hidden only when there is at least one entry; with an empty list it
        // is left as it was.
        if (historyDetail.Count > 0)
            histroyTips.gameObject.SetActive(false);
    }

}
