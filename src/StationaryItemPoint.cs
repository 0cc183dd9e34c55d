/*
 * Plain record of one fixed item's position, rotation, reborn time and extra value, filled by
 * StationaryItemPointReader.
 */
using System;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class StationaryItemPoint
{
	public int mIndex = 0;
	public string mName = null;
	public Vector3 mPos = Vector3.zero;
	public float mReborn = 0;
	/// <summary>
	/// Copied as is into the item's extraInfo.
	/// </summary>
	public int mExtraInfo = 0;
	public Vector3 mRot = Vector3.zero;

	public virtual Vector3 GetPos() { return this.mPos; }
	public virtual float GetRebornTime() { return this.mReborn; }
	public virtual void Main()
	{
	}
} // StationaryItemPoint
