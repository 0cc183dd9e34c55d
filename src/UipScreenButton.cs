/*
 * Drives the in-race heads-up display: the minimap, speed, rank, lap, timer, points and the pause
 * menu. OnShow builds minimap nodes and tip heads from the player list, and Tick refreshes them
 * every frame. Each tick also ranks the racers by remaining distance and writes the ranks back to
 * their race info. The pause button sets Time.timeScale to 0 and shows the menu buttons. Those
 * buttons either resume, open the settings page, or tear the race down and show the loading page.
 * While the settings page is open, the bHide flag stops the HUD updates until that page closes.
 */
using UnityEngine;

[System.Serializable]
public class UipScreenButton : UiPage, IUiMinMapNotify {
	public UiButton BtnPause;
	public UiBox BGImage;
	public UiButton BtnResume;
	public UiButton BtnRestart;
	public UiButton BtnAbout;
	public UiButton BtnMainmenu;
	public UiSpeed mSpeed;
	public UiMinMap minMap;
	public UiRankNumber mRank;
	public UiRound mLap;
	public UiTimeCount mTime;
	public UiFollowTips mTips;
	public UiBox mPointBox;
	public UiNumber mPoint;
	public Texture2D[] mMiniMap;
	
	/// <summary>
	/// Each racer's minimap icon is loaded from this folder plus the character name.
	/// </summary>
	private readonly string HEAD_PATH = "Textures/Ball/";
	private bool bClick = false;
	private int mOldZOrder;
	private UiPage newPage;
	
	private float dist;
	private bool bHide = false;
	/// <summary>
	/// Starting at -1 means the first computed count always differs, so the host's lap rank is
	/// pushed on the first tick.
	/// </summary>
	private int lastAheadHost = -1;
	
	//create control here
	protected override void CreateChild ()
	{
		AddControl (minMap);
		AddControl (BtnPause);
		AddControl (BGImage);
		AddControl (BtnResume);
		AddControl (BtnRestart);
		AddControl (BtnAbout);
		AddControl (BtnMainmenu);
		AddControl (mSpeed);
		AddControl (mRank);
		AddControl (mLap);
		AddControl (mTime);
		AddControl (mTips);
		AddControl (mPointBox);
		AddControl (mPoint);	
		
		// Registers this page as the minimap's notify target through IUiMinMapNotify.
		minMap.SetNotify(this);
	}
	
	//init status
	protected override void Init()
	{
		minMap.Init();
	}
	
	protected override void OnShow()
	{
		BtnPause.Show ();
		minMap.Show();
				
		//hide button
		BGImage.Hide ();
		BtnResume.Hide ();
		BtnRestart.Hide ();
		BtnAbout.Hide ();
		BtnMainmenu.Hide ();
		// In shadow mode there are no points or rank, so these widgets stay hidden.
		if (G.GetIsShadow()) {
			mPointBox.Hide ();
			mPoint.Hide ();
			mRank.Hide ();
		}else{
			mPointBox.Show ();
			mPoint.Show ();
			mRank.Show ();
		}
		mLap.SetTotalRound ((uint)G.RaceMgr.GetRace().GetTotalLap());
		
		// Every non-null player gets a minimap node, but the host gets no follow tip. A tip's slot
		// is the player index minus 1.
		for (int i = 0 ; i < G.PlayerMgr.GetAllPlayerArray().Length ; i++) {
			NPC play = G.PlayerMgr.GetAllPlayerArray()[i];
			if (play != null) {
				minMap.InitNode(ObjectLoader.LoadTexture2D(HEAD_PATH + play.GetCharacterName()), play.GetPosition(), play.GetIndex());
				if (play == G.PlayerMgr.GetHostPlayer())
					continue;
				mTips.SetHead(play.GetCharacterName(), play.GetIndex() - 1);
			}
		}
		
		// The level is 1-based and the array is 0-based, so level 1 uses element 0.
		minMap.SetTexture(mMiniMap[G.GetLevel() - 1]);
		bHide = false;
	}
	
	protected override void OnHide()
	{
	}
	
	protected override void Tick(float deltaTime)
	{
		// bHide is set by GotoSettings, and while it is set the HUD updates are skipped.
		if (!bHide) {
			int i;
			int aheadHost = 0;
			int aheadE1 = 0;
			int aheadE2 = 0;
			int aheadE3 = 0;
			int aheadE4 = 0;

			for (i = 0 ; i < G.PlayerMgr.PLAYER_COUNT ; i ++)
				if (G.PlayerMgr.GetAllPlayerArray() != null)
					minMap.UpdatePos(G.PlayerMgr.GetPlayer(i).GetPosition(), i);
			// The displayed speed is the raw speed times 12, truncated to an int; for example,
			// 10.5 shows as 126.
			mSpeed.SetSpeed( (int)(G.PlayerMgr.GetHostPlayer().GetNowSpeed()*12));		
			
			// Ranking is frozen once the host finishes.
			if (!G.PlayerMgr.GetHostPlayer().GetRaceInfo().IsFinish( )) {			
				for (i = 0; i < G.PlayerMgr.PLAYER_COUNT ; i++) {
					// Player 0 is visited first, so its remaining distance is in dist before the
					// others are compared. A player ahead has either finished or has less distance
					// left; an equal distance does not count. Example: host 300 left, rivals 200,
					// 400 and finished gives aheadHost 2, so rank 3.
					if (i == 0) 
						dist = G.PlayerMgr.GetPlayer(i).GetRaceInfo().GetRestDistance();
					else if (G.PlayerMgr.GetPlayer(i).GetRaceInfo().IsFinish()) 
						aheadHost++;
					else if(dist > G.PlayerMgr.GetPlayer(i).GetRaceInfo().GetRestDistance())
						aheadHost ++;
				}
				mRank.SetCurRank(aheadHost+1);
				// The race info is written only when the count changes, not every frame.
				if (lastAheadHost != aheadHost) {
					G.PlayerMgr.GetPlayer(0).GetRaceInfo().SetCurLapRank(aheadHost + 1);
					lastAheadHost = aheadHost;
				}
				
				mTips.CalPos();
			}

			//record OtherPlayer Rank
			if (!G.GetIsShadow()) {
				//ME1
				if (!G.PlayerMgr.GetPlayer(1).GetRaceInfo().IsFinish()) {
					var distanceE1 = G.PlayerMgr.GetPlayer(1).GetRaceInfo().GetRestDistance();
					for (i = 0 ; i < G.PlayerMgr.PLAYER_COUNT ; i ++) {
						if (i == 1) continue;
						if (G.PlayerMgr.GetPlayer(i).GetRaceInfo().IsFinish()) 
							aheadE1++;
						else if (distanceE1 > G.PlayerMgr.GetPlayer(i).GetRaceInfo().GetRestDistance())
							aheadE1 ++;						
					}
					G.PlayerMgr.GetPlayer(1).GetRaceInfo().SetCurLapRank(aheadE1 + 1);
				}
				
				//ME2
				if (!G.PlayerMgr.GetPlayer(2).GetRaceInfo().IsFinish()) {
					var distanceE2 = G.PlayerMgr.GetPlayer(2).GetRaceInfo().GetRestDistance();
					for (i = 0 ; i < G.PlayerMgr.PLAYER_COUNT ; i ++){
						if ( i == 2) continue;
						if (G.PlayerMgr.GetPlayer(i).GetRaceInfo().IsFinish())
							aheadE2 ++;
						else if (distanceE2 > G.PlayerMgr.GetPlayer(i).GetRaceInfo().GetRestDistance())
							aheadE2 ++;
					}
					G.PlayerMgr.GetPlayer(2).GetRaceInfo().SetCurLapRank(aheadE2 + 1);
				}
				
				//ME3
				if (!G.PlayerMgr.GetPlayer(3).GetRaceInfo().IsFinish()) {
					var distanceE3 = G.PlayerMgr.GetPlayer(3).GetRaceInfo().GetRestDistance();
					for (i = 0; i < G.PlayerMgr.PLAYER_COUNT ; i ++) {
						if ( i == 3) continue;
						if (G.PlayerMgr.GetPlayer(i).GetRaceInfo().IsFinish())
							aheadE3 ++;
						else if (distanceE3 > G.PlayerMgr.GetPlayer(i).GetRaceInfo().GetRestDistance())
							aheadE3 ++;
					}
					G.PlayerMgr.GetPlayer(3).GetRaceInfo().SetCurLapRank(aheadE3 + 1);
				}
				
				//ME4
				if (!G.PlayerMgr.GetPlayer(4).GetRaceInfo().IsFinish()) {
					var distanceE4 = G.PlayerMgr.GetPlayer(4).GetRaceInfo().GetRestDistance();
					for (i = 0 ; i < G.PlayerMgr.PLAYER_COUNT ; i ++) {
						if ( i == 4) continue;
						if (G.PlayerMgr.GetPlayer(i).GetRaceInfo().IsFinish()) {
							aheadE4 ++;
						}else if (distanceE4 > G.PlayerMgr.GetPlayer(i).GetRaceInfo().GetRestDistance()) {
							aheadE4 ++;
						}
					}
					G.PlayerMgr.GetPlayer(4).GetRaceInfo().SetCurLapRank(aheadE4 + 1);
				}
			}
			
			//race one
			mLap.SetCurRound( (uint)(G.PlayerMgr.GetHostPlayer().GetRaceInfo().GetCurLap() + 1));
			// The timer stops updating after the host finishes, so it keeps showing the final
			// time.
			if (!G.PlayerMgr.GetHostPlayer().GetRaceInfo().IsFinish())			
				mTime.SetTime(G.RaceMgr.GetRace().GetCurrentTime());
				
			mPoint.SetCurValue((uint)G.PlayerMgr.GetHostPlayer().GetPoint());
		}else {
			// Once the settings page has closed, OnActive brings the menu buttons and audio back,
			// and the HUD resumes.
			if (!G.UiMgr.GetUiPage("UipSettings")._isVisible) {
				OnActive();
				bHide = false;
			}
			
		}	
	}
	
	//event handling
	public override void OnButtonClick( UiButton button, int type)
	{
		// Only click type 0 is acted on; other types are ignored.
		if (type == 0)
		{
			if (button == BtnPause)
			{
				Pause(true);
				OpenSetting();
			}else
			if (button == BtnResume)
			{
				Pause(false);
				CloseSetting();
			}else
			if (button == BtnMainmenu)
			{
				Pause(false);
				GotoMainmenu();
			}else
			if (button == BtnRestart)
			{
				Pause(false);
				ReStart();
			}else
			if (button == BtnAbout)
			{
				// The game stays paused while the settings page is open; resuming happens later
				// through the Resume button.
				Pause(true);
				GotoSettings();
			}			
		}
	}

	/// <summary>
	/// Ends the race and hides every in-race page. It then releases the minimap nodes and map,
	/// shows the loading page and moves this page above it.
	/// </summary>
	private void ReStart()
	{
		G.RhMgr.EndRace();
		newPage = G.UiMgr.GetUiPage("UipLoading");
		if (newPage)
		{
			this.Hide();
			G.UiMgr.GetUiPage("UipControl").Hide();
			G.UiMgr.GetUiPage("UipReverse").Hide();
			G.UiMgr.GetUiPage("UipTimeCountDown").Hide();
			G.UiMgr.GetUiPage("UipEndCountDown").Hide();
			G.UiMgr.GetUiPage("UipPointResult").Hide();
			G.UiMgr.GetUiPage("UipShadowResult").Hide();
			mTips.HideHead();
			minMap.ReleaseNode();
			G.MapMgr.Release();
			newPage.Show();
			FadePage(newPage);
		}
	}

	private void Pause(bool bClick)
	{
		
		BtnPause.Enable(!bClick);
		// A time scale of 0 freezes time-based updates; 1 restores normal speed.
		Time.timeScale = bClick ? 0 : 1;
	}
	
	private void OpenSetting()
	{
		BGImage.Show ();
		BtnResume.Show ();
		BtnRestart.Show ();
		BtnAbout.Show ();
		BtnMainmenu.Show ();
	}
	
	private void CloseSetting()
	{
		BGImage.Hide ();
		BtnResume.Hide ();
		BtnRestart.Hide ();
		BtnAbout.Hide ();
		BtnMainmenu.Hide ();
	}
	
	private void GotoMainmenu()
	{
		G.RhMgr.EndRace();
		newPage = G.UiMgr.GetUiPage("UipLoading");
		if (newPage)
		{
			this.Hide();
			G.UiMgr.GetUiPage("UipControl").Hide();
			G.UiMgr.GetUiPage("UipReverse").Hide();
			G.UiMgr.GetUiPage("UipTimeCountDown").Hide();
			G.UiMgr.GetUiPage("UipEndCountDown").Hide();
		
			G.UiMgr.GetUiPage("UipPointResult").Hide();
			G.UiMgr.GetUiPage("UipShadowResult").Hide();
			mTips.HideHead();
			minMap.ReleaseNode();
			G.MapMgr.Release();
			// Unlike ReStart, this path also resets the level to 0 and clears the play flag.
			G.SetLevel(0);
			GameParam.GAME_PLAY = false;
			newPage.Show();
			FadePage(newPage);
		}	
	}

	private void GotoSettings()
	{
		newPage = G.UiMgr.GetUiPage("UipSettings");
		if (newPage){
			HideControl();
			newPage.Show();
			bHide = true;
		}
	}
	
	/// <summary>
	/// Places this page one z-order step above the given page, keeping the previous order in
	/// mOldZOrder.
	/// </summary>
	private void FadePage(UiPage next)
	{
		//background change page
		mOldZOrder = GetZOrder();
		SetZOrder(next.GetZOrder()+1);
	}
	
	public virtual void Waring(MapNode mapnode) {
	}
	
	/// <summary>
	/// BGImage is left visible behind the settings page.
	/// </summary>
	private void HideControl() {
		BtnResume.Hide ();
		BtnRestart.Hide ();
		BtnAbout.Hide ();
		BtnMainmenu.Hide ();
	}
	
	protected override void OnActive() {
		BtnResume.Show ();
		BtnRestart.Show ();
		BtnAbout.Show ();
		BtnMainmenu.Show ();

		if (GameParam.MUSIC_ON)
			G.BgMPlayerMgr.Play((ESndBgMusic)(Time.frameCount % 2 + 1));
		G.PlayerMgr.GetHostPlayer().SetSound(GameParam.SOUND_ON);
		
	}
}
