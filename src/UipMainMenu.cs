/*
 * Main menu page that routes button clicks to the map selection, settings and help pages and
 * manages menu music and its own fade. Race and shadow modes both open UipMapSelect and differ
 * only in the shadow flag set on G. Settings works differently: the menu stays shown with its
 * buttons hidden, and bHide makes Tick poll the settings page each frame. Once that page is no
 * longer visible, OnActive restores the buttons and the fade-in restarts.
 */
using System;
using UnityEngine;

[Serializable]
public class UipMainMenu : UiPage {
	public UiBox mBackGroundImage = null;
	public UiButton mLanBattle = null;	
	public UiButton mBtnRaceMode = null;
	public UiButton mBtnShadowMode = null;
	public UiButton mBtnSetting = null;
	public UiButton mBtnHelp = null;
	public UiBox mLogo = null;
	private int mOldZOrder;
	private UiPage newPage;
	bool bHide = false;

	private void GotoRaceMode ()
	{
		newPage = G.UiMgr.GetUiPage("UipMapSelect");
		G.SetIsShadow(false);
		if (newPage)
		{
			this.Hide();
			newPage.Show();
			FadePage(newPage);
		}		
	}
	
	private void GotoShadowMode ()
	{	
		newPage = G.UiMgr.GetUiPage("UipMapSelect");
		G.SetIsShadow(true);
		if (newPage)
		{
			this.Hide();
			newPage.Show();
			FadePage(newPage);
		}		
	}
	
	private void GotoSetting ()
	{
		newPage = G.UiMgr.GetUiPage("UipSettings");
		if (newPage)
		{
			// Only the buttons are hidden, not the page, so the background and logo remain behind
			// the settings page until Tick restores the buttons.
			HideControl();
			newPage.Show();			
			FadePage (newPage);
			bHide = true;
		}
	}
	
	private void GotoHelp ()
	{
		newPage = G.UiMgr.GetUiPage("UipHelp");
		if (newPage)
		{
			this.Hide();
			newPage.Show();			
			FadePage (newPage);
		}
	}


	private void FadePage(UiPage next)
	{
		next.mAlpha = .5f;
	}

	private void DoButtonAction (UiControl button)
	{
		if (button == mBtnRaceMode)
		{
			this.GotoRaceMode ();
		}
		else if (button == mBtnShadowMode)
		{
			this.GotoShadowMode ();
		}
		else if (button == mBtnSetting)
		{
			this.GotoSetting ();
		}
		else if (button == mBtnHelp)
		{
			this.GotoHelp ();
		}
		else if (button == mLanBattle)
		{
			Debug.Log("此功能暂缺");
		}
	}
	
	protected override void OnShow ()
	{
		// Music plays only if both the global switch and the stored preference allow it, and it is
		// not restarted if already playing.
		if (GameParam.MUSIC_ON) 
		{
			if (!G.BgMPlayerMgr.IsPlaying())
			{
				if ( G.PlayerPreMgr.GetMusicStatus() )
				{
					G.BgMPlayerMgr.Play(ESndBgMusic.MainMenu);
				}
				else
				{
					G.BgMPlayerMgr.Stop();
				}
			}
		}
		else
		{
			G.BgMPlayerMgr.Stop();
		}
		
		mAlpha = 0.5f;
		bHide = false;
		mFadeIn = true;
		mFadeOut = false;
	}
	
	protected override void OnHide ()
	{

	}

	protected override void CreateChild ()
	{
		AddControl(mBackGroundImage);
		AddControl(mLanBattle);		
		AddControl(mBtnRaceMode);
		AddControl(mBtnShadowMode);
		AddControl(mBtnSetting);
		AddControl(mBtnHelp);
		AddControl(mLogo);
		Hide ();
	}
	
	protected override void Tick (float deltaTime)
	{
		// GetUiPage is dereferenced directly, so this relies on GotoSetting setting bHide only
		// after it has found the settings page.
		if (bHide && G.UiMgr.GetUiPage("UipSettings")._isVisible == false)
		{
			OnActive();
			bHide = false;
			mAlpha = 0.5f;
			mFadeIn = true;
			mFadeOut = false;
		}
		
		// The fade-in runs until mAlpha exceeds 1, and the first tick that finds it above 1 clears
		// mFadeIn.
		if (mFadeIn && mAlpha <= 1)
		{
			UiPageAnimation.FadeIn (this, deltaTime);
		}
		else 
		{
			mFadeIn = false;
		}
		
		if (mFadeOut && mAlpha >= 0)
		{
			UiPageAnimation.FadeOut (this, deltaTime);
		}
		else
		{
			mFadeOut = false;
		}
	}

	protected override void Init ()
	{

	}

	public override void OnButtonClick (UiButton button, int type)
	{
		// Only click type 0 triggers navigation; other types are ignored.
		if (type == 0)
		{
			this.DoButtonAction (button);
		}
	}
	
	protected override void OnActive ()
	{
		mBtnRaceMode.Show();
		mBtnShadowMode.Show();
		mBtnSetting.Show();
		mBtnHelp.Show();
		this.mLanBattle.Show();
		
		if (GameParam.MUSIC_ON) 
		{
			if (!G.BgMPlayerMgr.IsPlaying())
			{
				if ( G.PlayerPreMgr.GetMusicStatus() )
				{
					G.BgMPlayerMgr.Play(ESndBgMusic.MainMenu);
				}
				else
				{
					G.BgMPlayerMgr.Stop();
				}
			}
		}
		else
		{
			G.BgMPlayerMgr.Stop();
		}
	}
	
	private void HideControl ()
	{
		
		mBtnRaceMode.Hide();
		mBtnShadowMode.Hide();
		mBtnSetting.Hide();
		mBtnHelp.Hide();
		this.mLanBattle.Hide();
		
	}

	public override void Main ()
	{
	}
}
