/*
 * Flies a collected coin's trail to its target: each frame it heads along the direction to target
 * plus an offset (x, y) that decays toward zero, and the step grows with distance. Within 10 units
 * it credits CoinValue once through CoinSupplySkill and returns to the qCoinTrail pool.
 * ResetCoinTrail must run before each reuse to reparent it and pick a new random offset.
 */
using UnityEngine;

public class CSCoin_Trail : MonoBehaviour
{

    #region GameObject Transform

    public Transform target;

    #endregion

    #region CSCoin_Trail Define

    public int CoinValue;

    public int speed;

    /// <summary>
    /// Offsets added to the unit direction: x decays by 0.5 per adjusted second either way, y
    /// shrinks by 0.5 from above but rises by 3 from below, and both snap to 0 inside plus or minus
    /// 0.1.
    /// </summary>
    public float x;

    public float y;

    private bool isFirst;

    private float Dis;
    #endregion

    #region System Method

    void Update()
    {
        if (PublicHolder.Instance.GlobalData == null)
        {
            return;
        }

        if (target != null)
        {
            Dis = (transform.position - target.position).magnitude;
            if ((transform.position - target.position).magnitude > 10f)
            {
                if (x > 0.1f)
                {
                    x -= CSNinja.adjustDeltaTime * 0.5f;
                }
                else if (x < -0.1f)
                {
                    x += CSNinja.adjustDeltaTime * 0.5f;
                }
                else
                {
                    x = 0f;
                }


                if (y > 0.1f)
                {
                    y -= CSNinja.adjustDeltaTime * 0.5f;
                }
                else if (y < -0.1f)
                {
                    y += CSNinja.adjustDeltaTime * 3f;
                }
                else
                {
                    y = 0f;
                }

                // Beyond 200 units the step is scaled by distance over 200; at 600 units the trail
                // moves three times speed.
                transform.position = transform.position + ((target.position - transform.position).normalized + new Vector3(x, y, 0f)) * CSNinja.adjustDeltaTime * speed * (Dis > 200f ? Dis / 200f : 1);

            }
            else
            {
                if (!isFirst)
                {
                    // isFirst makes the credit happen only once, even if the trail is still in
                    // range on the next frame.
                    isFirst = true;

                    CSNinja.singleNinja.CoinSupplySkill(CoinValue);

                    InsertToPool();
                }
            }
            if (PublicHolder.Instance.GlobalData.theGameState == GameState.Initializing)
            {

                InsertToPool();

            }
        }
    }

    public void ResetCoinTrail()
    {
        transform.parent = target;
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0);

        x = Random.Range(-1f, 1f);

        y = Random.Range(-2f, 0.8f);

        isFirst = false;
    }

    void InsertToPool()
    {
        // The pool holds at most 15 trails. Contains stops the same object being queued twice when
        // the arrival and Initializing branches both call this in one frame.
        if (CSEnemyInit.qCoinTrail.Count < 15)
        {
            if (!CSEnemyInit.qCoinTrail.Contains(gameObject))
            {
                CSEnemyInit.qCoinTrail.Enqueue(gameObject);
            }
            gameObject.SetActive(false);
        }
        else
        {
            Destroy(gameObject);
        }
    }
    #endregion
}
