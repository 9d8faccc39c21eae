/*
 * Drives a friend's ninja that appears ahead of the camera during play. It scrolls left, tips over
 * and falls once past TrFallPoint, and is recycled when far behind the camera or at game over.
 * ShowOnScreen places it and picks an animation, and shows the friend's avatar only on the Yixin
 * channel when the icon is loaded. WaitForNextShow hides it and sets CSNinja.iFriendIndex to the
 * next friend whose weekly best beats the current score.
 */
using UnityEngine;
using SmoothMoves;

public class CSNinjaCustomer : MonoBehaviour
{
	#region 原全局变量
	private Transform myTrans;				//忍者的transform

	public BoneAnimation Anim_Customer;
	public bool isShowOnScreen;
	public Transform TrFallPoint;
	public CSReuseablePicture PSWeapon;			// 武器（技能位）
	public SpriteText STName;				//好友忍者的名字
	public Transform TrNinja;					//剑客
	public Transform TrHeadLogo;
	public GameObject lingzidasheng;
	#endregion

	#region clone 自 v1.4
	private int iShowIndex;					//展示的角色的索引
	#endregion

	void Start()
	{
		this.myTrans = transform;
        
		// Hangs the weapon picture from the "sword" bone with a fixed offset and rotation.
		this.PSWeapon.transform.parent = this.Anim_Customer.GetBoneTransform("sword");			// 设置自身武器（技能位）倒挂位置
		this.PSWeapon.transform.localPosition = new Vector3(-6, -18, 0);
		this.PSWeapon.transform.localEulerAngles = new Vector3(90f, 180f, 0f);

		if (TrNinja == null)
			TrNinja = CSNinja.singleNinja.transform;
	}

	void Update()
	{
        if (PublicHolder.Instance.GlobalData == null)
        { return; }
		if (PublicHolder.Instance.GlobalData.theGameState == GameState.Gaming)
		{
			Vector3 _vPos = this.myTrans.position;
			// Only characters below y 100 move, so a hidden character parked at y 200 by
			// WaitForNextShow stays still. It moves left at 50 units per adjusted time, and past
			// the fall point it also drops and spins.
			if (_vPos.y < 100)
			{
				this.myTrans.position -= new Vector3(CSNinja.adjustDeltaTime * 50, 0, 0);
				Vector3 _v = this.myTrans.position;
				if (_v.x < this.TrFallPoint.position.x)
				{
					this.myTrans.position -= new Vector3(0, CSNinja.adjustDeltaTime * 150 * PublicHolder.Instance.GlobalData.flmoveRate, 0);
					this.myTrans.localEulerAngles += new Vector3(0, 0, CSNinja.adjustDeltaTime * 100f);
				}
				_v = this.myTrans.position;
				// Recycled once it is 300 units behind the camera; game over recycles it as well.
				if (_v.x < Camera.mainCamera.transform.position.x - 300)
				{
					this.WaitForNextShow();
				}
			}
		}

		if (PublicHolder.Instance.GlobalData.theGameState == GameState.GameOver)
		{
			this.WaitForNextShow();
		}
	}

	/// <summary>
	/// 当忍者好友角色出现了之后
	/// </summary>
	public void ShowOnScreen(int _idx)
	{
		try
		{
			// The index is stored before the range check, so an out-of-range value is kept even
			// though nothing is shown.
			this.iShowIndex = _idx;
			if (_idx < 0 || _idx >= PublicHolder.Instance.GlobalData.ListAllCharacter.Count)
			{
				return;
			}

			if (!this.gameObject.activeInHierarchy)
			{
				this.gameObject.SetActive(true);
			}

			TrHeadLogo.localScale = Vector3.one * 0.35f;
			this.transform.localEulerAngles = Vector3.zero;
			this.transform.parent = TrNinja.GetComponent<CSNinja>().TrLinesContainer;
			// Spawns 300 units ahead of the camera, parented to the ninja's lines container.
			this.transform.position = new Vector3(Camera.mainCamera.transform.position.x + 300, -32, 0);
			// Half the time the escape animation plays whatever the ninja; otherwise XiaoShimei
			// uses run-girl and the rest use run.
			int iDirection = Random.Range(0, 2);
			CSGlobalData.CharacterProperty p = PublicHolder.Instance.GlobalData.ListAllCharacter[_idx];
			
			if (iDirection == 0)
			{
				this.Anim_Customer.animation.Play("escape");
			}
			else if (p.ninja == NinjaName.XiaoShimei)
			{
				this.Anim_Customer.animation.Play("run-girl");
			}
			else
			{
				this.Anim_Customer.animation.Play("run");
			}

			this.isShowOnScreen = true;
			if (PublishChannelHandler.Singleton != null && PublishChannelHandler.Singleton.ChannelType == PublishChannelTypes.Channel_Yixin)
			{
				if (p.SnType == 1 || p.SnType == 2)
				{
					if (PublishChannelHandler.Singleton.InGameFriends != null && PublishChannelHandler.Singleton.InGameFriends.ContainsKey(p.SnID))
					{
						if (PublishChannelHandler.Singleton.InGameFriends[p.SnID].IsGetIcon)
						{
							if (PublishChannelHandler.Singleton.InGameFriends[p.SnID].ProfileTex != null)
							{
								this.TrHeadLogo.renderer.enabled = true;
								this.TrHeadLogo.renderer.material.mainTexture = PublishChannelHandler.Singleton.InGameFriends[p.SnID].ProfileTex;

							}
							else
							{
								this.TrHeadLogo.renderer.enabled = false;
							}
						}
						else
						{
							this.TrHeadLogo.renderer.enabled = false;
						}
					}
				}
				else
				{
					// On that channel, friends with an SnType other than 1 or 2 get index -1 and
					// no head logo.
					this.iShowIndex = -1;
					TrHeadLogo.localScale = Vector3.zero;
					this.TrHeadLogo.renderer.enabled = false;
				}
			}
			else
			{
				TrHeadLogo.localScale = Vector3.zero;
				this.TrHeadLogo.renderer.enabled = false;
			}
		}
		catch (System.Exception ex)
		{
			MonoBehaviour.print(" exception: on friend ninja show on screen " + ex.Message);
		}
	}

	/// <summary>
	/// 忍者好友角色让爱你出去了
	/// </summary>
	public void DismissOnScreen()
	{
		this.Anim_Customer.animation.Play("die1");
		this.isShowOnScreen = false;
	}

	/// <summary>
	/// 忍者角色等待下一次的出现
	/// </summary>
	public void WaitForNextShow()
	{
		// Acts only while active, so the per-frame calls from Update after game over do nothing
		// once hidden.
		if (this.gameObject.activeSelf)
		{
			this.TrHeadLogo.renderer.enabled = false;
			TrHeadLogo.localScale = Vector3.zero;
			this.Anim_Customer.animation.Stop();
			this.isShowOnScreen = false;
			this.transform.parent = Camera.mainCamera.transform.parent;
			this.transform.position = new Vector3(0, 200, 0);
			this.STName.Text = string.Empty;

			this.gameObject.SetActive(false);

			bool _bIsFind = false;
			// The loop does not stop early, so it picks the last listed friend whose weekly high
			// score beats the current score, or -1 if none does.
			for (int i = 0; i < PublicHolder.Instance.GlobalData.ListAllCharacter.Count; i++)
			{
				if (CSNinja.singleNinja.Score_Total < PublicHolder.Instance.GlobalData.ListAllCharacter[i].thisWeekHighScore)
				{
					CSNinja.singleNinja.iFriendIndex = i;
					_bIsFind = true;
				}
			}

			if (!_bIsFind)
			{
				CSNinja.singleNinja.iFriendIndex = -1;
			}
		}
	}

	private void DestroySelf()
	{
	}

	private void RemoveFromList()
	{

	}
}
