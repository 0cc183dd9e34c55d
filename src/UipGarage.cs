/*
 * Garage hint page with one button. While PlayerData.GARAGE_TIP is set, the page flashes instead
 * of fading in. Clicking the button clears the hint, hides map select and opens boat select at
 * half opacity.
 */
using System;
using UnityEngine;


[Serializable]
public class UipGarage : UiPage
{
	public UiButton mButton;

    private bool show;

    protected override void CreateChild()
    {
        AddControl(mButton);
        Hide();
    }

    protected override void OnShow()
    {
        // Starting at half opacity means the fade-in begins partway.
        mAlpha = 0.5f;
        mFadeIn = true;
        mFadeOut = false;
    }

    protected override void Tick(float deltaTime)
    {

        if (PlayerData.GARAGE_TIP)
        {
            UiPageAnimation.Flash(this, deltaTime, show);
            // Reverses the flash direction at each limit, so alpha swings between about 0.3 and 1.
            if (mAlpha >= 1)
                show = false;
            else if (mAlpha <= 0.3f)
                show = true;
        }
		else
		{
			if (mFadeIn && mAlpha <= 1)
			{
				UiPageAnimation.FadeIn(this, deltaTime);
			}
			else
			{
				mFadeIn = false;
			}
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

    public override void OnButtonClick(UiButton button, int type)
    {
        if (type == 0)
        {
            if (button == mButton)
            {
                Hide();
                // Clearing the flag makes later ticks fade in instead of flashing.
                PlayerData.GARAGE_TIP = false;
                G.UiMgr.GetUiPage("UipMapSelect").Hide();

                UiPage boatSelect = G.UiMgr.GetUiPage("UipBoatSelect");
                boatSelect.mAlpha = 0.5f;
                boatSelect.Show();
            }
        }
    }

    public override void Main()
    {
    }
}
