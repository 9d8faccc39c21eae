/*
 * Holds one social friend entry (id, name, score, icon URL and flags) and raises OnIconRetrived
 * each time a profile texture is assigned.
 */
using UnityEngine;

public class CSSocialGuyInfo
{
	protected string mName = string.Empty,mID = string.Empty, mIconUrl = string.Empty;
	protected Texture2D mProfileTex;
	protected float mScore;
	protected bool mIsInGame,mIsGetIcon,mIsInvited;
	private bool mRetrived;
	public delegate void EventOnIconRetrived(Texture2D icon);
	EventOnIconRetrived hm;

	/// <summary>
	/// The add and remove accessors lock on the instance, so handlers attached at the same time are
	/// not lost.
	/// </summary>
	public event EventOnIconRetrived OnIconRetrived
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		add { hm += value;}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		remove { hm -= value;}
	}

	public string Name {
		get{return mName;}
		set{mName = value;}}
	public string ID {
		get{return mID;}
		set{mID = value;}}
	public Texture2D ProfileTex {
		get{return mProfileTex;}
		// Assigning the texture also marks the icon as fetched and passes it to every subscriber,
		// even when the value is null.
		set{
			mProfileTex = value;
			mIsGetIcon = true;
			if(hm!=null) hm(mProfileTex);
		}}
	public float Score {
		get{return mScore;}
		set{mScore = value;}}

	public bool IsInGame {
		get{return mIsInGame;}
		set{mIsInGame = value;}}
	public string IconUrl {

		get{return mIconUrl;}
		set{mIconUrl = value;}}
	public bool IsGetIcon {
		get{ return mIsGetIcon;}
		set{mIsGetIcon = value;}}

	public bool IsInvited {
		get{return mIsInvited;}
		set{mIsInvited = value;}
	}

	public bool Retrived {
		get{return mRetrived;}
		set{mRetrived = value;}}


	/// <summary>
	/// This form leaves name, id and icon URL as empty strings, not null.
	/// </summary>
	public CSSocialGuyInfo ()
	{
		
	}
	public CSSocialGuyInfo(string id, string name){
		mID = id;
		mName = name;
	}
}
