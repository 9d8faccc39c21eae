/*
 * Moves a thrown weapon by moveDir * factor local units each frame, after waiting flTimeToMove
 * while isSpecial. It destroys any enemy dart it touches, is optionally destroyed itself on that
 * hit, and removes itself after 2 s.
 */
using UnityEngine;

public class CSSpecialWeapon : MonoBehaviour {

	public Vector3 moveDir;
	public bool isSpecial;
    public bool isDestroyWhenCollide = false;
	public float factor = 15;

	Transform myTrans;
	public float flTimeToMove;

	// Use this for initialization
	void Start () {
		myTrans = transform;
		Destroy(gameObject, 2);
	}
	
	// Update is called once per frame
	void Update () {
		if (isSpecial) {
			flTimeToMove -= CSNinja.adjustDeltaTime;
			if (flTimeToMove<0) {
				isSpecial = false;
			}
		}
		else {
			// With moveDir (1, 0) and factor 15, each frame moves it 15 units along x.
			myTrans.localPosition = new Vector3(myTrans.localPosition.x + moveDir.x*factor,
			                                    myTrans.localPosition.y + moveDir.y*factor, myTrans.localPosition.z);
		}
	}

	void OnTriggerEnter(Collider colider) {
		if (colider.tag == "enemy_dart") {
			Destroy(colider.gameObject);
            if (isDestroyWhenCollide == true)
            {
                Destroy(gameObject);
            }
		}
	}
}
