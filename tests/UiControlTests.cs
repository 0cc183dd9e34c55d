/*
 * Tests each UI control on a page built in code. OnPage starts the menu scene, adds a TestPage
 * through AddPage and lets one frame pass. Each control's rect is relative to the page corner, so
 * a control at (10,10) draws at (110,60). Frame records every draw of one frame, Of picks the
 * single draw of a given object, and Digits turns draws of the shared Digit textures back into a
 * string. Press converts GUI coordinates (y down) to Input's mouse coordinates (y up) and spreads
 * the press and release over two frames.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The UI controls that the scenes' pages use little or not at all: each on a page of the test's own at
// (100,50) in the menu scene (the mini-map and follow tips on the race HUD), driven through Input and the
// player loop; what they draw is watched through GUI.drawn.
public class UiControlTests : GameTest
{
	/// <summary>
	/// Logs each notification as a string, so tests can assert both order and value: a button click
	/// as "click", a task change as "task n", a radio change as "radio n".
	/// </summary>
	public class TestPage : UiPage, IUiTaskSelectNotify, IUiRadioButtonList
	{
		public readonly List<string> Log = new List<string>();
		public override void OnButtonClick(UiButton button, int type) { Log.Add("click"); }
		public void OnTaskSelectChanged(UiTaskSelect tasks) { Log.Add("task " + tasks.GetCurSel()); }
		public void OnChange(UiRadioButtonList list) { Log.Add("radio " + list.GetCurSelect()); }
	}

	public class ClickDialog : UiDialog
	{
		public int Clicks;
		/// <summary>
		/// Counts button clicks that reach this dialog.
		/// </summary>
		public override void OnButtonClick(UiButton button, int type) { Clicks++; }
	}

	class Warnings : IUiMinMapNotify
	{
		/// <summary>
		/// Collects every node the mini-map warns about; the same node can be added on more than
		/// one frame, which is why the test uses Distinct.
		/// </summary>
		public readonly List<MapNode> Nodes = new List<MapNode>();
		public void Waring(MapNode node) { Nodes.Add(node); }
	}

	/// <summary>
	/// What is the object drawn (a texture or a string), At is the rect it is drawn at, and Visible
	/// is the part actually shown.
	/// </summary>
	struct Drawn { public object What; public Rect At, Visible; }

	/// <summary>
	/// Ten distinct 10×16 textures, where the index is the digit; Digits identifies a digit by
	/// which object was drawn.
	/// </summary>
	static readonly Texture2D[] Digit = Enumerable.Range(0, 10).Select(i => new Texture2D(10, 16)).ToArray();

	static Texture2D Tex(int w, int h) { return new Texture2D(w, h); }

	// A page under /UiPage with these controls, registered with the manager as a scene's pages are.
	static T AddPage<T>(string name, int x, int y, params UiControl[] controls) where T : UiPage
	{
		GameObject g = new GameObject(name);
		g.transform.parent = GameObject.Find("/UiPage").transform;
		T page = g.AddComponent<T>();
		page.SetName(name);
		page.SetRect(new Rect(x, y, 600, 400));
		foreach (UiControl c in controls) page.AddControl(c);
		G.UiMgr.LoadUiPageOnLoadScene();
		return page;
	}

	// The menu scene with a started page of these controls at (100,50).
	static TestPage OnPage(params UiControl[] controls)
	{
		Start();
		TestPage page = AddPage<TestPage>("TestPage", 100, 50, controls);
		Wait(Engine.FrameStep);
		return page;
	}

	// What one frame draws, in screen GUI coordinates.
	static List<Drawn> Frame()
	{
		List<Drawn> list = new List<Drawn>();
		GUI.drawn = (o, r, v) => list.Add(new Drawn { What = o, At = r, Visible = v });
		Wait(Engine.FrameStep);
		GUI.drawn = null;
		return list;
	}

	static Drawn Of(List<Drawn> drawn, object what) { return drawn.Single(d => Equals(d.What, what)); }

	/// <summary>
	/// Draws of anything other than a digit texture drop out, because IndexOf returns −1 for them.
	/// </summary>
	static string Digits(IEnumerable<Drawn> drawn) { return string.Concat(drawn.Select(d => Array.IndexOf(Digit, d.What)).Where(i => i >= 0)); }

	static UiNumber Number(uint value)
	{
		// Digit cells are 10 wide with 2 of spacing, so consecutive digits start 12 apart.
		UiNumber n = new UiNumber { _textureRect = new UiRect(0, 0, 10, 16), _numberTexture = Digit, _numberSpace = 2 };
		n.SetCurValue(value);
		return n;
	}

	// Press and release of the left button at a point in GUI coordinates (y down).
	static void Press(float x, float y)
	{
		// Screen.height − y flips the axis; on a 640-high screen, a press at GUI y 70 becomes
		// mouse y 570.
		Input.SetMouse(x, Screen.height - y);
		Input.SetButton(0, true);
		Wait(Engine.FrameStep);
		Input.SetButton(0, false);
		Wait(Engine.FrameStep);
	}

	static void Type(string text)
	{
		foreach (char c in text)
		{
			// Casting the character to KeyCode works because Unity's letter key codes equal the
			// lowercase ASCII codes, so 'h' is 104.
			Input.SetKey((KeyCode)c, true);
			Wait(Engine.FrameStep);
			Input.SetKey((KeyCode)c, false);
			Wait(Engine.FrameStep);
		}
	}

	// Race mode on the first map, once the HUD is up.
	static void ToRace()
	{
		ToMainMenu();
		Click("UipMainMenu", "mBtnRaceMode");
		Wait(0.5f);
		Click("UipMapSelect", "mMapList", 0);
		Wait(0.2f);
		Click("UipMapSelect", "mBtnStart");
		for (int i = 0; i < 100 && Application.loadedLevel != 1; i++) Wait(0.1f);
		Wait(1.1f);
	}

	[Fact]
	public void ComboBoxOpensItsListFromItsButtonAndPicksAnItem()
	{
		UiComboBox combo = new UiComboBox { _edit = new UiEdit(), _button = new UiButton { mNormalTexture = Tex(20, 20) } };
		combo.SetRect(10, 20, 200, 20);
		combo._edit.SetRect(0, 0, 180, 20);
		combo._button.SetRect(180, 0, 20, 20);
		foreach (string s in new[] { "red", "green", "blue" }) combo.AddString(s);
		OnPage(combo);
		// (300,80) hits the combo's button: page x 100 + combo 10 + button 180 gives 290–310, and
		// page y 50 + combo 20 gives 70–90.
		Press(300, 80);
		Assert.True((bool)Field(combo, "_isPopupChooseWindow"));
		Press(160, 120); // the second row of the list, which opens under the edit box at y 90
		Assert.Equal("green", combo._edit._text);
		Assert.False((bool)Field(combo, "_isPopupChooseWindow"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void EditTakesWhatIsTypedUnlessReadOnly()
	{
		UiEdit edit = new UiEdit();
		edit.SetRect(10, 10, 200, 20);
		edit.SetText("");
		OnPage(edit);
		// (150,70) lies inside the edit box (110–310, 60–80), which gives it focus before the
		// typing.
		Press(150, 70);
		Type("hi");
		Assert.Equal("hi", edit._text);
		edit.SetReadOnly(true);
		// Once the edit is read-only, a typed key leaves the text unchanged.
		Type("x");
		Assert.Equal("hi", edit._text);
	}

	[Fact]
	public void SliderTakesTheValueWhereItIsPressedWithTheVerticalMaximumAtTheTop()
	{
		UiSlider across = new UiSlider(), up = new UiSlider();
		across.SetRect(10, 10, 100, 20);
		up.SetRect(150, 10, 20, 100);
		up.SetDir(UiSliderDir.Vertical);
		OnPage(across, up);
		Press(135, 70);
		Press(260, 85);
		// The horizontal slider spans x 110–210, so x 135 is a quarter of the way along and gives
		// 25. The vertical slider spans y 60–160, so y 85 is a quarter of the way down, and with
		// the maximum at the top it gives 75.
		Assert.Equal(25, across._curValue);
		Assert.Equal(75, up._curValue);
	}

	[Fact]
	public void ProcessBarFillsItsShareOfTheBarFromItsStartingSide()
	{
		Texture2D fill = Tex(200, 20);
		UiProcessBar bar = new UiProcessBar { _backgroundTexture = new UiBox { _texture = Tex(200, 20) }, _fillTexture = new UiBox { _texture = fill }, _fillSetting = new UiProcessBarFillSetting() };
		bar.SetRect(10, 10, 200, 20);
		bar._backgroundTexture.SetRect(0, 0, 200, 20);
		bar._fillTexture.SetRect(0, 0, 200, 20);
		bar.SetMinMaxValue(20, 120);
		bar.SetCurValue(70);
		OnPage(bar);
		// Value 70 on the range 20–120 is half full, so the fill shows 100 of its 200 width, from
		// the left edge at (110,60).
		Assert.Equal(new Rect(110, 60, 100, 20), Of(Frame(), fill).Visible);
		bar.SetProcessBarType(UiProcessBarType.Vertical_BottomToTop);
		bar.SetCurValue(95);
		// Bottom to top at 95 is 75% full: 15 of the 20 pixels, shown from y 65 so that the fill's
		// bottom stays at 80.
		Assert.Equal(new Rect(110, 65, 200, 15), Of(Frame(), fill).Visible);
		// A bar with only one of its two boxes draws that one.
		UiBox background = bar._backgroundTexture;
		bar._backgroundTexture = null;
		Assert.Equal(new Rect(110, 65, 200, 15), Of(Frame(), fill).Visible);
		bar._backgroundTexture = background;
		bar._fillTexture = null;
		// Of throws unless the background is drawn exactly once.
		Of(Frame(), background._texture);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ScrollListStacksItsControlsInsideItsView()
	{
		UiScrollList list = new UiScrollList { _containRect = new UiRect() };
		list.SetRect(10, 10, 100, 50);
		Texture2D[] rows = { Tex(80, 30), Tex(80, 30), Tex(80, 30) };
		foreach (Texture2D t in rows)
		{
			UiBox box = new UiBox { _texture = t };
			box.SetRect(0, 0, 80, 30);
			list.AddControl(box);
		}
		list.AutoCaclContainRect();
		OnPage(list);
		List<Drawn> drawn = Frame();
		// Rows stack 30 apart from the list's top at 60. The 50-high view ends at 110, so it shows
		// all 30 of the first row, 20 of the second and none of the third, while the contain
		// rect's height is their sum, 90.
		Assert.Equal(new[] { 60f, 90, 120 }, rows.Select(t => Of(drawn, t).At.y));
		Assert.Equal(new[] { 30f, 20, 0 }, rows.Select(t => Of(drawn, t).Visible.height));
		Assert.Equal(90, list._containRect.height);
	}

	[Fact]
	public void TaskSelectTellsItsPageOfTheChosenTaskAndScrollsItIntoView()
	{
		Texture2D selected = Tex(100, 40);
		UiTaskSelect tasks = new UiTaskSelect
		{
			_containRect = new UiRect(), _containOffset = new UiOffset(), _taskBtnNormal = Tex(100, 40), _taskSelected = selected,
			_taskSelectedOffset = new UiOffset(), _starBg = Tex(60, 20), _starBgOffset = new UiOffset(), _starImage = Tex(20, 20),
			_starImageOffset = new UiOffset(), _lockImage = Tex(20, 20), _lockImageOffset = new UiOffset(), _titleImageOffset = new UiOffset()
		};
		tasks.SetRect(10, 10, 120, 100);
		for (int i = 0; i < 6; i++) tasks.AddControl();
		tasks.AutoCaclContainRect();
		TestPage page = OnPage(tasks);
		tasks.SetNotify(page);
		// Tasks are 40 high from y 60, so y 120 falls in 100–140, the second task (index 1).
		Press(160, 120); // the second task, 40 high
		Wait(Engine.FrameStep);
		tasks.SetCurSel(5); // the last, below the view
		Wait(0.5f);
		Assert.Equal(new[] { "task 1", "task 5" }, page.Log);
		// Selecting index 5 in code notifies the page as well, and after 0.5 s of scrolling the
		// highlight is fully in view, all 40 pixels.
		Assert.Equal(40, Of(Frame(), selected).Visible.height);
	}

	[Fact]
	public void LocalRankListStacksItsRowsWithTheirTimesAndMakesRoomForTheLast()
	{
		Texture2D bg = Tex(180, 30);
		UiLocalRankList ranks = new UiLocalRankList
		{
			mContainRect = new UiRect(), mContainOffset = new UiOffset { y = 4 }, mContainSpace = 6, mItemBackground = bg,
			mItemTime = new UiTimeCount { _numberTextureRect = new UiRect(0, 0, 10, 16), _numberTexture = Digit }, mMapImageRect = new UiRect()
		};
		ranks.SetRect(10, 10, 200, 100);
		for (int map = 1; map <= 3; map++) ranks.AddItem(map);
		ranks.SetMapBestTime(2, 83.5f);
		ranks.AutoCaclContainRect();
		OnPage(ranks);
		List<Drawn> drawn = Frame();
		// Rows are 30 high with 6 between them and start 4 below the top: 60 + 4 = 64, then 100
		// and 136.
		Assert.Equal(new[] { 64f, 100, 136 }, drawn.Where(d => d.What == bg).Select(d => d.At.y));
		// Only map 2 has a best time: 83.5 s is 1 min 23.50 s, drawn as 012350. The other rows
		// draw six zeros.
		Assert.Equal("000000" + "012350" + "000000", Digits(drawn));
		// Height is rows plus gaps plus the offset at both ends: 90 + 12 + 8 = 110.
		Assert.Equal(3 * 30 + 2 * 6 + 2 * 4, ranks.mContainRect.height);
	}

	[Fact]
	public void NumberTimeLapAndSpeedDrawTheirDigits()
	{
		UiNumber number = Number(407);
		number._padSetting._needPad = true;
		number._padSetting._maxDigitCount = 5;
		number.SetRect(10, 10, 100, 16);
		UiTimeCount time = new UiTimeCount { _numberTextureRect = new UiRect(0, 0, 10, 16), _numberTexture = Digit, _splitTexture = Tex(4, 16) };
		UiRound lap = new UiRound { _quanShuImage = new UiBox(), _slant = new UiBox(), _curRound = Number(0), _totalRound = Number(0) };
		UiSpeed speed = new UiSpeed { mSpeed = Number(0) };
		// A digit's sub-area: the texture at its own size, moved back by the area's corner.
		UiNumber trimmed = new UiNumber { _textureRect = new UiRect(2, 3, 6, 10), _numberTexture = Digit };
		trimmed.SetRect(10, 40, 100, 16);
		trimmed.SetCurValue(9);
		OnPage(number, time, lap, speed, trimmed);
		time.SetTime(83.5f);
		lap.SetCurRound(2);
		lap.SetTotalRound(3);
		speed.SetSpeed(126);
		List<Drawn> drawn = Frame();
		// Padding to 5 digits turns 407 into 00407; the time 83.5 gives 012350, lap 2 of 3 gives
		// 23, then speed 126 and the trimmed 9.
		Assert.Equal("00407" + "012350" + "23" + "126" + "9", Digits(drawn));
		Assert.Equal(new[] { 110f, 122, 134, 146, 158 }, drawn.Where(d => Digit.Contains(d.What)).Take(5).Select(d => d.At.x));
		// The trimmed digit is visible at the control's corner (110,90) with the sub-area's size
		// 6×10. The texture itself is drawn at its full 10×16, shifted back by the sub-area's
		// (2,3) to (108,87).
		Assert.Equal(new Rect(108, 87, 10, 16), Of(drawn, Digit[9]).At);
		Assert.Equal(new Rect(110, 90, 6, 10), Of(drawn, Digit[9]).Visible);
	}

	[Fact]
	public void LabelDrawsItsTextWithAShadowOrAnOutline()
	{
		UiLabel label = new UiLabel { _shadowSetting = new TextShadow { _isShadow = true }, _edgeSetting = new TextEdge() };
		label.SetRect(10, 10, 100, 20);
		label.SetText("Go");
		OnPage(label);
		// The shadow is drawn first, one pixel right and down, then the text itself at (110,60).
		Assert.Equal(new[] { new Vector2(111, 61), new Vector2(110, 60) }, Frame().Where(d => Equals(d.What, "Go")).Select(d => new Vector2(d.At.x, d.At.y)));
		label._edgeSetting._isEdge = true;
		// With the outline on as well, one frame draws "Go" 10 times.
		Assert.Equal(10, Frame().Count(d => Equals(d.What, "Go")));
	}

	[Fact]
	public void RankControlsDrawTheImageOfTheirRankAndPlayerRankItsPingAndName()
	{
		UiResultRank result = new UiResultRank();
		for (int i = 0; i < 4; i++) result.mRankTexture[i] = Tex(30, 30);
		result.SetRect(10, 10, 30, 30);
		result.SetCurValue(2);
		UiRankNumber rank = new UiRankNumber { mRank1 = Tex(30, 30), mRank3 = Tex(30, 30) };
		rank.SetRect(50, 10, 30, 30);
		rank.SetCurRank(3);
		UiPlayerRank player = new UiPlayerRank { _backgroundImage = new UiBox { _texture = Tex(100, 20) }, _pingImage = Number(0), _playerName = new UiLabel { _shadowSetting = new TextShadow(), _edgeSetting = new TextEdge() } };
		player.SetRect(10, 50, 100, 20);
		player._playerName.SetRect(40, 0, 60, 20);
		player.SetPingValue(35);
		player.SetPlayerName("Ann");
		OnPage(result, rank, player);
		List<Drawn> drawn = Frame();
		// Value 2 draws mRankTexture[2] at the control's rect.
		Assert.Equal(new Rect(110, 60, 30, 30), Of(drawn, result.mRankTexture[2]).At);
		Assert.Equal(new Rect(150, 60, 30, 30), Of(drawn, rank.mRank3).At);
		Assert.Equal("35", Digits(drawn));
		// The name label sits at page 100 + player 10 + label 40 = 150 across and 50 + 50 = 100
		// down.
		Assert.Equal(new Rect(150, 100, 60, 20), Of(drawn, "Ann").At);
		rank.SetCurRank(7);
		// At rank 7, mRank3 is no longer drawn.
		Assert.DoesNotContain(Frame(), d => d.What == rank.mRank3);
	}

	[Fact]
	public void RenderBoxShowsTheClippedPartOfItsTextureInPlace()
	{
		RenderTexture rt = new RenderTexture(256, 256, 16);
		UiRenderBox box = new UiRenderBox { _clipRect = new UiRect(20, 30, 50, 40) };
		box.SetRect(10, 10, 100, 80);
		box.SetTexture(rt);
		OnPage(box);
		Drawn normal = Of(Frame(), rt);
		box._drawType = TexDrawType.Stretch;
		Drawn stretched = Of(Frame(), rt);
		// Unstretched, the whole 256×256 texture is placed at the box corner and only the clip
		// rect, offset from that corner, shows: (130,90) and 50×40. Stretched, the texture fills
		// the box's 100×80.
		Assert.Equal(new Rect(110, 60, 256, 256), normal.At);
		Assert.Equal(new Rect(130, 90, 50, 40), normal.Visible);
		Assert.Equal(new Rect(110, 60, 100, 80), stretched.At);
	}

	[Fact]
	public void CheckBoxTogglesAndShowsItsOwnCheckImageWhenChecked()
	{
		UiCheckBox box = new UiCheckBox { _checkTexture = Tex(20, 20) };
		box.SetRect(10, 10, 20, 20);
		OnPage(box);
		Press(120, 70);
		Assert.True(box._isCheck);
		// When checked, the box's own check texture is the GUIStyle's on-state background.
		Assert.Same(box._checkTexture, ((GUIStyle)Field(box, "_guiStyle")).onNormal.background);
		Press(120, 70);
		Assert.False(box._isCheck);
	}

	[Fact]
	public void AlphaMaskTakesAPressOnlyOnItsOpaquePixels()
	{
		Texture2D mask = Tex(4, 4); // only the bottom row, pixel row 0, is opaque
		for (int x = 0; x < 4; x++)
			for (int y = 1; y < 4; y++) mask.SetPixel(x, y, Color.clear);
		UiButton button = new UiButton { mNormalTexture = Tex(4, 4), mAlphaHitTest = mask };
		button.SetPos(10, 10);
		UiRadioButton radio = new UiRadioButton { mNormalTexture = Tex(4, 4), mAlphaHitTest = mask };
		radio.SetPos(20, 10);
		TestPage page = OnPage(button, radio);
		// The button covers 110–114 by 60–64. Pixel row 0 is the texture's bottom, GUI y 63–64, so
		// y 60.5 falls on the clear rows and y 63.5 on the opaque row; the radio at 120–124 is
		// tested the same way.
		Press(111, 60.5f); // top rows
		Press(121, 60.5f);
		Assert.Empty(page.Log);
		Assert.False(radio.GetSelect());
		Press(111, 63.5f); // bottom rows
		Press(121, 63.5f);
		Assert.Equal(new[] { "click" }, page.Log);
		Assert.True(radio.GetSelect());
	}

	[Fact]
	public void RadioButtonListTakesAPressOnAButtonOfAPageAwayFromTheCorner()
	{
		UiRadioButtonList list = new UiRadioButtonList
		{
			mListRadioButton = new[] { new UiRadioButton { mNormalTexture = Tex(40, 20) }, new UiRadioButton { mNormalTexture = Tex(40, 20) } },
			mRbRect = new UiRect(10, 10, 40, 20), mOffset = new UiOffset { y = 30 }, mSameSize = true
		};
		TestPage page = OnPage(list);
		list.SetNotify(page);
		// mRbRect puts button 0 at (10,10) and the next button 30 lower, so button 1 covers
		// 110–150 by 90–110 on screen, and (130,100) hits it.
		Press(130, 100);
		Assert.Equal(new[] { "radio 1" }, page.Log);
	}

	[Fact]
	public void OnlyTheTopModalDialogGetsMouseEventsAndItCanBeDragged()
	{
		Start();
		UiCheckBox back = new UiCheckBox(), lower = new UiCheckBox(), upper = new UiCheckBox();
		foreach (UiCheckBox c in new[] { back, lower, upper }) c.SetRect(10, 10, 20, 20);
		UiButton lowerButton = new UiButton();
		lowerButton.SetRect(50, 10, 20, 20);
		lowerButton.mNormalTexture = new Texture2D(20, 20);
		AddPage<TestPage>("TestPage", 0, 0, back);
		ClickDialog first = AddPage<ClickDialog>("First", 100, 100, lower, lowerButton);
		UiDialog second = AddPage<UiDialog>("Second", 300, 100, upper);
		Wait(Engine.FrameStep);
		first.ShowModal();
		second.ShowModal();
		// Second is the top modal dialog, so presses on the back page (20,20), on first's check
		// box (120,120) and on its button (160,120) are all ignored; only upper at (320,120)
		// toggles.
		Press(20, 20);
		Press(120, 120);
		Press(320, 120);
		Press(160, 120);
		Assert.Equal(new[] { false, false, true }, new[] { back._isCheck, lower._isCheck, upper._isCheck });
		Assert.Equal(0, first.Clicks);
		// With second hidden, first becomes the top dialog and takes both the button press and the
		// check box press.
		second.Hide();
		Press(160, 120);
		Assert.Equal(1, first.Clicks);
		Press(120, 120);
		Assert.True(lower._isCheck);
		first._dragHoldDialog = true;
		Input.SetMouse(150, Screen.height - 150);
		Input.SetButton(0, true);
		Wait(Engine.FrameStep);
		Input.SetMouse(170, Screen.height - 160);
		Wait(Engine.FrameStep);
		Input.SetButton(0, false);
		Wait(Engine.FrameStep);
		// The mouse moves 20 right and 10 down in GUI coordinates, so first moves from (100,100)
		// to (120,110).
		Assert.Equal(new[] { 120, 110 }, new[] { first.GetX(), first.GetY() });
	}

	[Fact]
	public void APageLookedUpInASceneWithoutThePageRootIsLoadedWhereItIs()
	{
		Start();
		GameObject.Find("/UiPage").name = "Pages";
		Assert.Null(G.UiMgr.GetUiPage("UipNone"));
		// With /UiPage renamed, the lookup still instantiates the page's prefab, which is left at
		// the scene root, and the lookup returns null.
		Assert.Null(GameObject.Find("UipNone(Clone)").transform.parent);
	}

	[Fact]
	public void MiniMapPlacesEachBoatAndWarnsOfTheTimeBombOneCarries()
	{
		ToRace();
		UiMinMap map = Page<UipScreenButton>().minMap;
		Warnings warnings = new Warnings();
		map.SetNotify(warnings);
		Frame();
		Assert.Empty(warnings.Nodes);
		G.EffectMgr.CreateTimeBomb(2);
		List<Drawn> drawn = Frame();
		MapNode node = warnings.Nodes.Distinct().Single();
		// The blip's centre x must be within 1 pixel of the boat's share of the map width. The
		// corner-to-centre distance is half the map, so, for example, corner x −100, centre 0 and
		// boat 50 on a 200-wide rect gives 150 / 200 × 200 = 150.
		Vector3 boat = G.PlayerMgr.GetPlayer(2).GetPosition(), corner = G.LevelMgr.GetCurrentMapLeftTop(), centre = G.LevelMgr.GetCurrentMapCenter();
		Assert.Equal(boat, node.position);
		float across = (boat.x - corner.x) / (2 * (centre.x - corner.x)) * map.GetRect().width; // its share of the map's width
		Assert.InRange(Of(drawn, node.texture).At.center.x - map.GetRect().x - across, -1, 1);

		// Released, or with a slot left empty: no blips, and updates of those slots are ignored.
		map.ReleaseNode();
		map.UpdatePos(boat, 2);
		map.SetBomb(2);
		Frame();
		// A slot initialised after the release takes updates again, and none of these calls may
		// log an error.
		map.InitNode(node.texture, Vector3.zero, 1);
		map.UpdatePos(boat, 1);
		map.SetBomb(1);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void FollowTipsShowRivalsJustBehindPlacedBySideAlikeOnBothSides()
	{
		ToRace();
		UiFollowTips tips = Page<UipScreenButton>().mTips;
		tips.SetRect(0, 500, 230, 40);
		tips.mTexRect = new UiRect(0, 0, 30, 30);
		float[] rest = { 100, 110, 112, 130, 104 }; // the host, then rivals 10, 12, 30 and 4 behind it
		float[] x = { 0, 15, -15, 0, 0 };
		for (int i = 0; i < 5; i++)
		{
			G.PlayerMgr.GetPlayer(i).GetRaceInfo().mRestDistance = rest[i];
			G.PlayerMgr.GetPlayer(i).SetPosition(new Vector3(x[i], 0, -40));
		}
		tips.CalPos();
		// For these distances, the first two heads are shown and the other two are hidden.
		Assert.Equal(new[] { true, true, false, false }, tips.mHead.Select(h => h._isVisible));
		Assert.Equal(115 + 75, tips.mHead[0].GetX()); // 15 to the side, at 5 pixels a unit
		// The mirror case: −15 to the side places the head 75 left of the rect's middle at 115, so
		// at 40.
		Assert.Equal(115 - 75, tips.mHead[1].GetX());
	}
}
