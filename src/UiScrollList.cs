using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class UiScrollAnim {
	private bool mIsScrolling;
	private float mCurValue;
	private float mStartValue;
	private float mEndValue;
	private float mProcessValue;
	private float mRate;

	public UiScrollAnim() {
		mRate = 1.0f;
	}

	/**@ 是否滚动 */
	public virtual bool IsScrolling() {
		return mIsScrolling;
	}

	/**@ 开始滚动 */
	public virtual void StartScroll( float start, float end, float finishTime ) {
		mIsScrolling = true;
		mStartValue = start;
		mCurValue = start;
		mEndValue = end;
		// Progress per second: a finishTime of 0.5 gives 2 per second, so progress reaches 1 after
		// 0.5 s. A finishTime of 0 makes the rate infinite, so the scroll ends on the next tick.
		mRate = 1.0f / finishTime;
		mProcessValue = 0.0f;
	}
	
	/**@ 获取当前值 */
	public virtual float GetCurValue() {
		return mCurValue;
	}
	
	/**@ 停止滚动 */
	public virtual void StopScroll() {
		mIsScrolling = false;
	}
	
	/// <summary>
	/// mCurValue moves from the start to the end value as the progress goes from 0 to 1.
	/// </summary>
	public virtual void Tick( float deltaTime ) {
		if( mIsScrolling ) {
			mProcessValue += deltaTime * mRate;
			mCurValue = Mathf.Lerp( mStartValue, mEndValue, mProcessValue );
			if( mProcessValue >= 1.0f ) {
				mIsScrolling = false;
			}
		}
	}
	
	public virtual void Main() {}
}

[System.Serializable]
public class UiScrollList : UiControl {

	public UiRect 	_containRect;
	public bool		_alwaysShowVertial;
	public bool		_alwaysShowHorizontal;
	public Texture2D _vertialBarImage;
	public Texture2D _horizontalBarImage;
	
	
	/**@ 滚动值 */
	private Vector2	_scrollPosition;
	
	/**@ 控件数组 */
	private List<UiControl> _controlList;

	/**@ 垂直风格 */
	private GUIStyle _vertialStyle;

	/**@ 水平风格 */
	private GUIStyle _horizontalStyle;
	
	public UiScrollList() {
		_scrollPosition = Vector2.zero;
		_controlList = new List<UiControl>();
		_vertialStyle = new GUIStyle();
		_horizontalStyle = new GUIStyle();
	}
	
	/**@ 增加控件
	 */
	public virtual void AddControl( UiControl ctrl ) {
		if( ctrl == null ) {
			return;
		}
		
		// 第一步，初始化
		ctrl.Init();
		
		// 第二步，加入到控件队列中
		_controlList.Add( ctrl );
	}
	
	/**@ 自动计算控件集合的大小 */
	public virtual void AutoCaclContainRect() {
		_containRect.width = 0;
		_containRect.height = 0;
		
		int moveY = 0;
		int maxWidth = 0;
		
		for( int i=0; i < _controlList.Count; i++ ) {
			_controlList[i].SetY( moveY );
			moveY += _controlList[i].GetHeight();
			_containRect.height += _controlList[i].GetHeight();
			
			if( _controlList[i].GetWidth() > maxWidth ) {
				maxWidth = _controlList[i].GetWidth();
			}
		}
		
		_containRect.width = maxWidth;
	}
	
	protected override void Draw( UiRenderState renderState ) {
		// The returned position must be stored back, or the scroll offset resets every frame.
		_scrollPosition = GUI.BeginScrollView( GetRect(), _scrollPosition, _containRect.ToRect(), 
			_alwaysShowHorizontal, _alwaysShowVertial );
		
		DrawScrollControl( renderState );
		
		GUI.EndScrollView();
	}
	
	protected virtual void DrawScrollControl( UiRenderState renderState ) {
		// 渲染控件列表
		for( int i=0; i < _controlList.Count; i++ ) {
			_controlList[i].Render( renderState );
		}
	}

	public override void Main() {}
}
