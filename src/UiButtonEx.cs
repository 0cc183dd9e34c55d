/*
 * Image button built on GUI.Button, using a style whose normal, hover and active backgrounds come
 * from its textures, all swapped for the disable texture when disabled. Clicks are latched in
 * _click: the owner polls IsClick and calls ResetClick to accept the next one.
 */
using UnityEngine;

[System.Serializable]
public class UiButtonEx : UiControl
{
	public UiButtonEx()
	{
		_autoFitSize = true;
		_guiStyle = new GUIStyle();
	}
	
	//按钮
	public Texture2D	_normalTexture;
	public Texture2D	_hoverTexture;
	public Texture2D	_pressedTexture;
	public Texture2D	_disableTexture;
	
	//Tool tip
	public string		_toolTipString;
	
	//是否自动修正控件大小
	public bool			_autoFitSize;
	
	//按钮样式
	private GUIStyle		_guiStyle;
	
	//是否已经点击
	private bool		_click;
	
	//是否点击
	public virtual bool IsClick()
	{
		return _click;
	}

	//reset
	public virtual void ResetClick()
	{
		_click = false;
	}
		
	public virtual void SetTextureNormal(Texture2D tex)
	{
		_normalTexture = tex;
	}
	
	public virtual Texture2D GetTextureNormal()
	{
		return _normalTexture;
	}
	
	public virtual void SetTextureHover(Texture2D tex)
	{
		_hoverTexture = tex;
	}
	
	public virtual Texture2D GetTextureHover()
	{
		return _hoverTexture;
	}
		
	public virtual void SetTexturePressed(Texture2D tex)
	{
		_pressedTexture = tex;
	}
	
	public virtual Texture2D GetTexturePressed()
	{
		return _pressedTexture;
	}

	public virtual void SetTextureDisable(Texture2D tex)
	{
		_disableTexture = tex;
	}	
		
	public virtual Texture2D GetTextureDisable()
	{
		return _disableTexture;
	}
	
	public override void Init()
	{
		// Resizes only when auto-fit is on and a normal texture exists; Draw applies the same size
		// again on each call.
		if (_autoFitSize && _normalTexture)
		{
			SetWidth(_normalTexture.width);
			SetHeight(_normalTexture.height);
		}
	}
	protected override void Draw (UiRenderState renderState)
	{
		// Mouse events must reach GUI.Button for it to detect clicks, so they are let through
		// along with Repaint.
		if (Event.current.type != EventType.Repaint &&
			Event.current.type != EventType.MouseDown &&
			Event.current.type != EventType.MouseDrag &&
			Event.current.type != EventType.MouseUp &&
		    Event.current.type != EventType.Ignore)
			return;
		
		if (!_normalTexture)
			return;
		
		Rect rect = new Rect(_posX, _posY, _width, _height);
		
		if( _autoFitSize )
		{
			rect.width = _normalTexture.width;
			rect.height = _normalTexture.height;
		}
		
		//处理按钮状态	
		if( _isEnable )
		{	
			// The style is rewritten on every call, so a change of texture or of enable state
			// shows on the next draw.
			_guiStyle.normal.background = _normalTexture;
			_guiStyle.hover.background = _hoverTexture;
			_guiStyle.active.background = _pressedTexture;
		}
		else
		{
			_guiStyle.normal.background = _disableTexture;
			_guiStyle.hover.background = _disableTexture;
			_guiStyle.active.background = _disableTexture;
		}
		
		// Empty label, so the button shows only the style backgrounds.
		bool clickState = GUI.Button( rect, string.Empty, _guiStyle );
		// GUI.Button still reacts when the button is disabled, so a click is counted only when it
		// is enabled; it holds until ResetClick.
		if ((_isEnable == true) && (clickState == true))
			_click = true;
	}
}
