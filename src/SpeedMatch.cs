/*
 * Standard race mode with PLAYER_COUNT boats over two laps, recorded for replay. Players are
 * created before the race handler is readied. Each FixedUpdate advances the handler, the recorder
 * and the race clock. Every boat that finishes gets the next rank, and the first finish shows the
 * end countdown.
 */
using System;

[Serializable]
public class SpeedMatch : INotifyRaceHander
{
	private int mRank;
	
	public SpeedMatch(  ) : base(  )
	{
	}

	public virtual  void  InitRace(  )
	{
		// Reset so each new race numbers its finishers from 0.
		mRank = 0;
		G.PlayerMgr.SetPlayerCount( PlayerData.PLAYER_COUNT );
		G.PlayerMgr.InitPlayer( G.LevelMgr.GetCurrentLevel().GetStartpointList() );
		G.RhMgr.ReadyNewRace( this );
		G.RhMgr.InitAllPlayerRace();
		G.RaceMgr.RaceInit( 2 );
		G.ShadowRec.StartRecord( (int)RepType.Race, G.GetLevel() );
	}

	public virtual  void  BeginMatch(  )
	{
		G.RhMgr.BeginRace();
	}

	public virtual  void  FixedUpdate( float  deltaTime  )
	{
		G.RhMgr.Update( deltaTime );
		G.ShadowRec.Record( deltaTime );
		G.RaceMgr.Update( deltaTime );
	}

	public virtual  void  OnRaceNewLap( NPC player  )
	{
		if ( player.GetIndex() == PlayerData.PLAYER_INDEX )
		{
			int lap = player.GetRaceInfo().GetCurLap();
			if ( lap > 0 && lap <= G.RaceMgr.GetRace().GetTotalLap() )
			{
				G.UiMgr.GetUiPage("UipRoundTips").Show();
			}
		}
	}

	public virtual  void  OnRaceFinish( NPC player  )
	{
		player.GetRaceInfo().SetFinish(true);
		// Ranks are 0-based in finishing order, so the first finisher gets 0. Only the host's rank
		// is passed to the countdown page.
		player.GetRaceInfo().mFinishRank = mRank;
		player.GetRaceInfo().SetTotalFinishTime(G.RaceMgr.GetRace().GetCurrentTime());
		player.StopEffect();
		
		if(!G.UiMgr.GetUiPage("UipEndCountDown").IsVisible())
			G.UiMgr.GetUiPage("UipEndCountDown").Show();
		
		if ( player.GetIndex() == PlayerData.PLAYER_INDEX )
		{
			G.UiMgr.GetUiPage("UipEndCountDown").OnFinish(mRank);
		}
		mRank = mRank + 1;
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
