/*
 * Draws a progress bar control whose fill image is clipped in proportion to the current value
 * between the minimum and maximum, with an optional background box drawn over it. Draw runs only
 * on repaint events, turns the value into a ratio and calls DrawFill, which nests a group for the
 * fill box inside a clip group sized by that ratio along the bar's direction. The texture is
 * offset by the clip origin so the visible part stays aligned with the box.
 * UiProcessBarFillSetting can limit the fillable area to a sub-rectangle of the fill image.
 */
using System;
using UnityEngine;
 
[System.Serializable]
public class UiProcessBarFillSetting {
	/**@ 是否设置了画矩形区域
	*/
	public bool _setFillClipRect;
	
	/**@ 画矩形区域，相对图片的X,Y,宽度，高度，如果没有该区域，则在默认矩形中画图界面
	*/
	public Rect _fillRect;
}

[System.Serializable]
public class UiProcessBar : UiControl {
	/**@ 渐变类型
	 */
	public UiProcessBarType	_processBarType;

	/**@ 背景图文
	 */
	public UiBox	_backgroundTexture;
	
	/**@ 渐变图片
	 */
	public UiBox	_fillTexture;
	
	/**@ 渐变设置
	 */
	public UiProcessBarFillSetting _fillSetting;
	
	/**@ 进度条当前值
	 */
	public uint	_curValue;
	
	/**@ 最小值
	 */
	public uint	_minValue;
	
	/**@ 最大值
	 */
	public uint	_maxValue;

	public UiProcessBar() {
		_processBarType = UiProcessBarType.Horizontal_LeftToRight;
		// The minimum starts at 0, so a new bar measures 0 to 100.
		_maxValue = 100;
	}

	/**@ 设置当前最小最大值 */
	public virtual void SetMinMaxValue( uint min, uint max ) {
		_minValue = min;
		_maxValue = max;
	}
	
	/**@ 设置最小值 */
	public virtual void SetMinValue( uint min ) {
		_minValue = min;
	}
	
	/**@ 设置最大值 */
	public virtual void SetMaxValue( uint max ) {
		_maxValue = max;
	}
	
	/**@ 设置当前值 */
	public virtual void SetCurValue( uint value ) {
		_curValue = value;
	}
	
	/**@ 获取最小值
	 */
	public virtual uint GetMinValue() {
		return _minValue;
	}
	
	/**@ 获取最大值
	 */
	public virtual uint GetMaxValue() {
		return _maxValue;
	}
	
	/**@ 获取当前值
	 */
	public virtual uint GetCurValue() {
		return _curValue;
	}
	
	/**@ 设置进度条类型
	 */
	public virtual void SetProcessBarType( UiProcessBarType type ) {
		_processBarType = type;
	}
	
	/**@ 获取背景图文
	 */
	public virtual UiBox GetBackgrounBox() {
		return _backgroundTexture;
	}
	
	/**@ 获取渐变图文
	 */
	public virtual UiBox GetFillBox() {
		return _fillTexture;
	}
	
	protected override void Draw( UiRenderState renderState ) {
		if( Event.current.type != EventType.repaint ) {
			return;
		}
		
		// 没有控件
		if( _backgroundTexture == null && _fillTexture == null ) {
			return;
		}

		// begin group 开始绘制
		GUI.BeginGroup( GetRect() );
		
		// Either box may be missing; the guard above only returns when both are.
		if( _fillTexture != null && _fillTexture.GetTexture() && _curValue != 0 ) {
			if( _curValue >= _maxValue ) {
				DrawFill( 1.0f );
			}
			else if( _curValue > _minValue ) {
				float curValue = _curValue;
				float minValue = _minValue;
				// The difference is taken in float so a value at or below the minimum cannot wrap
				// as uint. For example min 20, max 120, current 70 gives 50 / 100 = 0.5. A value
				// at or below the minimum draws no fill.
				float percent = ( curValue - minValue ) / (float)(_maxValue - _minValue);
				if( percent > 0 ) {
					DrawFill( percent );
				}
			}
		}
		// Drawn after the fill, so the background box appears on top of it.
		if( _backgroundTexture != null )
			_backgroundTexture.Render( renderState );
		// end 结束绘制
		GUI.EndGroup();
	}
	
	private void DrawFill( float ratio ) {
		Rect rect = _fillTexture.GetRect();
		GUI.BeginGroup( rect );
		Rect clipRect = new Rect();
		// Set a clip rect example: fill rect width 200 and ratio 0.25 give width 50. For
		// RightToLeft the x moves by 150, so the fill grows from the right edge.
		if( _fillSetting._setFillClipRect ) {
			clipRect = _fillSetting._fillRect;

			switch( _processBarType ) {
			case UiProcessBarType.Horizontal_LeftToRight:
				clipRect.width = Mathf.Round(_fillSetting._fillRect.width * ratio);
				break;
			case UiProcessBarType.Horizontal_RightToLeft:
				clipRect.width = Mathf.Round(_fillSetting._fillRect.width * ratio);
				clipRect.x += _fillSetting._fillRect.width - clipRect.width;
				break;
			case UiProcessBarType.Vertical_BottomToTop:
				clipRect.height = Mathf.Round(_fillSetting._fillRect.height * ratio);
				clipRect.y += _fillSetting._fillRect.height - clipRect.height;
				break;
			case UiProcessBarType.Vertical_TopToBottom:
				clipRect.height = Mathf.Round(_fillSetting._fillRect.height * ratio);
				break;
			}
		}
		else {
			// Without a fill setting the whole fill box is the clip area, measured from its own
			// origin.
			clipRect = new Rect( 0, 0, rect.width, rect.height );
			switch( _processBarType ) {
			case UiProcessBarType.Horizontal_LeftToRight:
				clipRect.width = Mathf.Round(rect.width * ratio);
				break;
			case UiProcessBarType.Horizontal_RightToLeft:
				clipRect.width = Mathf.Round(rect.width * ratio);
				clipRect.x = rect.width - clipRect.width;
				break;
			case UiProcessBarType.Vertical_BottomToTop:
				clipRect.height = Mathf.Round(rect.height * ratio);
				clipRect.y = rect.height - clipRect.height;
				break;
			case UiProcessBarType.Vertical_TopToBottom:
				clipRect.height = Mathf.Round(rect.height * ratio);
				break;
			}
		}
		
		GUI.BeginGroup( clipRect );
		Texture2D tex = _fillTexture.GetTexture();
		// 普通贴图的画法
		if( _fillTexture.GetDrawType() == TexDrawType.Normal ) {
			// Negating the clip origin keeps the texture where it would sit unclipped, so
			// shrinking the clip reveals less of the image instead of sliding it. Normal draws at
			// the texture's own size, the other types stretch it to the box.
			GUI.DrawTexture( 
				new Rect(-clipRect.x, -clipRect.y, tex.width, tex.height), 
				tex, 
				ScaleMode.StretchToFill,
				_fillTexture.GetAlphablendState() );
		}
		// 缩放、平铺图片画法
		else {
			GUI.DrawTexture( 
				new Rect(-clipRect.x, -clipRect.y, rect.width, rect.height), 
				tex, 
				ScaleMode.StretchToFill,
				_fillTexture.GetAlphablendState() );
		}
		GUI.EndGroup();
		// Closes the clip group, then the fill box group, in reverse order of opening.
		GUI.EndGroup();
	}
	
	public override void Main() {}
}
