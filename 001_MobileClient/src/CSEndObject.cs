using UnityEngine;

/// <summary>
/// An anchor at the end of a spawned group (and the tutorial hint marks): it stands disgap after
/// the object it follows and scrolls with the level like the enemies do. The next group is
/// placed after it. A tutorial mark carries the hint the ninja reads when it runs into it.
/// </summary>
public class CSEndObject : MonoBehaviour
{
    public Transform TrFollowTarget;
    public float disgap;

    public string[] StrTutorialHint;
    public Transform TrTutorialHint;
    public bool isTutorialHintTrigger;

    Transform myTrans;

    void Start()
    {
        myTrans = transform;
        // Placed after a real target; with none, or a "TrLastTarget" one, it stays where it was made.
        if (TrFollowTarget != null && !TrFollowTarget.name.Contains("TrLastTarget"))
        {
            myTrans.position = new Vector3(TrFollowTarget.position.x + disgap, myTrans.position.y, myTrans.position.z);
        }
    }

    void Update()
    {
        if (PublicHolder.Instance.GlobalData == null)
        {
            return;
        }
        if (PublicHolder.Instance.GlobalData.theGameState == GameState.Lobby)
        {
            Destroy(gameObject);
            return;
        }
        if (PublicHolder.Instance.GlobalData.theGameState != GameState.Gaming)
        {
            return;
        }
        myTrans.position += Vector3.right * CSNinja.adjustDeltaTime * (100 - PublicHolder.Instance.GlobalData.flBaseMoveRate * PublicHolder.Instance.GlobalData.flmoveRate);
        // Removed 260 left of the camera, as the items are.
        if (myTrans.position.x < Camera.mainCamera.transform.position.x - 260)
        {
            Destroy(gameObject);
        }
    }
}
