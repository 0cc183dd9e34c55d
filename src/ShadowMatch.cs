/*
 * Race mode of the host against a replay of a stored run: two players, two laps, with the host
 * recorded while the stored run plays on shadow player 1. It registers as the race handler's
 * listener, so lap, finish, reverse and reset events come back here. Only the host's laps and
 * finish are acted on.
 */
using Boo.Lang.Runtime;
using System;

[Serializable]
public class ShadowMatch : INotifyRaceHander
{
	private bool bEnd;
	
	public ShadowMatch(  ) : base(  )
	{
	}

	public virtual  void  ShadowMathch(  )
	{
	}

	public virtual  void  InitRace(  )
	{
		G.RhMgr.ReadyNewRace( this );
		G.RhMgr.InitAllPlayerRace();
		G.RaceMgr.RaceInit( 2 );
		G.ShadowRec.StartRecord( (int)RepType.Race, G.GetLevel() );
		G.PlayerMgr.SetPlayerCount( 2 );
		G.ShadowRec.StartPlay( G.GetLevel() );
		// InitShadow must run before ReadyToPlay, which takes the shadow player that InitShadow
		// creates.
		G.PlayerMgr.InitShadow( G.LevelMgr.GetCurrentLevel().GetStartpointList() );
		G.ShadowRec.ReadyToPlay( G.GetLevel(), G.PlayerMgr.GetShadowPlayer(1) );
		bEnd = false;
	}

	public virtual  void  BeginMatch(  )
	{
		G.RhMgr.BeginRace();
	}

	public virtual  void  Release(  )
	{
	}

	public virtual  void  FixedUpdate( float  deltaTime  )
	{
		// Replay, recording, race handler and race clock advance in this order each step.
		G.ShadowRec.Play(G.GetLevel(), deltaTime, G.PlayerMgr.GetShadowPlayer(1) );
		G.ShadowRec.Record( deltaTime );
		G.RhMgr.Update( deltaTime );
		G.RaceMgr.Update( deltaTime );
		// A best time of -1 means the level has none, so no countdown appears. Otherwise the
		// countdown appears once the race time passes the best time, unless the host has finished.
		if(G.LevelMgr.GetLevelData(G.GetLevel()-1).nBestTime != -1)
		{
			if(G.RaceMgr.GetRace().GetCurrentTime()>G.LevelMgr.GetLevelData(G.GetLevel()-1).nBestTime)
			{
				if((!G.UiMgr.GetUiPage("UipEndCountDown").IsVisible()) &&
					(!G.PlayerMgr.GetHostPlayer().GetRaceInfo().IsFinish()))
					G.UiMgr.GetUiPage("UipEndCountDown").Show();
			}
		}
	}

	public virtual  void  OnRaceNewLap( NPC player  )
	{
		if ( player.GetIndex() == PlayerData.PLAYER_INDEX )
		{
			int lap = player.GetRaceInfo().GetCurLap();
			// With 2 laps, laps 1 and 2 show the tip; lap 0 never does.
			if ( lap > 0 && lap <= G.RaceMgr.GetRace().GetTotalLap() )
			{
				G.UiMgr.GetUiPage("UipRoundTips").Show();
			}
		}
	}

	public virtual  void  OnRaceFinish( NPC player  )
	{
		if ( player.GetIndex() == PlayerData.PLAYER_INDEX )
		{
			G.RhMgr.EndRace();
			player.GetRaceInfo().SetFinish(true);
			player.GetRaceInfo().SetTotalFinishTime(G.RaceMgr.GetRace().GetCurrentTime());
			if(!G.UiMgr.GetUiPage("UipShadowResult").IsVisible())
				G.UiMgr.GetUiPage("UipShadowResult").Show();
			G.UiMgr.GetUiPage("UipEndCountDown").Hide();
		}
	}
	
	public virtual  void  OnRaceShowReverseTip( NPC player  )
	{
		if ( null != player 
		&& PlayerData.PLAYER_INDEX == player.GetIndex() )
		{
			G.UiMgr.GetUiPage("UipReverse").Show();
		}
	}
	
	public virtual  void  OnRaceHideReverseTip( NPC player  )
	{
		if ( PlayerData.PLAYER_INDEX == player.GetIndex() )
		{
			G.UiMgr.GetUiPage("UipReverse").Hide();
		}
	}
	
	public virtual  void  OnRaceResetCheckpoint( NPC player  )
	{
		if ( null != player )
		{
			player.Reset( G.LevelMgr.GetCurrentLevel().GetCpData( player.GetNowCheckPoint() ) );
		}
	}

	public virtual  void  Main(  ){}

}
