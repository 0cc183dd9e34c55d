/*
 * Drives race mode on map 1 end to end through the game's own menus, simulated keys and game time,
 * then checks boats, HUD pages, sounds, saved PlayerPrefs and the replay file. Most tests reach a
 * running race through RaceOnMap1; the countdown test spells out the same clicks so it can look at
 * the countdown itself. Private state, such as the countdown's texture index or the host's prev
 * value, is read through Field, and SetPoint writes NPC.mPoint by reflection so the results page
 * can be shown with a chosen score. Every polling loop has an upper count, so a slow load ends in
 * a failed assertion rather than a hang. Several tests finish by asserting that Engine.Errors is
 * empty.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class RaceTests : GameTest
{
	// From the main menu: Race, map 1, Start, until the countdown has started the race.
	static void RaceOnMap1()
	{
		ToMainMenu();
		RaceFromMenu("mBtnRaceMode");
	}

	[Fact]
	public void CountdownHoldsTheBoatsThenStartsTheRace()
	{
		ToMainMenu();
		Click("UipMainMenu", "mBtnRaceMode");
		Click("UipMapSelect", "mBtnStart");
		// Polls at most 100 times 0.1 s for scene 1 to load and then for the countdown page to
		// appear. The start position is taken only once the countdown is showing, so it is the
		// position the countdown must hold.
		for (int i = 0; i < 100 && Application.loadedLevel != 1; i++) Wait(0.1f);
		for (int i = 0; i < 100 && !Page<UipTimeCountDown>().IsVisible(); i++) Wait(0.1f);
		Vector3 start = Host.GetPosition();
		// 1.5 s into the countdown the race has not begun, the host has not moved at all (exact
		// Vector3 equality) and the countdown is on texture index 2; 3 s later the race is on.
		Wait(1.5f);
		Assert.False(G.RhMgr.IsBeginRace());
		Assert.Equal(start, Host.GetPosition());
		Assert.Equal(2, (int)Field(Page<UipTimeCountDown>(), "_NowTextureIndex"));
		Wait(3);
		Assert.True(G.RhMgr.IsBeginRace());
		Wait(1);
		// One second of racing must carry the host more than 5 units along +x from where it was
		// held, with no key pressed.
		Assert.True(Host.GetPosition().x > start.x + 5);
		Assert.False(Page<UipTimeCountDown>().IsVisible());
		// Shown again once the race is on, it counts down to the end with the end sound.
		Page<UipTimeCountDown>().Show();
		Wait(0.1f);
		Assert.True(((Sound)Field(Page<UipTimeCountDown>(), "_End")).IsPlaying());
	}

	[Fact]
	public void HostDrivesOnItsOwnSteersByTheArrowsAndEasesOffBackwards()
	{
		RaceOnMap1();
		// After 2 s the host is at speed. Over the next 0.5 s it must cover more than 5 units with
		// no key held, and that displacement is the reference heading for the turn check.
		Wait(2);
		Vector3 a = Host.GetPosition();
		Wait(0.5f);
		Vector3 straight = Host.GetPosition() - a;
		Assert.True(straight.magnitude > 5);
		float pitch = ((AudioSource)Object.FindObjectsOfType(typeof(AudioSource))[0]).pitch;
		Input.SetKey(KeyCode.LeftArrow, true);
		Wait(0.5f);
		Input.SetKey(KeyCode.LeftArrow, false);
		Vector3 b = Host.GetPosition();
		Wait(0.2f);
		Vector3 turned = Host.GetPosition() - b;
		// The expression is the y part of turned × straight in the x–z plane, and it is positive
		// for a left turn. For example, straight along +z (0,0,1) and turned toward −x (−1,0,0)
		// give 0·0 − 1·(−1) = 1.
		Assert.True(straight.x * turned.z - straight.z * turned.x > 0, "turned left " + straight + turned);
		Input.SetKey(KeyCode.DownArrow, true);
		bool eased = false;
		// While Down is held, the host's private prev must reach 0 in at least one of four 0.02 s
		// steps; eased is ORed, so a single frame at 0 is enough.
		for (int i = 0; i < 4; i++) { Wait(0.02f); eased |= (float)Field(Host, "prev") == 0; }
		Input.SetKey(KeyCode.DownArrow, false);
		Assert.True(eased);
		Wait(0.04f);
		// Once Down is released, prev must be back to exactly 1 within 0.04 s.
		Assert.Equal(1f, (float)Field(Host, "prev"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void EnginePitchFollowsTheSpeedAndSoundOffStopsIt()
	{
		RaceOnMap1();
		Wait(2);
		AudioSource engine = null;
		// Picks the looping source whose clip is named Engine; if there are several, the last
		// match wins.
		foreach (AudioSource s in Object.FindObjectsOfType(typeof(AudioSource)))
			if (s.loop && s.clip != null && s.clip.name == "Engine") engine = s;
		// Expected pitch is speed over the host's MaxSpeed, clamped to 0–0.8 and compared to 3
		// decimals. Speed 20 with MaxSpeed 40 gives 0.5, and any speed above 0.8 of the maximum
		// still gives 0.8.
		Assert.Equal(Mathf.Clamp(Host.GetNowSpeed() / (float)Field(Host, "MaxSpeed"), 0, 0.8f), engine.pitch, 3);
		Assert.True(engine.isPlaying);
		((Player)Host).SetSound(false);
		// The engine source stops as soon as sound is turned off, with no frame waited in between.
		Assert.False(engine.isPlaying);
	}

	[Fact]
	public void CollidingBoatsMakeSparks()
	{
		RaceOnMap1();
		Wait(1);
		int before = Object.FindObjectsOfType(typeof(Transform)).Length;
		NPC ai = G.PlayerMgr.GetPlayer(1);
		// Puts AI boat 1 1.5 units ahead along the host's heading and stops it, so the two boats
		// meet within the next 0.1 s.
		ai.SetPosition(Host.GetPosition() + Host.GetDirect() * 1.5f);
		ai.SetVelocity(Vector3.zero);
		string sparks = (string)Field(Host, "mCollisionEffectName");
		Wait(0.1f);
		// mCollisionEffectName is a resource path; the spawned object is found by the last path
		// segment plus Unity's (Clone) suffix, so "a/b" is looked up as "b(Clone)".
		Assert.NotNull(GameObject.Find(sparks.Substring(sparks.LastIndexOf('/') + 1) + "(Clone)"));
	}

	[Fact]
	public void AiBoatsFollowTheCourseAndAreResetWhenStuck()
	{
		RaceOnMap1();
		float[] rest = new float[5];
		Wait(1);
		// rest is indexed by player number; slot 0, the host, is never filled.
		for (int i = 1; i < 5; i++) rest[i] = G.PlayerMgr.GetPlayer(i).GetRaceInfo().GetRestDistance();
		Wait(15);
		for (int i = 1; i < 5; i++)
		{
			Assert.IsType<AIPlayer>(G.PlayerMgr.GetPlayer(i));
			// Each rival must be an AIPlayer and must have cut its rest distance by more than 200
			// over 15 s, which shows it is advancing along the course and not just moving.
			Assert.True(G.PlayerMgr.GetPlayer(i).GetRaceInfo().GetRestDistance() < rest[i] - 200);
		}
		NPC ai = G.PlayerMgr.GetPlayer(2);
		Vector3 stuck = ai.GetPosition() + new Vector3(0, 0, 30);
		ai.SetPosition(stuck);
		// Boat 2 is pinned 30 units along +z again every 0.02 s, for up to 300 steps (6 s). The
		// loop ends as soon as the game has moved it more than 5 units away, which is the stuck
		// reset under test.
		for (int i = 0; i < 300 && (ai.GetPosition() - stuck).magnitude < 5; i++) { ai.SetPosition(stuck); Wait(0.02f); }
		Assert.True((ai.GetPosition() - stuck).magnitude > 5, "reset when stuck");
		ai.SetPosition(ai.GetPosition() + new Vector3(0, -2, 0));
		Wait(0.1f);
		// After the reset the boat is nudged 2 units down, and 0.1 s later its x must equal, at
		// precision 0, the x of the point of the checkpoint it now holds.
		Assert.Equal(G.LevelMgr.GetCurrentLevel().GetCpData(ai.GetNowCheckPoint()).mPoint.x, ai.GetPosition().x, 0);
	}

	[Fact]
	public void HudShowsTheRaceAndWrongWayResetsToTheLastGate()
	{
		RaceOnMap1();
		Wait(0.1f);
		Assert.Equal(1, Host.GetRaceInfo().GetCurLapRank());
		Drive(10);
		UipScreenButton hud = Page<UipScreenButton>();
		Assert.True(hud.IsVisible());
		// The HUD speed digits show the host's speed times 12, truncated; a speed of 10.5 shows as
		// 126.
		Assert.Equal((int)(Host.GetNowSpeed() * 12), (int)(uint)Field(hud.mSpeed.mSpeed, "_curValue"));
		// The lap counter reads lap 1 of 2 total on map 1.
		Assert.Equal((uint)1, (uint)Field(hud.mLap._curRound, "_curValue"));
		Assert.Equal((uint)2, (uint)Field(hud.mLap._totalRound, "_curValue"));
		Assert.Equal((int)Field(hud.mRank, "mCurRank"), Host.GetRaceInfo().GetCurLapRank());
		// normal is the facing of the host's current gate. Left is held for up to 100 steps of
		// 0.02 s until the heading points against that facing: a dot below −0.9 is within about
		// 26° of reverse.
		Vector3 normal = G.LevelMgr.GetCurrentLevel().GetCpData(Host.GetRaceInfo().mCurCheckPointID).GetNormal();
		Input.SetKey(KeyCode.LeftArrow, true);
		for (int i = 0; i < 100 && Vector3.Dot(Host.GetDirect(), normal) > -0.9f; i++) Wait(0.02f);
		Input.SetKey(KeyCode.LeftArrow, false);
		// The wrong-way page must appear within 4 s of facing backwards.
		for (int i = 0; i < 40 && !Page<UipReverse>().IsVisible(); i++) Wait(0.1f);
		Assert.True(Page<UipReverse>().IsVisible());
		// gate is read after the warning, so it is the gate held at that moment. Within 4 s the
		// host must come within 1 unit of its point and face exactly along its normal.
		CheckPoint gate = G.LevelMgr.GetCurrentLevel().GetCpData(Host.GetRaceInfo().mCurCheckPointID);
		bool reset = false;
		for (int i = 0; i < 200 && !reset; i++) { Wait(0.02f); reset = (Host.GetPosition() - gate.mPoint).magnitude < 1; }
		Assert.True(reset);
		Assert.Equal(gate.GetNormal(), Host.GetDirect());
	}

	[Fact]
	public void FinishSavesRecordsShowsResultsAndReturnsToMapSelect()
	{
		RaceOnMap1();
		// Drive runs for up to 120 s and stops early once the host has finished or the points page
		// is already up.
		Drive(120, () => Host.GetRaceInfo().IsFinish() || Page<UipPointResult>().IsVisible());
		Assert.True(Host.GetRaceInfo().IsFinish());
		// Right after finishing, either the end countdown is showing or, if that has already run,
		// the points page is.
		Assert.True(G.UiMgr.GetUiPageOnly("UipEndCountDown").IsVisible() || Page<UipPointResult>().IsVisible());
		for (int i = 0; i < 150 && !Page<UipPointResult>().IsVisible(); i++) Wait(0.1f);
		Assert.True(Page<UipPointResult>().IsVisible());
		// On finish, the run's total time is stored as MapTime1, the replay is written as Rep1 in
		// the data folder, and MapPoint1 reaches at least 100.
		Assert.Equal(Host.GetRaceInfo().GetTotalFinishTime(), PlayerPrefs.GetFloat("MapTime1"));
		Assert.True(System.IO.File.Exists(System.IO.Path.Combine(DataDir, "Rep1")));
		Assert.True(PlayerPrefs.GetInt("MapPoint1") >= 100);
		// Two presses of Next leave the results; the loop then waits for scene 0.
		Click("UipPointResult", "mNext");
		Click("UipPointResult", "mNext");
		for (int i = 0; i < 100 && Application.loadedLevel != 0; i++) Wait(0.1f);
		Wait(0.5f);
		Assert.True(Page<UipMapSelect>().IsVisible());
		Assert.False(G.BgMPlayerMgr.IsPlaying());
		// Back on map select, the music is off and the map list selects index 1 if level 1's data
		// is unlocked, or index 0 if it is still locked.
		Assert.Equal(G.LevelMgr.GetLevelData(1).bIsLock ? 0 : 1, Page<UipMapSelect>().mMapList.GetCurSel());
		Assert.Empty(Engine.Errors);
	}

	/// <summary>
	/// GetField looks on NPC itself, so the field is found for any NPC instance passed in.
	/// </summary>
	static void SetPoint(NPC npc, int points) { typeof(NPC).GetField("mPoint", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(npc, points); }

	[Fact]
	public void ATotalAtTheThresholdUnlocksTheNextMapAndBoat()
	{
		RaceOnMap1();
		// The host finishes at rank 0 with 29 points. Showing the results leaves MapLock at 1 and
		// stores MapPoint1 as 179 for these inputs.
		Host.SetRaceIsFinished(true, 50);
		Host.GetRaceInfo().mFinishRank = 0;
		SetPoint(Host, 29);
		G.UiMgr.GetUiPage("UipPointResult").Show();
		Assert.Equal(1, PlayerPrefs.GetInt("MapLock", 1));
		Assert.Equal(179, PlayerPrefs.GetInt("MapPoint1"));
		Page<UipPointResult>().Hide();
		// One point more (30, stored as 180) crosses the threshold: MapLock becomes 2, BoatLock1
		// becomes 1, the garage tip flag is set, and the level and boat data for index 1 both read
		// as unlocked.
		SetPoint(Host, 30);
		G.UiMgr.GetUiPage("UipPointResult").Show();
		Assert.Equal(2, PlayerPrefs.GetInt("MapLock"));
		Assert.Equal(1, PlayerPrefs.GetInt("BoatLock1"));
		Assert.Equal(180, PlayerPrefs.GetInt("MapPoint1"));
		Assert.True(PlayerData.GARAGE_TIP);
		Assert.False(G.LevelMgr.GetLevelData(1).bIsLock);
		Assert.False(G.BoatDataMgr.GetBoatData(1).bIsLock);
	}

	// Shown a second time, the results put the host's highlight on its row again and mark who didn't finish.
	[Fact]
	public void ResultsShownAgainMarkTheHostAndTheUnfinishedAsBefore()
	{
		RaceOnMap1();
		UipPointResult result = Page<UipPointResult>();
		result.offsetPlayerBG = new UiOffset { y = 40 };
		// Rival 1 finishes first and the host second, while rivals 2–4 never finish; this is what
		// mUnFinish[1] hidden and mUnFinish[2] shown check.
		G.PlayerMgr.GetPlayer(1).SetRaceIsFinished(true, 40);
		G.PlayerMgr.GetPlayer(1).GetRaceInfo().mFinishRank = 0;
		Host.SetRaceIsFinished(true, 50);
		Host.GetRaceInfo().mFinishRank = 1;
		result.Show();
		// The highlight's y from the first showing is the reference that the second showing, after
		// Next, Hide and Show, must match.
		int y = result.mPlayerBG.GetY();
		Click("UipPointResult", "mNext");
		result.Hide();
		result.Show();
		Assert.Equal(y, result.mPlayerBG.GetY());
		Assert.False(result.mUnFinish[1]._isVisible);
		Assert.True(result.mUnFinish[2]._isVisible);
	}

	[Fact]
	public void PauseStopsTimeAndItsMenuResumesRestartsAndLeaves()
	{
		RaceOnMap1();
		Wait(1);
		Click("UipScreenButton", "BtnPause");
		// Pause sets the time scale to 0, and the host keeps its exact position over a further
		// second.
		Assert.Equal(0, Time.timeScale);
		Vector3 at = Host.GetPosition();
		Wait(1);
		Assert.Equal(at, Host.GetPosition());
		// About opens settings and hides Resume; Back from settings brings Resume back.
		Click("UipScreenButton", "BtnAbout");
		Assert.True(Page<UipSettings>().IsVisible());
		Assert.False(Page<UipScreenButton>().BtnResume._isVisible);
		Click("UipSettings", "mBack");
		Wait(0.1f);
		Assert.True(Page<UipScreenButton>().BtnResume._isVisible);
		Click("UipScreenButton", "BtnResume");
		Assert.Equal(1, Time.timeScale);
		Wait(0.5f);
		Assert.NotEqual(at, Host.GetPosition());
		Click("UipScreenButton", "BtnPause");
		// Restart from the pause menu puts time back to 1 at once and shows the loading page
		// before scene 1 reloads.
		Click("UipScreenButton", "BtnRestart");
		Assert.Equal(1, Time.timeScale);
		Assert.True(Page<UipLoading>().IsVisible());
		Wait(7);
		Assert.Equal(1, Application.loadedLevel);
		for (int i = 0; i < 100 && !G.RhMgr.IsBeginRace(); i++) Wait(0.1f);
		// After the reload, the host stands on the z of the level's first start point.
		Assert.Equal(G.LevelMgr.GetCurrentLevel().GetStartpointList()[0].GetPoint().z, Host.GetPosition().z);
		GameParam.GAME_PLAY = true;
		Click("UipScreenButton", "BtnPause");
		Click("UipScreenButton", "BtnMainmenu");
		// Main menu from the pause menu loads scene 0 on the main menu, not on map select.
		for (int i = 0; i < 100 && Application.loadedLevel != 0; i++) Wait(0.1f);
		Wait(0.5f);
		Assert.True(Page<UipMainMenu>().IsVisible());
		Assert.False(Page<UipMapSelect>().IsVisible());
		Assert.Empty(Engine.Errors);
	}
}
