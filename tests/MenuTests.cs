using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void FirstStartShowsLogosThenOpeningWithMusicThenMainMenu()
	{
		Start();
		Assert.True(Page<UipCGLogo>().IsVisible());
		Wait(8);
		Assert.False(Page<UipCGLogo>().IsVisible());
		Assert.True(Page<UipOpening>().IsVisible());
		Assert.True(Page<UipTapToContinue>().IsVisible());
		Assert.True(G.BgMPlayerMgr.IsPlaying());
		Click("UipOpening", "mButton");
		Wait(1);
		Assert.True(Page<UipMainMenu>().IsVisible());
		Assert.False(Page<UipOpening>().IsVisible());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void MainMenuButtonsOpenTheirPages()
	{
		ToMainMenu();
		Assert.Contains("此功能暂缺", Output(() => Click("UipMainMenu", "mLanBattle")));
		Click("UipMainMenu", "mBtnShadowMode");
		Assert.True(Page<UipMapSelect>().IsVisible());
		Assert.True(G.GetIsShadow());
		ToMainMenu();
		Click("UipMainMenu", "mBtnRaceMode");
		Assert.True(Page<UipMapSelect>().IsVisible());
		Assert.False(G.GetIsShadow());
		ToMainMenu();
		Click("UipMainMenu", "mBtnSetting");
		Assert.True(Page<UipSettings>().IsVisible());
		Assert.True(Page<UipMainMenu>().IsVisible());
		Assert.False(Page<UipMainMenu>().mBtnRaceMode._isVisible);
		Click("UipSettings", "mBack");
		Wait(0.5f);
		Assert.True(Page<UipMainMenu>().mBtnRaceMode._isVisible);
		Click("UipMainMenu", "mBtnHelp");
		Assert.True(Page<UipHelp>().IsVisible());
		Assert.False(Page<UipMainMenu>().IsVisible());
	}

	[Fact]
	public void SettingsAreSavedOnBackAndReadAtTheNextStart()
	{
		ToMainMenu();
		Click("UipMainMenu", "mBtnSetting");
		Click("UipSettings", "mMusic");
		Click("UipSettings", "mRbl", 1);
		Wait(0.2f);
		UipSettings settings = Page<UipSettings>();
		Assert.True(settings.mControl._isVisible);
		Assert.False(settings.mMusic._isVisible);
		Click("UipSettings", "mMoveLeft");
		Assert.Equal("mControlTex0", Texture(settings.mControl));
		Click("UipSettings", "mBack");
		Assert.False(G.BgMPlayerMgr.IsPlaying());
		Assert.False(GameParam.MUSIC_ON);
		Assert.Equal(0, PlayerPrefs.GetInt("ControlStatus"));
		Assert.Equal(0, PlayerPrefs.GetInt("MusicStatus"));
		Assert.Equal(1, PlayerPrefs.GetInt("SoundStatus"));

		Start();
		Wait(8);
		Assert.True(Page<UipOpening>().IsVisible());
		Assert.False(G.BgMPlayerMgr.IsPlaying());
		Assert.Equal(0, PlayerData.CONTROL_TYPE);
		Assert.False(GameParam.MUSIC_ON);
	}

	[Fact]
	public void HelpPagesThroughEachTabAndBack()
	{
		ToMainMenu();
		Click("UipMainMenu", "mBtnHelp");
		UipHelp help = Page<UipHelp>();
		Assert.Equal("mGameModeTexture0", Texture(help.mRightBox2));
		Click("UipHelp", "mNext");
		Assert.Equal("mGameModeTexture1", Texture(help.mRightBox2));
		Click("UipHelp", "mPre");
		Assert.Equal("mGameModeTexture0", Texture(help.mRightBox2));
		Click("UipHelp", "mRBL", 1);
		Wait(0.1f);
		Assert.Equal("mShadowModeTexture0", Texture(help.mRightBox2));
		Click("UipHelp", "mRBL", 2);
		Wait(0.1f);
		Click("UipHelp", "mNext");
		Assert.Equal("mItemTexture1", Texture(help.mRightBox));
		Click("UipHelp", "mBack");
		Assert.True(Page<UipMainMenu>().IsVisible());
		Assert.False(help.IsVisible());
	}

	[Fact]
	public void EndScaleRestoresTheMatrixOfTheNextPage()
	{
		ToMainMenu();
		Matrix4x4 before = GUI.matrix = G.UiMgr.GetScaleMatrix();
		G.UiMgr.BeginScale(new UiScale(2, 2));
		Assert.Equal(2 * before[0, 0], GUI.matrix[0, 0]);
		G.UiMgr.EndScale();
		Assert.Equal(before[0, 0], GUI.matrix[0, 0]);
	}

	[Fact]
	public void OpeningTakesTheTapOnceFadedInFromFullAlpha()
	{
		ToMainMenu();
		UipOpening opening = Page<UipOpening>();
		Page<UipMainMenu>().Hide();
		opening.mAlpha = 1;
		opening.mFadeIn = true;
		opening.Show();
		Wait(0.5f);
		Click("UipOpening", "mButton");
		Assert.True(Page<UipMainMenu>().IsVisible());
	}
}
