/*
 * Draws a progress bar by shifting the bar texture's horizontal offset and sliding the bar along x
 * by the same fraction, and can write "current/max" or percent text. ShowProgress can also start
 * an iTween from one value to another, and the tween feeds UpdatePerformDisplay. When
 * isNeedUpAndDown is set, Start takes two bounding transforms from the daily mission object, and
 * Update hides the bar's renderer whenever the bar leaves the vertical band between them.
 */
using UnityEngine;

public class CSProgress : MonoBehaviour {
	
	public Transform TrProgress;
	public SpriteText STProgress;
	public float fStartX;
	public float fDis;
	public bool isShowProgress=false;
	public float iFixedProgress;float fFixedProgress;
	//解决进度条向上向下运动时。层级问题


	public bool isNeedUpAndDown = false;
	public Transform TrUp;
	public Transform TrDown;

	void Start () {
if (isNeedUpAndDown&&CSBtnManager.singleBtnManager.theDailyMission!=null )
		{
		CSDailyMission csdm=CSBtnManager.singleBtnManager.theDailyMission .GetComponent <CSDailyMission >();
                    TrUp=csdm.TrPosUp;
                    TrDown=csdm.TrPosDown;
        }
	}
	
	void Update () {
		if (isNeedUpAndDown &&TrUp!=null&&TrDown!=null )
		{
		if (TrProgress .position.y >TrDown.position.y 
			&& TrProgress .position.y<TrUp.position .y )
		{
		TrProgress.renderer .enabled =true ;
		}else{
        TrProgress.renderer .enabled =false ;
		}
		}
	}
	
	public void ShowProgress(float curProgress,float fixedProgress,bool isAnim=false,float newProgress=0f,bool isPercent=false)
	{
                  // A zero maximum is replaced by 10 so the divisions below never divide by zero.
                  // The clamp that follows uses the passed maximum, and it runs before
                  // isShowProgress can swap in iFixedProgress.
                  if(fixedProgress ==0 ){
				fixedProgress=10;
				}
                   if (curProgress>fixedProgress)
				  {
				  curProgress=fixedProgress;
				  }
				  if (isShowProgress)
				  {
				  fixedProgress=iFixedProgress;
				  }
		// The offset and the position move together. For example, 3 of 10 gives a texture offset
		// of 0.7 and an x of fStartX + 0.3 * fDis.
		TrProgress.gameObject.renderer .material .mainTextureOffset=new Vector2(1f-curProgress/fixedProgress,0f);
		TrProgress.localPosition =new Vector3( fStartX+	fDis*(curProgress/fixedProgress),TrProgress.localPosition .y,TrProgress.localPosition.z );
		if (STProgress !=null )
		{
			if (!isPercent )
			{
		    STProgress.Text =curProgress .ToString ()+"/"+fixedProgress.ToString ();
			}else{
				// The percentage is truncated, not rounded, so 2 of 3 shows "66%".
				STProgress.Text=((int)(curProgress/fixedProgress*100f)).ToString()+"%";
			}
		}
		if (isAnim )
		{
			// The maximum is kept in a field because the iTween update callback receives only the
			// interpolated value.
			fFixedProgress=fixedProgress;
			iTween.ValueTo(gameObject,iTween.Hash("from",curProgress,"to",newProgress,"time",0.5f,"delay",0.2f,  "onupdate", "UpdatePerformDisplay"));
		}

	}

	/// <summary>
	/// iTween calls this on every tween step with the interpolated value. The text shows that value
	/// truncated to an int, always in "value/max" form, even when the starting call asked for a
	/// percentage.
	/// </summary>
	void UpdatePerformDisplay(float newScore){
		TrProgress.gameObject.renderer .material .mainTextureOffset=new Vector2(1f-newScore/fFixedProgress,0f);
		TrProgress.localPosition =new Vector3( fStartX+	fDis*(newScore/fFixedProgress),TrProgress.localPosition .y,TrProgress.localPosition.z );

		if (STProgress !=null )
		{
		STProgress.Text =((int)newScore).ToString ()+"/"+fFixedProgress.ToString ();
		}
	}
}
