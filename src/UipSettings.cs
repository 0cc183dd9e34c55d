/*
 * Settings page with two radio tabs: sound on/off checkboxes, and a carousel of control-scheme
 * images. OnShow loads the saved control index and check states. Left and right cycle the control
 * index with wrap-around. Back writes the choices to stored preferences and game flags, then hides
 * the page.
 */
using UnityEngine;

[System.Serializable]
public class UipSettings : UiPage {
	public UiBox mBG;
	public UiBox mBar;
	public UiButton mBack;
	public UiBox mTitle;

	public UiBox mLeft;
	public UiBox mRight;
	public UiBox mControl;
	public UiBox mSoundSetting;
	public UiCheckBox mMusic;
	public UiCheckBox mSound;
	public UiButton mMoveLeft;
	public UiButton mMoveRight;
	public UiRadioButtonList mRbl;
	
	public Texture2D[] mControlTex;
	
	private int mCurSelect;
	private int mOldZOrder;
	
	protected override void CreateChild()
	{
		AddControl(mBG);
		AddControl(mBar);
		AddControl(mTitle);
		AddControl(mBack);
		AddControl(mLeft);
		AddControl(mRight);
		AddControl(mControl);
		AddControl(mSoundSetting);
		AddControl(mMusic);
		AddControl(mSound);
		AddControl(mMoveLeft);
		AddControl(mMoveRight);
		AddControl(mRbl);
			
		// mCurSelect is still 0 here, so the first scheme image is shown until OnShow loads the
		// saved one.
		mControl.SetTexture(mControlTex[mCurSelect]);
			
		Hide();
	}
	
	protected override void Init()
	{
		ShowMusic();
	}
	
	protected override void OnShow()
	{
		mCurSelect	= G.PlayerPreMgr.GetControlStatus();
		
		mControl.SetTexture(mControlTex[mCurSelect]);
		
		mMusic._isCheck = G.PlayerPreMgr.GetMusicStatus();
		mSound._isCheck = G.PlayerPreMgr.GetSoundStatus();		
		
		ShowMusic();
		mFadeIn = true;
		mFadeOut = false;
	}
	
	protected override void Tick(float deltaTime)
	{
		// Radio tab 0 is the sound tab, the other the control tab.
		if (mRbl.GetCurSelect () == 0) {
			ShowMusic ();
		} else {
			ShowControl ();
		}
		// The alpha is faded toward 1 on show; the fade flags turn off once alpha passes its
		// bound.
		if (mFadeIn && mAlpha <= 1) UiPageAnimation.FadeIn(this, deltaTime);
		else mFadeIn = false;
		if (mFadeOut && mAlpha >= 0) UiPageAnimation.FadeOut(this, deltaTime);
		else mFadeOut = false;
	}
	
	public override void OnButtonClick( UiButton button, int type)
	{
		if (type == 0)
		{			
			DoButtonAction(button);
		}
	}
	
	private void ShowControl()
	{
		mControl.Show();
		mMoveLeft.Show();
		mMoveRight.Show();
		mSoundSetting.Hide();
		mMusic.Hide();
		mSound.Hide();
	}
	
	private void ShowMusic()
	{
		mControl.Hide();
		mMoveLeft.Hide();
		mMoveRight.Hide();
		mSoundSetting.Show();
		mMusic.Show();
		mSound.Show();
	}	

	
	private void DoButtonAction(UiButton button)
	{
		if (button == mBack)
		{
			Back();
		}else
		if (button == mMoveLeft)
		{
			// The index wraps around: with 3 textures, left from 0 goes to 2 and right from 2 goes
			// to 0.
			if ( mCurSelect > 0 )
				mCurSelect --;
			else
				mCurSelect = mControlTex.Length -1;
			mControl.SetTexture(mControlTex[mCurSelect]);
		}else
		if (button == mMoveRight)
		{
			if ( mCurSelect < mControlTex.Length -1)
				mCurSelect ++;
			else
				mCurSelect = 0;
			mControl.SetTexture(mControlTex[mCurSelect]);
		}	
		
		// This runs for every type-0 click, including Back, so the global control type always
		// matches the shown image.
		PlayerData.CONTROL_TYPE = mCurSelect;
	}
		
	private void Back()
	{
		// The choices are persisted and mirrored into the GameParam flags that other pages read
		// for audio.
		G.PlayerPreMgr.SetControlStatus(mCurSelect);
		G.PlayerPreMgr.SetMusicStatus(mMusic._isCheck);
		G.PlayerPreMgr.SetSoundStatus(mSound._isCheck);
		GameParam.MUSIC_ON = mMusic._isCheck;
		GameParam.SOUND_ON = mSound._isCheck;
		
		// Unchecking music stops it now; rechecking it takes effect when playback is next started
		// elsewhere.
		if (!mMusic._isCheck) 
			G.BgMPlayerMgr.Stop();			
		Hide();
	}
}
