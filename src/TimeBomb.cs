/*
 * A timed bomb effect attached to one player or AI, looked up by ID through G.PlayerMgr. The
 * constructor instantiates the bomb prefab and passes itself to a TimeBombBehaviour on it. Update
 * keeps the prefab on the carrier and, when the lifetime runs out, triggers on the carrier.
 * OnTriggerEnter, given a collider that belongs to another racer, triggers on that racer. Trigger
 * marks the bomb finished and clears it from the carrier.
 */
using System;
using UnityEngine;

[System.Serializable]
public class TimeBomb{
	// Variable
	// 资源路径
	public  string mResourcePath;
	//爆炸资源路径
	public  string mExplodeResPath;

	// 持有的游戏对象
	protected GameObject  mGameObject;
	// 游戏对象对应的脚本
	protected TimeBombBehaviour mBehaviour;
	// 绑定的目标
	public int 	   mBindingTargetID;
	// 时间炸弹的生命
	protected float  mLifeTime;
	// 当前时间炸弹已经过了多少时间
	protected float  mCurrentTime;
	// 是否结束
	protected bool 	 mIsFinished;

	// Function 
	public TimeBomb (int target ,float life) {
		mResourcePath = "Effects/Ship/JiShiDan";
		mExplodeResPath = "Effects/Ship/BaoZha";
		mBindingTargetID = -1;
		mBindingTargetID = target;
		mLifeTime = life;
		// loader the resource
		mGameObject  =  ObjectLoader.LoadGameObject(mResourcePath);
		// is null
		if(mGameObject == null){
			// A missing prefab leaves the bomb finished from the start, so Update and
			// OnTriggerEnter do nothing.
			mIsFinished = true;
		}else{
			mBehaviour = mGameObject.GetComponent<TimeBombBehaviour>();
			if(mBehaviour == null)
				mBehaviour = mGameObject.AddComponent<TimeBombBehaviour>();
			mBehaviour.Initialize(this);
		}
	}

	public virtual void Terminate () {
		if(mGameObject){
			mGameObject.transform.parent = null;
			UnityEngine.GameObject.Destroy(mGameObject);
			mGameObject = null;
		}
	}
	

	public virtual bool IsFinished () {
		bool  bfinished = mIsFinished;
		if(!bfinished){
			// Also counts as finished once Terminate has destroyed the object.
			bfinished = mGameObject == null;
		}
		return bfinished;
	}

	public virtual void Update (float  deltaTime ) {
		// has exposed vindicate.
		if(IsFinished())
			return ;
		
		NPC curTarget = G.PlayerMgr.GetPlayer(this.mBindingTargetID);
		if(curTarget != null){
			mGameObject.transform.position = curTarget.GetPosition();
			mGameObject.transform.rotation = curTarget.GetRotation() * Quaternion.Euler(-90,0,0);
		}
		mCurrentTime+= deltaTime;
		// mCurrentTime is never reset, so the lifetime counts from construction.
		if(mCurrentTime >= this.mLifeTime)
			Trigger(mBindingTargetID);
	}

	public virtual void Trigger (int explodeTarget) {
		// Only a different racer is stopped; on timeout explodeTarget is the carrier, so nothing
		// is stopped and only StopTimeBomb runs.
		NPC targetNpc = G.PlayerMgr.GetPlayer(explodeTarget);
		if(mBindingTargetID != explodeTarget)//钥匙者踩到的东西大家一起去死吧
			targetNpc.Stop(false);
		this.mIsFinished = true;
		
		targetNpc = G.PlayerMgr.GetPlayer(this.mBindingTargetID);
		// The carrier may be gone, as Update allows.
		if(targetNpc != null)
			targetNpc.StopTimeBomb();
	}

	public virtual void OnTriggerEnter (Collider colliderInfo) {
		// is finished?
		if(this.IsFinished())
			return;
		// Get the collider root node
		GameObject rootgo = GetRoot(colliderInfo.gameObject);
		if(rootgo == null)
			return;
		AIControl ai = rootgo.GetComponent<AIControl>();
		if(ai){
			// exposed
			int aiID = ai.GetId();
			if(mBindingTargetID != aiID)
				Trigger(aiID);
		}else{
			var pc = rootgo.GetComponent<PlayerControl>();
			if(pc){
				int pcID = pc.GetId();
				if(mBindingTargetID != pcID)
					Trigger(pcID);
			}
		}
	}

	public virtual void OnTriggerStay (Collider colliderInfo) {
		OnTriggerEnter(colliderInfo);
	}


	// 获得这个collider所属的群组
	protected virtual GameObject GetRoot (GameObject go) {
		// Climbs parents recursively to the topmost ancestor; a null object comes back as null.
		return go == null || go.transform.parent == null ? go : GetRoot(go.transform.parent.gameObject);
	}
	
	// main function
	public virtual void Main () {
	}
}
