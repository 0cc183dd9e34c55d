/*
 * Image button that picks its normal, hover, pressed or disabled texture from the mouse state and
 * reports clicks to its message target. A click needs the press to start over the button, which
 * captures it in G.UiMgr, and the release to happen over it while the capture is still held. An
 * optional alpha texture removes transparent pixels from the hit area. Init records the normal
 * rect and a shrunk one, and Tick alternates between them as a pulse while _Scale is set.
 */
using UnityEngine;

[System.Serializable]
public class UiButton : UiControl
{
	public UiButton()
	{
		mAutoFitSize = true;
	}
	
	
	public Texture2D mNormalTexture;
	public Texture2D mHoverTexture;
	public Texture2D mPressedTexture;
	public Texture2D mDisableTexture;
	public bool mAutoFitSize;
	public Texture2D mAlphaHitTest;
	private float mTimePass;
	public float mTimeLimit;
	private bool mChange;
	public int mDifferent;
	public Rect mAniRect;
	public Rect mNormal;
	
	public virtual void SetTextureNormal(Texture2D tex)
	{
		mNormalTexture = tex;
	}
	
	public virtual Texture2D GetTextureNormal()
	{
		return mNormalTexture;
	}
	
	public virtual void SetTextureHover(Texture2D tex)
	{
		mHoverTexture = tex;
	}
	
	public virtual Texture2D GetTextureHover()
	{
		return mHoverTexture;
	}
		
	public virtual void SetTexturePressed(Texture2D tex)
	{
		mPressedTexture = tex;
	}
	
	public virtual Texture2D GetTexturePressed()
	{
		return mPressedTexture;
	}

	public virtual void SetTextureDisable(Texture2D tex)
	{
		mDisableTexture = tex;
	}	
		
	public virtual Texture2D GetTextureDisable()
	{
		return mDisableTexture;
	}
	
	public override void Init()
	{
		if (mAutoFitSize && mNormalTexture)
		{
			SetWidth(mNormalTexture.width);
			SetHeight(mNormalTexture.height);
		}
		mNormal = GetRect();
		// Shrinks by mDifferent vertically on each side and by twice that horizontally: mDifferent
		// 5 on a 100x40 rect at (0,0) gives (10,5,80,30).
		mAniRect = new Rect(mNormal.x+ mDifferent*2,mNormal.y+mDifferent,mNormal.width- mDifferent*4 ,
		mNormal.height-mDifferent*2);
	}
	protected override void Draw (UiRenderState renderState)
	{
		// Input events pass as well as Repaint because click handling happens inside Draw.
		if (Event.current.type != EventType.Repaint &&
			Event.current.type != EventType.MouseDown &&
			Event.current.type != EventType.MouseDrag &&
			Event.current.type != EventType.MouseUp &&
		    Event.current.type != EventType.Ignore)
			return;
		
		if (!mNormalTexture)
			return;
		
		Rect rect = new Rect(_posX, _posY, _width, _height);
		
		// Auto-fit overrides the stored size with the normal texture's size.
		if( mAutoFitSize )
		{
			rect.width = mNormalTexture.width;
			rect.height = mNormalTexture.height;
		}
		
		//处理按钮状态
		//默认状态
		Texture2D textureState = mNormalTexture;
		//鼠标/手指是否在控件上
		if(renderState.IsFocus() && mHoverTexture)	
			textureState = mHoverTexture;
		
		
		if(_isEnable)
		{
			// While renderState.mRenderBackModal is set, hit testing is skipped and the normal or
			// hover texture stays.
			if(!renderState.mRenderBackModal)
			{
				Vector2 mousePos = Vector2.zero;
				//电脑或手机点击位置
				mousePos = UiManager.ScreenToGUIPoint(Input.mousePosition);
				Rect globalRect = GetGlobalRect();
				if(globalRect.Contains(mousePos))
				{ 
					bool isHit = true;
					if(mAlphaHitTest)//检查该像素点是否不透明
					{
						// Cursor position relative to the control's top-left corner, in GUI
						// coordinates.
						int x = (int)(mousePos.x - globalRect.x);
						int y = (int)(mousePos.y - globalRect.y);
						// GetPixel's y axis starts at the bottom and GUI's at the top, so y is
						// flipped: GUI row 0 is pixel row height-1. A fully transparent pixel
						// rejects the hit.
						if(mAlphaHitTest.GetPixel(x, mAlphaHitTest.height-1-y).a == 0)
							isHit = false;
					}
					if(isHit== true)
					{
						if(Input.GetMouseButtonDown(0))
							G.UiMgr.SetCapture(this);
						
						if(Input.GetMouseButton(0))//鼠标有按住
						{ 
							if(mPressedTexture)textureState = mPressedTexture;
						}
						else if(mHoverTexture) 
						{
							textureState = mHoverTexture;
						}
						
						// Draw runs for several events in one frame while GetMouseButtonUp stays
						// true for that whole frame; the click also requires GetCapture() to be
						// this button, and capture is released right after the click.
						if(Input.GetMouseButtonUp(0) && G.UiMgr.GetCapture() == this)
						{
							GetMsg().OnButtonClick(this, 0);
							G.UiMgr.ReleaseCapture();
							
							if(GameParam.SOUND_ON)
								G.SoundMgr.PlayGuiSound(ESndUiSound.ButtonClick);
						}
					}
				}
			}
		}
		else
		{
			// A disabled button with no disable texture draws nothing.
			textureState = mDisableTexture;
		}
		
		//绘制
		if(textureState)
			GUI.DrawTexture(rect, textureState, ScaleMode.StretchToFill, true);
	}
	
	public override void Tick(float deltaTime)
	{
		if(_Scale&&_isEnable)
		{
			// The timer resets to 0 instead of keeping the overshoot, so each phase lasts at least
			// mTimeLimit.
			mTimePass+=deltaTime;
			if(mTimePass>=mTimeLimit)
			{
				mChange = !mChange;
				mTimePass = 0;
			}
			if(!mChange)
			{
				SetRect(mAniRect);
			}
			else
			{
				SetRect(mNormal);
			}
		}
		else if(!_isEnable)
		{
			mChange = false;
			mTimePass = 0;
			SetRect(mNormal);
		}
	}
	
}
