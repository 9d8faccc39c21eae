/*
 * Gives this object a black backdrop child only while it is enabled. OnEnable spawns it 5 units
 * along local z on this layer, or on "BG" if isSpecialLayer is set, and OnDisable destroys it.
 */
using UnityEngine;

public class CSBlackCover : MonoBehaviour {
	
	public GameObject ObjBlack;
	private GameObject theBlack;
	
	public bool isSpecialLayer;
	
	
	void OnEnable()
	{
		if(theBlack == null)
		{
			GameObject go = (GameObject)Instantiate(ObjBlack ,transform.position,Quaternion.Euler(90,0,0));
			theBlack = go;
			theBlack.layer = gameObject.layer;
			theBlack.transform.parent = transform;
			theBlack.transform.localPosition = new Vector3(0,0,5);
			
			if(isSpecialLayer)
			{
				theBlack.layer = LayerMask.NameToLayer("BG");
			}
			
		}
		
	}
	
	
	void OnDisable()
	{
		if(theBlack!=null)
		{
			Destroy(theBlack);
		}
		
	}
	
}
