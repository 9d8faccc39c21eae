/*
 * On trigger, the trail head acts on an active object whose tag contains "enemy" but not "ninja".
 * It tells its parent via IsDestory and destroys the object via DestroySelf. With the Yaoji ninja
 * at skill level index 1 or more, it also grants a coin supply and sends AttackBySnake.
 */
using UnityEngine;

public class CSTrail_Head : MonoBehaviour {

    public Transform TrFollowPos;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnTriggerEnter(Collider collider)
    {
        if (collider.tag.Contains("enemy"))
        {
            if (!collider.tag.Contains("ninja"))
            {
                if (collider.gameObject.activeSelf)
                {
                    if (transform.parent != null)
                    {
                        transform.parent.SendMessage("IsDestory", collider);
                    }

                    if (PublicHolder.Instance.GlobalData.ninjaInUse.NinjaName==NinjaName.Yaoji && (int)PublicHolder.Instance.GlobalData.ninjaInUse.GetSkillLevelIndex(PublicHolder.Instance.GlobalData.ninjaInUse.SkinIndex)>=1)
                    {
                        CSNinja.singleNinja.CoinSupplySkill(1);
                        // DontRequireReceiver stops targets lacking these methods from raising
                        // SendMessage errors.
                        collider.gameObject.SendMessage("AttackBySnake",SendMessageOptions.DontRequireReceiver);
                    }

                    collider.gameObject.SendMessage("DestroySelf", SendMessageOptions.DontRequireReceiver);                   
                }
            }
        }
    }

}
