using System.IO;
using UnityEngine;
using Xunit;

public class MapSelectTests : GameTest
{
	void ToMapSelect()
	{
		ToMainMenu();
		Click("UipMainMenu", "mBtnRaceMode");
		Wait(0.5f);
	}

	[Fact]
	public void LockedMapDisablesStartAndAnUnlockedOneLoadsItsRaceScene()
	{
		ToMapSelect();
		UipMapSelect select = Page<UipMapSelect>();
		Assert.Equal(7, select.mMapList.GetItemCount());
		Click("UipMapSelect", "mMapList", 1);
		Wait(0.2f);
		Assert.Equal(1, select.mMapList.GetCurSel());
		Assert.False(select.mBtnStart._isEnable);
		Assert.True(select.mUnLockTip._isVisible);
		Assert.Equal("UnLockTipTex0", Texture(select.mUnLockTip));
		Click("UipMapSelect", "mMapList", 0);
		Wait(0.2f);
		Assert.True(select.mBtnStart._isEnable);
		Assert.False(select.mUnLockTip._isVisible);
		Click("UipMapSelect", "mBtnStart");
		Assert.True(Page<UipLoading>().IsVisible());
		Assert.False(Page<UipGarage>().IsVisible());
		for (int i = 0; i < 100 && Application.loadedLevel != 1; i++) Wait(0.1f);
		Wait(1.1f);
		Assert.Equal(5, G.PlayerMgr.GetPlayerCount());
		Assert.True(Page<UipTimeCountDown>().IsVisible());
		StartPoint[] sps = G.LevelMgr.GetCurrentLevel().GetStartpointList();
		for (int i = 0; i < 5; i++)
			Assert.Equal(sps[i].GetPoint(), G.PlayerMgr.GetPlayer(i).GetPosition());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void MenuGoesBackToTheMainMenu()
	{
		ToMapSelect();
		Click("UipMapSelect", "mBtnMenu");
		Assert.True(Page<UipMainMenu>().IsVisible());
		Assert.False(Page<UipMapSelect>().IsVisible());
		Assert.False(Page<UipGarage>().IsVisible());
	}

	[Fact]
	public void BoatSelectKeepsAnUnlockedBoatAcrossARestart()
	{
		PlayerPrefs.SetInt("BoatLock2", 1);
		ToMapSelect();
		Click("UipGarage", "mButton");
		UipBoatSelect boats = Page<UipBoatSelect>();
		Assert.True(boats.IsVisible());
		Assert.Equal(5, boats.mBoatList.GetItemCount());
		Click("UipBoatSelect", "mBoatList", 1);
		Wait(0.2f);
		Assert.True(boats.mUnLockTip._isVisible);
		Click("UipBoatSelect", "mBoatList", 2);
		Wait(0.2f);
		Assert.False(boats.mUnLockTip._isVisible);
		Assert.True(GameObject.Find("BoatPreViewList/CuXin").active);
		Assert.False(GameObject.Find("BoatPreViewList").transform.Find("KaiXin").gameObject.active);
		Click("UipBoatSelect", "mBtnBack");
		Assert.True(Page<UipMapSelect>().IsVisible());
		Assert.Equal(2, PlayerData.CURBOAT);
		Assert.Equal(2, PlayerPrefs.GetInt("BoatSelect"));
		Start();
		Assert.Equal(2, PlayerData.CURBOAT);
	}

	[Fact]
	public void LoadingShowsTheLevelPictureOnlyOnItsFirstPlay()
	{
		ToMapSelect();
		G.SetLevel(3);
		UipLoading loading = (UipLoading)G.UiMgr.GetUiPage("UipLoading");
		loading.Show();
		Assert.Equal("2", Texture(loading.mInfo));
		Assert.Equal(0, PlayerPrefs.GetInt("Map2", 1));
		loading.Hide();
		G.SetLevel(1);
		loading.Show();
		Assert.Equal("0", Texture(loading.mInfo));
		loading.Hide();
		G.SetLevel(3);
		string[] seen = new string[4];
		for (int i = 0; i < seen.Length; i++) { loading.Show(); seen[i] = Texture(loading.mInfo); loading.Hide(); }
		Assert.Contains(seen, t => t != "2");
	}

	[Fact]
	public void ScrollAnimationMovesToItsEnd()
	{
		UiScrollAnim anim = new UiScrollAnim();
		anim.StartScroll(0, 100, 0.4f);
		anim.Tick(0.2f);
		Assert.Equal(50, anim.GetCurValue(), 3);
		anim.Tick(0.3f);
		Assert.Equal(100, anim.GetCurValue());
		Assert.False(anim.IsScrolling());
	}

	[Fact]
	public void ListWithoutSelectionTicksAndSizesItsContentOnce()
	{
		ToMapSelect();
		UiSelect list = Page<UipMapSelect>().mMapList;
		list.SetCurSel(-1);
		Wait(0.1f);
		Assert.Equal(-1, list.GetCurSel());
		Assert.Empty(Engine.Errors);
		list.CalculateContainRect();
		Assert.Equal(7 * (56 + 5) + 2 * 5 + list.nListEndHgiht, list.rectContainRect.height);
		// Emptied, the list takes rows of the other kind.
		list.Release();
		list.AddBoatDataControl(0);
		list.SetCurSel(0);
		Wait(0.1f);
		Assert.Equal(1, list.GetItemCount());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ChildControlKeepsItsOwnSize()
	{
		UiControl parent = new UiBox(), child = new UiBox();
		parent.SetRect(100, 50, 400, 300);
		child.SetRect(5, 10, 20, 30);
		child.SetParent(parent);
		Assert.Equal(new Rect(105, 60, 20, 30), child.GetGlobalRect());
	}

	[Fact]
	public void LoadingAtAPositionLeavesThePrefabWhereItWas()
	{
		GameObject copy = ObjectLoader.LoadGameObject("Effects/Ship/Star", new Vector3(5, 0, 7));
		Assert.Equal(new Vector3(5, 0, 7), copy.transform.position);
		Assert.Equal(Vector3.zero, ((GameObject)Resources.Load("Effects/Ship/Star", typeof(GameObject))).transform.position);
	}

	[Fact]
	public void CourseReadersStopAtTheCountSkipBlankLinesAndReadPointDecimals()
	{
		UseTestResources();
		UseCommaDecimals();
		CheckPoint[] cps = new CheckPointReader().Load("Course/cp_extra");
		Assert.Equal(2, cps.Length);
		Assert.Equal("a", cps[0].mName);
		Assert.Empty(cps[0].mPrevPoint);
		Assert.Equal(1.5f, cps[1].mPoint.x);
		StartPoint[] sps = new StartPointReader().Load("Course/sp_extra");
		Assert.Equal("s0", sps[0].mName);
		Assert.Equal(-4.5f, sps[1].GetPoint().x);
	}
}
