/*
 * Checks the touch control schemes in a running race on map 1. Race saves the scheme under
 * ControlStatus before Start, loads scene 1 and waits until a second after the start. Zone holds
 * one zone of the control page's touch button for the given time, converted to frames. Headings
 * are compared with Mathf.DeltaAngle, which keeps differences within −180…180 across the 0/360
 * wrap. The last test drives UiScrollTouch directly with fake touches.
 */
using UnityEngine;
using Xunit;

public class TouchControlTests : GameTest
{
	static Player Host { get { return G.PlayerMgr.GetHostPlayer(); } }

	// The host's heading in degrees about y.
	static float Heading() { return Host.GetRotation().eulerAngles.y; }

	// A race on map 1 under the scheme saved in the settings, one second after the start.
	static void Race(int scheme)
	{
		PlayerPrefs.SetInt("ControlStatus", scheme);
		Start(); G.SetLevel(1); G.SetIsShadow(false); Application.LoadLevel(1);
		while (!G.RhMgr.IsBeginRace()) Wait(0.1f);
		Wait(1);
	}

	/// <summary>
	/// The frame count is seconds / FrameStep, truncated; 0.5 s at a step of 0.02 gives 25 frames.
	/// </summary>
	static void Zone(int zone, float seconds) { Program.Hold("UipControl", "mTouchButton", zone, (int)(seconds / Engine.FrameStep)); }

	[Fact]
	public void LeftRightSchemeTurnsWithTheSideZonesAndSlowsWithTheOthers()
	{
		Race(TouchControlType.CONTROL_TYPE_LR);
		float start = Heading();
		Zone(2, 0.5f);
		float left = Heading();
		// A negative delta means the heading decreased, a left turn, here by between 10° and 60°.
		Assert.InRange(Mathf.DeltaAngle(start, left), -60f, -10f);
		Wait(0.5f);
		// The heading holds once the zone is released.
		Assert.Equal(left, Heading(), 1);
		Zone(3, 0.5f);
		Assert.InRange(Mathf.DeltaAngle(left, Heading()), 10f, 60f);
		float speed = Host.GetSpeed();
		// Zone 0 slows the host, and it speeds up again once the zone is released.
		Zone(0, 0.5f);
		float slowed = Host.GetSpeed();
		Assert.True(slowed < speed, slowed + " < " + speed);
		Wait(0.5f);
		Assert.True(Host.GetSpeed() > slowed);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AxisSchemeTurnsWithTheArrowKeysAndNotTheZones()
	{
		Race(TouchControlType.CONTROL_TYPE_AXIS);
		float start = Heading();
		Zone(2, 0.5f);
		// Under the axis scheme, zone 2 leaves the heading alone, while the left key held for 25
		// frames turns the host left.
		Assert.Equal(start, Heading(), 1);
		Program.Hold("left", 25);
		Assert.InRange(Mathf.DeltaAngle(start, Heading()), -60f, -10f);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void SchemePickedInSettingsHoldsInTheNextRaceAndAfterARestart()
	{
		ToMainMenu();
		Click("UipMainMenu", "mBtnSetting");
		Click("UipSettings", "mRbl", 1);
		Click("UipSettings", "mMoveLeft");
		Click("UipSettings", "mBack");
		G.SetLevel(1); G.SetIsShadow(false); Application.LoadLevel(1);
		while (!G.RhMgr.IsBeginRace()) Wait(0.1f);
		Wait(1);
		float start = Heading();
		Zone(3, 0.5f);
		Assert.InRange(Mathf.DeltaAngle(start, Heading()), 10f, 60f);
		Start();
		// After Restart, the saved choice reads back as the left-right scheme.
		Assert.Equal(TouchControlType.CONTROL_TYPE_LR, PlayerData.CONTROL_TYPE);
		Assert.Empty(Engine.Errors);
	}

	// The claimed finger is found by its id wherever it sits in the list of touches, and is let go once it is gone.
	[Fact]
	public void ScrollTouchFollowsItsFingerByIdNotByListIndex()
	{
		Start();
		UiScrollTouch scroll = new UiScrollTouch();
		scroll.StartTouch(new UiRect(0, 0, 960, 640));
		// Finger 3 starts the drag. In the next tick it is second in the list behind finger 0, and
		// its 30-pixel move is still the one taken.
		Input.SetTouches(new[] { new Touch { fingerId = 3, phase = TouchPhase.Began, position = new Vector2(100, 100) } });
		scroll.Tick(0.02f);
		Input.SetTouches(new[] {
			new Touch { fingerId = 0, phase = TouchPhase.Stationary, position = new Vector2(500, 500) },
			new Touch { fingerId = 3, phase = TouchPhase.Moved, position = new Vector2(100, 130), deltaPosition = new Vector2(0, 30), deltaTime = 0.02f } });
		scroll.Tick(0.02f);
		Assert.True(scroll.IsMoveY());
		Assert.Equal(30, scroll.GetMoveY());
		// With only finger 0 left, the scroll lets go and keeps finger 3's last delta of 30,
		// ignoring finger 0's −50.
		Input.SetTouches(new[] { new Touch { fingerId = 0, phase = TouchPhase.Moved, deltaPosition = new Vector2(0, -50) } });
		scroll.Tick(0.02f);
		Assert.False(scroll.IsTouch());
		Assert.Equal(30, scroll.GetLastTouchY().GetDeltaMove());
	}
}
