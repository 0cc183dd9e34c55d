/*
 * Help page with a radio-button list of three topics, each a series of picture pages. OnShow and
 * OnChange pick a texture array and reset to its first picture. Next and Pre step mShowIndex and
 * show or hide their buttons at the ends, and Back returns to the main menu. Topics 0 and 1 draw
 * into mRightBox2 and topic 2 into mRightBox, so mSelect decides which box gets each page.
 */
using System;
using UnityEngine;


[Serializable]
public class UipHelp : UiPage, IUiRadioButtonList
{
    public UiBox mBG;
    public UiBox mBar;
    public UiBox mTitle;
    public UiButton mBack;
    public UiBox mLeftBG;
    public UiBox mRightBG;
    public UiBox mRightBox;
    public UiBox mRightBox2;
    public UiRadioButtonList mRBL;
    public Texture2D[] mGameModeTexture;
    public Texture2D[] mShadowModeTexture;
    public Texture2D[] mItemTexture;
    public UiButton mNext;
    public UiButton mPre;

    private int mOldZOrder;

    private Texture2D[] mShowTexture;
    private int mShowIndex;

    private int mSelect;

    protected override void CreateChild()
    {
        AddControl(mBG);
        AddControl(mBar);
        AddControl(mTitle);
        AddControl(mBack);
        AddControl(mLeftBG);
        AddControl(mRightBG);
        AddControl(mRightBox);
        AddControl(mRightBox2);
        AddControl(mRBL);
        AddControl(mNext);
        AddControl(mPre);

        Hide();

        mRBL.SetNotify(this);
    }

    protected override void Init()
    {
    }

    protected override void OnShow()
    {

        // Each showing restarts on the first game-mode picture with Pre hidden, so
        // mGameModeTexture must hold at least one texture.
        mRightBox2.Show();
        mRightBox.Hide();
        mShowIndex = 0;
        mShowTexture = mGameModeTexture;
        mRightBox2.SetTexture(mShowTexture[mShowIndex]);
        mRBL.SetCurSelect(0);
        if (mGameModeTexture.Length > 1)
            mNext.Show();
        else
            mNext.Hide();
        mPre.Hide();

        //默认是游戏模式
        mSelect = 0;

        mFadeIn = true;
        mFadeOut = false;
    }

    public override void OnButtonClick(UiButton button, int type)
    {
        if (type == 0)
        {
            DoButtonAction(button);
        }
    }

    private void DoButtonAction(UiButton button)
    {
        if (button == mBack)
            Back();
        else if (button == mNext)
            Next();
        else if (button == mPre)
            Pre();
    }

    private void Pre()
    {
        mShowIndex--;
        // Pre hides itself when the index reaches 0. Next always reappears because stepping back
        // leaves a later page.
        if (0 >= mShowIndex)
        {
            mPre.Hide();

        }
        mNext.Show();
        //刷新图片
        if (mSelect == 0)
            mRightBox2.SetTexture(mShowTexture[mShowIndex]);
        else if (mSelect == 1)
            mRightBox2.SetTexture(mShowTexture[mShowIndex]);
        else
            mRightBox.SetTexture(mShowTexture[mShowIndex]);
    }

    private void Next()
    {
        mShowIndex++;
        // Example with three textures: going from index 0 to 1 shows both buttons, and going from
        // 1 to 2 hides Next because 2 is the last index.
        if (mShowIndex >= mShowTexture.Length - 1)
        {
            mNext.Hide();
        }
        mPre.Show();
        //刷新图片
        if (mSelect == 0)
            mRightBox2.SetTexture(mShowTexture[mShowIndex]);
        else if (mSelect == 1)
            mRightBox2.SetTexture(mShowTexture[mShowIndex]);
        else
            mRightBox.SetTexture(mShowTexture[mShowIndex]);
    }

    private void Back()
    {
        UiPage mainMenu = G.UiMgr.GetUiPage("UipMainMenu");

        // If the main menu page is not found, nothing happens and help stays open.
        if (mainMenu)
        {
            Hide();
            mainMenu.Show();
            FadePage(mainMenu);
        }
    }

    private void FadePage(UiPage next)
    {
        next.mAlpha = 0.5f;
    }


    public virtual void OnChange(UiRadioButtonList rbl)
    {
        // Each branch reads index 0 of its array, so all three arrays need at least one texture.
        // Next is shown only when more pages follow.
        if (rbl.GetCurSelect() == 0)
        {
            mRightBox.Hide();
            mRightBox2.Show();
            mShowTexture = mGameModeTexture;
            mRightBox2.SetTexture(mShowTexture[0]);
            if (mGameModeTexture.Length > 1)
                mNext.Show();
            else
                mNext.Hide();
            mSelect = 0;
        }
        else if (1 == rbl.GetCurSelect())
        {
            mRightBox.Hide();
            mRightBox2.Show();
            mShowTexture = mShadowModeTexture;
            mRightBox2.SetTexture(mShowTexture[0]);
            if (mShadowModeTexture.Length > 1)
                mNext.Show();
            else
                mNext.Hide();
            mSelect = 1;
        }
        else
        {
            mRightBox2.Hide();
            mRightBox.Show();
            mShowTexture = mItemTexture;
            mRightBox.SetTexture(mShowTexture[0]);
            if (mItemTexture.Length > 1)
                mNext.Show();
            else
                mNext.Hide();
            mSelect = 2;
        }
        // Any topic change returns to page 0, where nothing comes before.
        mPre.Hide();
        mShowIndex = 0;
    }

    protected override void Tick(float deltaTime)
    {
		// Each flag clears once alpha leaves the range 0 to 1.
		if(mFadeIn && mAlpha <= 1)
		{
			UiPageAnimation.FadeIn(this, deltaTime);
		}
		else
		{
			mFadeIn = false;
		}        
		if(mFadeOut && mAlpha >= 0)
        {
           UiPageAnimation.FadeOut(this, deltaTime);
        }
        else
        {
            mFadeOut = false;
        }
    }

    public override void Main()
    {
    }
}
