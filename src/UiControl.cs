/*
 * Base control that stores an integer position and size relative to its parent, plus visibility
 * and enable flags. Render calls the BeforeDraw, Draw and AfterDraw hooks in that order, and only
 * while the control is visible, so subclasses override Draw. GetGlobalRect turns the local rect
 * into screen space by adding the owning page's position, or by walking up through parent
 * controls.
 */
using UnityEngine;

[System.Serializable]

public class UiControl
{
	// Pos and size in parent
	public int						_posX;
	public int						_posY;
	public int						_width;
	public int						_height;
	
	
	public bool						_isVisible;
	public bool						_isEnable;
	
	// Scale in UI
	public bool						_Scale;
	
	/// <summary>
	/// When both parents are set, the page wins in GetGlobalRect.
	/// </summary>
	private UiPage						_parent;
	private UiControl					_parentCtrl;
	
	
	public UiControl()
	{
		_isVisible					= true;
		_isEnable					= true;
	}
	
	public virtual void					SetPos(int x,int y)
	{
		_posX						= x;
		_posY						= y;
	}
	
	// No coordinate transform for Control rect
	// so this rect is in Page's local space
	public virtual Rect					GetRect()
	{
		return new Rect(_posX, _posY, _width, _height);
	}
	
	public virtual Rect					GetGlobalRect()
	{
		// Example: a page at (10,20) holding a combobox at (100,40) gives (110,60); an edit box at
		// (0,0) under that combobox also resolves to (110,60) through the control branch.
		if (_parent)
		{
			// get global global space
			return new Rect(_posX + _parent.GetX(), _posY + _parent.GetY(),_width, _height);
		}
		else if (_parentCtrl != null)
		{
			Rect parentRect;
			parentRect					= _parentCtrl.GetGlobalRect();
			return new Rect(parentRect.x + _posX, parentRect.y + _posY, _width, _height);
		}
		
		// With no parent at all, the local rect is returned unchanged.
		return GetRect();
	}
	
	// No coordinate transform for Control rect
	// so this rect is in Page's local space
	public virtual UiRect				GetUiRect()
	{
		return new UiRect(_posX, _posY, _width, _height);
	}
	
	public virtual void					SetRect(int x,int y,int width,int height)
	{
		_posX						= x;
		_posY						= y;
		_width						= width;
		_height						= height;
	}

    public virtual void SetRect(Rect rect)
    {
        // The float fields are cast to int, dropping any fractional part.
        _posX = (int)rect.x;
        _posY = (int)rect.y;
        _width = (int)rect.width;
        _height = (int)rect.height;
    }
	
	public virtual void					SetX(int x)
	{
		_posX						= x;
	}
	
	public virtual void					SetY(int y)
	{
		_posY						= y;	
	}
	
	public virtual void					SetWidth(int width)
	{
		_width						= width;	
	}
	
	public virtual void					SetHeight(int height)
	{
		_height						= height;	
	}
	
	public virtual int					GetX()
	{
		return _posX;
	}
	
	public virtual int					GetY()
	{
		return _posY;
	}
	
	public virtual int					GetWidth()
	{
		return _width;
	}
	
	public virtual int					GetHeight()
	{
		return _height;
	}
	
	public virtual void					SetParent(UiPage page)
	{
		_parent						= page;
	}
	
	public virtual UiPage				GetParent()
	{
		return _parent;
	}
	
	public virtual void					SetParent(UiControl ctrl)
	{
		_parentCtrl					= ctrl;
	}
	
	public virtual void					Show()
	{
		_isVisible					= true;
	}
	
	public virtual void					Hide()
	{
		_isVisible					= false;
	}
	
	public virtual bool					IsVisible()
	{
		return _isVisible;
	}
	
	public virtual void					Enable(bool enable)
	{
		_isEnable					= enable;
	}
	
	public virtual void					Render(UiRenderState renderState)
	{
		// A hidden control skips all three hooks, not just Draw.
		if (!_isVisible)
			return;
		
		BeforeDraw();
		Draw(renderState);
		AfterDraw();
	}
	
	public virtual void					Init()
	{
		
	}
	
	protected virtual void				Draw(UiRenderState renderState)
	{
		
	}
	
	
	protected virtual void				BeforeDraw()
	{
		
	}
	
	protected virtual void				AfterDraw()
	{
		
	}
	
	public virtual void					Tick(float deltaTime)
	{
		
	}
	
	/// <summary>
	/// Returns the owning page as the message target; a control parented only to another control
	/// gets null.
	/// </summary>
	protected virtual IUiMsg			GetMsg()
	{
		return _parent;
	}
	
	
	public virtual void					Main()
	{
		
	}
}
