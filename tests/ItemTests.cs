using UnityEngine;
using Xunit;

// Course items of map 1 in race scenes: each boat is put onto an item by moving its transform, and the
// item acts through the trigger messages.
public class ItemTests : GameTest
{
	// A race-mode (or shadow) race on map 1 (or another map), waited for until it has begun.
	static NPC Race(int level = 1, bool shadow = false)
	{
		Start();
		G.SetLevel(level);
		G.SetIsShadow(shadow);
		Application.LoadLevel(level);
		for (int i = 0; i < 100 && (G.RhMgr == null || !G.RhMgr.IsBeginRace()); i++) Wait(0.1f);
		Assert.True(G.RhMgr.IsBeginRace());
		return G.PlayerMgr.GetHostPlayer();
	}

	// The n-th course item with that tag.
	static StationaryItem Item(string tag, int n = 0)
	{
		for (int i = 0; G.ItemMgr.GetStationaryItem(i) != null; i++)
			if (G.ItemMgr.GetStationaryItem(i).GetmItem().tag == tag && n-- == 0) return G.ItemMgr.GetStationaryItem(i);
		return null;
	}

	static void Put(NPC boat, Vector3 pos)
	{
		boat.SetPosition(pos);
		Wait(0.04f);
	}

	static bool Shown(Item item) { return item.GetmItem().active; }

	static Texture2D Tex(string path) { return (Texture2D)Resources.Load(path, typeof(Texture2D)); }

	[Fact]
	public void AFishSwimsAndKnocksABoatBackAndUpThenComesBack()
	{
		NPC host = Race();
		MoveItem fish = G.ItemMgr.GetMoveItem(0);
		Vector3 start = new Vector3(44, 0, -55);
		Wait(0.5f);
		Assert.True(fish.GetmItem().transform.position.z > start.z + 1);

		Put(host, fish.GetmItem().transform.position);
		Assert.True(host.GetVelocity().y > 0 && host.GetVelocity().x < 0);
		Assert.True((bool)Field(host, "bInvincible"));
		GameObject splash = (GameObject)Field(fish, "effectObj");
		Assert.True(splash.active);
		Assert.False(Shown(fish));
		Assert.Equal(start, fish.GetmItem().transform.position);
		host.SetPosition(new Vector3(0, 0, 300));
		Wait(3.1f);
		Assert.True(Shown(fish));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AMineStopsAndExplodesABoatAndComesBackAfterItsRebornTime()
	{
		NPC host = Race();
		StationaryItem mine = Item("Bomb", 1);
		Put(host, mine.GetmItem().transform.position);
		Assert.True(host.GetBomb());
		Assert.True(host.GetNowSpeed() < 1);
		Effect blast = ((Effect[])Field(Field(host, "boat"), "effects"))[3];
		Assert.True(blast.GetEffect().active);
		Assert.False(Shown(mine));
		Wait(9);
		Assert.False(Shown(mine));
		Wait(1.1f);
		Assert.True(Shown(mine));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ATimeBombLastsTenSecondsAndABoatTouchingItsCarrierIsStopped()
	{
		NPC host = Race();
		Vector3 pickup = Item("TimeBomb").GetmItem().transform.position;
		Put(host, pickup);
		Assert.True(host.GetTimeBomb());
		host.SetPosition(new Vector3(0, 0, 300));
		Wait(9.8f);
		Assert.True(host.GetTimeBomb());
		Wait(0.4f);
		Assert.False(host.GetTimeBomb());

		// An AI near the host (the others are hidden and take no items).
		NPC ai = G.PlayerMgr.GetPlayer(1);
		host.SetPosition(pickup + new Vector3(0, 0, -12));
		Put(ai, pickup + new Vector3(0, 0, 12));
		Put(ai, pickup);
		Assert.True(ai.GetTimeBomb());
		Wait(0.1f);
		Put(host, ai.GetPosition());
		Assert.True(host.GetBomb());
		Assert.False(ai.GetBomb());
		Assert.False(ai.GetTimeBomb());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void CoinsAddToTheHudAndTheResultAndSixWithAFirstPlaceUnlockMap2()
	{
		NPC host = Race();
		for (int i = 0; i < 6; i++)
			Put(host, Item("Point", i).GetmItem().transform.position);
		Wait(0.1f);
		Assert.Equal(30, host.GetPoint());
		Assert.Equal(30u, Page<UipScreenButton>().mPoint.GetCurValue());

		host.SetRaceIsFinished(true, 60);
		host.GetRaceInfo().mFinishRank = 0;
		G.UiMgr.GetUiPage("UipPointResult").Show();
		UiNumber[] points = Page<UipPointResult>().mPoints;
		Assert.Equal(30u, points[1].GetCurValue());
		Assert.Equal(180u, points[2].GetCurValue());
		Assert.Equal(2, new PlayerPrefManager().GetMapLock());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AStoryPointShowsTheDialogByLapAndRankAndGivesTheLeaderAReward()
	{
		// The host, first, takes the story point while the AIs are still far behind.
		NPC host = Race();
		UipDialog dlg = Page<UipDialog>();
		host.GetRaceInfo().SetCurLapRank(1);
		Put(host, Item("JuQingDian").GetmItem().transform.position);
		Assert.True(dlg.IsVisible());
		Assert.Equal(Tex("Textures/Dialog/Role_0"), dlg.mCurUserHead[0].GetTexture());
		Assert.True(dlg.mCurTalk[2]._isVisible);
		Assert.Equal(Tex("Textures/Dialog/Talk_" + DIALOG_CONTENT.FRONT_NPCLEFT_FIGHT1), dlg.mCurTalk[2].GetTexture());
		Wait(2.5f);
		Assert.True(dlg.mAlpha < 1);

		// 3 s after the hit one reward is drawn, with its own talk bubble.
		Wait(0.7f);
		int type = (int)Field(G.ItemMgr, "itemType");
		Assert.InRange(type, 1, 3);
		Assert.True(dlg.IsVisible());
		Assert.Equal(Tex("Textures/Dialog/Talk_" + (8 + type)), dlg.mCurTalk[1].GetTexture());
		Assert.Equal(type == 1, Shown((Item)Field(G.ItemMgr, "ShuiLeiItem")));
		Assert.Equal(type == 3, Shown((Item)Field(G.ItemMgr, "FireWallItem")));
		Assert.Equal(type == 2 ? 1f : -1f, (float)Field(Field(G.ItemMgr, "JpyItem"), "rebornTime"));
		Wait(3.1f);
		Assert.False(dlg.IsVisible());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AFireWallBurnsABoatForFourSecondsAndSteersItHarderOnce()
	{
		NPC host = Race();
		StationaryItem wall = (StationaryItem)Field(G.ItemMgr, "FireWallItem");
		wall.SetRebornTime(0);
		wall.Show(true);
		Put(host, wall.GetmItem().transform.position);
		Assert.True((bool)Field(host, "bEnterFire"));
		Assert.Equal(3f, host.GetTurnFactor());
		// The burn tints the host's own hull.
		GameObject hull = (GameObject)Field(host, "TempObject");
		Assert.Same(host.GetTransform(), hull.transform.root);
		bool red = false;
		for (int i = 0; i < 20; i++, Wait(0.02f)) red |= hull.renderer.material.color == new Color(200 / 255f, 0, 0, 150 / 255f);
		Assert.True(red);
		Assert.Empty(wall.GetmItem().GetComponents<Collider>());
		Wait(3.4f);
		Assert.Equal(3f, host.GetTurnFactor());
		Wait(0.3f);
		Assert.Equal(1f, host.GetTurnFactor());
		Assert.False((bool)Field(host, "bEnterFire"));
		Assert.Equal(Color.white, hull.renderer.material.color);

		// The wall has burnt once: a second boat goes through unharmed.
		NPC ai = G.PlayerMgr.GetPlayer(1);
		Put(ai, wall.GetmItem().transform.position);
		Assert.False((bool)Field(ai, "bEnterFire"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AShadowRaceHasNoCoinsStoryPointsOrTriggeredItems()
	{
		NPC host = Race(1, true);
		Assert.NotNull(Item("Bomb", 1));
		Assert.NotNull(Item("TimeBomb"));
		Assert.Null(Item("Bomb", 2));
		Assert.Null(Item("Point"));
		Assert.Null(Item("JuQingDian"));
		Assert.Null(Item("FireWall"));
		Assert.NotNull(G.ItemMgr.GetMoveItem(0));
		Assert.Null(G.ItemMgr.GetMoveItem(1));
		Put(host, new Vector3(18.29f, 0, -45));
		Assert.Equal(0, host.GetPoint());
		Assert.Empty(Engine.Errors);
	}

	// Faults reported on the item files' readers.
	[Fact]
	public void ReadersTakeSpacedHeadersBlankLinesShortLinesAndInvariantNumbers()
	{
		UseTestResources();
		UseCommaDecimals();
		StationaryItemPoint[] sp = new StationaryItemPointReader().Load("Items/spaced");
		Assert.Equal(new Vector3(1.5f, 0, -2), sp[0].GetPos());
		Assert.Equal(5, sp[0].mExtraInfo);
		Assert.Equal(new Vector3(0, 90, 0), sp[0].mRot);
		Assert.Equal(new Vector3(3, 0, 4), sp[1].GetPos());
		Assert.Equal(8f, sp[1].GetRebornTime());
		Assert.Equal(0, sp[1].mExtraInfo);
		Assert.Equal(Vector3.zero, sp[1].mRot);

		MoveItemPoint[] mp = new MoveItemPointReader().Load("Items/fastfish");
		Assert.Equal(new Vector3(0, 0, 10), mp[0].GetEndPos());
		Assert.Equal(0.5f, mp[0].GetRebornTime());
		Assert.Equal(300f, mp[0].GetSpeed());
		Assert.Equal(Vector3.zero, mp[0].mExitPortPos);
	}

	// A fish too fast to come within a unit of its end still goes back to its start, and swims again.
	[Fact]
	public void AFastFishThatStepsPastItsEndGoesBackToItsStart()
	{
		UseTestResources();
		MoveItem fish = new MoveItem("JiPaoYu", new MoveItemPointReader().Load("Items/fastfish")[0], 0, "Fish", "YuBianDa");
		fish.Update(0.02f);
		Assert.Equal(new Vector3(0, 0, 6), fish.GetmItem().transform.position);
		fish.Update(0.02f);
		Assert.Equal(Vector3.zero, fish.GetmItem().transform.position);
		Assert.False(Shown(fish));
		for (int i = 0; i < 26; i++) fish.Update(0.02f);
		Assert.True(Shown(fish));
	}

	// A story point hit at first place, kept first (AIs' hits change the stored rank) until the reward.
	static void Reward()
	{
		UipDialog dlg = Page<UipDialog>();
		dlg.SetIsHitJuQingDian(true);
		for (int i = 0; i < 60 && dlg.GetIsHitJuQingDian(); i++)
		{
			dlg.SetUserHead(0, 1, 0);
			Wait(0.1f);
		}
	}

	// The mine given as a reward comes back every 8 s, however many mines the course has; a reward
	// on a course without triggered items does nothing, and none carries over to the next race.
	[Fact]
	public void RewardsNeedTheirItemsAndTheMineTimerRunsOncePerFrame()
	{
		NPC host = Race();
		for (int i = 0; i < 3; i++) Reward();
		StationaryItem mine = (StationaryItem)Field(G.ItemMgr, "ShuiLeiItem");
		Assert.True((bool)Field(G.ItemMgr, "isTriggerShuiLei"));
		Assert.True((bool)Field(G.ItemMgr, "isTriggerFireWall"));
		Assert.Equal(1f, (float)Field(Field(G.ItemMgr, "JpyItem"), "rebornTime"));
		Put(host, mine.GetmItem().transform.position);
		Assert.False(Shown(mine));
		float shown = Time.time + 8 - (float)Field(G.ItemMgr, "shuiLeiTime");
		Wait(shown - Time.time - 0.1f);
		Assert.False(Shown(mine));
		Wait(0.2f);
		Assert.True(Shown(mine));

		G.SetLevel(2);
		Application.LoadLevel(2);
		Wait(0.1f);
		for (int i = 0; i < 100 && !G.RhMgr.IsBeginRace(); i++) Wait(0.1f);
		Assert.Null(Field(G.ItemMgr, "ShuiLeiItem"));
		Assert.Equal(0f, (float)Field(G.ItemMgr, "shuiLeiTime"));
		Assert.False((bool)Field(G.ItemMgr, "isTriggerShuiLei"));
		for (int i = 0; i < 3; i++) Reward();
		Assert.Empty(Engine.Errors);
	}

	// A dialog page left disabled in the scene (never started by the player loop) is started when a
	// racer looks it up, so its pictures are there when a boat hits an item, even before the start.
	[Fact]
	public void ADialogPageNotYetStartedIsStartedWhenARacerLooksItUp()
	{
		Start();
		G.SetLevel(1);
		G.SetIsShadow(false);
		Application.LoadLevel(1);
		Wait(0.02f);
		GameObject.Find("/UiPage/UipDialog").GetComponent<UipDialog>().enabled = false;
		Wait(1.2f);
		Assert.False(G.RhMgr.IsBeginRace());
		Put(G.PlayerMgr.GetHostPlayer(), G.ItemMgr.GetStationaryItem(0).GetmItem().transform.position);
		Assert.True(Page<UipDialog>().IsVisible());
		Assert.Equal(Tex("Textures/Dialog/Role_0"), Page<UipDialog>().mCurUserHead[1].GetTexture());
		Assert.Empty(Engine.Errors);
	}
}
