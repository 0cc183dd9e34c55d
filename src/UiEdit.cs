/*
 * Implements a single-line text box control. When read-only or disabled it draws a plain label,
 * masked if it is a password. Otherwise it draws an editable TextField or PasswordField and writes
 * the returned string back into _text on each handled event. The style is rebuilt from the public
 * fields before every draw.
 */
using UnityEngine;

[System.Serializable]
public class UiEdit : UiControl
{
	public string			_text;
	public Color 			_textColor;
	public int				_fontSize;
	public FontStyle		_fontStyle;
	
	public bool				_readOnly;
	public int				_maxLength;
	
	public bool				_isPassword;
	public char				_maskChar;
	
	public TextAnchor		_textAlignment;
	
	private GUIStyle		_guiStyle;
	
	public UiEdit()
	{
		_textColor 				= new Color(0,0,0);
		// Passed unchanged as the length limit to the GUI field calls.
		_maxLength				= -1;
		_maskChar				= '*';
		
		_guiStyle				= new GUIStyle();
	}	
	
	// notice: do setText when editbox is unfocus.
	// it'll lose control when focus.
	public virtual void			SetText(string text)
	{
		_text					= text;
	}
	
	public virtual void			SetPassword(bool isPassword)
	{
		_isPassword				= isPassword;
	}
	
	public virtual void			SetPasswordMask(char maskChar)
	{
		_maskChar				= maskChar;
	}
	
	// notice: do setReadOnly when editbox is unfocus.
	// it'll lose control when focus.
	public virtual void			SetReadOnly(bool readOnly)
	{
		_readOnly				= readOnly;
	}
	
	public virtual void			SetMaxLength(int length)
	{
		_maxLength				= length;
	}

    protected override void Draw(UiRenderState renderState)
    {
        // Layout and every event type outside this list return without drawing.
        if (
            (Event.current.type != EventType.repaint) &&
            (Event.current.type != EventType.KeyDown) &&
            (Event.current.type != EventType.KeyUp) &&
            (Event.current.type != EventType.MouseDown) &&
            (Event.current.type != EventType.MouseUp) &&
            (Event.current.type != EventType.MouseDrag) &&
            (Event.current.type != EventType.Ignore)
            )
            return;

        // Key events carrying a newline return before the field is drawn, so they never reach it.
        if (Event.current.isKey && Event.current.character == '\n')
            return;

        G.UiMgr.UseSkin();
		
		_guiStyle.normal.textColor		= _textColor;
		_guiStyle.fontSize				= _fontSize;
		_guiStyle.fontStyle				= _fontStyle;	
		_guiStyle.alignment				= _textAlignment;	
		
		// A disabled control draws the same non-editable label as a read-only one.
		if (_readOnly ||
		    !_isEnable)
		{
			if (!_isPassword)
			    GUI.Label(GetRect(), _text, _guiStyle);
			else
				GUI.Label(GetRect(), new string(_maskChar, _text.Length), _guiStyle);
		}
		else
		{
			if (!_isPassword)
		    	_text						= GUI.TextField(GetRect(), _text, _maxLength, _guiStyle);
			else
				_text						= GUI.PasswordField(GetRect(), _text, _maskChar, _maxLength, _guiStyle);
		}
    }
	
    public override void Main()
    {

    }
}
