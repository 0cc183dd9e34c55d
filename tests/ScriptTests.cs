/*
 * Runs single scripts that a scene would otherwise hold, each on a fresh GameObject driven by the
 * player loop in fixed frame steps: the logo pages, the FPS readout, a billboard, an auto-rotator,
 * the fish and debug-key scripts, and CheckPointChanger's track export. Hold keeps a key down for
 * exactly one frame and up for one, so each call gives one key-down and one key-up.
 */
using System;
using UnityEngine;
using Xunit;

// Pages and scripts that a scene would have placed by hand.
public class ScriptTests : GameTest
{
	static void Hold(KeyCode key)
	{
		Input.SetKey(key, true);
		Wait(Engine.FrameStep);
		Input.SetKey(key, false);
		Wait(Engine.FrameStep);
	}

	[Fact]
	public void SolnenoLogoShowsTheLogosOfItsPrefabThenHandsOnToTheCGLogo()
	{
		Start();
		Texture2D[] logos = { new Texture2D(64, 64), new Texture2D(64, 64) };
		GameObject prefab = (GameObject)Resources.Load("TEXTURES/PREFABS/IPAD_LOGO", typeof(GameObject));
		(prefab.GetComponent<LogoTex>() ?? prefab.AddComponent<LogoTex>()).logos = logos; // the prefab's art
		Page<UipCGLogo>().Hide();
		GameObject g = new GameObject("UipSolnenoLogo");
		g.transform.parent = GameObject.Find("/UiPage").transform;
		UipSolnenoLogo page = g.AddComponent<UipSolnenoLogo>();
		page.SetName("UipSolnenoLogo");
		page.mBG = new UiBox();
		// mTimeLimit 1 gives each logo one second. The first logo is up at 0.1 s, the second at
		// 1.1 s, and the CG logo page stays hidden until the Solneno page has gone, which is
		// checked 2.7 s in.
		page.mTimeLimit = 1;
		G.UiMgr.LoadUiPageOnLoadScene();
		Wait(0.1f);
		Assert.Same(logos[0], page.mBG.GetTexture());
		Wait(1);
		Assert.Same(logos[1], page.mBG.GetTexture());
		Assert.False(Page<UipCGLogo>().IsVisible());
		Wait(1.6f);
		Assert.False(page.IsVisible());
		Assert.True(Page<UipCGLogo>().IsVisible());
	}

	[Fact]
	public void ShowFpsMeasuresTheFrameRateAndShowsItInItsBox()
	{
		ShowFPS fps = new GameObject("fps").AddComponent<ShowFPS>();
		Wait(3.2f);
		Assert.True(fps.HasFPS());
		// At the fixed frame step, the rate measured after 3.2 s must be within 0.5 of 50.
		Assert.InRange(fps.GetFPS(), 49.5f, 50.5f);
		string shown = null;
		// The drawn hook keeps the last string drawn in one frame: the rate to two decimals, then
		// fields separated by " | ", including the screen size 960,640.
		GUI.drawn = (o, r, v) => shown = o as string;
		Wait(Engine.FrameStep);
		GUI.drawn = null;
		Assert.Equal("50.00 | 0 | 960,640 | beta 1.1", shown);
	}

	[Fact]
	public void BillboardTurnsToFaceTheMainCamera()
	{
		GameObject cam = new GameObject("Main Camera", typeof(Camera));
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(10, 5, 0);
		GameObject board = new GameObject("board", typeof(SceneBillBoard));
		board.transform.position = new Vector3(0, 5, 0);
		Wait(Engine.FrameStep);
		// The board's forward must point at the camera to within 0.1°: forward is +x with the
		// camera at +x, and −z after the camera moves to −z.
		Assert.InRange(Vector3.Angle(board.transform.forward, Vector3.right), 0, 0.1f);
		cam.transform.position = new Vector3(0, 5, -10);
		Wait(Engine.FrameStep);
		Assert.InRange(Vector3.Angle(board.transform.forward, -Vector3.forward), 0, 0.1f);
	}

	[Fact]
	public void AutoRotationSpinsItsObjectAboutTheUpAxisEachFrame()
	{
		GameObject g = new GameObject("spinner", typeof(AutoRotation));
		Wait(10 * Engine.FrameStep);
		// Ten frames give 25.2° about y, so the object turns 2.52° each frame.
		Assert.Equal(25.2f, g.transform.eulerAngles.y, 2);
	}

	[Fact]
	public void FishTestSwimsItsPathDiesOnSpaceAndIsRebornAtTheStart()
	{
		UseTestResources();
		GameObject fish = new GameObject("fish");
		GameObject body = new GameObject("body", typeof(MeshRenderer));
		body.transform.parent = fish.transform;
		fish.AddComponent<test>();
		Wait(1);
		Assert.Equal(5, fish.transform.position.z, 1); // 5 a second along +z from the start
		Hold(KeyCode.Space);
		float z = fish.transform.position.z;
		Wait(1);
		// After Space the fish stays where it stopped, and its body renderer is off.
		Assert.Equal(z, fish.transform.position.z);
		Assert.False(body.GetComponent<MeshRenderer>().enabled);
		Wait(1.1f); // reborn 2 s after it died
		// Reborn, the fish is back within 1 unit of its start along z, and its body is shown
		// again.
		Assert.InRange(fish.transform.position.z, 0, 1);
		Assert.True(body.GetComponent<MeshRenderer>().enabled);
	}

	[Fact]
	public void DebugKeysHideAndShowTheFishAndPlayAnimations()
	{
		GameObject fish = new GameObject("Fish");
		new GameObject("keys", typeof(Test2));
		GameObject ship = new GameObject("Red Ship1", typeof(Animation));
		GameObject rig = new GameObject("rig", typeof(Animation), typeof(test3));
		GameObject part = new GameObject("part", typeof(Animation));
		part.transform.parent = rig.transform;
		Wait(Engine.FrameStep);
		Hold(KeyCode.A);
		// A deactivates the object named Fish and plays the animations on test3's object and its
		// child, leaving Red Ship1 still.
		Assert.False(fish.active);
		Assert.True(rig.animation.isPlaying && part.animation.isPlaying);
		Assert.False(ship.animation.isPlaying);
		Hold(KeyCode.B);
		// B reactivates Fish, and S plays Red Ship1's animation.
		Assert.True(fish.active);
		Hold(KeyCode.S);
		Assert.True(ship.animation.isPlaying);
	}

	[Fact]
	public void CheckPointChangerWritesAnOldTrackFileThatTheCurrentReaderReads()
	{
		UseTestResources();
		// The track file is written and then read back with comma decimals in force, and the
		// reader must still parse the values below.
		UseCommaDecimals();
		GameObject track = new GameObject("track");
		track.transform.position = new Vector3(10, 0, 0);
		CheckPointChanger changer = new GameObject("changer").AddComponent<CheckPointChanger>();
		changer.thisTrack = track.transform;
		changer.mapName = "old_map";
		Wait(Engine.FrameStep);
		// GAME_RESOURCES is pointed at the data folder, so Load finds the old_map file that the
		// changer wrote there.
		Environment.SetEnvironmentVariable("GAME_RESOURCES", DataDir);
		CheckPoint[] cps = new CheckPointReader().Load("old_map");
		Assert.Equal(2, cps.Length);
		// old {x,z,y} {1.5,2,3}: (1.5,3,2) turned half round the up axis, less the track's position
		Assert.Equal(new Vector3(-11.5f, 3, -2), cps[0].mPoint);
		Assert.Equal(new Vector3(0, 0, -1), cps[0].mNormal);
		Assert.Equal(new Vector3(-6, 0.25f, -6), cps[1].mPoint);
		// The second gate's next gate wraps to the first.
		Assert.Equal(new[] { 0 }, cps[1].mNextPoint);
	}
}
