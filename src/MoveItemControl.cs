/*
 * Trigger relay: any collider entering makes it look up the moving item by its stored index
 * through G.ItemMgr and call Kill.
 */
using System;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class MoveItemControl : MonoBehaviour
{
	public int mIndex = 0;

	public virtual void OnTriggerEnter(Collider colliderInfo)
	{
		G.ItemMgr.GetMoveItem(mIndex).Kill();
	}
	public virtual void SetIndex(int index)
	{
		this.mIndex = index;
	}
	public virtual void Main()
	{
	}
} // MoveItemControl
