/*
 * Moves one rival ninja across the screen after a start delay. PASS rivals ease toward a point
 * right of the left anchor, then switch to the rush animation and speed rightwards. BEHIND rivals
 * slide left and also sink once past the chase line. When the rival crosses the local ninja, the
 * manager is told once per run to update the rank bar. When it leaves the camera view, Reset hides
 * it and frees its order in PassNinjaController.
 */
using UnityEngine;

public class PassNinjaRun : MonoBehaviour {
    float timeCount;
    float timeDelay;
    Transform trans;
    PassPlayer passType;
    Vector3 rushStart;
    bool isPass;
    bool isBehine;
    bool rush;

    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Run is not called until the delay set in Init has elapsed.
        if (timeCount < timeDelay) {
            timeCount += Time.deltaTime;
            return;
        }
        Run(passType);
	}

    public void Init(float delayTime, PassPlayer pType) 
    {
        trans = transform;
        timeDelay = delayTime;
        timeCount = 0;
        passType = pType;
        if (passType == PassPlayer.PASS)
        {
            // The PASS target is 140 units right of the left anchor. The rival lerps 15% of the
            // way each frame and starts rushing once it is within 5 units.
            rushStart = PassNinjaController.Instance.LeftPos.localPosition + new Vector3(140,0,0);

        }
        else 
        {
            this.gameObject.GetComponent<Player>().setTrailRender(0);
        }
        isPass = false;
        isBehine = false;
        rush = false;
        // Re-enables the component, because PassNinjaController.Finsh disables it.
        enabled = true;
    }

    public void Run(PassPlayer pt) {
        switch (pt) {
            case PassPlayer.BEHIND:
                trans.position -= new Vector3(CSNinja.adjustDeltaTime * 150f, 0, 0);
                if (trans.position.x < CSNinja.singleNinja.TrLineChasePoint.position.x) 
                {
                    // Past the chase point, the rival also falls at the horizontal speed scaled by
                    // flmoveRate.
                    trans.position -= new Vector3(0, CSNinja.adjustDeltaTime * 150f * PublicHolder.Instance.GlobalData.flmoveRate, 0);
                }
                if (trans.position.y < Camera.mainCamera.transform.position.y - 250f) 
                {
                    Reset();
                    return;
                }
                // isBehine and isPass ensure CheckPerRankChange is called at most once per run.
                if (trans.position.x < CSNinja.singleNinja.transform.position.x && !isBehine) 
                {
                    isBehine = true;
                    PvpManagerInGame.Instance.CheckPerRankChange(pt);
                }
                break;
            case PassPlayer.PASS:
                if (trans.localPosition.x < rushStart.x - 5) 
                {
                    trans.localPosition = Vector3.Lerp(trans.localPosition, rushStart, 0.15f);
                }
                else 
                {
                    // The rush animation and rotation reset happen once, on the first frame at the
                    // target.
                    if (!rush) 
                    {
                        SetAnimation();
                    }
                    trans.position += new Vector3(CSNinja.adjustDeltaTime * 300f, 0, 0);
                }
                if (trans.position.x > Camera.mainCamera.transform.position.x + 350f) 
                {
                    Reset();
                    return;
                }
                if (trans.position.x > CSNinja.singleNinja.transform.position.x && !isPass) 
                {
                    isPass = true;
                    PvpManagerInGame.Instance.CheckPerRankChange(pt);
                }
                
                break;
        }
    }

    public void Reset() 
    {
        rush = false;
        isPass = false;
        isBehine = false;
        timeDelay = 0;
        passType = PassPlayer.NULL;
        // Parks the rival 400 units below the camera, frees its order through the controller, then
        // deactivates it.
        trans.position = new Vector3(trans.position.x, Camera.mainCamera.transform.position.y - 400, trans.position.z);
        gameObject.GetComponent<Player>().NinjaAnim.animation.Stop();
        PassNinjaController.Instance.Reset(gameObject.GetComponent<Player>().order);
        gameObject.SetActive(false);
    }

    void SetAnimation() 
    {
        rush = true;
        transform.localEulerAngles = Vector3.zero;
        gameObject.GetComponent<Player>().NinjaAnim.animation.Play("rush");
    }
}
