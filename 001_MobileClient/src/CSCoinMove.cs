/*
 * Scrolls a coin group that starts 250 units right of the camera at y -32, moving left by
 * flmoveRate times flBaseMoveRate per adjusted second while Gaming. Once it trails the camera by
 * more than flDestroyDis on x, or the state becomes Initializing, it drops its listed coins from
 * AllCoins and destroys itself.
 */
using UnityEngine;

public class CSCoinMove : MonoBehaviour
{
    public GameObject[] allCoins;

    private Transform myTrans;

    public float flDestroyDis;

	void Start ()
    {
        myTrans = transform;

        myTrans.position = new Vector3(Camera.mainCamera.transform.position.x + 250f, -32f, 0f);
    }
	
	void Update ()
    {
        if (PublicHolder.Instance.GlobalData == null)
        {
            return;
        }

        if (PublicHolder.Instance.GlobalData.theGameState == GameState.Gaming)
        {
            myTrans.position -= new Vector3(PublicHolder.Instance.GlobalData.flmoveRate * CSNinja.adjustDeltaTime * PublicHolder.Instance.GlobalData.flBaseMoveRate, 0f, 0f);
        }

        if ((Camera.mainCamera.transform.position.x - myTrans.position.x) > flDestroyDis
            || PublicHolder.Instance.GlobalData.theGameState == GameState.Initializing)
        {
            DestroySelf();
        }
	}

    void DestroySelf()
    {
        // Null entries are skipped; destroying this object also destroys any coins parented under
        // it.
        for (int i = 0; i < allCoins.Length; i++)
        {
            if (allCoins[i] != null)
            {
                PublicHolder.Instance.GlobalData.AllCoins.Remove(allCoins[i]);
            }
        }

        Destroy(gameObject);
    }
}
