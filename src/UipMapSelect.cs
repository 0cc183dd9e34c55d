/*
 * Map selection page that lists PlayerData.MAX_MAP levels, shows the garage page and a boat
 * preview from the second camera, and starts a level through the loading page. The list calls
 * OnChange, which disables Start and shows an unlock tip for locked entries. When the page is
 * shown, the next level is selected only if it exists, is unlocked and the last game was won.
 */
using System;
using UnityEngine;

[Serializable]
public class UipMapSelect : UiPage, IUiChangeSelectNotify {
	public UiBox mBGImage = null;

	public UiBox mTitle = null;
	public UiBox mBar = null;
	public UiButton mBtnMenu = null;
	public UiButton mBtnStart = null;
	public UiSelect mMapList = null;
	public UiRenderBox mBoatPreView = null;
	public UiBox mTop = null;
	public UiBox mBottom = null;
	int mOldZOrder;
	UiPage newPage;
	
	public Texture2D[] TitleTexture = new Texture2D[2];
	
	public UiBox mUnLockBG = null;
	public UiBox mUnLockTip = null;
	public Texture2D[] UnLockTipTex = null;
	
		
	protected override void CreateChild ()
	{
		AddControl(mBGImage);
		AddControl(mMapList);
		AddControl(mTop);
		AddControl(mBottom);
		AddControl(mBar);
		AddControl(mTitle);
		AddControl(mBtnMenu);
		AddControl(mBtnStart);
		AddControl(mBoatPreView);
		AddControl(mUnLockBG);
		AddControl(mUnLockTip);
		Hide ();
		mMapList.SetNotify(this);
	}
	
	protected override void Init ()
	{
		int i;	
		// One entry is added per map index from 0, and the content rect is computed only after all
		// entries exist.
		for (i = 0; i < PlayerData.MAX_MAP; i++)
		{
			mMapList.AddLevelDataControl(i);
		}
		mMapList.CalculateContainRect();
	}

	protected override void OnShow ()
	{	
		if (G.GetIsShadow())
		{
			mTitle.SetTexture(TitleTexture[1]);
		}
		else 
		{
			mTitle.SetTexture(TitleTexture[0]);
		}
		
		if (  mMapList != null )
		{
			// Example: with last level 2, if level data 3 is unlocked and the last game was won,
			// entry 3 is selected; otherwise entry 2 is selected.
			LevelData nextLevelData = G.LevelMgr.GetLevelData( G.GetLastLevel()+1);
			if ( nextLevelData != null )
				if ( nextLevelData.bIsLock == false && GameParam.GAME_PLAY == true &&  GameParam.IsWin() == true )
				{
					mMapList.SetCurSel( G.GetLastLevel()+1);
				}
				else
				{
					mMapList.SetCurSel( G.GetLastLevel() );
				}
			else
			{
				mMapList.SetCurSel( G.GetLastLevel() );
			}
		}
		G.UiMgr.GetUiPage("UipGarage").Show();
		// Reads the render texture of Camera.allCameras[1], so at least two cameras must be active
		// when this page shows.
		mBoatPreView.SetTexture(Camera.allCameras[1].targetTexture);
		G.BoatListMgr.Show();
		
		mUnLockBG.Hide();
		mUnLockTip.Hide();
		

		
		mFadeIn = true;
		mFadeOut = false;
		mAlpha = .5f;
	}

	protected override void OnHide ()
	{

	}

	protected override void Tick (float deltaTime)
	{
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

	public override void OnButtonClick (UiButton button, int type)
	{
		if (type == 0)
		{
			if (button == this.mBtnMenu) 
			{
				this.GotoMainMenu ();
			}
			else if (button == this.mBtnStart) 
			{
				this.GotoStart ();
			}
		}
	}


	private void GotoMainMenu ()
	{
		newPage = G.UiMgr.GetUiPage("UipMainMenu");
		G.UiMgr.GetUiPage("UipGarage").Hide();
		if (newPage)
		{
			this.Hide();
			
			
			newPage.Show();			
			FadePage (newPage);
		}	
	}
	
	private void GotoStart ()
	{
		newPage = G.UiMgr.GetUiPage("UipLoading");
		
		if (newPage)
		{
			

			G.BgMPlayerMgr.Release();
			
			if (G.MapMgr != null)
			{
				// 设定载入的房主为主机
				G.PlayerMgr.SetHost();
				// List index 0 loads level 1, while the last level keeps the raw list index that
				// OnShow selects from later.
				G.SetLevel( mMapList.GetCurSel()+1 );
				G.SetLastLevel (mMapList.GetCurSel());
			}
			this.Hide();
			G.UiMgr.GetUiPage("UipGarage").Hide();
			// Clearing these flags means that, unless they are set again before this page shows,
			// OnShow will reselect the last level.
			GameParam.GAME_PLAY = false;
			GameParam.SetWin(false);
			
			newPage.Show();			
			FadePage (newPage);
		}
	}

	void FadePage (UiPage next)
	{
		// Puts this page one z-order above the next page and keeps its previous z-order in
		// mOldZOrder.
		mOldZOrder = GetZOrder();
		SetZOrder(next.GetZOrder() + 1);
	}
		
	
	public virtual void OnChange (UiSelect ui, bool bCanSelect)
	{
		if (bCanSelect)
		{
			this.mBtnStart.Enable(true);
			mUnLockBG.Hide();
			mUnLockTip.Hide();
		}
		else
		{
			this.mBtnStart.Enable(false);
			mUnLockBG.Show();
			mUnLockTip.Show();
			// The tip index is the selection minus one, so entry 1 uses UnLockTipTex[0].
			mUnLockTip.SetTexture(UnLockTipTex[ui.GetCurSel()-1]);
		}
	}
	
	
	public override void Main ()
	{
	}
}
