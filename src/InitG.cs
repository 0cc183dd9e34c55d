using System;
using UnityEngine;

[System.Serializable]
public class InitG : MonoBehaviour{
	// Variable
	// 标志，场景中的对象是否已经被初始化过
	private static	bool			mInited;
	private static	int				iCount;
	// Function
	
    // Use this for initialization
	public virtual void Awake () {
		// set the sounds
		G.SoundMgr.OnChangeSceneListener();
	
		// Sounds, music and UI pages are refreshed on every scene load, before any page is shown.
		G.BgMPlayerMgr.OnChangeScene();
		
		// Read config
		ReadConfig();
		
		// load the ui pages 
		if(G.UiMgr != null)
			G.UiMgr.LoadUiPageOnLoadScene();
		
		G.BoatListMgr.OnLoadSence();
		// is Game playing ? 
		if(GameParam.GAME_PLAY){
			G.UiMgr.GetUiPage("UipMapSelect").Show();
			//不播放背景音乐，播放音乐在地图选择界面
		}else if(mInited){
			G.UiMgr.GetUiPage("UipMainMenu").Show();
		}
		
		// is initialize before?
		if(!mInited){
			// The first load does not start background music here.
			SetupOnAwake();
			mInited = true;
		}else if(G.PlayerPreMgr.GetMusicStatus() && !GameParam.GAME_PLAY){
			// music on ? Not over the map selection page of a game in progress.
			G.BgMPlayerMgr.Play(ESndBgMusic.MainMenu);
		}else{
			G.BgMPlayerMgr.Stop();
		}
    }

	// Setup on Awake
	public virtual void SetupOnAwake () {
		// Init the ShadowReocrd.
		if(G.ShadowRec != null)
			G.ShadowRec.Initialize();
	    
    	// Setup the logo ui
		G.UiMgr.GetUiPage("UipCGLogo").Show();
	}
	

	// Use this for start initialize
  	public virtual void Start ()
   {
   }
	
	// Destroy class
	public virtual void OnDestroy () {
	}

	// Update Per Frame
	public virtual void Update () {
		float detlaTime = Time.deltaTime;
		if(G.UiMgr != null)
			G.UiMgr.Update(detlaTime);
		
		iCount++;
	}
	
	public virtual void OnGUI(){
		if(G.UiMgr != null)
			G.UiMgr.OnGUI();
	}
	
	// Read the Config
	public virtual void ReadConfig () {
		PlayerData.CONTROL_TYPE = G.PlayerPreMgr.GetControlStatus();
		PlayerData.PLAYER_POINT = G.PlayerPreMgr.GetPlayerPoint();
		PlayerData.UNLOCK_MAP = G.PlayerPreMgr.GetMapLock();
		GameParam.MUSIC_ON = G.PlayerPreMgr.GetMusicStatus();
		GameParam.SOUND_ON = G.PlayerPreMgr.GetSoundStatus();
		PlayerData.CURBOAT = G.PlayerPreMgr.GetBoatSelect();
	}
	
	// Total Main function
	public virtual void Main () {
	}
}
