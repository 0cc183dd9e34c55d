/*
 * On-screen touch controls. While the left button or a touch is held, each button whose rect
 * contains the pointer is marked pressed. DoButton turns the first two buttons into a slow flag
 * and, for left-right control, the next two into a turn direction for the notify. DrawButton draws
 * each button in its pressed or normal texture and clears the mark, so a press lasts one draw and
 * must be detected again.
 */
using UnityEngine;

[System.Serializable]
public class TouchButton
{
	public Texture2D texture;
	
	public Texture2D press;
	
	public bool bClick;
	
	public UiRect rect;
	
	public TouchButton () {}
}

[System.Serializable]
public class UiTouchButton : UiControl{
	
	public TouchButton[] mTouchButton;
	
	private IUiTouchButtonOnTouch mNotify;
	
	public int mButtonCount;
	
	public UiTouchButton () : base()
	{
		
	}
	
	public virtual void SetNotify (IUiTouchButtonOnTouch notify)
	{
		mNotify = notify;
	}
	
	public override void Init ()
	{

	}
		
	protected override void Draw(UiRenderState renderState)
	{
		Vector2 pos = Vector2.zero;
		
		if (Input.GetMouseButton (0))
		{
				
			pos = UiManager.ScreenToGUIPoint (Input.mousePosition);
			
			// Only the first mButtonCount entries are tested and drawn.
			for (int i = 0; i < mButtonCount; ++ i)
			{	
				if (mTouchButton[i].bClick == false)
				{
					if (mTouchButton[i].rect.IsPointInRect (pos))
					{
						mTouchButton[i].bClick = true;
					}
					else
					{
						mTouchButton[i].bClick = false;
					}
				}
			}
		}
		
		DoButton();
		
		DrawButton();
		
	}
	
	private void DoButton ()
	{
		// With a notify set, entries 0 and 1 are read, plus 2 and 3 under CONTROL_TYPE_LR, so the
		// array needs at least that many entries.
		if (mNotify != null)
		{
			mNotify.SetSlow (mTouchButton[0].bClick || mTouchButton[1].bClick);
		
			if (PlayerData.CONTROL_TYPE == TouchControlType.CONTROL_TYPE_LR)
			{
				// Holding both turn buttons gives 0, the same as holding neither; holding only one
				// gives -1 or 1.
				if (mTouchButton[2].bClick && mTouchButton[3].bClick)
				{
					mNotify.Turn (0);
				}
				else if (mTouchButton[2].bClick)
				{
					mNotify.Turn (-1);
				}
				else if (mTouchButton[3].bClick)
				{
					mNotify.Turn (1);
				}
				else
				{
					mNotify.Turn (0);
				}
			}
		}
	}
	
	private void DrawButton ()
	{
		for (int i = 0; i < mButtonCount; ++ i)
		{
			if (mTouchButton[i].bClick == true)
			{
				GUI.DrawTexture (new Rect (mTouchButton[i].rect.x, mTouchButton[i].rect.y,
							 mTouchButton[i].rect.width, mTouchButton[i].rect.height),
							 mTouchButton[i].press, ScaleMode.StretchToFill, true);
				
				mTouchButton[i].bClick = false;
			}
			else
			{
				GUI.DrawTexture (new Rect (mTouchButton[i].rect.x, mTouchButton[i].rect.y,
							 mTouchButton[i].rect.width, mTouchButton[i].rect.height),
							 mTouchButton[i].texture, ScaleMode.StretchToFill, true);
			}
		}
	}
	
	protected override void BeforeDraw ()
	{
	
	}
	
	protected override void AfterDraw ()
	{

	}

	public override void Tick (float deltaTime)
	{
		
	}
	
	public override void Main ()
	{

	}
}
