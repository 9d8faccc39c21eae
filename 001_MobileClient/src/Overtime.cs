/*
 * Shows a popup fixed to the main camera at vPosOnCamera. Pressing closeBt runs Close, which
 * clears the isShowNinjawarResult flag, has the button manager show the ninja war interface and
 * entry, then destroys the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class Overtime : MonoBehaviour
{
	public Button closeBt;

	public Vector3 vPosOnCamera;

	private void Start()
	{
		base.transform.parent = Camera.mainCamera.transform;
		base.transform.localPosition = vPosOnCamera;
		ButtonBind();
	}

	private void Update()
	{
	}

	private void ButtonBind()
	{
		closeBt.onClick.AddListener(delegate
		{
			Close();
		});
	}

	public void Close()
	{
		PublicHolder.Instance.GlobalData.isShowNinjawarResult = false;
		CSBtnManager.singleBtnManager.showNinjaWarInterface();
		CSBtnManager.singleBtnManager.showNinjaWarEntry();
		if (base.gameObject != null)
		{
			Object.Destroy(base.gameObject);
		}
	}
}
