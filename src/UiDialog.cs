/*
 * Draws a page as a dialog on each GUI pass. It returns early when disabled, hidden or skipped by
 * the manager's modal check. Otherwise it applies optional scaling, resolves and stores its rect,
 * and tints all GUI colours with the page alpha. Inside a group at that rect it draws an optional
 * background texture and then the page contents, restoring the colours afterwards. Modal display
 * is registered with the UI manager, and mouse drags inside a handle area move the dialog.
 */
using UnityEngine;

[System.Serializable]
public class ForceAlphaBlend
{
    public bool		_isForce;
    public bool		_alphablend;
}

[System.Serializable]
public class UiDialog : UiPage
{
    public Texture2D			_backgroundTexture;
    public TexDrawType		_backgroundDrawType;
    public ForceAlphaBlend	_alphablendSetting;


    public bool				_dragHoldDialog;
    /// <summary>
    /// Drag handle relative to the dialog's top-left; it is used only when _dragHoldDialog is false
    /// and both sides are positive.
    /// </summary>
    public Rect				_dragRect;
	
	private GUIStyle		_guiStyle;
	
	private bool				_isModal;

    public UiDialog()
    {
        _backgroundDrawType = TexDrawType.Normal;
        _alphablendSetting = new ForceAlphaBlend();
		
		_guiStyle					= new GUIStyle();
    }
	
	/// <summary>
	/// The modal flag is set before registering and showing, so a Hide during this dialog's life
	/// goes through CloseModal.
	/// </summary>
	public virtual void ShowModal()
	{
		_isModal						= true;
		G.UiMgr.OpenModal(this);
		base.Show();
	}
	
	public virtual void CloseModal()
	{
		base.Hide();
		G.UiMgr.CloseModal(this);
		_isModal						= false;
	}
	
	/// <summary>
	/// Routing Hide through CloseModal for a modal dialog makes sure the manager is told when the
	/// dialog goes away.
	/// </summary>
	public override void Hide()
	{
		if (_isModal)
			CloseModal();
		else
			base.Hide();
	}
	
	public override void DoGUI()
	{
		if (!enabled)
			return;
		
		if (!_isVisible)
			return;
		
		UiRenderState renderState = new UiRenderState();
		
		if (G.UiMgr.IsSkipEventModal(this, renderState))
			return;
		
		if (mScale.IsVaild())
			G.UiMgr.BeginScale(mScale);
		
		Rect rect;
		// The resolved rect is stored back, so GetRect, GetX and the drag code below all use the
		// same position.
		rect						= _GetRealRect();
		SetRect(rect);
		
		GUI.BeginGroup(rect);
		
		Color originalColor = GUI.color;
		Color originalContenColor = GUI.contentColor;
		Color originalBackgroundColor = GUI.backgroundColor;		
		// Only alpha is replaced; the original colours are saved and restored after DrawPage so
		// GUI drawn later is not tinted.
		GUI.color 					= new Color(GUI.color.r, GUI.color.g, GUI.color.b, mAlpha);
		GUI.contentColor 			= new Color(GUI.contentColor.r, GUI.contentColor.g, GUI.contentColor.b, mAlpha);
		GUI.backgroundColor 		= new Color(GUI.backgroundColor.r, GUI.backgroundColor.g, GUI.backgroundColor.b, mAlpha);
		
		// Draw background
		if (Event.current.type == EventType.Repaint && 
		_backgroundTexture)
		{
			Rect pageRectLocal = GetRect();
			Rect bgRect = new Rect(0,0,pageRectLocal.width,pageRectLocal.height);
			
			// Normal draws the texture at its own pixel size, clipped to the dialog; any other
			// draw type stretches it to fill the dialog.
			if (_backgroundDrawType == TexDrawType.Normal)
			{
				GUI.BeginGroup(bgRect);

				GUI.DrawTexture(new Rect(0,0,_backgroundTexture.width,_backgroundTexture.height), 
				_backgroundTexture,
				ScaleMode.StretchToFill,
                GuiCtrl.GetAlphablend(_backgroundTexture, _alphablendSetting));

				GUI.EndGroup();
			}
			else
			{
				GUI.DrawTexture(bgRect, 
				_backgroundTexture,
				ScaleMode.StretchToFill,
                GuiCtrl.GetAlphablend(_backgroundTexture, _alphablendSetting));
			}
		}
		
		DrawPage(renderState);
		
		GUI.color = originalColor;
		GUI.contentColor = originalContenColor;
		GUI.backgroundColor = originalBackgroundColor;
		GUI.EndGroup();
		
		
		// Dragging
		if ((_dragHoldDialog ||
		    (_dragRect.width > 0 && _dragRect.height > 0)) &&
		    Event.current.type == EventType.MouseDrag)
		{
			UiRect dragRect = null;
			
			if (_dragHoldDialog)
				dragRect = GetUiRect();
			else
			{
				dragRect = new UiRect(_dragRect);
				dragRect.Offset(GetX(), GetY());
			}
			
		    // The handle is shifted by the drag delta because the mouse position already reflects
		    // the move. Example: a handle (0,0,200,20) on a dialog at (100,50) becomes
		    // (105,50,200,20) for delta (5,0); the mouse at (150,60) is inside, so the dialog
		    // moves to x 105.
		    dragRect.Offset((int)Event.current.delta.x, (int)Event.current.delta.y);
			
			if (dragRect.IsPointInRect(Event.current.mousePosition))
			{
				SetX((int)(Event.current.delta.x + GetX()));
				SetY((int)(Event.current.delta.y + GetY()));
			}
		}
		
		// Checked again under the same condition so EndScale pairs with the BeginScale above.
		if (mScale.IsVaild())
			G.UiMgr.EndScale();
	}
	
	public override void		Main()
	{
	
	}
}
