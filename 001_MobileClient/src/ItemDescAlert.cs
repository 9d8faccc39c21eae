/*
 * Shows an item's description, name image and picture, looked up by a numeric id, while a
 * caller-supplied camera object is hidden. The exit button turns that camera back on and destroys
 * the popup. Awake caches the child objects by path, and OnEnable and OnDisable attach and detach
 * the click handler. ShowItem must run before exit is clicked, because the handler uses the camera
 * that ShowItem stored.
 */
using MobileClient;
using UnityEngine;
using UnityEngine.UI;
using helper;


public class ItemDescAlert : MonoBehaviour
{

	private RawImage ItemName;
	private RawImage ItemImage;
	private Text Desc;
	private GameObject ExitBtn;
	/// <summary>
	/// Record from the FishConversion table, fetched by id in ShowItem.
	/// </summary>
	private FishConversion weaponItem;
	private GameObject camera;
	// Use this for initialization
	void Awake ()
	{
		ExitBtn = gameObject.transform.FindbyPath ("ExitBtn");
		ItemName = gameObject.transform.FindbyPath<RawImage> ("ItemName");
		ItemImage = gameObject.transform.FindbyPath<RawImage> ("ItemImage");
		Desc = gameObject.transform.FindbyPath<Text> ("Desc");
		ExitBtn = gameObject.transform.FindbyPath ("ExitBtn");
		
	}


	void OnEnable ()
	{
		
		EventTriggerListener.Get (ExitBtn).onClick = OnClickHandler;
		
	}

	void OnDisable ()
	{
		EventTriggerListener.Get (ExitBtn).onClick -= OnClickHandler;
		
	}

	public void ShowItem (uint id, GameObject _camera)
	{

		camera = _camera;
		camera.SetActive (false);
		
		TableManager table_manager = SystemEnv.GetInstance ().GetManager<TableManager> ();
		FishConversionTable item = table_manager.GetTable<FishConversionTable> ();
		
		weaponItem = item.GetRecordByKey (id);
		
		Desc.text = weaponItem.Description;
		
		// The texture paths are built from the id, so id 12 loads "ItemPic/12" and "NamePic/12".
		// If the asset is missing or is not a Texture, the result is null.
		ItemImage.texture = Resources.Load ("ItemPic/" + id, typeof(Texture)) as Texture;
		ItemName.texture = Resources.Load ("NamePic/" + id, typeof(Texture)) as Texture;
	}

	/// <summary>
	/// Turns the camera back on before the popup destroys itself.
	/// </summary>
	void OnClickHandler (GameObject go)
	{
		camera.SetActive (true);
		Destroy (gameObject);
	}


}
