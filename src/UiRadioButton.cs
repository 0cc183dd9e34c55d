/*
 * An image button whose selection latches. A left press on it sets capture and mSelect, and while
 * selected it draws only the pressed texture and ignores the mouse until SetSelect clears it. When
 * not selected, it picks the hover, pressed or disabled texture from focus, pointer position and
 * an optional alpha mask. A release while it holds capture plays the click sound.
 */
using UnityEngine;

[System.Serializable]
public class UiRadioButton : UiControl {
	
	public Texture2D mNormalTexture;
	
	public Texture2D mHoverTexture;
	
	public Texture2D mPressedTexture;
	
	public Texture2D mDisableTexture;
	
	public bool mAutoFitSize;
	
	public Texture2D mAlphaHitTest;
	
	public bool mSelect;
	
	public UiRadioButton () : base()
	{
		mAutoFitSize = true;
	}

	public virtual void SetTextureNormal (Texture2D tex)
	{
		mNormalTexture = tex;
	}
	
	public virtual Texture2D GetTextureNormal ()
	{
		 return mNormalTexture;
	}
	
	public virtual void SetTextureHover (Texture2D tex)
	{
		mHoverTexture = tex;
	}
	
	public virtual Texture2D GetTextureHover ()
	{
		return mHoverTexture;
	}
	
	public virtual void SetTexturePressed (Texture2D tex)
	{
		mPressedTexture = tex;
	}
	
	public virtual Texture2D GetTexturePressed ()
	{
		return mPressedTexture;
	}
	
	public virtual void SetTextureDisable (Texture2D tex)
	{
		mDisableTexture = tex;
	}
	
	public virtual Texture2D GetTextureDisable ()
	{
		return mDisableTexture;
	}
	
	public override void Init ()
	{
		if (mAutoFitSize && mNormalTexture)
		{
			SetWidth (mNormalTexture.width);
			SetHeight (mNormalTexture.height);
		}
	}
	
	protected override void Draw (UiRenderState renderState)
	{
		// Mouse events and Ignore pass through as well as Repaint; every other event returns
		// without drawing.
		if (Event.current.type != EventType.Repaint && Event.current.type != EventType.MouseDown
			&& Event.current.type != EventType.MouseUp && Event.current.type != EventType.MouseDrag
			&& Event.current.type != EventType.Ignore)
		return ;

		if (!mNormalTexture) return ;
		
		Rect rect = new Rect (_posX, _posY, _width, _height);
		
		// With auto-fit on, the drawn size always follows the normal texture, whatever width and
		// height were set.
		if (mAutoFitSize)
		{
			rect.width = mNormalTexture.width;
			rect.height = mNormalTexture.height;
		}
		
		Texture2D tex = mNormalTexture;
		
		if (!mSelect)
		{
			if (renderState.IsFocus () && mHoverTexture)
			{
				tex = mHoverTexture;
			}
		
			if (_isEnable)
			{
				// While a modal page is drawn above this one, all mouse handling here is off.
				if (!renderState.mRenderBackModal)
				{
					Vector2 mousepos = Vector2.zero;
					
					mousepos = UiManager.ScreenToGUIPoint (Input.mousePosition);
					
					Rect globalRect = this.GetGlobalRect ();
					
					if (globalRect.Contains (mousepos))
					{
						bool isHit = true;
						
						if (mAlphaHitTest)
						{
							// Mask rows count up from the bottom while GUI y counts down, so y is
							// flipped: in a 64-pixel-high mask, a point on the top edge (y 0)
							// reads row 63. A fully transparent pixel makes the point miss.
							int x = (int) (mousepos.x - globalRect.x);
						
							int y = (int) (mousepos.y- globalRect.y);
						
							if (mAlphaHitTest.GetPixel (x, mAlphaHitTest.height - 1 - y).a == 0)
							{
								isHit = false;
							}
						}
						
						if (isHit)
						{
							if (Input.GetMouseButtonDown (0))
							{
								G.UiMgr.SetCapture (this);
								Debug.Log ("SetCapture");
								mSelect = true;
							}
							
							if (Input.GetMouseButton (0))
							{
								if (mPressedTexture) 
									tex = mPressedTexture;
							}
							else
							{
								if (mHoverTexture) 
									tex = mHoverTexture;
							}
							
							if (Input.GetMouseButtonUp (0))
							{
								// Only the button that took capture on press plays the sound, so a
								// press that started elsewhere and ends here is silent.
								if (G.UiMgr.GetCapture () == this)
								{
									if (GameParam.SOUND_ON == true)
									G.SoundMgr.PlayGuiSound (ESndUiSound.ButtonClick);
									G.UiMgr.ReleaseCapture ();
								}
							}
						}	
					}
				}
			}
			else
			{
				tex = mDisableTexture;
			}
		}
		else
		{
			tex = mPressedTexture;
		}
		
		GUI.DrawTexture (rect, tex, ScaleMode.StretchToFill, true);
	}
	
	public virtual void SetSelect (bool select)
	{
		mSelect = select;
	}
	
	public virtual bool GetSelect ()
	{
		return mSelect;
	}
	
	public override void Main ()
	{

	}
}
