/*
 * An item that slides in a straight line from its start point toward an end point and jumps back
 * to the start when it arrives. The item's index goes into a MoveItemControl on the item, whose
 * trigger calls Kill. Kill plays a separate effect object at the spot where the item was hit.
 * While the item is not alive, the base Item update runs instead of the movement.
 */
using System;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class MoveItem : Item
{
	private Vector3 EndPos = Vector3.zero;
	private Vector3 moveDirection = Vector3.zero;
	private GameObject effectObj = null;
	public float moveSpeed = 0.0f;
	public float cycle = 0.0f;

	public MoveItem()
	{
	}
	public MoveItem(string name, MoveItemPoint mp, int index, string tag, string nameEx)
	{
		// mIndex is set before Init so it is in place when Init runs.
		this.mIndex = index;
		this.Init(name);
		if (mp != null)
		{
			this.Pos = mp.GetStartPos();
			this.EndPos = mp.GetEndPos();
			this.moveDirection = mp.GetDirection();
			this.moveSpeed = mp.GetSpeed();
			this.rebornTime = mp.GetRebornTime();
			// Tube models are built only when the exit port position is non-zero. The entry tube
			// uses that same check.
			if (mp.mExitPortPos != Vector3.zero)
			{
				GameObject exitPortModel = ObjectLoader.LoadGameObject("Items/Tube");
				if (exitPortModel)
				{
					exitPortModel.transform.position = mp.mExitPortPos;
					exitPortModel.transform.Rotate(mp.mExitPortRot);
					exitPortModel.AddComponent(typeof(MeshCollider));
				}
				GameObject entryPortModel = ObjectLoader.LoadGameObject("Items/Tube");
				if (entryPortModel)
				{
					entryPortModel.transform.position = mp.mEntryPortPos;
					entryPortModel.transform.Rotate(mp.mEntryPortRot);
					entryPortModel.AddComponent(typeof(MeshCollider));
				}
			}
		}
		if (this.mItem)
		{
			this.mItem.tag = tag;
		}
		this.effectObj = ObjectLoader.LoadGameObject(ITEM_PATH + nameEx);
		if (this.effectObj)
		{
			// The effect faces along the travel direction, turned 90 degrees about y, and stays
			// inactive until Kill.
			this.effectObj.transform.rotation = Quaternion.LookRotation(this.moveDirection) * Quaternion.Euler(new Vector3(0, 90, 0));
			this.effectObj.SetActiveRecursively(false);
		}
		// If mp is null, Pos and moveDirection stay zero.
		this.mTransform.position = this.Pos;
		this.mTransform.rotation = Quaternion.LookRotation(this.moveDirection);
		// The control keeps the index so its trigger can find this item through
		// G.ItemMgr.GetMoveItem.
		MoveItemControl control = this.mItem.AddComponent(typeof(MoveItemControl)) as MoveItemControl;
		if (control)
		{
			control.SetIndex(index);
		}
	}
	public override void Update(float deltaTime)
	{
		if (this.mAlive)
		{
			// The effect object is switched off once its animation ends, whether or not the item
			// is alive.
			if (this.effectObj && !this.effectObj.animation.isPlaying)
			{
				this.effectObj.SetActiveRecursively(false);
			}
			// For example, speed 5, direction (1,0,0) and deltaTime 0.02 move the item 0.1 units
			// along x.
			this.mTransform.position += (this.moveSpeed * this.moveDirection) * deltaTime;
			Vector3 toEnd = (this.EndPos - this.mTransform.position);
			// Squared distance below 1 means closer than one unit; an end point left behind by a long
			// step also resets the item.
			if (toEnd.sqrMagnitude < 1 || Vector3.Dot(toEnd, this.moveDirection) < 0)
			{
				this.Reset();
			}
		}
		else
		{
			// The base Item handles the dead state.
			base.Update(deltaTime);
			if (this.effectObj && !this.effectObj.animation.isPlaying)
			{
				this.effectObj.SetActiveRecursively(false);
			}
		}
	}
	public override void Release()
	{
		if (this.effectObj)
		{
			UnityEngine.Object.Destroy(this.effectObj);
		}
		this.effectObj = null;
		base.Release();
	}
	/// <summary>
	/// Moves the effect to where the item was hit before the item itself is sent back to its start
	/// and hidden.
	/// </summary>
	public virtual void Kill()
	{
		if (this.effectObj)
		{
			this.effectObj.SetActiveRecursively(true);
			this.effectObj.transform.position = this.mTransform.position;
		}
		this.mTransform.position = this.Pos;
		this.Show(false);
	}
	/// <summary>
	/// Same as Kill without the effect: the item goes back to its start and is hidden.
	/// </summary>
	public virtual void Reset()
	{
		this.mTransform.position = this.Pos;
		this.Show(false);
	}
	public override void Main()
	{
	}
} // MoveItem
