/*
 * Toggle control drawn with GUI.Toggle, using its own normal and checked textures or, when these
 * are unset, the shared backgrounds from G.UiMgr.
 */
using UnityEngine;

[System.Serializable]
public class UiCheckBox : UiControl
{
	public UiCheckBox()
	{
		_textColor = new Color(0, 0, 0);
		_guiStyle = new GUIStyle();
	}
	
	public bool		_isCheck;
	public string	_text;
	public Color	_textColor;
	public int		_fontSize;
	public FontStyle _fontStyle;
	
	public Texture2D	_normalTexture;
	public Texture2D	_checkTexture;
	
	private GUIStyle _guiStyle;
	
	protected override void Draw (UiRenderState renderState)
	{	
		if (Event.current.type != EventType.Repaint &&
				Event.current.type != EventType.MouseDown &&
				Event.current.type != EventType.MouseDrag &&
				Event.current.type != EventType.MouseUp &&
				Event.current.type != EventType.Ignore)
						return;
		
		_guiStyle.normal.textColor = _textColor;
		if( _normalTexture )
						_guiStyle.normal.background = _normalTexture; 
		else
						_guiStyle.normal.background = G.UiMgr.GetCheckBoxNormalBg();
		
		// onNormal is the style state used while the box is checked.
		_guiStyle.onNormal.textColor = _textColor;
		if( _checkTexture )
						_guiStyle.onNormal.background = _checkTexture; 
		else
						_guiStyle.onNormal.background = G.UiMgr.GetCheckBoxCheckBg();
		
		// GUI.Toggle returns the new state, which is written back so that a click flips _isCheck.
		_isCheck = GUI.Toggle(GetRect(), _isCheck, _text, _guiStyle);
	}
}
