/*
 * Boat selection page with a UiSelect list of the boats, a render-texture preview, a back button
 * and a lock tip for boats that cannot be chosen. The list reports selection changes to OnChange,
 * which updates the preview and the pending choice in mSelect. That choice is written to
 * PlayerData.CURBOAT and the player preferences only when the back button leads to the map select
 * page.
 */
using System;
using UnityEngine;


[Serializable]
public class UipBoatSelect : UiPage, IUiChangeSelectNotify
{
    public UiBox mBGImage;
    public UiBox mBar;
    public UiBox mBGTitle;
    public UiBox mBGBoat;
    public UiButton mBtnBack;
    public UiSelect mBoatList;
    public UiRenderBox mBoatPreView;
    public UiBox mTop;
    public UiBox mBottom;

    //boats lock tip
    public UiBox mUnLockBG;
    public UiBox mUnLockTip;
    public Texture2D[] UnLockTipTex;

    private int mOldZOrder;
    private UiPage newPage;

    private int mSelect;


    protected override void CreateChild()
    {
        AddControl(mBGImage);
        AddControl(mBoatList);
        AddControl(mTop);
        AddControl(mBottom);
        AddControl(mBar);
        AddControl(mBGTitle);
        AddControl(mBGBoat);
        AddControl(mBtnBack);
        AddControl(mBoatPreView);

        AddControl(mUnLockBG);
        AddControl(mUnLockTip);


        mBoatList.SetNotify(this);

        Hide();
    }

    protected override void Init()
    {
        int i;
        for (i = 0; i < PlayerData.BOAT_COUNT; ++i)
            mBoatList.AddBoatDataControl(i);
        mBoatList.CalculateContainRect();
    }

    protected override void OnShow()
    {
        // Takes the preview image from the second entry of Camera.allCameras, so at least two
        // cameras must exist when the page is shown.
        mBoatPreView.SetTexture(Camera.allCameras[1].targetTexture);

        //init boat value
        mSelect = PlayerData.CURBOAT;
        mBoatList.SetCurSel(PlayerData.CURBOAT);
        G.BoatListMgr.SetBoat(mBoatList.GetCurSel());

        //unlock tip
        mUnLockBG.Hide();
        mUnLockTip.Hide();
    	
		mFadeIn = true;
		mFadeOut = false;
    }

    protected override void OnHide()
    {
    }

    protected override void Tick(float deltaTime)
    {

		// Fade-in runs until alpha passes 1 and then its flag clears. Fade-out likewise runs until
		// alpha drops below 0.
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

    public override void OnButtonClick(UiButton button, int type)
    {
        if (type == 0)
        {
            if (button == mBtnBack)
                GotoMapSelect();
        }
    }

    private void GotoMapSelect()
    {
        newPage = G.UiMgr.GetUiPage("UipMapSelect");
		G.SetIsShadow(G.GetIsShadow());

        if (newPage)
        {
            // The boat is committed only if the map select page exists; otherwise this page stays
            // open and the stored boat is unchanged.
            PlayerData.CURBOAT = mSelect;
            G.PlayerPreMgr.SetBoatSelect(PlayerData.CURBOAT);
            Hide();
            newPage.Show();
            FadePage(newPage);
        }
    }
    private void FadePage(UiPage next)
    {
        next.mAlpha = 0.5f;
    }

    #region IUiChangeSelectNotify 成员

    public virtual void OnChange(UiSelect ui, bool bCanSelect)
    {
        if (bCanSelect)
        {
            mUnLockBG.Hide();
            mUnLockTip.Hide();
            G.BoatListMgr.SetBoat(ui.GetCurSel());
            mSelect = ui.GetCurSel();
        }
        else
        {
            // A locked boat leaves mSelect and the preview as they were, so leaving the page
            // commits the last boat that could be chosen.
            mUnLockBG.Show();
            mUnLockTip.Show();
            // Tip textures start from selection 1, so UnLockTipTex[n-1] belongs to boat n.
            mUnLockTip.SetTexture(UnLockTipTex[ui.GetCurSel() - 1]);
        }
    }

    #endregion

    protected override void Destroy()
    {
    }

    public override void Main()
    {
    }
}
