/*
 * Shows a scrollable PVP history panel fixed to the main camera and fills its grid with detail
 * rows built from prefabs under Resources. SetScrollList adds only results that passed the filter
 * and adds their count to rowCount. SetScrollWarList adds a row for every war entry and sets
 * rowCount to that list's size. Either way the grid's constraintCount follows rowCount. The close
 * button is wired in OnEnable and unwired in OnDisable, and pressing it destroys the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using GameProto;
using UnityEngine.UI;

public class NinjaPVPHistory : MonoBehaviour
{
    public Vector3 vPosOnCamera;
    public ScrollRect NinjaPVPHistroyList;
    public GridLayoutGroup grid;
    public Transform histroyTips;

    public GameObject childItem;

    public GameObject Bt_close;

    // Rows counted so far; the grid itself cannot hold a count below one.
    private int rowCount = 0;

    // Use this for initialization
    void Start()
    {
        // Passing false keeps local values, so the following line places the panel at vPosOnCamera
        // relative to the camera.
        transform.SetParent(Camera.main.transform, false);
        transform.localPosition = vPosOnCamera;
        // Start from no rows so SetScrollList can add rows to rowCount.
        rowCount = 0;
        grid.constraintCount = 0;
    }
    #region Unity Event Method

    // Update is called once per frame
    void Update()
    {

    }

    void OnEnable()
    {
        onRegister();
    }

    void OnDisable()
    {
        onRemove();
    }

    #endregion
    #region Public Method
    public void onRegister()
    {
        // Plain assignment replaces any existing click handler on the button instead of adding a
        // second one.
        EventTriggerListener.Get(Bt_close).onClick = OnBackHandler;
    }

    public void onRemove()
    {
        EventTriggerListener.Get(Bt_close).onClick -= OnBackHandler;
    }

    private void OnBackHandler(GameObject go)
    {
        if (gameObject != null)
        {
            Destroy(gameObject);
        }
    }

    void ClickCloseNinjaWarHistory()
    {
        if (gameObject != null)
        {
            Destroy(gameObject);
        }
    }

    public void SetScrollList(List<RealPvpResultModel> historyDetail)
    {
        GameObject NinjaPVPHistoryDetail = Resources.Load("RealPvp/NinjaPVPHistoryDetail", typeof(GameObject)) as GameObject;
        int num = 0;
        foreach (RealPvpResultModel item in historyDetail)
        {

            // A result is listed only when it is not flagged 2, has not timed out against the
            // server time, and has code 0. NinjaPVPHistoryDetail.UpdateView checks the same
            // conditions.
            if (item.EndFlag!=2 && item.TimeOutTime > item.ServerTime&&item.Code==0)
            {
                GameObject child = (GameObject)Instantiate(NinjaPVPHistoryDetail);
                child.transform.SetParent(grid.transform,false);
                child.GetComponent<NinjaPVPHistoryDetail>().UpdateView(item);
                num++;
            }
        }
        // Counts add up across calls: 3 rows followed by a call with 2 valid results gives 5.
        rowCount = rowCount + num;
        grid.constraintCount = rowCount;
    }

    public void SetScrollWarList(List<CSGlobalData.NinjaWarHistoryDetail> HistroyDeatil)
    {
        GameObject NinjaPVPHistoryDetail = Resources.Load("RealPvp/WarHistoryDetail", typeof(GameObject)) as GameObject;
        foreach (CSGlobalData.NinjaWarHistoryDetail item in HistroyDeatil)
        {
            GameObject child = (GameObject)Instantiate(NinjaPVPHistoryDetail);
            child.transform.SetParent(grid.transform, false);
            child.GetComponent<WarHistoryDetail>().UpdateView(item);
        }
        // Unlike SetScrollList, this replaces the count rather than adding to it.
        rowCount = HistroyDeatil.Count;
        grid.constraintCount = rowCount;
    }
    #endregion
}
