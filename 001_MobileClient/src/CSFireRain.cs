/*
 * Drops waves of fireballs across a 300-unit strip starting at FireUpPos. ShotFire schedules one
 * FireShot method per column with a random delay, then reschedules itself one second later until
 * iFireWave runs out. Each FireShot method spawns the fire prefab at its column offset plus
 * jitter, tilted 130 degrees, under TrParent. It hands the new fireball the ninja so hits can
 * become energy.
 */
using UnityEngine;

/// <summary>
/// 火焰雨
/// </summary>
public class CSFireRain : MonoBehaviour 
{
	public Transform FireUpPos;// 火焰广播原点
	public Transform TrNinja;// 忍者
	public GameObject p_fire;// 火焰对象
	private GameObject theFire;// 火焰
	public Transform TrParent;// 父物体
	public int iFireWave;// 火焰的波数
	public int iFireNum;//每波火焰数量
	public int iX;// 偏移间距
	
	#region 初始化
	
	/// <summary>
	/// 初始化
	/// </summary>
	void Start()
	{
	}
	
	#endregion
		
	#region 逻辑帧
	
	/// <summary>
	/// 打印逻辑
	/// </summary>
	void Update()
	{
		
	}
	
	#endregion
	
	#region 方法
	/// <summary>
	/// 打印火焰
	/// </summary>
	public void ShotFire()
	{
		// Integer division; e.g. iFireNum 4 gives columns 75 apart, and iFireNum must not be zero.
		iX = 300 / iFireNum;
		if(iFireWave >0)
		{
			for(int i = 0; i < iFireNum; ++i)
			{
				// Column i runs the method named "FireShot" + i, so columns within a wave land in
				// random order between 0.3 s and 1 s.
				Invoke("FireShot"+ i, Random.Range(0.3f,1f));	
			}
		}
		// The field itself counts down; e.g. iFireWave 3 fires waves at 0 s, 1 s and 2 s and ends
		// at 0, so it must be set again before ShotFire can fire more.
		iFireWave--;
		if(iFireWave>0)
		{
			Invoke("ShotFire",1);	
		}
		
	}	
	
	/// <summary>
	/// 生成火焰
	/// </summary>
	void FireShot0()
	{
		// The integer Range excludes its maximum, giving a jitter of -10 to 9.
		int ransomNum = Random.Range(-10,10);
		theFire = (GameObject)Instantiate(p_fire,
										FireUpPos.transform.position  + new Vector3(ransomNum,0,0),
										Quaternion.Euler(0,0,130));
		theFire.transform.parent = TrParent.transform;
		theFire.GetComponent<CSFire>().TrNinja = TrNinja;
	}
	
	void FireShot1()
	{
		int ransomNum = Random.Range(-10,10);
		theFire = (GameObject)Instantiate(p_fire, FireUpPos.transform.position + new Vector3(ransomNum + iX*1,0,0),  Quaternion.Euler(0,0,130));
		theFire.transform.parent = TrParent.transform;
		theFire.GetComponent<CSFire>().TrNinja = TrNinja;
	}
	
	void FireShot2()
	{
		int ransomNum = Random.Range(-10,10);
		theFire = (GameObject)Instantiate(p_fire, FireUpPos.transform.position + new Vector3(ransomNum + iX*2,0,0),  Quaternion.Euler(0,0,130));
		theFire.transform.parent = TrParent.transform;
		theFire.GetComponent<CSFire>().TrNinja = TrNinja;
	}
	
	void FireShot3()
	{
		int ransomNum = Random.Range(-10,10);
		theFire = (GameObject)Instantiate(p_fire, FireUpPos.transform.position + new Vector3(ransomNum+ iX*3,0,0),  Quaternion.Euler(0,0,130));
		theFire.transform.parent = TrParent.transform;
		theFire.GetComponent<CSFire>().TrNinja = TrNinja;
	}
	
	void FireShot4()
	{
		int ransomNum = Random.Range(-10,10);
		theFire = (GameObject)Instantiate(p_fire, FireUpPos.transform.position + new Vector3(ransomNum + iX*4,0,0),  Quaternion.Euler(0,0,130));
		theFire.transform.parent = TrParent.transform;
		theFire.GetComponent<CSFire>().TrNinja = TrNinja;
	}
	
	void FireShot5()
	{
		int ransomNum = Random.Range(-10,10);
		theFire = (GameObject)Instantiate(p_fire, FireUpPos.transform.position + new Vector3(ransomNum + iX*5,0,0),  Quaternion.Euler(0,0,130));
		theFire.transform.parent = TrParent.transform;
		theFire.GetComponent<CSFire>().TrNinja = TrNinja;
	}

		
	#endregion
}
