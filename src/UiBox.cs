/*
 * Draws a single texture as a UI control. Before each draw the alpha-blend flag is recomputed by
 * the same rule as GuiCtrl.GetAlphablend. The Normal draw type paints the texture at its native
 * size, clipped to the control rect. Other draw types stretch it over the rect, or centre it on
 * fixed coordinates when the centring flags are set.
 */
using UnityEngine;

[System.Serializable]
public class UiBox : UiControl
{
	public UiBox()
	{
		_drawType = TexDrawType.Stretch;
		_alphablendSetting = new ForceAlphaBlend();
	}
	
	//图片
	public Texture2D	_texture;
	
	//图片绘制类型
	public TexDrawType 	_drawType;
	
	//是否Alpha混合
	public ForceAlphaBlend 	_alphablendSetting;
	
	public bool		_VerticalCenter;//垂直居中
	public bool		_HorizontalCenter;//水平居中
	public virtual void SetTexture(Texture2D tex)
	{
		_texture = tex;
	}
	
	public virtual Texture2D GetTexture()
	{
		return _texture;
	}
	
	public virtual bool GetAlphablendState()
	{
		UpdateAlphaBlendState();
		
		return _alphablendState;
	}
	
	public virtual TexDrawType GetDrawType()
	{
		return _drawType;
	}
	
	protected override void Draw (UiRenderState renderState)
	{
		
		// Only Repaint draws; layout and input events are skipped.
		if (Event.current.type != EventType.Repaint)
			return;
		
		if (!_texture)
			return;
		//更新是否需要Alpha混合
		UpdateAlphaBlendState();
		
		Rect screenRect = GetRect();
		if(_drawType == TexDrawType.Normal)
		{
			
			// The group clips to screenRect and moves the origin to its top-left corner, so a
			// texture larger than the rect is cropped.
			GUI.BeginGroup(screenRect);
			GUI.DrawTexture(new Rect(0,0,_texture.width, 
				_texture.height), _texture,
				ScaleMode.StretchToFill, _alphablendState);
			GUI.EndGroup();
		}
		else
		{
			
			// With only _VerticalCenter set, the box is centred on x=480 and keeps its y. A
			// zero-sized rect uses the texture size: width 200 puts x at 380. Texture width/2 is
			// integer division, so width 201 also gives 100.
			if(_VerticalCenter&&_HorizontalCenter == false)
			{
				if(screenRect.width == 0&&screenRect.height == 0)
					GUI.DrawTexture( new Rect(480f - _texture.width/2, screenRect.y, _texture.width, _texture.height), _texture,
						ScaleMode.StretchToFill, _alphablendState);
				else
					GUI.DrawTexture( new Rect(480f - screenRect.width/2, screenRect.y, screenRect.width, screenRect.height), _texture,
						ScaleMode.StretchToFill, _alphablendState);
			}
			else if(_VerticalCenter == false && _HorizontalCenter == true)
			{
				// With only _HorizontalCenter set, the box is centred on y=320 and keeps its x.
				if(screenRect.width == 0 && screenRect.height == 0)
					GUI.DrawTexture( new Rect(screenRect.x, 320f - _texture.height/2, _texture.width, _texture.height), _texture,
						ScaleMode.StretchToFill, _alphablendState);
				else
					GUI.DrawTexture( new Rect(screenRect.x, 320f - screenRect.height/2, screenRect.width, screenRect.height), _texture,
						ScaleMode.StretchToFill, _alphablendState);
			}
			else if(_VerticalCenter && _HorizontalCenter)
			{
				if(screenRect.width == 0 && screenRect.height == 0)
					GUI.DrawTexture( new Rect(480f - _texture.width/2,320f - _texture.height/2, _texture.width, _texture.height), _texture,
						ScaleMode.StretchToFill, _alphablendState);
				else
					GUI.DrawTexture( new Rect(480f - screenRect.width/2,320f - screenRect.height/2, screenRect.width, screenRect.height), _texture,
						ScaleMode.StretchToFill, _alphablendState);
			}
			else
			{
				// With neither flag set, the texture is stretched over the rect.
				GUI.DrawTexture( screenRect, _texture,
						ScaleMode.StretchToFill, _alphablendState);
			}
		}
	}
	
	private void UpdateAlphaBlendState()
	{
		// Mirrors GuiCtrl.GetAlphablend but stores the result in _alphablendState.
		if( _alphablendSetting._isForce )
		{
			_alphablendState = _alphablendSetting._alphablend;
			return;
		}
		
		if( GuiCtrl.HasAlpha(_texture) )
		{
			_alphablendState = true;
			return;
		}
		
		_alphablendState = false;
	}
	
	private bool _alphablendState;
}
