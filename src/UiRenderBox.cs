using System;
using UnityEngine;

[System.Serializable]
public class UiRenderBox : UiControl {
	// 贴图资源
	public RenderTexture _texture;
	
	// 画矩形区域	
	public UiRect _clipRect;
	
	// 贴图绘制类型
	public TexDrawType _drawType;

	// 强制透明绘制设置
	public ForceAlphaBlend _alphablendSetting;
	private bool _alphablendState;
	

	public UiRenderBox() {
		_drawType = TexDrawType.Normal;
		_alphablendSetting = new ForceAlphaBlend();
	}

	/**@ 设置RenderTexture资源
	 * @tex RenderTexture资源
	 */
	public virtual void SetTexture( RenderTexture tex ) {
		_texture = tex;
	}
	
	/**@ 获取RenderTexture资源
	 * @Return 得到的绘图资源 RenderTexture
	 */
	public virtual RenderTexture GetTexture() {
		return _texture;
	}
	
	/**@ 获取是否绘制Alpha混色
	 * @Return true == 绘制 false == 不绘制
	 */
	public virtual bool GetAlphablendState() {
		UpdateAlphaBlendState();
		return _alphablendState;
	}
	
	/**@ 获取绘制类型;
	 * @Return 绘制类型 TexDrawType
	 */
	public virtual TexDrawType GetDrawType() {
		return _drawType;
	}
	
	protected override void Draw( UiRenderState renderState ) {
		if( Event.current.type != EventType.repaint ) {
			return;
		}
		if( ! _texture ) {
			return;
		}

		// The clip rect applies only when both its width and height are positive; otherwise the
		// whole box is drawn.
		bool drawClipRect = _clipRect.width > 0 && _clipRect.height > 0;
		int textureOffsetX = 0;
		int textureOffsetY = 0;

		UpdateAlphaBlendState();

		Rect rect = GetRect();
		GUI.BeginGroup( rect );
		if( drawClipRect ) {
			// The offsets move the texture back by the clip origin, so the clipped part
			// matches where it would sit unclipped.
			GUI.BeginGroup( _clipRect.ToRect() );
			textureOffsetX -= _clipRect.x;
			textureOffsetY -= _clipRect.y;
		}
		
		// 普通贴图的画法
		if( _drawType == TexDrawType.Normal ) {
			GUI.DrawTexture( 
				new Rect(textureOffsetX, textureOffsetY, _texture.width, _texture.height), 
				_texture,
				ScaleMode.StretchToFill,
				_alphablendState );
		}
		// 缩放、平铺图片画法
		else {
			GUI.DrawTexture( 
				new Rect( textureOffsetX, textureOffsetY, rect.width, rect.height ), 
				_texture, 
				ScaleMode.StretchToFill,
				_alphablendState );
		}
		if( drawClipRect ) {
			GUI.EndGroup();
		}
		GUI.EndGroup();
	}
	
	// 更新Alpha混色状态
	private void UpdateAlphaBlendState() {
		// A forced setting overrides detection; otherwise blending follows whether the texture has
		// an alpha channel.
		if( _alphablendSetting._isForce ) {
			_alphablendState = _alphablendSetting._alphablend;
		}
		else {
			// 如果有Alpha通道
			if( GuiCtrl.HasAlpha( _texture ) ) {
				_alphablendState = true;
			}
			else {
				_alphablendState = false;
			}
		}
	}
	
	public override void Main() {}
}
