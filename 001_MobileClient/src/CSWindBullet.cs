/*
 * Moves a wind bullet and destroys enemies it reaches. With a Target and isSendRing off, it homes
 * on the target and destroys it once within 50 units. After that, or if the target disappears, it
 * flies straight along Nor3 until it is far from the camera or the game fails. With isSendRing on,
 * it moves along the direction passed to setDirection.
 */
using UnityEngine;

public class CSWindBullet : MonoBehaviour
{
    public Vector3 Nor3 = new Vector3(0, 0, 0);
    public Transform Target;

    public int speed;
    public bool isAttackingEnemy;
    public AudioSource Au_WindShot;
    public bool isSendRing;

    private void Start()
    {
        isAttackingEnemy = true;
        iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.one * 3, "time", 2f));

        if (PublicHolder.Instance.GlobalData.isSoundEffect)
        {
            Instantiate(Au_WindShot);
        }
    }

	private void Update () 
    {
        if (isAttackingEnemy && !isSendRing)
        {
            if (Target != null && Target.gameObject.activeInHierarchy)
            {
                // Z is dropped so distance and direction are measured in the x-y plane.
                Vector3 tagerPos = new Vector3(Target.position.x, Target.position.y, 0);
                Vector3 myPos = new Vector3(transform.position.x, transform.position.y, 0);

                if ((tagerPos - myPos).magnitude > 50)
                {
                    transform.LookAt(Target.transform, Vector3.right);
                    Nor3 = (new Vector3(Target.position.x, Target.position.y, 0) - new Vector3(transform.position.x, transform.position.y, 0)).normalized;
                    transform.position += Nor3 * speed * CSNinja.adjustDeltaTime;
                }
                else
                {
                    TouchTarget();
                }

            }
            else
            {
                // Nor3 keeps the last homing step's direction, or zero if the bullet never moved.
                isAttackingEnemy = false;
            }
        }
        else
        {
            if (!isSendRing)
            {
                transform.position += Nor3 * speed * CSNinja.adjustDeltaTime;
            }
            else
            {
                // Moves by Nor3 * speed per frame, without the delta-time factor used in the other
                // branch.
                transform.localPosition += Nor3 * speed;
            }
            if (Mathf.Abs(transform.position.x - Camera.mainCamera.transform.position.x) >= 300 ||
                Mathf.Abs(transform.position.y - Camera.mainCamera.transform.position.y) >= 200 ||
                 PublicHolder.Instance.GlobalData.theGameState == EGameState.Fail)
            {
                Destroy(gameObject);
            }
        }
	}

    /// <summary>
    /// Stores direction and speed, then faces a point 100 units from the ninja along vec.
    /// </summary>
    public void setDirection(Vector3 vec, int speed)
    {
        Nor3 = vec;
        this.speed = speed;
        Vector3 aim = CSNinja.singleNinja.gameObject.transform.position + vec * 100;
        transform.LookAt(aim, Vector3.right);
    }

    private void TouchTarget()
    {
        // Normalising only a non-zero vector avoids dividing by a near-zero length.
        if (Nor3.magnitude > 0.000001f)
        {
            Nor3.Normalize();
        }
        isAttackingEnemy = false;
        if (Target != null)
        {
            // Large enemies come from AllEnemys and small ones from AllSmallEnemys, and the third
            // EnemyTurnToEnergy argument differs between them. DontRequireReceiver stops an error
            // if no DestroySelf exists.
            if (PublicHolder.Instance.GlobalData.AllEnemys.Contains(Target.gameObject))
            {
                CSNinja.singleNinja.EnemyTurnToEnergy(Target.position, 3, true, false);
                Target.gameObject.SendMessage("DestroySelf", SendMessageOptions.DontRequireReceiver);
            }
            else if (PublicHolder.Instance.GlobalData.AllSmallEnemys.Contains(Target.gameObject))
            {
                CSNinja.singleNinja.EnemyTurnToEnergy(Target.position, 3, false, false);
                Target.gameObject.SendMessage("DestroySelf", SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.tag.Contains("enemy") && !collider.tag.Contains("ninja"))
        {
            // Left of TrFixTarget, enemies give energy and are destroyed. Past it, only enemy_Aim
            // objects with isChangeParent set are destroyed, and they give no energy.
            if (collider.transform.position.x < CSNinja.singleNinja.csEnemy.TrFixTarget.position.x)
            {
                CSNinja.singleNinja.EnemyTurnToEnergy(collider.transform.position, 3, false, false);
                if (collider.gameObject.activeSelf)
                {
                    collider.gameObject.SendMessage("DestroySelf", SendMessageOptions.DontRequireReceiver);
                }
            }
            else if(collider.tag.Contains("enemy_Aim"))
            {
                CSEnemy_flyBamAim thisAim = collider.GetComponent<CSEnemy_flyBamAim>();
                if (thisAim.isChangeParent)
                {
                    collider.gameObject.SendMessage("DestroySelf", SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }
}
