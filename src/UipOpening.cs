/*
 * Opening page that plays or stops menu music according to the stored preference and fades itself
 * in. After the fade it keeps the tap-to-continue page shown, and a click on mButton then switches
 * to the main menu.
 */
using System;
using UnityEngine;

[Serializable]
public class UipOpening : UiPage{
	public UiBox mBG = null;
	public UiButton mButton = null;
	
	protected override void CreateChild ()
	{
		AddControl(mButton);
		AddControl(mBG);
		mFadeIn = true;
		mFadeOut = false;
		Hide ();
	}
	
	protected override void OnShow ()
	{
		if (G.PlayerPreMgr.GetMusicStatus())
		{
			G.BgMPlayerMgr.Play(ESndBgMusic.MainMenu);
		}
		else
		{
			G.BgMPlayerMgr.Stop();	
		}
		
	}
	
	public override void OnButtonClick (UiButton button, int type)
	{
		if (type == 0)
		{
			this.DoButtonAction (button);
		}
	}
	
	protected override void Tick (float deltaTime)
	{
		// Once the fade-in ends, this branch runs on every tick, so Show is called repeatedly on
		// UipTapToContinue.
		if (mFadeIn && mAlpha < 1)
		{
			UiPageAnimation.FadeIn (this, deltaTime);
		}
		else 
		{
			mFadeIn = false;
			G.UiMgr.GetUiPage("UipTapToContinue").Show();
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

	

	private void DoButtonAction (UiButton button)
	{
		// Clicks made during the fade-in are ignored.
		if (button == this.mButton && !mFadeIn)
		{
			this.Hide ();
			G.UiMgr.GetUiPage("UipTapToContinue").Hide();
			G.UiMgr.GetUiPage("UipMainMenu").Show();
		}
	}
	
	public override void Main ()
	{
	}
}
