using UnityEngine;

/// <summary>
/// On the main camera: from the start of a run to its end it keeps the camera offsetX ahead of
/// the ninja on x (the ninja changes offsetX to slide the view). Disabling it stops the follow,
/// e.g. during a shake. It also holds the UI camera and the top-left UI anchor for the screens
/// that need them.
/// </summary>
public class CSMainCamera : MonoBehaviour
{
    public float offsetX;
    public Transform TrNinja;
    public Transform TrUICamera;
    public Transform TrLeftUp;

    void LateUpdate()
    {
        if (PublicHolder.Instance == null || PublicHolder.Instance.GlobalData == null)
        {
            return;
        }
        GameState state = PublicHolder.Instance.GlobalData.theGameState;
        if (state != GameState.GameWillStart && state != GameState.Gaming && state != GameState.GameWillOver)
        {
            return;
        }
        if (TrNinja == null && CSNinja.singleNinja != null)
        {
            TrNinja = CSNinja.singleNinja.transform;
        }
        if (TrNinja == null)
        {
            return;
        }
        transform.position = new Vector3(TrNinja.position.x + offsetX, transform.position.y, transform.position.z);
    }
}
