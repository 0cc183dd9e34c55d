/*
 * Stateful front for the replay manager in G.RpMgr, used to record the host player's motion and
 * play it back onto a ShadowPlayer. The recording and playing flags follow the manager's results:
 * the Start calls set them from its return value, and the Finish calls clear them only when it
 * reports success. Calls made while a flag is in the wrong state are ignored.
 */
using System;
using UnityEngine;

[System.Serializable]
public class ShadowRecord{
	// Variable
	private float mTimepass;	
	private bool bRecording;
	private bool bPlaying;
	// Function
	public ShadowRecord(){
		
		mTimepass = 0;
		

	}
	
	public virtual void Release (){
		mTimepass = 0;
	}
	
	public virtual void  Initialize () {
		G.RpMgr.Initialize();
	}
	
	// 开始记录
	public virtual void  StartRecord (int type ,int id) {
		if(!bRecording)
			bRecording = G.RpMgr.StartRecord(type,id);
	}
	
	// 记录影像
	public virtual void  Record (float deltaTime) {
		if(bRecording){
			mTimepass += deltaTime;
			// Samples about every tenth of a second and passes the actual gap: with 0.04 s frames
			// the total reaches 0.12 on the third frame, and that is what gets recorded.
			if(mTimepass> .1f)
			{
				Player player = G.PlayerMgr.GetHostPlayer();
				if(player != null && G.RpMgr != null)
					G.RpMgr.Record(G.GetLevel(),mTimepass, player,RepEventType.Motion);
				mTimepass = 0;
			}
		}
	}
	
	// 完成记录
	public virtual void  FinishRecord (int id) {
		if(bRecording)
			bRecording = !G.RpMgr.FinishRecord(id);
	}
		

	// Save the replay
	public virtual void SaveRep (int id) {
		G.RpMgr.SaveRep(id);
	}
	
	//获得需要播放的replay，设置相应的位置移动信息，到时候直接播放
	public virtual void ReadyToPlay(int id, ShadowPlayer player){
		G.RpMgr.ReadyToPlay(id, player);
	}
	
	//开始播放影像
	public virtual void  StartPlay (int id) {
		if(!bPlaying)
			bPlaying = G.RpMgr.StartPlay(id);
	}
	
	// 播放影像
	public virtual void  Play (int id ,float deltaTime,ShadowPlayer player) {
		if(bPlaying)
			G.RpMgr.Play(id,deltaTime,player);
		
	}
	
	// 结束播放
	public virtual void  FinishPlay (int id) {
		if(bPlaying)
			bPlaying = !G.RpMgr.FinishPlay(id);
	}
	
	
	public virtual void ClearActingReps(){
		if(bRecording){
			G.RpMgr.ClearActingReps();
			bRecording = false;
		}
	}
	

	// 判断是否为正在记录
	public virtual bool IsRecording () {
		return bRecording ;
	}
	

	// 是否为正在播放记录
	public virtual bool IsPlaying () {
		return bPlaying ;
	}

	public virtual Vector3 GetStartPosition(int id){
		return G.RpMgr.GetStartPosition(id);
	}

	public virtual void Main () {
	}
}
