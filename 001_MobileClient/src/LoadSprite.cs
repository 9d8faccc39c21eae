/*
 * Loads a sprite from Resources by folder plus name, shows it on an image, and unloads the last
 * loaded sprite when destroyed.
 */
using UnityEngine;

public class LoadSprite : MonoBehaviour {
	public UnityEngine.UI.Image imShow;
	private Sprite useSprite;
	public string folder;
	
	public void  ShowPic ( string name  )  {
		string fileName = folder+name;
		
		useSprite = Resources.Load(fileName,typeof(Sprite)) as Sprite;
		// If the resource is missing, the image keeps its current sprite.
		if(useSprite != null)
			imShow.sprite = useSprite;
	}
	private void  OnDestroy ( )  {
		Resources.UnloadAsset(useSprite);
	}
}
