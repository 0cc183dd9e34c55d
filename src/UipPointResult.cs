/*
 * Shows the end-of-race results in two steps. OnShow ranks every player, fills the per-rank rows
 * with names and times, saves the host's new best time and best score, and works out race points
 * and unlocks. The first tap goes through OnButtonClick and DoButtonAction to the score view in
 * ShowPoint, and the next tap leaves for the loading page through GotoMainMenu. CreateChild must
 * run first, because it builds the rows that OnShow indexes by finish rank. bPointShown and
 * bUnLock carry state from OnShow to the tap handlers.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class UipPointResult : UiPage
{
	public UiBox mBG;
	public UiBox mUnlockTitle;
	public UiBox mRank;
	public UiRect rectTime;
	public UiOffset offsetTime;
	public UiTimeCount mTimeCount;
	public UiTimeCount[] mTimeCounts;

	public UiBox mLock;
	
	public UiButton mNext;
	
	public UiRect rectName;
	public UiOffset offsetName;
	public UiBox[] mNames;
	
	public UiRect rectPoint;
	public UiOffset offsetPoint;
	public UiNumber mnPoint;
	public UiNumber[] mPoints;
	
	public UiBox mMyRank;
	
	public UiRect rectUnFinish;
	public UiOffset offsetUnFinish;
	public UiBox[] mUnFinish;
	
	public UiOffset offsetPlayerBG;
	public UiBox mPlayerBG;
	
	public Texture2D	texUnFinish;
	
	public Texture2D[]	texName;
	public Texture2D[]	texRank;
	public Texture2D[]	texBG;
	public Texture2D[]	texUnlock;
	public Texture2D[]	texLock;
	
	private int mOldZOrder;
	private bool bUnLock;
	/// <summary>
	/// Score needed to unlock the next map, indexed by the current map number minus one; for
	/// example, map 2 needs 190.
	/// </summary>
	private readonly System.Collections.ArrayList unlockMapArray = new System.Collections.ArrayList(new int[]{180, 190, 250, 285, 310, 310});
	/// <summary>
	/// Score needed to unlock the boat that has the current map's number; only maps 1 to 4 have an
	/// entry, which matches the range check in CheckUnLock.
	/// </summary>
	private readonly System.Collections.ArrayList unlockBoatArray = new System.Collections.ArrayList(new int[]{180, 190, 250, 285});
	private bool bPointShown;
	// The host's highlight row as the scene places it, before OnShow moves it to the host's rank.
	private int mPlayerBGY;

	
	protected override void CreateChild()
	{
		AddControl(mNext);
		AddControl(mBG);
		
		AddControl(mPlayerBG);
		// Kept as a fixed base because OnShow moves the box on every show; reading its current y
		// there would add the rank offset again.
		mPlayerBGY = (int)mPlayerBG.GetRect().y;
		
		AddControl(mUnlockTitle);
		
		AddControl(mRank);
		AddControl(mMyRank);
		AddControl(mLock);
		
		for(int i=0; i<mTimeCounts.Length; ++i)
		{
			mTimeCounts[i] = new UiTimeCount();
			mTimeCounts[i].CopyTexture(mTimeCount);
			mTimeCounts[i].SetRect(rectTime.x+offsetTime.x, rectTime.y+offsetTime.y*i, rectTime.width, rectTime.height);
			AddControl(mTimeCounts[i]);
			mTimeCounts[i].SetTime(-1);
		}	
		
		for(int i=0; i<mNames.Length; ++i)
		{
			mNames[i] = new UiBox();
			mNames[i].SetRect(rectName.x+offsetName.x, rectName.y+offsetName.y*i, rectName.width, rectName.height);
			AddControl(mNames[i]);	
		}
		
		for(int i=0; i<mPoints.Length; ++i)
		{
			mPoints[i] = new UiNumber();
			mPoints[i].CopyTexture(mnPoint);
			// The rows hold race points, the host's own points and their total; the total row gets
			// an extra 30 pixels of gap.
			mPoints[i].SetRect(rectPoint.x+offsetPoint.x, rectPoint.y+(offsetPoint.y*i)+(i==2?30:0), rectPoint.width, rectPoint.height);
			AddControl(mPoints[i]);
		}
		
		for(int i=0; i<mUnFinish.Length; ++i)
		{
			mUnFinish[i] = new UiBox();
			mUnFinish[i].SetTexture(texUnFinish);
			mUnFinish[i]._drawType=TexDrawType.Stretch;
			mUnFinish[i].SetRect(rectUnFinish.x+offsetUnFinish.x, rectUnFinish.y+offsetUnFinish.y*i, rectUnFinish.width, rectUnFinish.height);
			AddControl(mUnFinish[i]);
		}
		
		Hide();
	}
	
	protected override void Init()
	{
	}
	
	protected override void OnShow()
	{
		bPointShown = false;
		mBG.Show();
		mUnlockTitle.Hide();
		mRank.Show();
		mMyRank.Hide();
		mLock.Hide();
		mPlayerBG.Show();
		
		int i=0, finishCounter=0;
		
		mBG.SetTexture(texBG[0]);
		
		// hide button
		G.UiMgr.GetUiPage("UipScreenButton").Hide();
		G.UiMgr.GetUiPage("UipControl").Hide();
		G.UiMgr.GetUiPage("UipTapToContinue").Show();
		
		// set finish counter
		for(i=0; i<PlayerData.PLAYER_COUNT; ++i)
		{
			// Finished players are expected to already hold the ranks 0 to finishCounter-1; the
			// next loop places unfinished players after them.
			if(G.PlayerMgr.GetPlayer((ENUM_PLAYER_ID)i).GetRaceInfo().IsFinish())
				++finishCounter;			
		}
		
		// set finish rank
		for(i=0; i<PlayerData.PLAYER_COUNT; ++i)
		{
			if(!G.PlayerMgr.GetPlayer((ENUM_PLAYER_ID)i).GetRaceInfo().IsFinish())
			{
				// Unfinished players take the following ranks in player index order; with two
				// finishers, unfinished players 1 and 3 become ranks 2 and 3.
				G.PlayerMgr.GetPlayer((ENUM_PLAYER_ID)i).GetRaceInfo().mFinishRank = finishCounter++;
			}
		}
		
		// show timecounts
		for(i=0; i<PlayerData.PLAYER_COUNT; ++i)
		{
			// The rank, not the player index, picks the row, so rows appear in finishing order;
			// each rank must stay below the row array lengths.
			int j = G.PlayerMgr.GetPlayer((ENUM_PLAYER_ID)i).GetRaceInfo().mFinishRank;
			mTimeCounts[j].Show();
			// Player 0 always uses name texture 5, and every other player uses the entry at its
			// character name's enum value.
			mNames[j].Show();
			
			if(G.PlayerMgr.GetPlayer((ENUM_PLAYER_ID)i).GetRaceInfo().IsFinish())
			{
				mTimeCounts[j].SetTime(G.PlayerMgr.GetPlayer((ENUM_PLAYER_ID)i).GetRaceInfo().GetTotalFinishTime());
				mUnFinish[j].Hide();
			}
			else
			{
				mTimeCounts[j].Hide();
				mUnFinish[j].Show();
			}
			
			// set name texture
			if(i==0)
				mNames[j].SetTexture(texName[5]);
			else
				mNames[j].SetTexture(texName[(int)G.PlayerMgr.GetPlayer((ENUM_PLAYER_ID)i).GetCharacterName()]);			
		}
		
		// hide npc default point
		for(i=0; i<mPoints.Length; ++i)
		{
			mPoints[i].Hide();
		}
		
		// set playerBG position
		mPlayerBG.SetPos((int)mPlayerBG.GetRect().x,mPlayerBGY+G.PlayerMgr.GetHostPlayer().GetRaceInfo().mFinishRank*offsetPlayerBG.y);
		
		// player record BestTime
		LevelData ld = G.LevelMgr.GetLevelData(G.GetLevel()-1);
		// Level data is indexed from zero, while the saving calls take the level number. A best
		// time of -1 counts as no record, so any finish is saved; otherwise only a strictly faster
		// time is saved. Saving stores the time, finishes and saves the shadow replay, and updates
		// the cached level data. Every other case clears the replays being recorded.
		if(ld.nBestTime != -1)
		{
			if(G.PlayerMgr.GetHostPlayer().GetRaceInfo().IsFinish() && G.PlayerMgr.GetHostPlayer().GetRaceInfo().GetTotalFinishTime() < ld.nBestTime)
				{
					G.PlayerPreMgr.SetMapBestTime(G.GetLevel(), G.PlayerMgr.GetHostPlayer().GetRaceInfo().GetTotalFinishTime());
					G.ShadowRec.FinishRecord(G.GetLevel());
					G.ShadowRec.SaveRep(G.GetLevel());
					ld.nBestTime = G.PlayerMgr.GetHostPlayer().GetRaceInfo().GetTotalFinishTime();
				}
				else
					G.ShadowRec.ClearActingReps ();
		}
		else
		{
			if(G.PlayerMgr.GetHostPlayer().GetRaceInfo().IsFinish())
			{
				G.PlayerPreMgr.SetMapBestTime(G.GetLevel(), G.PlayerMgr.GetHostPlayer().GetRaceInfo().GetTotalFinishTime());
				G.ShadowRec.FinishRecord(G.GetLevel());
				G.ShadowRec.SaveRep(G.GetLevel());
				ld.nBestTime = G.PlayerMgr.GetHostPlayer().GetRaceInfo().GetTotalFinishTime();
			}
			else
				G.ShadowRec.ClearActingReps ();
		}

		// point
		if(G.PlayerMgr.GetHostPlayer().GetRaceInfo().IsFinish())
		{
			// Race points come from a table keyed by level and host rank, and ranks 3 and below
			// share the last value; for example, level 3 at rank 1 gives 170.
			int GameLevel = G.GetLevel();
			if(GameLevel == 1)
			{
				if(G.PlayerMgr.GetHostPlayer().GetRaceInfo().mFinishRank == 0)
					mPoints[0].SetCurValue(150);
				else if(G.PlayerMgr.GetHostPlayer().GetRaceInfo().mFinishRank == 1)
					mPoints[0].SetCurValue(130);
				else if(G.PlayerMgr.GetHostPlayer().GetRaceInfo().mFinishRank == 2)
					mPoints[0].SetCurValue(110);
				else
					mPoints[0].SetCurValue(100);		
			}
			else if(GameLevel == 2)
			{
				if(G.PlayerMgr.GetHostPlayer().GetRaceInfo().mFinishRank == 0)
					mPoints[0].SetCurValue(150);
				else if(G.PlayerMgr.GetHostPlayer().GetRaceInfo().mFinishRank == 1)
					mPoints[0].SetCurValue(130);
				else if(G.PlayerMgr.GetHostPlayer().GetRaceInfo().mFinishRank == 2)
					mPoints[0].SetCurValue(110);
				else
					mPoints[0].SetCurValue(100);
			}
			else if(GameLevel == 3)
			{
				if(G.PlayerMgr.GetHostPlayer().GetRaceInfo().mFinishRank == 0)
					mPoints[0].SetCurValue(200);
				else if(G.PlayerMgr.GetHostPlayer().GetRaceInfo().mFinishRank == 1)
					mPoints[0].SetCurValue(170);
				else if(G.PlayerMgr.GetHostPlayer().GetRaceInfo().mFinishRank == 2)
					mPoints[0].SetCurValue(140);
				else
					mPoints[0].SetCurValue(120);
			}
			else if(GameLevel == 4)
			{
				if(G.PlayerMgr.GetHostPlayer().GetRaceInfo().mFinishRank == 0)
					mPoints[0].SetCurValue(230);
				else if(G.PlayerMgr.GetHostPlayer().GetRaceInfo().mFinishRank == 1)
					mPoints[0].SetCurValue(170);
				else if(G.PlayerMgr.GetHostPlayer().GetRaceInfo().mFinishRank == 2)
					mPoints[0].SetCurValue(140);
				else
					mPoints[0].SetCurValue(120);
			}
			else if(GameLevel == 5)
			{
				if(G.PlayerMgr.GetHostPlayer().GetRaceInfo().mFinishRank == 0)
					mPoints[0].SetCurValue(250);
				else if(G.PlayerMgr.GetHostPlayer().GetRaceInfo().mFinishRank == 1)
					mPoints[0].SetCurValue(210);
				else if(G.PlayerMgr.GetHostPlayer().GetRaceInfo().mFinishRank == 2)
					mPoints[0].SetCurValue(180);
				else
					mPoints[0].SetCurValue(160);
			}
			else if(GameLevel == 6)
			{
				if(G.PlayerMgr.GetHostPlayer().GetRaceInfo().mFinishRank == 0)
					mPoints[0].SetCurValue(260);
				else if(G.PlayerMgr.GetHostPlayer().GetRaceInfo().mFinishRank == 1)
					mPoints[0].SetCurValue(200);
				else if(G.PlayerMgr.GetHostPlayer().GetRaceInfo().mFinishRank == 2)
					mPoints[0].SetCurValue(180);
				else
					mPoints[0].SetCurValue(160);
			}
			else if(GameLevel == 7)
			{
				if(G.PlayerMgr.GetHostPlayer().GetRaceInfo().mFinishRank == 0)
					mPoints[0].SetCurValue(270);
				else if(G.PlayerMgr.GetHostPlayer().GetRaceInfo().mFinishRank == 1)
					mPoints[0].SetCurValue(220);
				else if(G.PlayerMgr.GetHostPlayer().GetRaceInfo().mFinishRank == 2)
					mPoints[0].SetCurValue(200);
				else
					mPoints[0].SetCurValue(180);
			}
			
			// With 170 race points and a GetPoint of 40, the total row shows 210.
			mPoints[1].SetCurValue((uint)G.PlayerMgr.GetHostPlayer().GetPoint());
			GameParam.SetWin (G.PlayerMgr.GetHostPlayer().GetRaceInfo().IsFinish());
		}
		else
		{
			// A host who did not finish scores 0 in both rows, and CheckUnLock still runs with a
			// total of 0.
			mPoints[0].SetCurValue(0);
			mPoints[1].SetCurValue(0);
		}
		
		mPoints[2].SetCurValue(mPoints[0].GetCurValue() + mPoints[1].GetCurValue());
		
		// This must run before the score view, because ShowPoint reads bUnLock and shows the title
		// texture that CheckUnLock picks.
		bUnLock = CheckUnLock(G.GetLevel(), (int)mPoints[2].GetCurValue());
		
		// The best score is raised only when it is strictly beaten, both in the saved preferences
		// and in the cached level data.
		if((int)mPoints[2].GetCurValue() > ld.nBestPoint)
		{
			G.PlayerPreMgr.SetMapBestPoint(G.GetLevel(), (int)mPoints[2].GetCurValue());
			ld.nBestPoint = (int)(mPoints[2].GetCurValue());
		}
		
		// sound
		if (GameParam.SOUND_ON)
		if(G.PlayerMgr.GetHostPlayer().GetRaceInfo().mFinishRank == 0)
			G.SoundMgr.PlaySound(ESndGameSound.Win);
		else
			G.SoundMgr.PlaySound(ESndGameSound.Lost);
	}
	
	protected override void OnHide()
	{
		
	}
	
	protected override void Tick(float deltaTime)
	{

	}
	
	public override void OnButtonClick(UiButton button, int type)
	{
		if(type == 0)
			DoButtonAction(button);
	}
	
	/// <summary>
	/// bPointShown is cleared in OnShow and set by ShowPoint, so the taps go list, then score, then
	/// main menu.
	/// </summary>
	private void DoButtonAction(UiControl button)
	{
		if(bPointShown)
			GotoMainMenu();
		else
			ShowPoint();
	}
	
	private void GotoMainMenu()
	{
		// If the loading page is missing, only the tap prompt is hidden and the level is reset,
		// and this page stays on screen.
		UiPage page = G.UiMgr.GetUiPage("UipLoading");
		// Hide button
		G.UiMgr.GetUiPage("UipTapToContinue").Hide();
		G.SetLevel(0);
		
		if(page!=null)
		{
			Hide();
			G.UiMgr.GetUiPage("UipScreenButton").Hide();
			G.UiMgr.GetUiPage("UipControl").Hide();
			G.UiMgr.GetUiPage("UipReverse").Hide();
			G.UiMgr.GetUiPage("UipTimeCountDown").Hide();
			G.UiMgr.GetUiPage("UipEndCountDown").Hide();
			G.MapMgr.Release();
			
			page.Show();
			FadePage (page);
	
			GameParam.GAME_PLAY = true;
		}
		
	}
	
	private void ShowPoint()
	{		
		mUnlockTitle.Hide();
		mRank.Hide();
		mMyRank.Show();
		mPlayerBG.Hide();
		
		// The host's rank indexes texRank, so there must be one texture for each possible rank.
		mMyRank.SetTexture(texRank[G.PlayerMgr.GetHostPlayer().GetRaceInfo().mFinishRank]);
		
		int i=0;
		
		for(i=0; i<PlayerData.PLAYER_COUNT; ++i)
		{
			mTimeCounts[i].Hide();
			mNames[i].Hide();
			mUnFinish[i].Hide();
		}		
		
		for(i=0; i<mPoints.Length; ++i)
			mPoints[i].Show();
		
		if(bUnLock)
			mUnlockTitle.Show();
		
		int gameLevel = G.GetLevel();
		// Index gameLevel is the map after the one just raced. If that map is still locked, its
		// lock texture shows on background 1. Otherwise the background depends on whether this
		// race unlocked something. The last map always gets background 2.
		if(gameLevel < PlayerData.MAX_MAP)
			if(G.LevelMgr.GetLevelData(gameLevel).bIsLock)
			{
				mLock.SetTexture(texLock[gameLevel-1]);
				mLock.Show();
				mBG.SetTexture(texBG[1]);
			}
			else
			{
				if(bUnLock)
					mBG.SetTexture(texBG[1]);
				else
					mBG.SetTexture(texBG[2]);				
			}
		else
			mBG.SetTexture(texBG[2]);
		
		bPointShown = true;
	}
	
	private void FadePage(UiPage next)
	{

	}
	
	private bool CheckUnLock(int mapId, int point)
	{
		bool unlock = false;
		
	#region MAP UNLOCK
		// For map 2 with 195 points, UNLOCK_MAP becomes at least 3 and is saved; it is never
		// lowered.
		if(mapId < PlayerData.MAX_MAP && point >= System.Convert.ToInt32(unlockMapArray[mapId-1]))
		{
			PlayerData.UNLOCK_MAP = Mathf.Max(mapId+1, PlayerData.UNLOCK_MAP);
			G.PlayerPreMgr.SetMapLock(PlayerData.UNLOCK_MAP);
			
			// This clears the lock on the first still-locked map among the first UNLOCK_MAP
			// entries and then stops. unlock ends true only when such a map is found.
			for(int i=0; i<PlayerData.UNLOCK_MAP; ++i)
			{
				if(G.LevelMgr.GetLevelData(i).bIsLock)
				{
					G.LevelMgr.GetLevelData(i).bIsLock = false;
					unlock = true;
					break;
				}
				else
					unlock = false;
			}
			
			
			// The title texture is set whenever the threshold is met, even when unlock comes back
			// false.
			mUnlockTitle.SetTexture(texUnlock[mapId-1]);
			
		}
	#endregion
		
	#region BOAT UNLOCK
		// The boat unlock does not affect the returned flag. The garage tip is raised only when
		// the saved boat lock read 0 before this call.
		if(mapId > 0 && mapId < 5 && point >= System.Convert.ToInt32(unlockBoatArray[mapId-1]))
		{
			if(G.PlayerPreMgr.GetBoatLock(mapId) == 0)
				PlayerData.GARAGE_TIP = true;
			G.PlayerPreMgr.SetBoatLock(mapId);
			G.BoatDataMgr.GetBoatData(mapId).bIsLock = false;
		}
	#endregion
		
		return unlock;
	}
	
	public override void Main()
	{
	}
}
