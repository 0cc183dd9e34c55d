/*
 * Keeps a shadow object, instantiated from a named prefab, lying on the ground plane under a craft
 * object. UpdateShadowPos toggles the shadow's visibility and copies the craft's x and z. Destroy
 * removes both the shadow and the craft itself.
 */
using System;
using UnityEngine;

[System.Serializable]
public class CraftShadow{
	// 阴影
	private GameObject mShadowCaster;
	// 关联的角色
	private GameObject mCraftToAttach;
		// 拥有的方法

	public CraftShadow (GameObject craft, string prefName) {
		Initilize(craft,prefName);
	}
	
	public virtual void  Initilize (GameObject craft, string prefName) {
		mCraftToAttach = craft;
		
		GameObject  pref = Resources.Load(prefName,typeof(GameObject)) as GameObject;
		if(pref != null)
			mShadowCaster = GameObject.Instantiate(pref) as GameObject;
		else
			Debug.LogError("can not found craft shadow: " + prefName);
	}
	
	
	// 更新阴阳位置
	public virtual void  UpdateShadowPos (bool  show) {
		if(this.mShadowCaster !=null)
			mShadowCaster.active = show;
		if(this.mCraftToAttach ==null)
			return;
		
		if(this.mShadowCaster ==null)
			return;
		
		this.mShadowCaster.transform.position = this.mCraftToAttach.transform.position;
		Vector3 shadowPos = this.mShadowCaster.transform.position;
		// Pinned to y 0, so the shadow stays at world ground level however high the craft goes.
		shadowPos.y = 0;
		this.mShadowCaster.transform.position = shadowPos;
	}
	
	// Destroy the gameobject
	public virtual void Destroy (){
		UnityEngine.GameObject.Destroy(mShadowCaster);
		UnityEngine.GameObject.Destroy(mCraftToAttach);
	}
       
	public virtual void Main () {
	
    }
}
