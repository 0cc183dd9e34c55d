/*
 * Plays ghost mode on map 1 through the menus. A first run is driven to the finish while
 * DriveToFinish records the host's position at each whole second of race time, and the next run
 * checks that the ghost, player 1 as a ShadowPlayer, passes those positions. WaitFor polls up to
 * 600 times 0.1 s until a page both exists and is visible. The result page's texture names the
 * outcome: texResult0 after a winning first run, texResult1 once the clock has passed the stored
 * best.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ShadowTests : GameTest
{
	static NPC Ghost { get { return G.PlayerMgr.GetPlayer(1); } }

	static void ShadowOnMap1() { RaceFromMenu("mBtnShadowMode"); }

	static void WaitFor(string page)
	{
		for (int i = 0; i < 600 && !(G.UiMgr.GetUiPageOnly(page) && G.UiMgr.GetUiPageOnly(page).IsVisible()); i++) Wait(0.1f);
	}

	static string Result { get { return Texture(Page<UipShadowResult>().mResult); } }

	// Positions of the host by whole seconds of race time, while it drives the course to the finish.
	static Dictionary<int, Vector3> DriveToFinish()
	{
		Dictionary<int, Vector3> path = new Dictionary<int, Vector3>();
		Drive(120, () =>
		{
			int s = (int)G.RaceMgr.GetRace().GetCurrentTime();
			// Only the first position seen in each whole second is kept, so path[s] is where the
			// host was as second s began.
			if (!path.ContainsKey(s)) path[s] = Host.GetPosition();
			return Host.GetRaceInfo().IsFinish();
		});
		return path;
	}

	[Fact]
	public void FirstShadowRunWinsAndTheNextRacesItsGhostAlongItsPath()
	{
		ToMainMenu();
		ShadowOnMap1();
		Assert.IsType<ShadowPlayer>(Ghost);
		UipScreenButton hud = Page<UipScreenButton>();
		// In ghost mode, the HUD hides both the points and the rank.
		Assert.False(hud.mPoint._isVisible || hud.mRank._isVisible);
		Dictionary<int, Vector3> path = DriveToFinish();
		WaitFor("UipShadowResult");
		Assert.Equal(Host.GetRaceInfo().GetTotalFinishTime(), PlayerPrefs.GetFloat("MapTime1"));
		Assert.Equal("texResult0", Result);
		Assert.True(System.IO.File.Exists(System.IO.Path.Combine(DataDir, "Rep1")));
		Click("UipShadowResult", "mNo");
		WaitFor("UipMapSelect");
		Assert.Equal(0, Application.loadedLevel);
		ShadowOnMap1();
		for (int s = 5; s <= 40; s += 5)
		{
			while (G.RaceMgr.GetRace().GetCurrentTime() < s) Wait(0.02f);
			// Waits until race time reaches each 5 s mark up to 40, then requires the ghost to be
			// within 3 units of where the host was at that second.
			Assert.True((Ghost.GetPosition() - path[s]).magnitude < 3, s + ": " + Ghost.GetPosition() + " " + path[s]);
		}
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ClockPastTheBestTimeLosesAndYesRacesTheGhostAgain()
	{
		ToMainMenu();
		ShadowOnMap1();
		DriveToFinish();
		WaitFor("UipShadowResult");
		float best = PlayerPrefs.GetFloat("MapTime1");
		Click("UipShadowResult", "mYes");
		// After Yes, the first loop waits for the finished race to stop counting as begun, and the
		// second waits for the new race to begin.
		for (int i = 0; i < 100 && G.RhMgr.IsBeginRace(); i++) Wait(0.1f);
		for (int i = 0; i < 100 && !G.RhMgr.IsBeginRace(); i++) Wait(0.1f);
		WaitFor("UipEndCountDown");
		// The end countdown appears only once the clock has reached the stored best; the host is
		// not driven in this run.
		Assert.True(G.RaceMgr.GetRace().GetCurrentTime() >= best);
		WaitFor("UipShadowResult");
		Assert.Equal("texResult1", Result);
		Assert.Equal(best, PlayerPrefs.GetFloat("MapTime1"));
		Click("UipShadowResult", "mYes");
		for (int i = 0; i < 100 && G.RhMgr.IsBeginRace(); i++) Wait(0.1f);
		for (int i = 0; i < 100 && !G.RhMgr.IsBeginRace(); i++) Wait(0.1f);
		Vector3 start = Ghost.GetPosition();
		Wait(3);
		// In the third run the ghost covers more than 20 units in 3 s.
		Assert.True((Ghost.GetPosition() - start).magnitude > 20);
		Assert.Empty(Engine.Errors);
	}
}
