/*
 * Walks the player through the new-weapon screens in steps 0 to 12, each pointing a hand animation
 * and a text panel at one target transform. Update starts step 0 once the wait circle flag is off.
 * Each step begins with ShowNewWeaponGuideWithStep, which restores the previous target and places
 * the hint. One second later ShowGuideHint lifts the new target above the guide and advances step.
 * After step 12 the global guide flag is cleared and the object is destroyed.
 */
using UnityEngine;

public class CSWeaponGuide : MonoBehaviour
{
	public Vector3 vPosOnCamera;
	
	public Transform TrCurrentGuide;
	
	public Transform TrAnimGuide;
	
	public Transform TrGuide;
	
	/// <summary>
	/// Local z of the current target before it was lifted; it is put back when the next step
	/// starts.
	/// </summary>
	private float zValue;
	
	public SpriteText STTopWord;
	
	public SpriteText STBottomWord;
	
	public SpriteText STMiddleWord;
	
	public byte step;
	
	private bool isShowStep;
	
	public bool isGuideSelect;
	
	/// <summary>
	/// Parent that the step 2 and step 3 targets had before they were moved under the guide.
	/// </summary>
	private Transform oldParent;
	
	// if want to play animation
	private bool isPlayAnim;
	
	void Start ()
	{
		transform.parent = Camera.mainCamera.transform;
		transform.localPosition = vPosOnCamera;
		step = 0;
		TrGuide.localScale = new Vector3 (1, 0, 1);
		isShowStep = false;
		isGuideSelect = false;
	}
	
	void Update ()
	{
		if (!isShowStep && !CSCallBackEvent.singleCallBack.isShowWaitCircle) {
			isShowStep = true;
			ShowNewWeaponGuideWithStep (CSNinja.singleNinja.AllNewWeaponGuides [0], 0);
		}
	}
	
	public void ShowNewWeaponGuideWithStep (Transform _Trans, int _step)
	{
		// The field step, not the argument, selects every branch below. Step only advances in
		// ShowGuideHint, so a second call within that second repeats the same step.
		_step = step;
		CSBtnManager.singleBtnManager.DisableBtn (1.5f);
		Debug.Log (_Trans + "---------->step===" + _step);
		// First the previous target is restored: re-parented and scroll list re-enabled after steps
		// 2 and 3 (at 3 and 4), destroyed at step 5, and its saved z put back.
		if (TrCurrentGuide != null) {
			switch (step) {
			case 3:
			case 4:
				if (oldParent != null) {
					TrCurrentGuide.parent = oldParent;
					if (oldParent.parent != null) {
						CCScrollList scrollList = oldParent.parent.GetComponent<CCScrollList> ();
						if (scrollList != null) {
							scrollList.enabled = true;
						}
					}
				}
				break;
			case 5:
				DestroyObject (TrCurrentGuide.gameObject);
				break;
			default:
				break;
			}
			// The step 5 target, lifted to local z -8, is reset to z 0 instead of its saved z.
			if (step != 6) {
				TrCurrentGuide.localPosition = new Vector3 (TrCurrentGuide.localPosition.x, TrCurrentGuide.localPosition.y, zValue);
			} else {
				TrCurrentGuide.localPosition = new Vector3 (TrCurrentGuide.localPosition.x, TrCurrentGuide.localPosition.y, 0);
			}
		}
		
		switch (step) {
		// hand guide is left
		case 2:
		case 6:
			TrAnimGuide.localEulerAngles = new Vector3 (0, 0, 90);
			break;
		// hand guide is down
		case 3:
		case 4:
			TrAnimGuide.localEulerAngles = new Vector3 (0, 0, 180);
			break;
		// hand guide is right
		case 7:
		case 9:
			TrAnimGuide.localEulerAngles = new Vector3 (0, 0, -90);
			break;
		// hand guide is up
		default:
			TrAnimGuide.localEulerAngles = Vector3.zero;
			break;
		}
		
		// The new target is assigned only after the old one is restored; its z is saved later in
		// ShowGuideHint.
		TrCurrentGuide = _Trans;
		switch (step) {
		case 0:
			ShowWord (PublicHolder.Instance.WordsInNinja.StrWordsInWeaponGuide [0], PublicHolder.Instance.WordsInNinja.StrWordsInWeaponGuide [1]);
			PlayAnimation (new Vector3 (-31, 68, 0), new Vector3 (45, -20, 0), true, true);
			break;
		case 1:
			ShowWord (PublicHolder.Instance.WordsInNinja.StrWordsInWeaponGuide [2], string.Empty);
			PlayAnimation (new Vector3 (-20, 82, 0), new Vector3 (45, -20, 0), true, true);
			break;
		case 2:
			ShowWord (PublicHolder.Instance.WordsInNinja.StrWordsInWeaponGuide [3], string.Empty);
			PlayAnimation (new Vector3 (-75, -15, 0), new Vector3 (45, -30, 0), true, false);
			break;
		case 3:
			ShowWord (PublicHolder.Instance.WordsInNinja.StrWordsInWeaponGuide [4], PublicHolder.Instance.WordsInNinja.StrWordsInWeaponGuide [5]);
			PlayAnimation (new Vector3 (188, -10, 0), new Vector3 (77, -38, 0), true, false);
			break;
		case 4:
			ShowWord (PublicHolder.Instance.WordsInNinja.StrWordsInWeaponGuide [6], string.Empty);
			PlayAnimation (new Vector3 (188, -10, 0), new Vector3 (77, -38, 0), true, false);
			break;
		case 5:
			ShowWord (PublicHolder.Instance.WordsInNinja.StrWordsInWeaponGuide [7], PublicHolder.Instance.WordsInNinja.StrWordsInWeaponGuide [8]);
			PlayAnimation (new Vector3 (-190, 86, 0), new Vector3 (72, 30, 0), true, false);
			break;
		case 6:
			isGuideSelect = true;
			ShowWord (PublicHolder.Instance.WordsInNinja.StrWordsInWeaponGuide [9], PublicHolder.Instance.WordsInNinja.StrWordsInWeaponGuide [10]);
			PlayAnimation (new Vector3 (-10, -126, 0), new Vector3 (84, 38, 0), true, false);
			break;
		case 7:
			ShowWord (PublicHolder.Instance.WordsInNinja.StrWordsInWeaponGuide [11], PublicHolder.Instance.WordsInNinja.StrWordsInWeaponGuide [12]);
			PlayAnimation (new Vector3 (-93, 107, 0), new Vector3 (84, 38, 0), true, false);
			break;
		case 8:
			ShowWord (PublicHolder.Instance.WordsInNinja.StrWordsInWeaponGuide [13], PublicHolder.Instance.WordsInNinja.StrWordsInWeaponGuide [14]);
			PlayAnimation (new Vector3 (-93, 107, 0), new Vector3 (72, -22, 0), false, false);
			break;
		case 9:
			ShowWord (PublicHolder.Instance.WordsInNinja.StrWordsInWeaponGuide [15], PublicHolder.Instance.WordsInNinja.StrWordsInWeaponGuide [16]);
			PlayAnimation (new Vector3 (-93, 107, 0), new Vector3 (80, 50, 0), true, false);
			break;
		case 10:
			ShowWord (PublicHolder.Instance.WordsInNinja.StrWordsInWeaponGuide [17], string.Empty);
			PlayAnimation (new Vector3 (-30, 58, 0), new Vector3 (15, -15, 0), true, true);
			break;
		case 11:
			ShowWord (PublicHolder.Instance.WordsInNinja.StrWordsInWeaponGuide [18], string.Empty);
			PlayAnimation (new Vector3 (-30, 58, 0), new Vector3 (15, -15, 0), true, true);
			break;
		case 12:
			ShowWord (PublicHolder.Instance.WordsInNinja.StrWordsInWeaponGuide [19], PublicHolder.Instance.WordsInNinja.StrWordsInWeaponGuide [20]);
			PlayAnimation (new Vector3 (-30, 58, 0), new Vector3 (15, 30, 0), false, false);
			break;
		default:
			break;
		}
		// The hand stays hidden until ShowGuideHint runs one second later.
		TrAnimGuide.gameObject.SetActive (false);
	}
	
	/// <summary>
	/// With isChangeParent, _pos is an offset in the target's local space: the hand is placed
	/// there, moved back under this guide keeping its world position, and flattened to z 0.
	/// Otherwise _pos is local to the hand's current parent.
	/// </summary>
	private void PlayAnimation (Vector3 _pos, Vector3 _guide, bool isPlay, bool isChangeParent = false)
	{
		isPlayAnim = isPlay;
		TrGuide.localPosition = _guide;
		if (isChangeParent) {
			TrAnimGuide.parent = TrCurrentGuide;
			TrAnimGuide.localPosition = _pos;
			TrAnimGuide.parent = transform;
			TrAnimGuide.localPosition = new Vector3 (TrAnimGuide.localPosition.x, TrAnimGuide.localPosition.y, 0);
		} else {
			TrAnimGuide.localPosition = _pos;
		}
		iTween.Stop (TrGuide.gameObject);
		// The panel first collapses in 0.1 s, then after a 0.2 s delay springs back to full height
		// over 0.3 s.
		iTween.ScaleTo (TrGuide.gameObject, iTween.Hash ("y", 0, "time", 0.1f, "easetype", iTween.EaseType.spring));
		iTween.ScaleTo (TrGuide.gameObject, iTween.Hash ("y", 1, "time", 0.3f, "delay", 0.2f, "easetype", iTween.EaseType.spring));
		// The hint is shown one second later; isPlayAnim carries the play choice to ShowGuideHint.
		Invoke ("ShowGuideHint", 1);
	}
	
	private void ShowGuideHint ()
	{
		TrAnimGuide.gameObject.SetActive (isPlayAnim);
		if (isPlayAnim) {
			TrAnimGuide.animation.Play ();
		}
		if (TrCurrentGuide != null) {
			PublicHolder.Instance.GlobalData.Logger (" show new weapon guide with step " + step.ToString () + " name is " + TrCurrentGuide.name + "time  " + Time.realtimeSinceStartup.ToString ());
			// The z is saved before lifting so the next step can restore it; targets other than
			// step 5's are put one unit in front of the guide in world z.
			zValue = TrCurrentGuide.localPosition.z;
			if (step != 5) {
				TrCurrentGuide.position = new Vector3 (TrCurrentGuide.position.x, TrCurrentGuide.position.y, transform.position.z - 1);
			} else {
				TrCurrentGuide.localPosition = new Vector3 (TrCurrentGuide.localPosition.x, TrCurrentGuide.localPosition.y, -8);
			}
			switch (step) {
			// when weapon guide is swipe from downside to upside,the scrolllist cann't be touched
			case 2:
			case 3:
				// For steps 2 and 3 the target is moved under the guide and its scroll list is
				// turned off so swiping cannot move it; the step-3 and step-4 branches above undo this.
				oldParent = TrCurrentGuide.parent;
				if (oldParent.parent != null) {
					CCScrollList scrollList = oldParent.parent.GetComponent<CCScrollList> ();
					if (scrollList != null) {
						scrollList.enabled = false;
					}
				}
				// The target becomes a child of the guide's first child until step 3 or 4 restores
				// oldParent.
				TrCurrentGuide.parent = transform.GetChild (0);
				break;
			default:
				break;
			}
		} else {
			PublicHolder.Instance.GlobalData.Logger (" current guide is null ");
		}
		// Step is a byte; the guide ends when it reaches 13, after step 12 has been shown, and the
		// object is removed 2 seconds later.
		step++;
		if (step == 13) {
			PublicHolder.Instance.GlobalData.isNewWeaponGuide = false;
			Destroy (gameObject, 2);
		}
	}

	public void HideGuide ()
	{
		// Moves the hand and the panel to local y 300 without changing their x or z.
		TrAnimGuide.localPosition = new Vector3 (TrAnimGuide.localPosition.x, 300, TrAnimGuide.localPosition.z);
		TrGuide.localPosition = new Vector3 (TrGuide.localPosition.x, 300, TrGuide.localPosition.z);
	}
	
	private void ShowWord (string _word1, string _word2)
	{
		// A single text goes to the middle label and clears the others; two texts use the top and
		// bottom labels.
		if (string.IsNullOrEmpty (_word2)) {
			STTopWord.Text = string.Empty;
			STBottomWord.Text = string.Empty;
			STMiddleWord.Text = _word1;
		} else {
			STTopWord.Text = _word1;
			STBottomWord.Text = _word2;
			STMiddleWord.Text = string.Empty;
		}
	}

	private void ClickWeaponGuide ()
	{
		// Clicks count only at step 9, whose target is the weapon system's back button.
		if (step != 9) {
			return;
		}
		ShowNewWeaponGuideWithStep (BanUIController.Instance.banWeaponSystem.TrBtnBack, 9);
	}
}
