/*
 * A floating treasure that registers in the global AllBenefit list and plays a DoAnim animation
 * chosen by iToolTag. It drifts along x and bobs on a sine wave. It leaves the list when it falls
 * more than 260 units left of the camera or is destroyed any other way.
 */
using UnityEngine;

public class CSItem_useful : MonoBehaviour {



	float angle;
	public float Height;
	public float SpeedFactor = 1.0f;
	public float Curve = 1.0f;
	public float CurTime = 1.0f ;
	Transform myTrans ;
	
	public Transform TrFollowTarget;

	public float disgap ;

	public int iToolTag ;

	public CSReuseablePicture PSTreasure;

	void Start()
	{
		angle = 0;
		// Zero means unset: Height gets a random integer from -70 to 79, and Curve gets one from
		// 10 to 29.
		if(Height == 0)
		{
			Height = Random.Range(-70 , 80);
		}
		if(Curve == 0)
		{
			Curve = Random.Range(10 , 30) ;
		}

		myTrans = transform ;

		// Snaps x to the target's x plus disgap, unless the target's name contains "TrLastTarget".
		if(TrFollowTarget != null && !TrFollowTarget.name.Contains("TrLastTarget"))
		{
			myTrans.position = new Vector3( TrFollowTarget.transform.position.x+disgap , myTrans.position.y , myTrans.position.z);
		}

		PublicHolder.Instance.GlobalData.AllBenefit.Add(gameObject) ;

		// A negative tag or a missing PSTreasure skips the animation; tags 8, 9 and anything above
		// 19 destroy the item.
		if(iToolTag >= 0 && PSTreasure != null)
		{
			switch(iToolTag)
			{
			case 0:
				PSTreasure.DoAnim( (int)GameModel.TreaAnimName.Fire )  ;
				break ;
			case 1:
				PSTreasure.DoAnim( (int)GameModel.TreaAnimName.Chong )  ;
				break ;
			case 2:
				PSTreasure.DoAnim( (int)GameModel.TreaAnimName.ShuoMing )  ;
				break ;
			case 3:
				PSTreasure.DoAnim( (int)GameModel.TreaAnimName.Mao )  ;
				break ;
			case 4:
				PSTreasure.DoAnim( (int)GameModel.TreaAnimName.FanHua )  ;
				break ;
			case 5:
				PSTreasure.DoAnim( (int)GameModel.TreaAnimName.YueShi )  ;
				break ;
			case 6:
				PSTreasure.DoAnim( (int)GameModel.TreaAnimName.FaJing )  ;
				break ;
			case 7:
				PSTreasure.DoAnim( (int)GameModel.TreaAnimName.Yan )  ;
				break ;
			case 10:
				PSTreasure.DoAnim( (int)GameModel.TreaAnimName.Suo )  ;
				break ;
			case 11:
				PSTreasure.DoAnim( (int)GameModel.TreaAnimName.Yue )  ;
				break ;
			case 12:
				PSTreasure.DoAnim( (int)GameModel.TreaAnimName.Tong )  ;
				break ;
			case 13:
				PSTreasure.DoAnim( (int)GameModel.TreaAnimName.Luo )  ;
				break ;
			case 14:
				PSTreasure.DoAnim( (int)GameModel.TreaAnimName.Wa )  ;
				break ;
			case 15:
				PSTreasure.DoAnim( (int)GameModel.TreaAnimName.Ru )  ;
				break ;
			case 16:
				PSTreasure.DoAnim( (int)GameModel.TreaAnimName.Chu )  ;
				break ;
			case 17:
				PSTreasure.DoAnim( (int)GameModel.TreaAnimName.Suang )  ;
				break ;
			case 18:
				PSTreasure.DoAnim( (int)GameModel.TreaAnimName.Hu )  ;
				break ;
			case 19:
				PSTreasure.DoAnim( (int)GameModel.TreaAnimName.Yang )  ;
				break ;
			default:
				Destroy(gameObject);
				break;
			}
		}

	}

	void Update()
	{
		// The phase grows by pi times CurTime per second, so one full bob takes 2 / CurTime
		// seconds. y is then set to Height plus Curve times sin(angle); Height 20 and Curve 15
		// keep it between 5 and 35.
		angle += CSNinja.adjustDeltaTime * Mathf.PI * CurTime ;	                    
		// Beyond 240 units right of the camera it moves at 100 minus the scroll rate; nearer, it
		// moves at 50 minus 50 times SpeedFactor, which is zero at the default of 1.
		if( myTrans.position.x >= Camera.mainCamera.transform.position.x + 240)
		{
			myTrans.position += Vector3.right * CSNinja.adjustDeltaTime * (100 - PublicHolder.Instance.GlobalData.flBaseMoveRate * PublicHolder.Instance.GlobalData.flmoveRate);
		}
		else
		{
			myTrans.position += new Vector3((50 - 50*SpeedFactor) * CSNinja.adjustDeltaTime , 0 , 0) ;
		}
			//正常高度
			myTrans.position = new Vector3(myTrans.position.x , Height + Mathf.Sin(angle) * Curve , myTrans.position.z) ;
			
		if(myTrans.position.x < Camera.mainCamera.transform.position.x - 260)
		{
			DestroySelf();
		}
	}
	

	/// <summary>
	/// 宝物摧毁
	/// </summary>
	void DestroySelf()
	{

		if(PublicHolder.Instance.GlobalData.AllBenefit.Contains(gameObject))
		{
			PublicHolder.Instance.GlobalData.AllBenefit.Remove(gameObject) ;
		}
		Destroy(gameObject) ;
	}
	
	void OnDestroy()
	{
		// Checking GlobalData first lets teardown go ahead when the data object is already null or
		// destroyed.
		if(PublicHolder.Instance.GlobalData && PublicHolder.Instance.GlobalData.AllBenefit.Contains(gameObject))
		{
			PublicHolder.Instance.GlobalData.AllBenefit.Remove(gameObject) ;
		}
	}



}
