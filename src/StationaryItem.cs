/*
 * An item fixed at one position, set up from a StationaryItemPoint. Its index goes into a
 * StationaryItemControl, whose trigger calls Kill to hide it. While alive it does nothing each
 * frame; once dead, the base Item update runs.
 */
using System;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class StationaryItem : Item
{
	public StationaryItem()
	{
	}
	public StationaryItem(string name, StationaryItemPoint sip, int index, string tag)
	{
		this.mIndex = index;
		this.Init(name);
		if (this.mItem)
		{
			this.mItem.tag = tag;
		}
		// Sets the item's sphere radius to 0.6 when the sphere is present.
		if (this.mSphere)
		{
			this.mSphere.radius = 0.6f;
		}
		if (sip != null)
		{
			this.Pos = sip.GetPos();
			this.rebornTime = sip.GetRebornTime();
			this.extraInfo = sip.mExtraInfo;
		}
		StationaryItemControl control = this.mItem.AddComponent(typeof(StationaryItemControl)) as StationaryItemControl;
		if (control)
		{
			control.SetIndex(index);
		}
		this.mTransform.position = this.Pos;
		// The rotation is applied only when one is given; an all-zero rotation keeps the prefab's
		// own.
		if (sip != null && sip.mRot != Vector3.zero)
		{
			this.mTransform.localRotation = Quaternion.Euler(sip.mRot);
		}
	}
	public override void Release()
	{
		base.Release();
	}
	public override void Update(float deltaTime)
	{
		if (!this.mAlive)
		{
			base.Update(deltaTime);
		}
	}
	public virtual void Kill()
	{
		this.Show(false);
	}
	public override void Main()
	{
	}
} // StationaryItem
