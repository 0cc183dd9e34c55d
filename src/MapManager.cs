/*
 * Runs one race on the current map, choosing between a shadow match and a speed match from
 * G.GetIsShadow at load time. LoadMap sets up the level before the race, and loads the items
 * before the mini map. FixedUpdate forwards to whichever match exists, and Update forwards to the
 * item manager. Release tears down players, shadow playback or recording, effects, items and
 * background players before it drops the match.
 */
using UnityEngine;
using Boo.Lang;
[System.Serializable]
public class MapManager{
	public virtual void LoadMap (){
			// The mode is cached so that FixedUpdate keeps using the match chosen here.
			bIsShadow = G.GetIsShadow();
			G.LevelMgr.Init(G.GetLevel());
			if (bIsShadow)
			{
				shadowm = new ShadowMatch();
				shadowm.InitRace();
			}
			else
			{
				sm = new SpeedMatch();
				sm.InitRace();
			}
			G.ItemMgr.Load(G.GetLevel());
			G.LevelMgr.InitMiniMap();
	}

	public virtual void FixedUpdate (float delta){
			if (bIsShadow)
			{
				if( shadowm!=null){
					shadowm.FixedUpdate(delta);
				}
			}
			else
			{
				if( sm != null){
					sm.FixedUpdate(delta);
				}
			}
	}

	public virtual void Update (float delta){
			G.ItemMgr.Update(delta);
	}

	public virtual void Release (){
			// PlayerManager.Release iterates the player array, so it is called only when players
			// exist.
			if( (((G.PlayerMgr.GetPlayerCount()) > (0) ))){
				G.PlayerMgr.Release();
			}
			if( (G.ShadowRec.IsPlaying())){
				G.ShadowRec.FinishPlay(G.GetLevel());
			}
			if( (G.ShadowRec.IsRecording())){
				G.ShadowRec.ClearActingReps();
			}
			G.EffectMgr.OnChangeScene();
			G.ItemMgr.Release();
			
			G.BgMPlayerMgr.Release();
				
			if( (sm)!=null){
				sm=null;
			}
			if( (shadowm)!=null){
				shadowm.Release();
				shadowm=null;
			}
	}

	public virtual void Main ()
	{
			
	}

	private GameObject map = null;

	private SpeedMatch sm = null;

	private ShadowMatch shadowm = null;

	private bool bIsShadow = false;

	private const string MAP_PATH = "Maps/";

	private const string MAP_NAME = "Map";

	private const string MAP_INIT = "SaidaoInit";	
}
