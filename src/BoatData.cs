/*
 * Holds one boat's menu textures and lock flag. The textures are loaded by boat index from
 * Textures/Boat and destroyed in Release.
 */
using System;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class BoatData
{
	private readonly string TEXTURE_PATH;
	private readonly string DETAIL_NAME;
	public int mIndex = 0;
	public Texture2D texTitle = null;
	public Texture2D texDeltail = null;
	public bool bIsLock = false;

	public BoatData(int boat)
	{
		this.TEXTURE_PATH = "Textures/Boat/Boat_";
		this.DETAIL_NAME = "Textures/Boat/Name_";
		this.mIndex = boat;
		// For example, boat 3 loads Textures/Boat/Boat_3 and Textures/Boat/Name_3.
		this.texTitle = ObjectLoader.LoadTexture2D(this.TEXTURE_PATH + boat);
		this.texDeltail = ObjectLoader.LoadTexture2D(this.DETAIL_NAME + boat);
		// Boat 0 is always unlocked. Any other boat is unlocked only when its stored lock value is
		// non-zero, so a stored 0 means locked.
		if (0 == boat)
		{
			this.bIsLock = false;
		}
		else if (0 != G.PlayerPreMgr.GetBoatLock(boat))
		{
			this.bIsLock = false;
		}
		else
		{
			this.bIsLock = true;
		}
	}
	public virtual void Release()
	{
		UnityEngine.Object.Destroy(this.texTitle);
		UnityEngine.Object.Destroy(this.texDeltail);
		this.texTitle = null;
		this.texDeltail = null;
	}
	public virtual void Main()
	{
	}
} // BoatData
