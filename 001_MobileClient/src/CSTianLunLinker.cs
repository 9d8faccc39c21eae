/*
 * Chains a strike through enemies to the left of the target point. Each step collects active
 * enemies and small enemies whose x is less than TrFixTarget's, sorts them by distance from the
 * ninja, draws a line from its current position to the nearest one, turns that enemy into energy,
 * moves there and schedules the next step 0.03 s later. iMaxHitCount caps the number of steps, and
 * the linker destroys itself when hits run out or no usable enemy remains.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CSTianLunLinker : MonoBehaviour {
	
	/// <summary>
	/// Filled by each step; entries that are null or inactive are skipped when the next target is
	/// picked.
	/// </summary>
	List<GameObject> CurrentEnemys;
	List<GameObject> AllTianLunLines;

    public GameObject ObjTianLunLine;
    public GameObject ObjFuwen;  //法轮符文特效
	
	public AudioSource Au_TianLunShot;
	/// <summary>
	/// CSTianLun sets this to 3–5 right after creating the linker, before Start runs the first
	/// step.
	/// </summary>
	public int iMaxHitCount = 9;
	
	// Use this for initialization
	void Start () {
		CurrentEnemys = new List<GameObject>();
		AllTianLunLines = new List<GameObject>();
		// Parented to the camera so it moves with the view; the chain starts at the ninja's
		// position.
		transform.parent = Camera.mainCamera.transform;
		transform.position = CSNinja.singleNinja.transform.position;
		TianLunLinkAllEnemy ();

		if (PublicHolder.Instance.GlobalData.isSoundEffect) {
			Instantiate(Au_TianLunShot);
		}

	}

    public class CurrentEnemySortByDistance : IComparer<GameObject>
    {
        public CurrentEnemySortByDistance()
        {
        }
        /// <summary>
        /// Nearest to the ninja sorts first; if either side is null, the two compare as equal.
        /// </summary>
        public int Compare(GameObject _left, GameObject _right)
        {
            if (_left == null || _right == null)
            {
                return 0;
            }
            return Mathf.Abs(Vector3.Distance(_left.transform.position, CSNinja.singleNinja.transform.position)).CompareTo(Mathf.Abs(Vector3.Distance(_right.transform.position, CSNinja.singleNinja.transform.position)));
        }
    }

	void TianLunLinkAllEnemy() {
		// Each call uses one hit, so a count of 3 allows three strikes before the fourth call
		// destroys the linker.
		if (iMaxHitCount>0) {
			iMaxHitCount--;
			for (int i=0; i<PublicHolder.Instance.GlobalData.AllEnemys.Count; i++) {
				if (PublicHolder.Instance.GlobalData.AllEnemys[i] != null && PublicHolder.Instance.GlobalData.AllEnemys[i].activeSelf) {
					Vector3 vEnemyPos = PublicHolder.Instance.GlobalData.AllEnemys[i].transform.position;
					if (vEnemyPos.x < CSNinja.singleNinja.csEnemy.TrFixTarget.position.x) {
						CurrentEnemys.Add(PublicHolder.Instance.GlobalData.AllEnemys[i]);
					}
				}
			}	
			
			for (int i=0; i<PublicHolder.Instance.GlobalData.AllSmallEnemys.Count; i++) {
				if (PublicHolder.Instance.GlobalData.AllSmallEnemys[i] != null && PublicHolder.Instance.GlobalData.AllSmallEnemys[i].activeSelf) {
					Vector3 vEnemyPos = PublicHolder.Instance.GlobalData.AllSmallEnemys[i].transform.position;
					if (vEnemyPos.x < CSNinja.singleNinja.csEnemy.TrFixTarget.position.x) {
						CurrentEnemys.Add(PublicHolder.Instance.GlobalData.AllSmallEnemys[i]);
					}
				}
			}
			
			if (CurrentEnemys.Count > 0) {
				CurrentEnemys.Sort(new CurrentEnemySortByDistance());
				for (int i=0; i<CurrentEnemys.Count; i++) {
					// Only the nearest usable enemy is struck per call; the return after
					// scheduling the next step ends this one.
					if (CurrentEnemys[i] == null || !CurrentEnemys[i].activeInHierarchy)
						continue;						
						
						if (ObjFuwen != null) {
                            // 法轮符文特效
							GameObject ObjFuwenjiao = (GameObject)Instantiate(ObjFuwen);
							ObjFuwenjiao.transform.position = CurrentEnemys[i].transform.position;
						}
						GameObject LineObj = (GameObject)Instantiate(ObjTianLunLine);
						LineObj.GetComponent<LineRenderer>().SetPosition(0, transform.position);
						// The line ends at the enemy's x and y but at the ninja's z.
						LineObj.GetComponent<LineRenderer>().SetPosition(1, new Vector3(CurrentEnemys[i].transform.position.x, CurrentEnemys[i].transform.position.y, CSNinja.singleNinja.transform.position.z));
						// The next step's line starts from this enemy.
						transform.position = CurrentEnemys[i].transform.position;
						// Full and small enemies differ only in the third argument to
						// EnemyTurnToEnergy; both are asked to RemoveFromList if they handle it.
						if (PublicHolder.Instance.GlobalData.AllEnemys.Contains(CurrentEnemys[i])) {
							CSNinja.singleNinja.EnemyTurnToEnergy(CurrentEnemys[i].transform.position, 3, true, false);
							CurrentEnemys[i].gameObject.SendMessage("RemoveFromList", SendMessageOptions.DontRequireReceiver);
						}
						if (PublicHolder.Instance.GlobalData.AllSmallEnemys.Contains(CurrentEnemys[i])) {
							CSNinja.singleNinja.EnemyTurnToEnergy(CurrentEnemys[i].transform.position, 3, false, false);
							CurrentEnemys[i].gameObject.SendMessage("RemoveFromList", SendMessageOptions.DontRequireReceiver);
						}
						Invoke("TianLunLinkAllEnemy", 0.03f);
						return;
				}
				// Reached when every candidate was null or inactive.
				Destroy(gameObject); // destroy after finish link
			}	
			else {
				// Drops any pending step before destroying the linker.
				CancelInvoke();
				Destroy(gameObject);
			}
		}	
		else {
			Destroy(gameObject);
		}
	}
}
