/*
 * Implements a screen page as a MonoBehaviour that owns its child controls, places itself on
 * screen and draws them through Unity's immediate-mode GUI. Start runs once: the CreateChild hook
 * adds controls, each control gets Init, then the page's own Init runs. Each frame DoUpdate ticks
 * the children and then the page. DoGUI, when the page is enabled, visible and not skipped by the
 * UI manager, works out the real rect, applies scale and alpha, and renders each control with a
 * focus flag. The global UI manager holds the focused control; the page only cycles focus through
 * its own list and clears focus when it hides or removes a control.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class UiPage : MonoBehaviour, IUiMsg {
	public string _name;
	public int _posX;
	public int _posY;
	public int _width;
	public int _height;
	public int mZOrder;
	public UiPageType _uipageType;
	public UiPageDockType mUipageDockType;
	public bool _isVisible;
	public float mAlpha;
	public UiScale mScale;
	public bool mNotifySpecilKey;
	public bool mFadeIn;
	public bool mFadeOut;
	
	private bool mIsAnimation;
	/// <summary>
	/// Controls drawn and ticked in list order, so later entries are drawn over earlier ones.
	/// </summary>
	private List<UiControl> _controlList;
	/// <summary>
	/// Tab order for ActiveNextFocusCtrl and ActivePrevFocusCtrl; AddControl does not add to it, so
	/// a control must be registered here separately to take part in focus cycling.
	/// </summary>
	private List<UiControl> _focusList;
	private bool mIsStarted;
	
	/// <summary>
	/// Defaults: a normal, undocked, visible and fully opaque page.
	/// </summary>
	public UiPage()
	{
		_uipageType = UiPageType.Normal;
		mUipageDockType = UiPageDockType.None;
		_isVisible = true;
		mAlpha = 1.0f;
		mScale = new UiScale(0, 0);
		_controlList = new List<UiControl>();
		_focusList = new List<UiControl>();
	}
	
	public virtual void SetName(string name) {
		_name = name;
	}
	
	public virtual string GetName() {
		return _name;
	}
	
	public virtual void SetRect(Rect rect) {
		_posX = (int)rect.x;
		_posY = (int)rect.y;
		_width = (int)rect.width;
		_height = (int)rect.height;
	}
	
	public virtual Rect GetRect() {
		return new Rect(_posX, _posY, _width, _height);
	}
	
	public virtual UiRect GetUiRect() {
		return new UiRect(_posX, _posY, _width, _height);
	}
	
	public virtual int GetX() {
		return _posX;
	}
	
	public virtual int GetY() {
		return _posY;
	}
	
	public virtual void SetX(int x) {
		_posX = x;
	}
	
	public virtual void SetY(int y) {
		_posY = y;
	}
	
	public virtual int GetWidth() {
		return _width;
	}
	
	public virtual int GetHeight() {
		return _height;
	}
	
	public virtual UiPageDockType GetDockType() {
		return mUipageDockType;
	}
	
	public virtual float GetAlpha() {
		return mAlpha;
	}
	
	public virtual void SetAlpha(float alpha) {
		mAlpha = alpha;
	}
	
	public virtual void SetScaleWidth(float scale) {
		mScale.SetWidth(scale);
	}
	public virtual void SetScaleHeight(float scale) {
		mScale.SetHeight(scale);
	}
	
	public virtual float GetScaleWidth() {
		return mScale.GetWidth();
	}
	
	public virtual float GetScaleHeight() {
		return mScale.GetHeight();
	}
	
	public virtual UiScale GetScale() {
		return mScale;
	}
	
	public virtual int GetZOrder() {
		return mZOrder;
	}
	
	public virtual void SetZOrder( int order ) {
		mZOrder = order;
	}
	
	public virtual void Show() {
		// Both the behaviour's enabled flag and _isVisible are set, because IsVisible, DoUpdate
		// and DoGUI require both.
		this.enabled = true;
		_isVisible = true;
		OnShow();
	}
	
	public virtual void Hide() {
		this.enabled = false;
		_isVisible = false;
		OnHide();
		
		// 隐藏控件
		var focus = G.UiMgr.GetFocus();
		// Focus is cleared only if it sits on one of this page's controls, so hiding one page
		// leaves focus on another page alone.
		if( focus != null && focus.GetParent() == this ) {
			G.UiMgr.SetFocus( null );
		}
	}
	
	public virtual bool IsVisible() {
		return this.enabled && _isVisible;
	}
	
	public virtual void AddControl( UiControl ctrl ) {
		ctrl.SetParent( this );
		_controlList.Add( ctrl );
	}
	
	public virtual void DelControl( UiControl ctrl ) {
		ctrl.SetParent( (UiPage)null );
		_controlList.Remove( ctrl );
		// Also drops the control from the focus list and clears focus if it was focused, so no
		// stale focus points at a detached control.
		DelFocusCtrl( ctrl );
	}
	
	public virtual void AddFocusCtrl( UiControl ctrl ) {
		_focusList.Add( ctrl );
	}
	
	public virtual void DelFocusCtrl( UiControl ctrl ) {
		if( G.UiMgr.GetFocus() == ctrl ) {
			G.UiMgr.SetFocus( null );
		}
		_focusList.Remove( ctrl );
	}
	
	public virtual bool IsAnimation() {
		return mIsAnimation;
	}
	
	//===========================================
	//	Object
	//===========================================
	protected virtual void Init() {
		
	}

	/// <summary>
	/// Called by Start before the controls' Init, so controls added here with AddControl get
	/// initialised in the same pass.
	/// </summary>
	protected virtual void CreateChild() {

	}

	/// <summary>
	/// Called by DoUpdate after every child control has ticked.
	/// </summary>
	protected virtual void Tick( float deltaTime ) {
		
	}

	protected virtual void Destroy() {
		
	}
	
	
	//===========================================
	//	None-Object
	//===========================================
	protected virtual void OnShow() {
		
	}
	
	protected virtual void OnActive() {
		
	}
	
	protected virtual void OnHide() {

	}
	
	protected virtual bool OnSpecilKey( int keyCode ) {
		return false;
	}
	
	public virtual void OnFinish( int numer ) {
	
	}
	
	public virtual void DoUpdate( float deltaTime ) {
		if( this.enabled == false ) {
			return;
		}
		if( _isVisible == false ) {
			return;
		}
		
		// Children tick before the page's own Tick, so the page sees their state for this frame.
		for( int i=0; i < _controlList.Count; i++ ) {
			_controlList[i].Tick( deltaTime );
		}
		
		Tick( deltaTime );
	}
	
	public virtual void DoGUI() {
		if( this.enabled == false ) {
			return;
		}
		if( _isVisible == false ) {
			return;
		}
		// One render state is shared by the skip check and every control drawn this pass.
		UiRenderState renderState = new UiRenderState();
		
		// 是否忽略绘制
		if( G.UiMgr.IsSkipEvent( this, renderState ) == true ) {
			return;
		}
		
		// 开始缩放
		if( mScale.IsVaild() == true ) {
			G.UiMgr.BeginScale( mScale );
		}
		
		// 开始绘制
		Rect rect = _GetRealRect();
		// Writes the computed rect back into the position and size fields, so after a docked or
		// full-screen page is drawn, GetRect and GetX return the on-screen values.
		SetRect( rect );
		GUI.BeginGroup( rect );
		
		// 开始设置透明度
		Color bkColor 	= GUI.color;
		Color contColor = GUI.contentColor;
		Color bgColor 	= GUI.backgroundColor;
		
		Color newColor = GUI.color;
		newColor.a = mAlpha;
		GUI.color = newColor;
		Color newContColor = GUI.contentColor;
		newContColor.a = mAlpha;
		GUI.contentColor = newContColor;
		Color newBgColor = GUI.backgroundColor;
		newBgColor.a = mAlpha;
		GUI.backgroundColor = newBgColor;
		
		// 绘制主体
		DrawPage( renderState );
		
		// 结束设置透明度
		GUI.color = bkColor;
		GUI.contentColor = contColor;
		GUI.backgroundColor = bgColor;
		
		// 结束绘制
		GUI.EndGroup();
		
		// 结束缩放
		if( mScale.IsVaild() == true ) {
			G.UiMgr.EndScale();
		}
	}
	
	public virtual bool IsStarted() {
		return mIsStarted;
	}
	
	public virtual void Start() {
		// Repeated calls do nothing once the page has started.
		if( mIsStarted ) {
			return;
		}
		// Turns off the GUILayout pass for this behaviour; drawing here uses explicit rects only.
		useGUILayout = false;
		
		CreateChild();
		
		for( int i=0; i < _controlList.Count; i++ ) {
			_controlList[i].Init();
		}
		
		Init();
		if( mIsStarted == false ) {
			mIsStarted = true;
		}
	}
	
	public virtual void OnDestroy() {
		Destroy();
	}
	
	//===========================================
	//	Self function
	//===========================================
	protected virtual void DrawPage( UiRenderState renderState ) {
		// 渲染控件列表
		for( int i=0; i < _controlList.Count; i++ ) {
			// 给焦点控件赋值
			if( G.UiMgr.GetFocus() == _controlList[i] ) {
				// The same render state object is reused, so the flag must be set on every
				// iteration, not just for the focused control.
				renderState.mFocus = true;
			}
			else {
				renderState.mFocus = false;
			}
			_controlList[i].Render( renderState );
		}
	}
	
	// 获取真实坐标
	protected virtual Rect _GetRealRect() {
		Rect retRect;
		
		// Normal form
		if( _uipageType == UiPageType.Normal && mUipageDockType == UiPageDockType.None ) {
			retRect = GetRect();
		}
		else {
			Matrix4x4 matrix = GUI.matrix;
			int pageWidth;
			int pageHeight;

			// The GUI matrix diagonal holds the scale, so dividing the screen size by it gives the
			// page area in GUI units, e.g. 1920 / 1.5 = 1280. A value of 1 or 0 uses the raw
			// screen size, which also avoids dividing by zero.
			if( matrix[0,0] != 1 && matrix[0,0] != 0 ) {
				pageWidth 	= (int)(Screen.width / matrix[0,0]);
			}
			else {
				pageWidth	= Screen.width;
			}
			
			if( matrix[1,1] != 1 && matrix[1,1] != 0 ) {
				pageHeight	= (int)(Screen.height / matrix[1,1]);
			}
			else {
				pageHeight	= Screen.height;
			}
			
			int width = _width;
			int height = _height;
			switch( _uipageType ) {
			case UiPageType.Normal:
				break;
			
			// full screen with of sceen
			case UiPageType.FullScreenWidth:
				width = pageWidth;
				break;
			
			// full screen height of sceen
			case UiPageType.FullScreenHeight:
				height = pageHeight;
				break;
			
			// full screen with or height of sceen
			case UiPageType.FullScreenBoth:
				width = pageWidth;
				height = pageHeight;
				break;
			}
			
			// Axes a dock type does not name keep the stored position, e.g. Top only resets posY.
			int posX = _posX;
			int posY = _posY;
			
			// 设置自动排列坐标
			switch( mUipageDockType ) {
			case UiPageDockType.None:
				break;
			
			// 固定坐标
			case UiPageDockType.Top:
				posY = 0;
				break;
			
			case UiPageDockType.Bottom:
				posY = pageHeight - height;
				break;
			
			case UiPageDockType.Left:
				posX = 0;
				break;
			
			case UiPageDockType.Right:
				posX = pageWidth - width;
				break;

			case UiPageDockType.TopLeft:
				posX = 0;
				posY = 0;
				break;
			
			case UiPageDockType.TopRight:
				posX = pageWidth - width;
				posY = 0;
				break;
			
			case UiPageDockType.BottomLeft:
				posX = 0;
				posY = pageHeight - height;
				break;
			
			case UiPageDockType.BottomRight:
				posX = pageWidth - width;
				posY = pageHeight - height;
				break;
			
			// 居中
			case UiPageDockType.VerticalCenter:
				// Shifting right by one halves the free space, e.g. page height 720 and height 200
				// give posY 260. If the page is larger than the screen the difference is negative
				// and the shift rounds down, e.g. -5 gives -3.
				posY = (pageHeight - height) >> 1;
				break;
			
			case UiPageDockType.LeftVerticalCenter:
				posX = 0;
				posY = (pageHeight - height) >> 1;
				break;
			
			case UiPageDockType.RightVerticalCenter:
				posX = pageWidth - width;
				posY = (pageHeight - height) >> 1;
				break;
			
			case UiPageDockType.HorizontalCenter:
				posX = (pageWidth - width) >> 1;
				break;
			
			case UiPageDockType.TopHorizontalCenter:
				posX = (pageWidth - width) >> 1;
				posY = 0;
				break;
			
			case UiPageDockType.BottomHorizontalCenter:
				posX = (pageWidth - width) >> 1;
				posY = pageHeight - height;
				break;
			
			case UiPageDockType.CenterBoth:
				posX = (pageWidth - width) >> 1;
				posY = (pageHeight - height) >> 1;
				break;
			}
			
			retRect = new Rect( posX, posY, width, height );
		}
		return retRect;
	}

	protected virtual void ActiveNextFocusCtrl() {
		var focus = G.UiMgr.GetFocus();
		// With nothing focused, focus goes to the first entry; an empty list leaves focus
		// unchanged.
		if( focus == null && _focusList.Count > 0 ) {
			G.UiMgr.SetFocus( _focusList[0] );
			return;
		}
		bool active = false;
		for( int i=0; i < _focusList.Count; i++ ) {
			// Compares against the focus read before the loop, so the control just focused is not
			// matched again. With three entries and focus on the last, it wraps to index 0.
			if( _focusList[i] == focus ) {
				if( (i + 1) < _focusList.Count ) {
					G.UiMgr.SetFocus( _focusList[i + 1] );
				}
				else {
					G.UiMgr.SetFocus( _focusList[0] );
				}
				active = true;
			}
		}
		
		// 如果没有转移焦点，就切换到第一个焦点控件
		if( active == false && _focusList.Count > 0 ) {
			G.UiMgr.SetFocus( _focusList[0] );
		}
	}
	
	protected virtual void ActivePrevFocusCtrl() {
		var focus = G.UiMgr.GetFocus();
		// Mirrors ActiveNextFocusCtrl: with nothing focused it starts from the last entry and
		// wraps from index 0 to the end.
		if( focus == null && _focusList.Count > 0 ) {
			G.UiMgr.SetFocus( _focusList[_focusList.Count - 1] );
			return;
		}
		bool active = false;
		for( int i=0; i < _focusList.Count; i++ ) {
			if( _focusList[i] == focus ) {
				if( (i - 1) >= 0 ) {
					G.UiMgr.SetFocus( _focusList[i - 1] );
				}
				else {
					G.UiMgr.SetFocus( _focusList[_focusList.Count - 1] );
				}
				active = true;
			}
		}
		
		// 如果没有转移焦点，就切换到最后一个焦点控件
		if( active == false && _focusList.Count > 0 ) {
			G.UiMgr.SetFocus( _focusList[_focusList.Count - 1] );
		}
	}

    public virtual void OnButtonClick(UiButton button, int type)
    {

    }

	public virtual void Main() {}
}
