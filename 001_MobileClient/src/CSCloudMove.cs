/*
 * Drifts a cloud with a random scale from 0.7 to 1 against moveDir each frame, and destroys it
 * once it trails the camera by more than flDestroyDis on x or the game leaves Gaming.
 */
using UnityEngine;

public class CSCloudMove : MonoBehaviour
{
    private Transform myTrans;

    public float flDestroyDis;

    public Vector3 moveDir;

    public float factor;

	void Start ()
    {
        myTrans = transform;

        myTrans.localScale = Vector3.one * Random.Range(0.7f, 1f);
	}

	void Update ()
    {
        if (PublicHolder.Instance.GlobalData == null)
        {
            return;
        }

        // Subtracts moveDir times factor times adjustDeltaTime, so a positive moveDir.x drifts
        // left.
        myTrans.position = new Vector3(myTrans.position.x - moveDir.x * factor * CSNinja.adjustDeltaTime,
                                    myTrans.position.y - moveDir.y * factor * CSNinja.adjustDeltaTime,
                                    myTrans.position.z);

        if ((Camera.mainCamera.transform.position.x - myTrans.position.x) > flDestroyDis
            || PublicHolder.Instance.GlobalData.theGameState != GameState.Gaming)
        {
            DestroySelf();
        }
	}

    void DestroySelf()
    {
        Destroy(gameObject);
    }
}
