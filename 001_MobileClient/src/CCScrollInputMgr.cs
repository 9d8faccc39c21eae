/*
 * Sends input to registered scroll lists one at a time. Each frame, while global data exists and
 * the game state is Gaming, destroyed lists are dropped and the rest are sorted by world z. Each
 * active list is then offered input until one reports handling it. The last instance to run Awake
 * becomes the static Instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class CCScrollInputMgr : MonoBehaviour
{
    protected static CCScrollInputMgr mInstance;


    protected List<CCScrollList> mAllList = new List<CCScrollList>();

    void Awake()
    {
        mInstance = this;
    }

    void Update()
    {
        if (PublicHolder.Instance.GlobalData == null)
            return;

        // Destroyed lists are removed before sorting, so the comparer never reads a destroyed
        // transform.
        RemoveNullReferences();

        if (GlobalDatas.GameStateType.Gaming == PublicHolder.Instance.GlobalData.theGameState)
        {
            // Lists are sorted by ascending z, so a list at z -5 is asked before one at z 0.
            // List.Sort is unstable, so lists with equal z have no fixed order.
            mAllList.Sort(
                (CCScrollList a, CCScrollList b) =>
                {
                    float atv = a.transform.position.z;
                    float btv = b.transform.position.z;
                    if (atv > btv)
                        return 1;
                    else if (atv == btv)
                        return 0;
                    else
                        return -1;
                }
            );
            foreach (CCScrollList scrlLst in mAllList)
            {
                if (scrlLst == null || !scrlLst.gameObject.activeInHierarchy)
                    continue;
                // A true result means the input was consumed, so lists later in the order do not
                // receive it.
                if (scrlLst.HandleInput())
                    break;
            }
        }
    }

    /// <summary>
    /// Destroyed lists compare equal to null under Unity's check. They are gathered first and
    /// removed afterwards, because removing from mAllList during its own foreach would throw.
    /// </summary>
    public void RemoveNullReferences()
    {
        List<CCScrollList> nullObjs = new List<CCScrollList>();
        foreach (CCScrollList scrlLst in mAllList)
        {
            if (scrlLst == null)
            {
                nullObjs.Add(scrlLst);
            }
        }
        foreach (var o in nullObjs)
        {
            mAllList.Remove(o);
        }
    }

    public void AddScrollList(CCScrollList scrollList)
    {
        if (scrollList == null)
            return;
        if (mAllList.Contains(scrollList))
            return;
        mAllList.Add(scrollList);
    }

    #region properties
    public static CCScrollInputMgr Instance { get { return mInstance; } }
    #endregion
}
