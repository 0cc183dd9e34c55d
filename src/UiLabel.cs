/*
 * Draws a text label on repaint only, and draws nothing when the text is null or empty. An
 * optional shadow draws one copy in the shadow colour one pixel down and right. An optional edge
 * draws eight copies in the edge colour on a ring two pixels wide. The main text is drawn last,
 * offset by one pixel when the edge is on so it sits centred inside the ring.
 */
using UnityEngine;

[System.Serializable]
public class TextShadow
{
	public bool			_isShadow;
	public Color		_shadowColor;
	public TextShadow()
	{
		_shadowColor	= new Color(0,0,0);
	}
}

[System.Serializable]
public class TextEdge
{
	public bool			_isEdge;
	public Color		_edgeColor;
	public TextEdge()
	{
		_edgeColor		= new Color(0,0,0);
	}
}

[System.Serializable]
public class UiLabel : UiControl
{
	public string		_text;
	public Color 		_textColor;
	public TextShadow	_shadowSetting;
	public TextEdge		_edgeSetting;
	
	public int			_fontSize;
	public FontStyle	_fontStyle;
	
	private GUIStyle		_guiStyle;
	
	public UiLabel()
	{
		_textColor 				= new Color(0,0,0);
		_guiStyle				= new GUIStyle();
	}	
	
	public virtual void			SetText(string text)
	{
		_text					= text;
	}
	
	protected override void		Draw(UiRenderState renderState)
	{
		if (Event.current.type != EventType.Repaint)
			return;
		
		if(string.IsNullOrEmpty(_text))
			return;
		
		G.UiMgr.UseSkin();
		
		string localText = _text;
		// The shadow copy is drawn before the text so the main text covers it, leaving only the
		// lower-right fringe visible.
		if (_shadowSetting._isShadow)
		{
			_guiStyle.normal.textColor		= _shadowSetting._shadowColor;
			_guiStyle.fontSize				= _fontSize;
			_guiStyle.fontStyle				= _fontStyle;
			
			Rect rect;
		    rect							= GetRect();
		    rect.x 							+= 1;
		    rect.y							+= 1;
			
		    GUI.Label(rect, localText, _guiStyle);
		}
		
		if (_edgeSetting._isEdge)
		{
			_guiStyle.normal.textColor		= _edgeSetting._edgeColor;
			_guiStyle.fontSize				= _fontSize;
			_guiStyle.fontStyle				= _fontStyle;
			
		    Rect rect						= new Rect();
			// The eight offsets walk the ring of a 3x3 grid: (0,0), (0,1), (0,2), (1,2), (2,2),
			// (2,1), (2,0) and (1,0), leaving the centre (1,1) for the main text.
			for(int i=0;i<8;i++)
			{
				rect						= GetRect();
				switch(i)
				{
				case 0:
					break;
				case 1:
					rect.y					+= 1;
					break;
				case 2:
					rect.y					+= 2;
					break;
				case 3:
					rect.x					+= 1;
					rect.y					+= 2;
					break;
				case 4:
					rect.x					+= 2;
					rect.y					+= 2;
					break;
				case 5:
					rect.x					+= 2;
					rect.y					+= 1;
					break;
				case 6:
					rect.x					+= 2;
					break;
				case 7:
					rect.x					+= 1;
					break;
				}
					
			    GUI.Label(rect, localText, _guiStyle);
			}
		}
		
		
		_guiStyle.normal.textColor		= _textColor;
		_guiStyle.fontSize				= _fontSize;
		_guiStyle.fontStyle				= _fontStyle;
		
		// With the edge on, the text goes at the ring centre (+1,+1); without it, the text goes at
		// the rect origin.
		if (_edgeSetting._isEdge)
		{
			Rect rect						= GetRect();
		    rect.x 							+= 1;
		    rect.y							+= 1;
			
		    GUI.Label(rect, localText, _guiStyle);
		}
		// Draw current string
		else
			GUI.Label(GetRect(), localText, _guiStyle);
			
	}
	
    public override void Main()
    {

    }
}
