/*
 * Plain record of one moving item's path, speed, reborn time and optional tube ports.
 * MoveItemPointReader fills it and MoveItem reads it.
 */
using System;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class MoveItemPoint
{
	public int mIndex = 0;
	public string mName = null;
	public Vector3 mStartPos = Vector3.zero;
	public Vector3 mEndPos = Vector3.zero;
	/// <summary>
	/// Used both for travel and for facing. MoveItem's end test assumes it points from the start
	/// toward the end.
	/// </summary>
	public Vector3 mDirection = Vector3.zero;
	public float mReborn = 0;
	public float mSpeed = 0;
	/// <summary>
	/// A zero exit port position means MoveItem creates no tube models at all.
	/// </summary>
	public Vector3 mExitPortPos = Vector3.zero;
	public Vector3 mExitPortRot = Vector3.zero;
	public Vector3 mEntryPortPos = Vector3.zero;
	public Vector3 mEntryPortRot = Vector3.zero;

	public virtual Vector3 GetStartPos() { return this.mStartPos; }
	public virtual Vector3 GetEndPos() { return this.mEndPos; }
	public virtual Vector3 GetDirection() { return this.mDirection; }
	public virtual float GetRebornTime() { return this.mReborn; }
	public virtual float GetSpeed() { return this.mSpeed; }
	public virtual void Main()
	{
	}
} // MoveItemPoint
