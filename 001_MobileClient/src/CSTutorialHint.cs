/*
 * Runs the tutorial and title-exam hint overlay attached to the main camera, from in-play hints
 * through pass conditions and result screens to reporting a pass to the server. Hints pause the
 * game with Time.timeScale 0, so every timer here reads Time.realtimeSinceStartup and finger
 * animations are sampled by hand. Callers set the focus fields through the WithFocus methods;
 * Update then shrinks the hole in theBlack and hands off to ShowTutorialAnimation or
 * ShowTutorialWords. Results are shown through chains of Invoke and iTween oncomplete callbacks.
 * Server replies arrive through handlers that unsubscribe themselves and end in
 * BackToTutorialScene.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DataFormat;

public class CSTutorialHint : MonoBehaviour
{
	/// <summary>
	/// Local offset applied in Start after the overlay is parented to the main camera, so the
	/// overlay moves with the camera.
	/// </summary>
	public Vector3 vPosOnCamera;
	
	/// <summary>
	/// Dimming overlay whose material takes the focus parameters _Type, _CenterX, _CenterY,
	/// _RadiusX and _RadiusY; it is active while a hint holds the game paused.
	/// </summary>
	public Transform theBlack;
	
	/// <summary>
	/// Finger animation holder; it is hidden by scaling to zero rather than deactivating, and may
	/// be reparented onto a ninja button.
	/// </summary>
	public Transform TrAnimation;
	
	public Transform TrTutorial;
	
	/// <summary>
	/// Hint word panels chosen by word index; ShowTutorialWords and ShowPassCondition clamp bad
	/// indexes to 0, but ShowTutorialAnimation indexes directly.
	/// </summary>
	public Transform[] TrtutorialWords;
	
	/// <summary>
	/// Panel currently shown; before it is replaced, its iTween is stopped and it is deactivated.
	/// </summary>
	public Transform theWords;
	
	/// <summary>
	/// When set, Update restores timeScale and hides theBlack once iPauseTime real seconds have
	/// passed since fPrePauseTime.
	/// </summary>
	public bool isTutorialPause   = false;
	
	public float fPrePauseTime    = 0;
	
	public int iPauseTime         = 0;
	
	/// <summary>
	/// Drives the manual sampling in Update, because a normally played clip stops advancing while
	/// timeScale is 0.
	/// </summary>
	public bool isPlayingAnim     = false;
	
	public Transform TrPassCondition1;
	
	public Transform TrPassCondition2;
	
	public SpriteText STPassNum;
	
	public SpriteText STCurrentCoinNum;
	
	public Transform TrFail;
	
	public SpriteText STExamFail;
	
	public Transform TrSuccess;
	
	public Transform TrFirstPass;
	
	public CSReuseablePicture PSTreasure;
	
	public Transform TrNoFirstPass;
	
	public GameObject ObjFireWork;
	
	GameObject theFireWork;
	
	public SpriteText STBonusOfFame;
	
	public SpriteText STBonusOfJade;
	
	public Transform TrYourTurn;

	/// <summary>
	/// Set by ShowTutorialWords; Update hides the words 2.5 real seconds after fPreWordTime.
	/// </summary>
	bool isWordCountDown     = false;
	
	public float fPreWordTime = 0;
	
	public GameObject ObjTitleExamResult;
	
	public GameObject ObjFirstPassTutorial;
	
	public GameObject theFirstPassTutorial;
	
	public PackedSprite PSJadeAndHammer;
	
	public Transform TrFailBtnAgain;
	
	public Transform TrFailBtnBack;
	
	public GameObject ObjRunningProgress;
	GameObject theRunningProgress;
	
	Animation Anim;
	
	AnimationState currState;
	
	/// <summary>
	/// Real time at which the current clip pass started (reset on each loop), not the time of the
	/// previous frame.
	/// </summary>
	float timeAtLastFrame = 0.0f;
	
	float progressTime    = 0.0f;
	
	/// <summary>
	/// Set by ShowTutorialAnimation; one real second later Update gives control back and moves the
	/// focus to the matching button.
	/// </summary>
	bool isEnableControl;
	
	float enableControlTime;

	/// <summary>
	/// Target focus set by the WithFocus methods; _focus_time is how many real seconds the shrink
	/// takes.
	/// </summary>
	bool isShowFocus = false;
	float _focus_time;
	float _focus_type;
	float _focus_center_x;
	float _focus_center_y;
	float _focus_radius_x;
	float _focus_radius_y;


	/// <summary>
	/// Values actually pushed to the shader each frame; the radii start at 200 and move toward the
	/// target radii.
	/// </summary>
	float _focus_show_time;
	float _focus_show_center_x;
	float _focus_show_center_y;
	float _focus_show_radius_x;
	float _focus_show_radius_y;


	/// <summary>
	/// What AdjustFocus shows once the shrink ends: an animation with a word, or words with a pause
	/// time.
	/// </summary>
	int _animIndex_afterFocus;
	int _wordIndex_afterFocus;
	int _pauseTime_afterFocus;

	/// <summary>
	/// isFocusForAnimation picks which of the two follow-ups runs; isInvokeAfterFocus keeps that
	/// follow-up from closing the focus it just finished.
	/// </summary>
	bool isFocusForAnimation     = false;
	bool isInvokeAfterFocus 	 = false;
	
	/// <summary>
	/// Hint kind 1, 2 or 3, read by Update to pick the button to focus and the click clip to play.
	/// </summary>
	int AnimIndex;
	
	Color lastColor;
	
	/// <summary>
	/// Shared fade state for every text in texts; fadein picks direction and colorA is the alpha
	/// being stepped.
	/// </summary>
	bool fade = false;
	
	bool fadein = false;
	
	float colorA = 0f;
	
	/// <summary>
	/// Stays -1 until ShowPassCondition; 0 means the goal is a coin count, any other value shows
	/// the second condition panel.
	/// </summary>
	int iPassCondition             = -1;
	
	UnityEngine.UI.Text [] texts;
	
	int iPassNum;
	
	int iFailWord;
	
	bool isShowCoin;
	
	bool isTutorialFail;

	GameObject theTitleExamResult;
	
	/// <summary>
	/// Attaches to the camera, then shows the running-progress banner for a title exam, or for a
	/// title mission when Tutorial.CheckIfTutorial is false; plain tutorials get no banner.
	/// </summary>
	void Start ()
	{
		transform.parent = Camera.mainCamera.transform;
		transform.localPosition = vPosOnCamera;

		if (PublicHolder.Instance.GlobalData.isTitleExam)
		{
			InitRunningProgress();
			if(theRunningProgress != null)
				theRunningProgress.GetComponent<CSRunningProgress>().ShowRunningProgress(PublicHolder.Instance.GlobalData.Title.GetTitleExamName(true),CSNinja.singleNinja.SelectedTP.BonusOfFame);
		}
		else if(!PublicHolder.Instance.GlobalData.Tutorial.CheckIfTutorial())
		{
			InitRunningProgress();
			if(theRunningProgress != null)
				theRunningProgress.GetComponent<CSRunningProgress>().ShowRunningProgress(PublicHolder.Instance.GlobalData.Tutorial.GetTitleMissionNameByIndex(CSNinja.singleNinja.SelectedTP.Index),CSNinja.singleNinja.SelectedTP.BonusOfFame);
		}
	}

	/// <summary>
	/// Spawns the banner as a child of this overlay at a fixed local offset; ShowResult destroys
	/// it.
	/// </summary>
	void InitRunningProgress()
	{
		theRunningProgress = (GameObject)Instantiate(ObjRunningProgress);
		theRunningProgress.transform.parent = transform;
		theRunningProgress.transform.localPosition = new Vector3(138f,95f,0f);
	}

	/// <summary>
	/// Every timer here uses real time, because most hint states run with timeScale 0.
	/// </summary>
	void Update()
	{
		// Example: words shown at 10.0 s are hidden on the first frame after 12.5 s.
		if (isWordCountDown && Time.realtimeSinceStartup - 2.5f > fPreWordTime)
		{
			isWordCountDown = false;
			HideWord();
		}
		
		// Example: iPauseTime 3 starting at 10.0 s resumes at 13.0 s; an iPauseTime of 0 resumes
		// on the next frame.
		if (isTutorialPause && Time.realtimeSinceStartup >= fPrePauseTime + iPauseTime)
		{
			isTutorialPause = false;
			Time.timeScale  = 1.0f;					// generally to tutorial scene for CSTutorialHint is only used for tutorial
			theBlack.gameObject.SetActive(false);
		}
		
		
		// ShowFocus runs before AdjustFocus, so the shader shows the radius from the previous
		// frame, and the final radius is pushed inside AdjustFocus itself.
		if (isShowFocus)
		{
			ShowFocus();
			AdjustFocus();
		}
		
		if (isPlayingAnim)
		{
			// Example: with a 2 s clip and 1 s elapsed, normalizedTime becomes 0.5 and Sample
			// poses the model at the midpoint.
			progressTime          = Time.realtimeSinceStartup - timeAtLastFrame;
			currState.normalizedTime = progressTime / currState.length;
			Anim.Sample();
			
			// Looping clips restart their timer; any other wrap mode stops sampling and keeps the
			// last pose.
			if (progressTime >= currState.length)
			{
				if (currState.wrapMode == WrapMode.Loop)
				{
					timeAtLastFrame = Time.realtimeSinceStartup;
				}
				else
				{
					isPlayingAnim = false;
				}
			}
		}
		
		// One real second after ShowTutorialAnimation, the ninja's buttons are given back and the
		// focus and finger move onto the button for this hint.
		if (isEnableControl && Time.realtimeSinceStartup - 1.0f >= enableControlTime)
		{
			isEnableControl             = false;
			CSNinja.isTutorialNotControl = false;
			CSNinja.singleNinja.ShowActiveBtns();
			Vector3 vPos;                       // for focus
			
			switch (AnimIndex)
			{
				case 1 :
					vPos = CSNinja.singleNinja.ObjPressRight.transform.position;
					ShowFocusWithParagram(0,vPos.x,vPos.y,30f,30f);
					PlayNonTimeScaleAnim(TrAnimation.animation, "Anim_FingerClickRight");
					break;
				
				case 2 :
					vPos = CSNinja.singleNinja.ObjPressLeft.transform.position;
					ShowFocusWithParagram(0,vPos.x,vPos.y,30f,30f);
					PlayNonTimeScaleAnim(TrAnimation.animation, "Anim_FingerClickRight");		// use the same animation for finger click
					break;
				
				case 3 :
					vPos = CSNinja.singleNinja.csSkillUp.TrSkillAll.position;
					ShowFocusWithParagram(0,vPos.x,vPos.y,50f,50f);
					PlayNonTimeScaleAnim(TrAnimation.animation, "Anim_FingerClickSkill");
					break;
			}
		}
		
		if (fade)
		{
			FadeMText();
		}
	}

	/// <summary>
	/// Stops the clip, remembers its state and start time, and sets isPlayingAnim so Update samples
	/// it by real time.
	/// </summary>
	void PlayNonTimeScaleAnim(Animation _animaion, string _clipName)
	{
		_animaion.Stop();
		Anim                  = _animaion;
		currState                = _animaion[_clipName];
		timeAtLastFrame        = Time.realtimeSinceStartup;
		Anim.Play(_clipName);
		isPlayingAnim = true;
	}
	
	/// <summary>
	/// Undoes a hint: the finger is hidden, timeScale returns to 1, the overlay goes away and the
	/// words fade out.
	/// </summary>
	public void ContinueTutorial()										// operation of this function must stay in Update, because Time.scale
	{
		isPlayingAnim                 = false;
		CSNinja.isTutorialNotControl = true;
		Time.timeScale               = 1.0f;					// generally to tutorial scene for CSTutorialHint is only used for tutorial
		theBlack.gameObject.SetActive(false);
		TrAnimation.localScale          = Vector3.zero;
		HideWord();
	}

	/// <summary>
	/// Pushes the animated _focus_show_* values; ShowFocusWithParagram is the variant that sets a
	/// fixed focus at once.
	/// </summary>
	void ShowFocus()
	{
		if (theBlack != null)
		{
			theBlack.renderer.material.SetFloat("_Type", _focus_type);
			theBlack.renderer.material.SetFloat("_CenterX", _focus_show_center_x);
			theBlack.renderer.material.SetFloat("_CenterY", _focus_show_center_y);
			theBlack.renderer.material.SetFloat("_RadiusX", _focus_show_radius_x);
			theBlack.renderer.material.SetFloat("_RadiusY", _focus_show_radius_y);
		}
	}


	void ShowFocusWithParagram(float _type, float _center_x,float _center_y,float _radis_x, float _radis_y)
	{
		if (theBlack != null)
		{
			theBlack.renderer.material.SetFloat("_Type", _type);
			theBlack.renderer.material.SetFloat("_CenterX", _center_x);
			theBlack.renderer.material.SetFloat("_CenterY", _center_y);
			theBlack.renderer.material.SetFloat("_RadiusX", _radis_x);
			theBlack.renderer.material.SetFloat("_RadiusY", _radis_y);
		}
	}

	/// <summary>
	/// Setting both radii to 1 is how this class drops the focus; type and centre keep their old
	/// values.
	/// </summary>
	void CloseFocus()
	{
		if (theBlack != null)
		{
			theBlack.renderer.material.SetFloat("_RadiusX", 1f);
			theBlack.renderer.material.SetFloat("_RadiusY", 1f);
		}
	}

	/// <summary>
	/// Called each frame while isShowFocus is set; once _focus_time real seconds pass, it snaps to
	/// the target and starts the stored follow-up.
	/// </summary>
	void AdjustFocus()
	{
		float time = Time.realtimeSinceStartup - _focus_show_time;
		if (time >= _focus_time)
		{
			isShowFocus = false;
			_focus_show_radius_x = _focus_radius_x;
			_focus_show_radius_y = _focus_radius_y;
			ShowFocus();
			if (isFocusForAnimation)
			{
				ShowTutorialAnimation(_animIndex_afterFocus,_wordIndex_afterFocus);
			}
			else
			{
				ShowTutorialWords(0,_pauseTime_afterFocus,_wordIndex_afterFocus);
			}
		}
		else
		{
			// Each frame the remaining gap shrinks by the factor e^-(remaining seconds), so the
			// motion speeds up near the end. Example: with a 1 s focus, the first frame cuts a
			// 200→30 gap of 170 by about 62.5.
			_focus_show_radius_x -= (_focus_show_radius_x - _focus_radius_x) * Mathf.Exp(-(_focus_time - time));
			_focus_show_radius_y -= (_focus_show_radius_y - _focus_radius_y) * Mathf.Exp(-(_focus_time - time));
		}
	}


	/// <summary>
	/// Begins a timed focus that ends in ShowTutorialAnimation; the game pauses at once and the
	/// hole starts at radius 200 around the given centre.
	/// </summary>
	public void ShowTutorialAnimationWithFocus(float _type, float _centerx,float _centery,float _radiusx, float _radiusy, float _time2focus, int _animIndex, int _wordIndex = -1)
	{
		isShowFocus = true;
		isFocusForAnimation = true;
		isInvokeAfterFocus = true;
		_focus_type = _type;
		_focus_center_x = _centerx;
		_focus_center_y = _centery;
		_focus_radius_x = _radiusx; 
		_focus_radius_y = _radiusy;
		_animIndex_afterFocus = _animIndex;
		_wordIndex_afterFocus = _wordIndex;
		_focus_time = _time2focus;
		_focus_show_time = Time.realtimeSinceStartup;
		_focus_show_radius_x = 200f;
		_focus_show_radius_y = 200f;
		_focus_show_center_x = _centerx;
		_focus_show_center_y = _centery;

		Time.timeScale = 0f;
		theBlack.gameObject.SetActive(true);
	}

	public void ShowTutorialAnimation(int _animIndex, int _wordIndex = -1)				// 0 for none, 1 for up, 2 for down
	{
		// After a timed focus the hole is kept and the flag is cleared; a direct call closes any
		// earlier focus.
		if (!isInvokeAfterFocus)
		{
			CloseFocus();
		}
		else
		{
			isInvokeAfterFocus = false;
		}

		// A negative word index keeps the current words; other values must be valid indexes into
		// TrtutorialWords.
		if (_wordIndex >= 0)
		{
			if (theWords != null)
			{
				iTween.Stop(theWords.gameObject);
				theWords.gameObject.SetActive(false);
			}
			theWords = TrtutorialWords[_wordIndex];
			theWords.gameObject.SetActive(true);
			ShowWord();
		}
		
		// Arms the one-second control hand-back in Update and pauses the game for the hint.
		AnimIndex                    = _animIndex;
		isEnableControl              = true;
		enableControlTime            = Time.realtimeSinceStartup;
		Time.timeScale               = 0f;
		TrAnimation.localScale          = Vector3.one;
		theBlack.gameObject.SetActive(true);
		
		// In operation mode 1 the finger plays a swipe on the overlay itself; otherwise it is
		// parented onto a button, and for hints 1 and 2 its click clip starts only when Update
		// hands back control.
		switch (_animIndex)
		{
		case 1 :
			if (PublicHolder.Instance.GlobalData.iOperationMode == 1)
			{
				TrAnimation.parent = transform;
				TrAnimation.localPosition = new Vector3(-20f, -10f, 0f);
				PlayNonTimeScaleAnim(TrAnimation.animation, "Anim_FingerUp");
			}
			else
			{
				TrAnimation.parent = CSNinja.singleNinja.ObjPressRight.transform;
				TrAnimation.localPosition = new Vector3(-65,75,-285);							// at right up
			}
			break;
			
		case 2 :
			if (PublicHolder.Instance.GlobalData.iOperationMode == 1)
			{
				TrAnimation.parent = transform;
				TrAnimation.localPosition = new Vector3(-20f, -10f, 0f);
				PlayNonTimeScaleAnim(TrAnimation.animation, "Anim_FingerDown");
			}
			else
			{
				TrAnimation.parent = CSNinja.singleNinja.ObjPressLeft.transform;
				TrAnimation.localPosition = new Vector3(-65,75,-285);							// at right up
			}
			break;
		case 3 :
			if (PublicHolder.Instance.GlobalData.iOperationMode == 1)
			{
				TrAnimation.parent = transform;
				TrAnimation.localPosition = new Vector3(-20f, -10f, 0f);
				PlayNonTimeScaleAnim(TrAnimation.animation, "Anim_FingerDoubleClick");
			}
			else
			{
				TrAnimation.parent = CSNinja.singleNinja.ObjPressLeft.transform;
				TrAnimation.localPosition = new Vector3(-10,158,-285);							// at right up
				PlayNonTimeScaleAnim(TrAnimation.animation, "Anim_FingerClickSkill");
			}
			break;

		}		
	}

	/// <summary>
	/// Same as ShowTutorialAnimationWithFocus, but the follow-up is ShowTutorialWords with pause
	/// tag 0, so the game stays paused for _ipauseTime seconds.
	/// </summary>
	public void ShowTutorialWordsWithFocus(float _type, float _centerx,float _centery,float _radiusx, float _radiusy, float _time2focus, int _ipauseTime, int _iWordIndex)
	{
		isShowFocus = true;
		isFocusForAnimation = false;
		isInvokeAfterFocus = true;
		_focus_type = _type;
		_focus_center_x = _centerx;
		_focus_center_y = _centery;
		_focus_radius_x = _radiusx; 
		_focus_radius_y = _radiusy;
		_pauseTime_afterFocus = _ipauseTime;
		_wordIndex_afterFocus = _iWordIndex;
		_focus_time = _time2focus;
		_focus_show_time = Time.realtimeSinceStartup;
		_focus_show_radius_x = 200f;
		_focus_show_radius_y = 200f;
		_focus_show_center_x = _centerx;
		_focus_show_center_y = _centery;
		
		Time.timeScale = 0f;
		theBlack.gameObject.SetActive(true);
	}


	/// <summary>
	/// A pause tag of 0 pauses for _ipauseTime real seconds; any other tag shows the words while
	/// play continues.
	/// </summary>
	public void ShowTutorialWords(int _ipauseTag,int _ipauseTime,int _iWordIndex)
	{
		if (!isInvokeAfterFocus)
		{
			CloseFocus();
		}
		else
		{
			isInvokeAfterFocus = false;
		}
		{
			if (theWords != null)
			{
				iTween.Stop(theWords.gameObject);
				theWords.gameObject.SetActive(false);
			}
		}
		
		TrAnimation.localScale = Vector3.zero;
		
		// Example: index 7 with five panels falls back to panel 0.
		if (_iWordIndex < 0 || _iWordIndex > TrtutorialWords.Length - 1)
		{
			_iWordIndex = 0;
		}
		theWords = TrtutorialWords[_iWordIndex];
		theWords.gameObject.SetActive(true);
		
		iPauseTime = _ipauseTime;
		ShowWord();
		if (_ipauseTag == 0)
		{
			isTutorialPause = true;
			fPrePauseTime = Time.realtimeSinceStartup;
			Time.timeScale = 0.0f;
			theBlack.gameObject.SetActive(true);
		}
		// The 2.5 s hide countdown runs whether or not the game was paused.
		fPreWordTime = Time.realtimeSinceStartup;
		isWordCountDown = true;
	}
	

	/// <summary>
	/// Starts a fade-in from alpha 0; FadeMText raises alpha by 0.05 per frame while the iTween
	/// runs on real time.
	/// </summary>
	void ShowWord()
	{		
		texts = theWords.GetComponentsInChildren<UnityEngine.UI.Text>();
		colorA = 0f;
		for (int i = 0; i < texts.Length; i++)
		{
			texts[i].color = new Color(texts[i].color.r, texts[i].color.g, texts[i].color.b, 0f);
		}
		fade = true;
		fadein = true;

		iTween.ColorTo(theWords.gameObject, iTween.Hash("a", 1, "time", 0.1f,"ignoretimescale",true));
	}
	
	/// <summary>
	/// Starts a fade-out from alpha 1; FadeMText lowers alpha by 0.02 per frame.
	/// </summary>
	void HideWord()
	{
		texts = theWords.GetComponentsInChildren<UnityEngine.UI.Text>();
		colorA = 1f;
		for (int i = 0; i < texts.Length; i++)
		{
			texts[i].color = new Color(texts[i].color.r, texts[i].color.g, texts[i].color.b, colorA);
		}
		fade = true;
		fadein = false;

		iTween.ColorTo(theWords.gameObject, iTween.Hash("a", 0, "time", 0.3f,"ignoretimescale",true));
	}
	
	/// <summary>
	/// Called each frame while fade is set; fade clears once colorA leaves the 0–1 range in the
	/// current direction.
	/// </summary>
	void FadeMText()
	{
		
		if (theWords != null)
		{
			for (int i = 0; i < texts.Length; i++)
			{
				
				if (fadein)
				{
					if (colorA < 1f)
					{
						colorA += 0.05f;
						texts[i].color = new Color(texts[i].color.r, texts[i].color.g, texts[i].color.b, colorA);
					}
					else
					{
						fade = false;
					}
				}
				else
				{
					if (colorA > 0f)
					{
						colorA -= 0.02f;
						texts[i].color = new Color(texts[i].color.r, texts[i].color.g, texts[i].color.b, colorA);
					}
					else
					{
						fade = false;
					}
				}
			}
		}
	}
	
	
	//pass condition
	
	public void ShowPassCondition(int _passNum, int _passCondition, int _failWord)
	{
		// Pauses under the ninja's half-transparent black, records the goal and the word panel
		// used on failure, then starts the "your turn" countdown.
		Time.timeScale = 0f;
		CSNinja.singleNinja.theBlack.SetActive(true);
		CSNinja.singleNinja.theBlack.renderer.material.color = new Color(0.0f,0.0f,0.0f,0.5f);
		if (_failWord < 0 || _failWord > TrtutorialWords.Length - 1)
		{
			_failWord = 0;
		}
		iPassCondition = _passCondition;
		iPassNum = _passNum;
		iFailWord = _failWord;
		print("pass num is "+_passNum.ToString()+" pass condition is "+_passCondition.ToString()+"fail word is "+iFailWord.ToString());
		StartCountDown();
	}
	
	/// <summary>
	/// timeScale goes back to 1 here, so the Invoke delay is 1.5 s of game time.
	/// </summary>
	void StartCountDown()
	{
		TrYourTurn.localScale = Vector3.one;
		Time.timeScale = 1f;
		Invoke ("ShowConditinView", 1.5f);
	}
	
	/// <summary>
	/// Invoke target; frees the ninja's movement before the condition panel appears.
	/// </summary>
	void ShowConditinView()
	{
		CSNinja.isFreeMove    = true;
		TrYourTurn.localScale = Vector3.zero;
		ShowConditionView();
	}
	
	/// <summary>
	/// Resets the panel to local y 0 and fills in the coin goal; after 2 s MoveUPConditionView
	/// slides it to y 70.
	/// </summary>
	public void ShowConditionView()
	{
		TrYourTurn.localScale = Vector3.zero;
		iTween.Stop(TrPassCondition1.parent.gameObject);
		TrPassCondition1.parent.localPosition = new Vector3(TrPassCondition1.parent.localPosition.x, 0, TrPassCondition1.parent.localPosition.z);
		TrPassCondition1.parent.localScale = Vector3.one;
		if (iPassCondition == 0)
		{
			TrPassCondition1.localScale = Vector3.one;
			TrPassCondition2.localScale = Vector3.zero;
			STPassNum.Text = "/" + iPassNum.ToString();
			STCurrentCoinNum.Text = "0";
			isShowCoin = true;
		}
		else
		{
			TrPassCondition1.localScale = Vector3.zero;
			TrPassCondition2.localScale = Vector3.one;
		}
		Invoke ("MoveUPConditionView", 2f);
	}
	
	/// <summary>
	/// Colours the live coin count green once it reaches iPassNum, red below it; does nothing
	/// unless the coin condition is shown.
	/// </summary>
	public void UpdateCurruntCoin()
	{
		if (isShowCoin)
		{
			int _coinnum = (int)CSNinja.singleNinja.CoinNum;
			STCurrentCoinNum.Text = _coinnum.ToString();
			if (_coinnum >= iPassNum)
			{
				STCurrentCoinNum.color = Color.green;
			}
			else
			{
				STCurrentCoinNum.color = Color.red;
			}
		}
	}
	
	void MoveUPConditionView()
	{
		iTween.MoveTo(TrPassCondition1.parent.gameObject,iTween.Hash("y",70,"time",1,"islocal",true,"ignoretimescale",true));
		CSNinja.singleNinja.theBlack.SetActive(false);
	}
	

	
	//Show Result
	
	public void ShowResult(bool isForceFail)
	{		
		//  stop current Condition View
		iTween.Stop(gameObject);
		// Records a forced failure, preselects the failure words, hides the condition panel,
		// clears the ninja's state and fades its black to opaque; ShowTutorialResult runs when
		// that fade completes.
		isTutorialFail = isForceFail;
		if (theWords != null)
		{
			iTween.Stop(theWords.gameObject);
			theWords.gameObject.SetActive(false);
		}


		// set to fail word by default
		theWords = TrtutorialWords[iFailWord];
		
		// also set to fail first. remove ninjia skills
		CSNinja.singleNinja.theBlack.SetActive(true);
		iTween.ColorTo(CSNinja.singleNinja.theBlack, iTween.Hash("a", 1, "time"	, 0.5f,"ignoretimescale",true,"oncomplete" ,"ShowTutorialResult", "oncompletetarget", gameObject));
		TrPassCondition1.parent.localScale = Vector3.zero;
		CSNinja.singleNinja.ClearWhenOver(false);
		CSNinja.singleNinja.DisableNinjaSkill();
		CSNinja.singleNinja.csEnemy.isInitPredefine = false;
		if(theRunningProgress != null) Destroy(theRunningProgress);
	}

	void ShowTutorialResult()
	{
		CSAudioControl.singleAudio.StopBGMusic(true);
		// after given text, effect screen goes to result
		CSNinja.singleNinja.TrGameUI.gameObject.SetActive(false);

		CSNinja.singleNinja.isLineToNotSeenPos = true;

		// Only the coin condition can fail on count: for title exams and other conditions the
		// count is set to iPassNum. Example: iPassNum 20 with 15 coins fails.
		int _coinnum = (int)CSNinja.singleNinja.CoinNum;

		if (PublicHolder.Instance.GlobalData.isTitleExam || iPassCondition != 0)
		{
			_coinnum = iPassNum;
		}
		
		print(" show tutorial result with coin "+_coinnum.ToString()+ " pass num is "+iPassNum.ToString()+" pass condition is "+iPassCondition.ToString());

		// Title exams hand the outcome to their own result prefab; the pass flag is the inverse of
		// isTutorialFail.
		if (PublicHolder.Instance.GlobalData.isTitleExam)
		{
			theTitleExamResult = (GameObject)Instantiate(ObjTitleExamResult);
			theTitleExamResult.transform.parent = transform;
			theTitleExamResult.transform.localPosition = Vector3.zero;
			theTitleExamResult.GetComponent<CSTitleExamResult>().ShowWithResult(!isTutorialFail);
		}
		else if (isTutorialFail || _coinnum < iPassNum)		//fail
		{
			// For names containing this literal, or for title missions, the retry button is
			// hidden, the back button is centred and the exam-fail text is shown.
			if (CSNinja.singleNinja.SelectedTP.Name.Contains("考试") || !PublicHolder.Instance.GlobalData.Tutorial.CheckIfTutorial())
			{
				TrFailBtnAgain.localScale = Vector3.zero;
				TrFailBtnBack.localPosition = new Vector3(0f,TrFailBtnBack.localPosition.y,TrFailBtnBack.localPosition.z);
				STExamFail.gameObject.SetActive(true);
			}
			else
			{
				STExamFail.gameObject.SetActive(false);
			}
			TrSuccess.gameObject.SetActive(false);
			
			if (theWords != null)
			{
				isWordCountDown  = false;
				iTween.Stop(theWords.gameObject);
			}
			
			TrFail.gameObject.SetActive(true);
			theWords.gameObject.SetActive(true);
			// The failure words are forced to opaque black with their shadows off before fading
			// in.
			UnityEngine.UI.Text [] texts = theWords.GetComponentsInChildren<UnityEngine.UI.Text>();			
			if (texts.Length > 0)
			{
				for (int i = 0; i < texts.Length; i++)
				{
					texts[i].color = Color.black;
					UnityEngine.UI.Shadow _shadow = texts[i].GetComponent<UnityEngine.UI.Shadow>();
					if (_shadow != null)
					{
						_shadow.enabled = false;
					}
				}
			}
			iTween.ColorTo(theWords.gameObject, iTween.Hash("a",1, "time", 0.2f,"ignoretimescale",true));
			CSAudioControl.singleAudio.PlayBGOver();
		}
		else//success
		{
			// show fire work
			CSAudioControl.singleAudio.PlayAu_Applause();
			// A first game gets its own first-pass prefab instead of the success panel.
			theFireWork = (GameObject)Instantiate(ObjFireWork);
			theFireWork.transform.parent = transform;
			theFireWork.transform.localPosition = Vector3.zero;
			if (CSNinja.singleNinja.isFirstPlayGame)
			{
				theFirstPassTutorial = (GameObject)Instantiate(ObjFirstPassTutorial);
				theFirstPassTutorial.transform.parent = transform;
				theFirstPassTutorial.transform.localPosition = Vector3.zero;
			}
			else
			{
				TrSuccess.gameObject.SetActive(true);
				TrFail.gameObject.SetActive(false);
				// An already passed entry, or index 0, shows the no-first-pass panel with no bonus
				// display.
				if (PublicHolder.Instance.GlobalData.Tutorial.CheckIfTutorial() && (CSNinja.singleNinja.SelectedTP.State == TutorialState.Passed || CSNinja.singleNinja.SelectedTP.Index == 0))
				{
					if (CSNinja.singleNinja.SelectedTP.Index == 0)
					{
						print(" very strange here ~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~");
						PublicHolder.Instance.GlobalData.client.PassTutorial(PublicHolder.Instance.GlobalData.myId, 0, false);
					}
					
					TrNoFirstPass.gameObject.SetActive(true);
					TrFirstPass.gameObject.SetActive(false);
				}
				else
				{
					TrFirstPass.gameObject.SetActive(true);
					TrNoFirstPass.gameObject.SetActive(false);

					if (PublicHolder.Instance.GlobalData.Tutorial.CheckIfTutorial())
					{
						PSJadeAndHammer.DoAnim(0);
						STBonusOfFame.Text = "x"+CSNinja.singleNinja.SelectedTP.BonusOfFame.ToString();
						STBonusOfJade.Text = "x"+CSNinja.singleNinja.SelectedTP.BonusOfJade.ToString();
						PSTreasure.DoAnim(3);
					}
					else
					{
						// Title-mission bonus text is fixed. Example: index 3 shows "x 10" fame
						// and "x5" jade.
						PSTreasure.DoAnim(4);
						PSJadeAndHammer.DoAnim(1);
						STBonusOfFame.Text = "x 10";
						STBonusOfJade.Text = "x" + (CSNinja.singleNinja.SelectedTP.Index+2).ToString();
					}
				}
			}
		}
		PublicHolder.Instance.GlobalData.theGameState = GameState.GameOver;
	}
	
	/// <summary>
	/// Counts the try, hides the failure screen, resets the ninja and fades to black; GameContinue
	/// runs after the fade.
	/// </summary>
	void ClickFailContinue()
	{
		theWords.gameObject.SetActive(false);
	

		CSNinja.iTryTutorialNum ++;					// every try, +1
		print("try num is "+CSNinja.iTryTutorialNum.ToString());
		TrFail.gameObject.SetActive(false);

		CSNinja.singleNinja.theBlack.SetActive(true);
		CSNinja.singleNinja.GameOverInitial();
		iTween.ColorTo(CSNinja.singleNinja.theBlack, iTween.Hash("a", 1, "time", 0.5f, "oncomplete", "GameContinue", "oncompletetarget", gameObject));
	}
	
	void GameContinue()
	{
		CSNinja.singleNinja.ClearWhenOver(false);
		CSNinja.singleNinja.ContinueGame();
		iTween.ColorTo(CSNinja.singleNinja.theBlack, iTween.Hash("a", 0, "time", 0.3f, "oncomplete", "BlackTo0", "oncompletetarget", gameObject));
		CSNinja.singleNinja.TrGameUI.gameObject.SetActive(true);
		isShowCoin                          = false;
		CSNinja.singleNinja.CoinNum         = 0.0f;
		// Example: on the third failed continue the count resets to 0, isTutorialRestart clears
		// and iFingerTag becomes -1; earlier tries set isTutorialRestart.
		if (CSNinja.iTryTutorialNum >= 3)
		{
			CSNinja.singleNinja.iFingerTag = -1;
			CSNinja.isTutorialNotControl = true;
			CSNinja.isFreeMove = false;
			CSNinja.singleNinja.isTutorialRestart = false;
			CSNinja.iTryTutorialNum = 0;
		}
		else
		{
			CSNinja.isTutorialNotControl = true;
			CSNinja.isFreeMove = false;
			CSNinja.singleNinja.isTutorialRestart = true;
		}
		CSBtnManager.singleBtnManager.GamePlay();
	}
	
	
	public void ClickSuccessBack()
	{
		BackToTutorialScene();
	}
	
	/// <summary>
	/// Unlocks buttons and time, then goes to the menu after a first game or back to the tutorial
	/// list otherwise.
	/// </summary>
	public void BackToTutorialScene()
	{
		CSBtnManager.singleBtnManager.isBtnNotWork = false;
		Time.timeScale = 1.0f;
		if (theFirstPassTutorial != null) Destroy(theFirstPassTutorial);
		TrSuccess.gameObject.SetActive(false);
		if (CSNinja.singleNinja.isFirstPlayGame)
		{
			CSBtnManager.singleBtnManager.ClickEndSceneToMenu();
		}
		else
		{
			CSBtnManager.singleBtnManager.ClickTutorial();
			CSNinja.singleNinja.GameOverInitial();
			CSNinja.singleNinja.NinjaAtMenu();
		}
	}
	
	/// <summary>
	/// Restarts the same tutorial with a fresh try count, discarding any success visuals.
	/// </summary>
	public void ClickRetryTutorial()
	{
		if (theFirstPassTutorial != null) Destroy(theFirstPassTutorial);
		if (theFireWork != null) Destroy(theFireWork);
		TrSuccess.gameObject.SetActive(false);
		CSNinja.singleNinja.GameOverInitial();
		PublicHolder.Instance.GlobalData.theGameMode = GameMode.Tutorial;
		CSNinja.isTutorialNotControl = true;
		CSNinja.isFreeMove = false;
		CSNinja.iTryTutorialNum = 0;
		CSBtnManager.singleBtnManager.GamePlay();
	}

	void BlackTo0()
	{
		print(" set black to 0");
		CSNinja.singleNinja.theBlack.SetActive(false);
	}
	
	//default

	public void SetToDefault()
	{
		// Cancelling first means repeated calls leave a single hide pending, 1 s after the result
		// panels are reset.
		CancelInvoke("HideGameObject");
		print("set to default");
		TrAnimation.localScale = Vector3.zero;
		TrFail.gameObject.SetActive(false);
		TrPassCondition1.parent.localScale = Vector3.zero;
		TrSuccess.gameObject.SetActive(false);
		TrFirstPass.gameObject.SetActive(false);
		TrNoFirstPass.gameObject.SetActive(false);
		TrYourTurn.localScale = Vector3.zero;
		
		isShowCoin                        = false;
		Invoke ("HideGameObject", 1.0f);
	}

	/// <summary>
	/// Skips the hide when the object is already inactive.
	/// </summary>
	void HideGameObject()
	{
		if (gameObject.activeSelf)
		{
			gameObject.GetComponent<CSOnEnable>().Hide();
		}
	}

	void ClickAcceptBonus()
	{
		// Buttons stay locked for 5 s to block double taps; an event handler is removed before it
		// is added so it is never subscribed twice.
		if(CSBtnManager.singleBtnManager.isBtnNotWork)return;
		CSBtnManager.singleBtnManager.DisableBtn(5f);
		if (!PublicHolder.Instance.GlobalData.client.HeartBeat())								// check if network is still on, for phone will auto turn off wifi if it has be idle a long time
		{																						// so need to double check it
			PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnClickAcceptBonus;
			PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent += OnClickAcceptBonus;
			CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
			PublicHolder.Instance.GlobalData.EnableServer(false);
		}
		else																					// if network is still on 
		{
			OnClickAcceptBonus(true);
		}
	}

	void OnClickAcceptBonus(bool isSuccess)
	{
		// Handles both the direct call and the network-status event; on failure it just leaves the
		// result screen.
		CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
		PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnClickAcceptBonus;
		if (isSuccess)
		{
			if (PublicHolder.Instance.GlobalData.Tutorial.CheckIfTutorial())
			{
				PublicHolder.Instance.NetworkCallback.Callback_PassTutorial_Event -= OnPassTutorial;
				PublicHolder.Instance.NetworkCallback.Callback_PassTutorial_Event += OnPassTutorial;
				CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
				PublicHolder.Instance.GlobalData.client.PassTutorial(PublicHolder.Instance.GlobalData.myId, (byte)(CSNinja.singleNinja.SelectedTP.Index), true);
			}
			else
			{
				PublicHolder.Instance.NetworkCallback.Callback_PassTitleMission_Event -= OnPassTitleMission;
				PublicHolder.Instance.NetworkCallback.Callback_PassTitleMission_Event += OnPassTitleMission;
				// Title missions send index + 1, while tutorials send the index itself.
				PublicHolder.Instance.GlobalData.client.PassTitleMission(PublicHolder.Instance.GlobalData.myId, (byte)(CSNinja.singleNinja.SelectedTP.Index + 1), true);
				print(" click accept bonus on pass title missio upload index is "+CSNinja.singleNinja.SelectedTP.Index.ToString());
				CSCallBackEvent.singleCallBack.isShowWaitCircle = true;
			}
		}
		else
		{
			BackToTutorialScene();
			print(" On Click Accept Bonus fail .......");
		}
	}

	void OnPassTutorial(bool isSuccess, Table tab)
	{
		CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
		PublicHolder.Instance.NetworkCallback.Callback_PassTutorial_Event -= OnPassTutorial;
		// The first cell is a status code; text that does not parse is treated as -2. Any other
		// status reads title and fame from cells 1 and 2, and bank values from cells 4 and 3.
		if (isSuccess && tab != null && tab.Value.Count > 0)
		{
			int _state = 0;
			if (!int.TryParse(tab.Value[0][0], out _state))
			{
				_state = -2;
			}

			switch (_state)
			{

				case -1 :
					print(" tutorial index is not correct");
					break;
					
				case -2 :
					CSReceiveRewardDialog.Instance.ShowReceivedWord(PublicHolder.Instance.WordsInNinja.StrWordsInTutorialHint[0],2);
					break;
					
				default :
					if (PublicHolder.Instance.GlobalData.Title.ResetTitleAndFame(tab.Value[0][1],tab.Value[0][2]))
					{
						CSNinja.singleNinja.InitLevelUp();
					}
					PublicHolder.Instance.GlobalData.Bank.Reset(tab.Value[0][4],tab.Value[0][3],true);
					break;
			}
		}
		// The entry is marked passed on the client whatever the server replied.
		CSGlobalData.TutorialProperty _tp   = CSNinja.singleNinja.SelectedTP;
		_tp.State = TutorialState.Passed;
		BackToTutorialScene();
	}

	void OnPassTitleMission(bool isSuccess, Table tab)
	{
		print("out side on pass title mission");
		CSCallBackEvent.singleCallBack.isHideWaitCircle = true;
		PublicHolder.Instance.NetworkCallback.Callback_PassTitleMission_Event -= OnPassTitleMission;
		if (isSuccess)
		{
			if (tab != null && tab.Value.Count > 0)
			{
				print(" on pass title mission "+tab.Value[0][0]);
				int _state = 0;
				// Unparsable status text counts as 0, the success case, which alone marks the
				// entry passed and resets the title, fame and two treasures.
				if (!int.TryParse(tab.Value[0][0], out _state))
				{
					_state = 0;
				}
				print(" state is "+_state.ToString()+ Time.realtimeSinceStartup.ToString());
				CSGlobalData.TutorialProperty _tp   = CSNinja.singleNinja.SelectedTP;
				
				switch (_state)
				{
				case 0 :
					_tp.State = TutorialState.Passed;
					if (PublicHolder.Instance.GlobalData.Title.ResetTitleAndFame(tab.Value[0][1], tab.Value[0][2]))
					{
						CSNinja.singleNinja.InitLevelUp();
					}
					PublicHolder.Instance.GlobalData.Treasure.Reset(TreasureName.Hammer_Iron,tab.Value[0][3]);
					PublicHolder.Instance.GlobalData.Treasure.Reset(TreasureName.Fish,tab.Value[0][4]);

					break;
					
				case -1 :
					CSReceiveRewardDialog.Instance.ShowReceivedWord(PublicHolder.Instance.WordsInNinja.StrWordsInTutorialHint[1],2f);
					break;
					
				case -2 :
					CSReceiveRewardDialog.Instance.ShowReceivedWord(PublicHolder.Instance.WordsInNinja.StrWordsInTutorialHint[2],3f);
					PublicHolder.Instance.GlobalData.Tutorial.GetTitleMissionFromServer(true);
					break;
				}

			}
			else
			{
				print(" fail ..............");
			}
		}
		else
		{
			print("fail ....");
		}
		// Every reply path, including failures, returns to the tutorial scene.
		BackToTutorialScene();
	}

	/// <summary>
	/// Detaches two of the network handlers so the events do not call back into this destroyed
	/// overlay.
	/// </summary>
	void OnDestroy()
	{
		PublicHolder.Instance.NetworkCallback.NetStatusChangedEvent -= OnClickAcceptBonus;
		PublicHolder.Instance.NetworkCallback.Callback_PassTutorial_Event -= OnPassTutorial;
	}
}
