/*
 * Keeps one instance of ObjReuseableUnit as a child while this object is enabled: it is created at
 * local zero with the given scale on enable and destroyed on disable, so a later enable creates a
 * new copy.
 */
using UnityEngine;

public class CSReuseableUnit : MonoBehaviour {
    public GameObject ObjReuseableUnit;

    private GameObject theUnit;
    public Vector3 scale = Vector3.one;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnEnable() {
        if (theUnit == null) {
            theUnit = (GameObject)Instantiate(ObjReuseableUnit);
            theUnit.transform.parent = this.transform;
            theUnit.transform.localScale = scale;
            theUnit.transform.localPosition = Vector3.zero;
        }
    }

    void OnDisable() {
        if (theUnit != null) {
            Destroy(theUnit);
        }
    }

}
