/*
 * Result page for a shadow (time-trial) race, compared against the level's stored best time.
 * OnShow hides the race HUD and decides win or loss, then picks the matching textures. A win saves
 * the replay, records the new best time in both preferences and level data, and plays the win
 * sound. The Yes button restarts through the loading page and No returns to the main menu; both
 * release the map and clear the acting replays.
 */
using UnityEngine;

[System.Serializable]
public class UipShadowResult : UiPage {
	public UiBox mBG;
	public UiBox mResult;
	public UiBox mSave;
	
	public UiTimeCount mMyTime;
	public UiTimeCount mBestTime;
	
	public UiButton mYes;
	public UiButton mNo;
	
	public Texture2D[] texSave;
	public Texture2D[] texResult;
	
	private int mOldZOrder;
	
	protected override void CreateChild() {
		AddControl(mBG);
		AddControl(mResult);
		AddControl(mSave);
		AddControl(mMyTime);
		AddControl(mBestTime);
		AddControl(mYes);
		AddControl(mNo);
		
		Hide ();
	}
	
	protected override void Tick(float deltaTime) {

	}
	
	protected override void Init() {
		// -1 is used as the "no time" value throughout this page.
		mMyTime.SetTime(-1);
		mBestTime.SetTime(-1);
	}
	
	protected override void OnShow() {
		bool isWin = false;
		int curLv = G.GetLevel();
		// Level data is 0-based while G.GetLevel is 1-based.
		LevelData ld = G.LevelMgr.GetLevelData(curLv-1);
		
		G.UiMgr.GetUiPage("UipScreenButton").Hide();
		G.UiMgr.GetUiPage("UipControl").Hide();
		
		// A best time of -1 means none is recorded, so any finish wins. Otherwise the finish time
		// must be strictly lower than the best.
		if (ld.nBestTime == -1) {
			if (G.PlayerMgr.GetHostPlayer().GetRaceInfo().IsFinish())
				isWin = true;
		}else{
			if (G.PlayerMgr.GetHostPlayer().GetRaceInfo().IsFinish()) 
				isWin = (G.PlayerMgr.GetHostPlayer().GetRaceInfo().GetTotalFinishTime() < ld.nBestTime);
		}
		
		// Element 0 of each texture array is the win image and element 1 the loss image.
		mResult.SetTexture(texResult[(isWin)?0:1]);
		mSave.SetTexture(texSave[(isWin)?0:1]);
		
		// The best time is shown before it is updated, so the screen shows the previous record
		// next to the new time.
		mBestTime.SetTime(ld.nBestTime);
			
		GameParam.GAME_PLAY = true;
		
		if (isWin) {
			//to Save Reps
			SaveRecord(curLv);
			
			LevelData LV = G.LevelMgr.GetLevelData(G.GetLevel()-1);
			G.PlayerPreMgr.SetMapBestTime(G.GetLevel(), G.PlayerMgr.GetHostPlayer().GetRaceInfo().GetTotalFinishTime() );
			G.ShadowRec.FinishRecord(G.GetLevel());
			G.ShadowRec.SaveRep(G.GetLevel());
			// The in-memory level data gets the new best, so the next OnShow compares against it.
			LV.nBestTime = G.PlayerMgr.GetHostPlayer().GetRaceInfo().GetTotalFinishTime();

			mMyTime.SetTime(G.PlayerMgr.GetHostPlayer().GetRaceInfo().GetTotalFinishTime());
			
			if (GameParam.SOUND_ON) G.SoundMgr.PlaySound(ESndGameSound.Win);
			GameParam.SetWin(true);
		}else
		{
			// A host that did not finish shows -1 instead of a time.
			if (!G.PlayerMgr.GetHostPlayer().GetRaceInfo().IsFinish()) 
				mMyTime.SetTime(-1);
			else
				mMyTime.SetTime(G.PlayerMgr.GetHostPlayer().GetRaceInfo().GetTotalFinishTime());

			if (GameParam.SOUND_ON) G.SoundMgr.PlaySound(ESndGameSound.Lost);
		}
		
	}

	protected override void OnHide() {

	}
	
	private void SaveRecord(int mapIndex)
	{
		G.ShadowRec.FinishRecord (mapIndex);
		G.ShadowRec.FinishPlay (mapIndex);
		G.ShadowRec.SaveRep (mapIndex);
	}
		
	/// <summary>
	/// Unlike GotoMainMenu, this calls EndRace before hiding the pages, and it keeps the current
	/// level.
	/// </summary>
	private void Restart() {
		G.RhMgr.EndRace();
		UiPage newPage = G.UiMgr.GetUiPage("UipLoading");
		if (newPage)
		{
			this.Hide();
			G.UiMgr.GetUiPage("UipScreenButton").Hide();
			G.UiMgr.GetUiPage("UipControl").Hide();
			G.UiMgr.GetUiPage("UipReverse").Hide();
			G.UiMgr.GetUiPage("UipTimeCountDown").Hide();
			G.UiMgr.GetUiPage("UipEndCountDown").Hide();
		
			G.MapMgr.Release();
			G.ShadowRec.ClearActingReps();
			newPage.Show();
			FadePage(newPage);
		}		
	}
	
	private void GotoMainMenu() {
		UiPage newPage = G.UiMgr.GetUiPage("UipLoading");
		if (newPage)
		{
			this.Hide();
			G.UiMgr.GetUiPage("UipScreenButton").Hide();
			G.UiMgr.GetUiPage("UipControl").Hide();
			G.UiMgr.GetUiPage("UipReverse").Hide();
			G.UiMgr.GetUiPage("UipTimeCountDown").Hide();
			G.UiMgr.GetUiPage("UipEndCountDown").Hide();		
		
			G.MapMgr.Release();
			G.ShadowRec.ClearActingReps();
			// Level 0 marks that no race level is selected.
			G.SetLevel(0);
			newPage.Show();
			FadePage(newPage);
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
	
	//event handling
	public override void OnButtonClick( UiButton button, int type)
	{
		if (type == 0)
		{			
			DoButtonAction(button);
		}
	}
	
	/// <summary>
	/// Yes restarts the same level; No goes to the main menu.
	/// </summary>
	private void DoButtonAction(UiControl button)
	{
		if (button == mYes)
		{
			Restart();
		}else
		if (button == mNo)
		{
			GotoMainMenu();
		}
	}
}
