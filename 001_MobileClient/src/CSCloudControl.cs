/*
 * Runs the dragon cloud ride: CloundMove lifts the ninja off the current scene, and
 * DragonFlyDownForNewScene lands it in a new one, each as a timed chain of Invoke calls that spawn
 * drifting clouds, swap scenes through CSNinja and adjust game audio. isCloudMove links the two;
 * while it is set during a game, Update adds to the ninja's flight time and lets a held touch
 * steer the ninja's height. Invoke names methods by string, so renaming one silently drops its
 * step.
 */
using UnityEngine;
using MobileClient;

public class CSCloudControl : MonoBehaviour {
	public Transform TrNinja;
	private Transform myTrans;
	private bool isCloudMove = false;
	
	public GameObject[] ObjCloud;
	private GameObject theCloud;
    Vector3 prePos;
    Vector3 upPos;
	
	Vector3 movePos;

    bool isScreenAction = false;

	// Use this for initialization
	void Start () {
		myTrans = transform;
	}
	
	// Update is called once per frame
	void Update () {
        if (PublicHolder.Instance.GlobalData == null) {
            return;
        }

		// log
		if(PublicHolder.Instance.GlobalData.theGameState == GameState.Gaming
		   && isCloudMove == true) {
			CSNinja.singleNinja.TotalFlyTime += CSNinja.adjustDeltaTime;
		}

        // 管理屏幕操作
		if(PublicHolder.Instance.GlobalData.theGameState == GameState.Gaming
		   && isCloudMove == true) {
	        // Eases the ninja's y toward the world point 100 pixels above the touch by a fraction
	        // of adjustDeltaTime times 5 each frame; x and z keep their values.
	        if (Input.GetMouseButton(0)) {
	            prePos = Camera.mainCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y + 100, TrNinja.position.z));
				v3Ninja = TrNinja.transform.position;
				v3Ninja.y = Mathf.Lerp(TrNinja.position.y, prePos.y, CSNinja.adjustDeltaTime * 5);
				TrNinja.transform.position = v3Ninja;
	        }
		}
	}
    
	Vector3 v3Ninja = new Vector3 ();

    public int curTargetY = 0;
    public int targetY1 = 0;
    public int targetY2 = 0;
    public int targetY3 = 0;
    public bool isMoveUp = false;
    public bool isMoveDown = false;

    public float flHaveCoinTime = 0.0f;
    public int factor = 0;
    public CSEnemyInit csInit;
    public int iTest = 0;

    public void DragonFlyDownForNewScene() {
		Invoke("DragonDownToNewScene", 1.0f);
	}
	
	/// <summary>
	/// Dragon down to new scene.
	/// </summary>
	void DragonDownToNewScene() {

        CSNinja.singleNinja.isDisableNinjaAction = true;
        CSNinja.singleNinja.CheckIfPhenixFireExit();

        Invoke("PlayAnim_Cloud2", 1.5f);
        Invoke("PlayAuPassByWind", 0.8f);
        InvokeRepeating("InitToLandCloud", 1f, 0.2f);
        Invoke("CancelToLandCloud", 2.5f);
        
        Invoke("CallPreparedScene", 0.0f);
        Invoke("CallShowOnScene", 1.5f);
        Invoke("DisableCloud", 4f);

        // 降落后恢复游戏速度
        PublicHolder.Instance.GlobalData.flmoveRate = TrNinja.GetComponent<CSNinja>().flPreMoveRate;

        CSAudioControl.singleAudio.IncreaseGameAudio(1.0f);
	}

    private void PlayAuPassByWind() {
        CSAudioControl.singleAudio.PlayAu_Cloud_passByWind();
    }

    private void PlayAnim_Cloud2() {
        animation.Play("Anim_cloud2");
        EnableCurScene();
    }

	void EnableCurScene() {
		// prepare new background
		TrNinja.GetComponent<CSNinja>().PrepareForNewScene();


	}
	
	public void CloundMove() {


		// The guard makes repeated calls during a ride do nothing, so the daily-mission ride count
		// rises once per takeoff. After the call: rising clouds every 0.2 s until 2 s, the current
		// scene swapped for the dragon sky at 1.5 s, and enemy setup at 2 s.
		if(isCloudMove == false) {
            {
                PublicHolder.Instance.GlobalData.CurrentDailyMission.AddCurAmount(DMType.RideDragonCount, 1);

            }
            PublicHolder.Instance.GlobalData.isDragonGetCoin = true;
		    Camera.mainCamera.transform.position = new Vector3 (Camera.mainCamera.transform.position.x, 0f, Camera.mainCamera.transform.position.z);
            isCloudMove = true;
            PlayAuPassByWind();
			animation.Play("Anim_cloud1");
			
            Invoke("DisableCurScene", 1.5f);
            InvokeRepeating("InitToSkyCloud", 0f, 0.2f);
            Invoke("CancelToSkyCloud", 2f);

            Invoke("InitDragonGold", 2);

            CSAudioControl.singleAudio.ReduceGameAudio(0.5f);
		}

	}

    void InitDragonGold()
    {
        // When Title.CurrentLevelIndex is below 10 the finger hint is shown; either way
        // DisableFingerAnim hides it 4.6 s later if it is still active.
        if (PublicHolder.Instance.GlobalData.Title.CurrentLevelIndex < 10)
        {
            TrFingerAnim.gameObject.SetActive(true);
        }else if (TrFingerAnim.gameObject.activeInHierarchy)
        {
            TrFingerAnim.gameObject.SetActive(false);
        }
        
        Invoke("DisableFingerAnim", 4.6f);
        csInit.StartInitEnemy();
    }

    public Transform TrFingerAnim;
    void DisableFingerAnim() {
        if (TrFingerAnim.gameObject.activeInHierarchy) {
            TrFingerAnim.gameObject.SetActive(false); 
        }
    }

    void InitCloud() {
        // Integer Random.Range(0, 2) returns 0 or 1, so ObjCloud needs at least two prefabs, each
        // carrying CSCloudMove.
        int index = Random.Range(0, 2);
        theCloud = (GameObject)Instantiate(ObjCloud[index], Camera.mainCamera.transform.position + new Vector3(500, Random.Range(-30, 130), 100), Quaternion.identity);
        theCloud.GetComponent<CSCloudMove>().moveDir = new Vector3(1, 0, 0);
    }

    void CancelInitCloud() {
        CancelInvoke("InitCloud");
    }


    void InitToLandCloud() {
        int index = Random.Range(0, 2);
        theCloud = (GameObject)Instantiate(ObjCloud[index], Camera.mainCamera.transform.position + new Vector3(Random.Range(300, 500), -300, 100), Quaternion.identity);
        theCloud.GetComponent<CSCloudMove>().moveDir = new Vector3(1, -1, 0);
    }

    void CancelToLandCloud() {
        CancelInvoke("InitToLandCloud");
    }

    void InitToSkyCloud() {
        int index = Random.Range(0, 2);
        theCloud = (GameObject)Instantiate(ObjCloud[index], Camera.mainCamera.transform.position + new Vector3(Random.Range(200, 500), 300, 100), Quaternion.identity);
        theCloud.GetComponent<CSCloudMove>().moveDir = new Vector3(1, 1, 0);
    }

    void CancelToSkyCloud() {
        CancelInvoke("InitToSkyCloud");
    }
	
	void DisableCurScene() {
		TrNinja.GetComponent<CSNinja>().DisableCurScene();
		// show dragon sky
        TrNinja.GetComponent<CSNinja>().ShowDragonSky();
	}
	void CallPreparedScene() {
        CancelInvoke("InitCloud");
    }

	void CallShowOnScene() {
		// show on new scene
		TrNinja.GetComponent<CSNinja>().NinjaShowOnNewScene();

		// Moves the cloud back up to local y 400 and clears isCloudMove, ending steering and
		// flight-time counting.
		myTrans.localPosition = new Vector3(myTrans.localPosition.x, 400.0f, myTrans.localPosition.z);

		isCloudMove = false;
	}

	public void DisableCloud() {
		isCloudMove = false;
		// CancelInvoke with no argument stops every pending Invoke and InvokeRepeating on this
		// component, so calling DisableCloud early cuts the landing chain short.
		this.CancelInvoke();
		this.gameObject.GetComponent<CSOnEnable>().Hide();
	}
}
