using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Lap and checkpoint rules of RaceHandlerManager on map 1 (an oval of gates 0-9, the grid behind gate 0),
// the boats moved by hand: in a real race scene frame by frame, else by calling G.RhMgr.Update.
public class RaceRuleTests : GameTest
{
	static NPC Host { get { return (NPC)G.PlayerMgr.GetHostPlayer(); } }
	static Vector3 Cp(int id) { return G.LevelMgr.GetCurrentLevel().GetCpData(id).GetPoint(); }
	static Vector3[] Around(int from) { return Enumerable.Range(from, 11 - from).Select(i => Cp(i % 10)).ToArray(); }
	static RaceInfo Info { get { return Host.GetRaceInfo(); } }
	static UiPage Tips { get { return G.UiMgr.GetUiPageOnly("UipRoundTips"); } }
	static UiPage Reverse { get { return G.UiMgr.GetUiPageOnly("UipReverse"); } }
	static readonly Vector3 West = new Vector3(-1, 0, 0);

	static void LoadMap1()
	{
		Start();
		G.SetLevel(1);
		G.SetIsShadow(false);
		Application.LoadLevel(1);
		Wait(0.1f);
	}

	// The race scene with the race begun and no frames run after: the rules run only on Tick.
	static void Ready()
	{
		LoadMap1();
		G.RhMgr.BeginRace();
	}

	static void Tick() { G.RhMgr.Update(0.02f); }

	// Moves the boat at rest through the points in steps of at most 4 units, with tick after each.
	static void Drive(NPC p, Action tick, params Vector3[] points)
	{
		Vector3 pos = p.GetPosition();
		foreach (Vector3 to in points)
			while (pos != to)
			{
				pos = Vector3.MoveTowards(pos, to, 4);
				p.SetPosition(pos);
				p.SetVelocity(Vector3.zero);
				tick();
			}
	}

	// Holds the host still, heading and moving along dir at the given speed: the steps taken until it
	// is reset, or 0 when slow and 10 steps pass without the wrong-way tip.
	static int WrongWay(Vector3 dir, float speed)
	{
		typeof(NPC).GetField("moveDirection", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Host, dir);
		Vector3 pos = Host.GetPosition();
		for (int i = 1; i <= 200; i++)
		{
			Host.SetVelocity(dir * speed);
			Tick();
			if (Host.GetPosition() != pos)
				return i;
			Assert.Equal(speed > RaceHandlerManager.REVERSE_LIMIT_SPEED, Reverse.IsVisible());
			if (speed <= RaceHandlerManager.REVERSE_LIMIT_SPEED && i == 10)
				return 0;
		}
		return -1;
	}

	[Fact]
	public void TwoLapRaceOnMap1EndsAfterTwoLapsShowingOneThenTwoOfTwoAndNoTipAtTheLine()
	{
		LoadMap1();
		for (int i = 0; i < 500 && !G.RhMgr.IsBeginRace(); i++)
			Wait(0.02f);
		UiRound hud = (UiRound)Field(Page<UipScreenButton>(), "mLap");
		List<uint> shown = new List<uint>();
		Action frame = () =>
		{
			Wait(0.02f);
			uint lap = hud._curRound.GetCurValue();
			if (shown.Count == 0 || shown[shown.Count - 1] != lap)
				shown.Add(lap);
		};
		Drive(Host, frame, Cp(0));
		Drive(Host, frame, Around(1));
		Assert.True(Tips.IsVisible());
		Drive(Host, frame, Around(1).Take(9).ToArray());
		Assert.False(Info.IsFinish());
		Drive(Host, frame, Cp(0));
		Assert.True(Info.IsFinish());
		Assert.True(G.UiMgr.GetUiPageOnly("UipEndCountDown").IsVisible());
		Wait(0.1f);
		Assert.Equal(new uint[] { 1, 2 }, shown);
		Assert.Equal(2u, hud._totalRound.GetCurValue());
		Assert.Equal(1, (int)Field(Tips, "_NowTextureIndex"));
		Assert.Equal(0, Info.mFinishRank);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ForwardCrossingsCreditGatesAndBackwardOnesTakeThemBack()
	{
		Ready();
		Drive(Host, Tick, Cp(0), Cp(1), Cp(2), Cp(2) + Vector3.right);
		Assert.Equal(0, Info.GetCurLap());
		Assert.Equal(2, Info.GetCurCheckPointID());
		Assert.Equal(new[] { 1, 2 }, Info.GetLapPassedCPList().OrderBy(i => i));
		Drive(Host, Tick, (Cp(1) + Cp(2)) / 2);
		Assert.Equal(1, Info.GetCurCheckPointID());
		Assert.Equal(new[] { 1 }, Info.GetLapPassedCPList());
		Drive(Host, Tick, (Cp(0) + Cp(1)) / 2);
		Assert.Equal(0, Info.GetCurCheckPointID());
		Assert.Empty(Info.GetLapPassedCPList());
		Assert.False(Tips.IsVisible());
		Drive(Host, Tick, Around(1));
		Assert.Equal(1, Info.GetCurLap());
		Assert.True(Tips.IsVisible());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ALapThatSkipsAGateCountsOnlyOnceTheGateIsCrossed()
	{
		Ready();
		Drive(Host, Tick, Cp(0), Cp(1), Cp(2), (Cp(2) + Cp(3)) / 2);
		// Over gates 3 and 4 in one step: only gate 3, a neighbour of the current gate, is watched.
		Host.SetPosition((Cp(4) + Cp(5)) / 2);
		Tick();
		Assert.Equal(3, Info.GetCurCheckPointID());
		Drive(Host, Tick, Around(5));
		Drive(Host, Tick, Cp(1));
		Assert.Equal(0, Info.GetCurLap());
		Assert.DoesNotContain(4, Info.GetLapPassedCPList());
		Drive(Host, Tick, Cp(0), Cp(9), Cp(8), Cp(7), Cp(6), Cp(5), Cp(4), (Cp(3) + Cp(4)) / 2);
		Drive(Host, Tick, Around(4));
		Assert.Equal(1, Info.GetCurLap());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void WrongWayShowsTheTipThenResetsToTheDeepestGatePassedOrGateZeroAndTheLapsStillCount()
	{
		Ready();
		Assert.Equal(0, WrongWay(West, 5));
		// Before the line: nothing passed, so back to gate 0, on its plane.
		Assert.InRange(WrongWay(West, 20), 150, 151);
		Assert.Equal(Cp(0), Host.GetPosition());
		Assert.Equal(0, Info.GetCurCheckPointID());
		// The gates are watched from where the boat was put, on the line, not from the grid behind it.
		Assert.True(Info.GetTickPossibleCPStatus(0).mPrevFront);
		Drive(Host, Tick, Cp(1), Cp(2), Cp(3), Cp(4), Cp(4) + West * 10);
		Assert.False(Reverse.IsVisible());
		Assert.InRange(WrongWay(Vector3.right, 20), 150, 151);
		Assert.Equal(Cp(4), Host.GetPosition());
		Assert.Equal(4, Info.GetCurCheckPointID());
		Drive(Host, Tick, Around(5));
		Assert.False(Reverse.IsVisible());
		Assert.Equal(1, Info.GetCurLap());
		Drive(Host, Tick, Around(1));
		Assert.True(Info.IsFinish());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TheGhostCountsItsLapsLikeTheHost()
	{
		LoadMap1();
		G.RhMgr.ReadyNewRace(new ShadowMatch());
		G.RhMgr.BeginRace();
		Level level = G.LevelMgr.GetCurrentLevel();
		ShadowPlayer ghost = new ShadowPlayer(BoatName.XIAOXIN_TING, CharacterName.XiaoXin, level.GetSpData(1), 1);
		G.RhMgr.InitPlayerRace(ghost);
		Action tick = () => G.RhMgr.UpdatePlayerRaceInfo(ghost, level, G.RaceMgr.GetRace(), 0.02f);
		Drive(ghost, tick, Cp(0));
		Assert.Equal(0, ghost.GetRaceInfo().GetCurLap());
		Drive(ghost, tick, Around(1));
		Assert.Equal(1, ghost.GetRaceInfo().GetCurLap());
		Assert.False(ghost.GetRaceInfo().IsFinish());
		Drive(ghost, tick, Around(1));
		Assert.True(ghost.GetRaceInfo().IsFinish());
		Assert.Empty(Engine.Errors);
	}
}
