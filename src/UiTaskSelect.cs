/*
 * Builds a scrolling list of level buttons and tracks which one is selected. Each button is
 * overlaid with either a lock and locked title, or a star row and title. AddControl appends a
 * button plus matching TaskUiData, and AutoCaclContainRect then stacks the buttons and sizes the
 * scroll content. Tick turns finger drags and flings from UiScrollTouch, plus the UiScrollAnim,
 * into the vertical scroll position. It also handles button clicks, scrolls a new selection into
 * view and notifies the registered parent. Draw renders the scroll view and items, and discards
 * clicks that come from releasing a drag.
 */
using System.Collections.Generic;

[System.Serializable]
public class UiTaskSelect : UiControl {
    [System.Serializable]
    public class TaskUiData {
        //level title image
        public UnityEngine.Texture2D titleImage;
        //lock level title image
        public UnityEngine.Texture2D lockTitleImage;
        //pass star count(0-3)
        public int starCount;
        //true or false
        public bool isLock;

        /// <summary>
        /// New entries start locked, with no stars and no titles, until SetStarCount and
        /// SetTaskTitle change them.
        /// </summary>
        public TaskUiData() {
            titleImage = null;
            lockTitleImage = null;
            starCount = 0;
            isLock = true;
        }
    }

    //task container Rect, left top is (0,0), use to scroll
    public UiRect _containRect;
    //task container offset
    public UiOffset _containOffset;
    //task normal button image
    public UnityEngine.Texture2D _taskBtnNormal;
    //task hover button image
    public UnityEngine.Texture2D _taskBtnHover;
    //task pressed button image
    public UnityEngine.Texture2D _taskBtnPressed;
    //task selected image
    public UnityEngine.Texture2D _taskSelected;
    //task selected image offset
    public UiOffset _taskSelectedOffset;
    //star bg image
    public UnityEngine.Texture2D _starBg;
    //star bg image offset
    public UiOffset _starBgOffset;
    //star image
    public UnityEngine.Texture2D _starImage;
    //star image offset
    public UiOffset _starImageOffset;
    //star count image interval
    public int _starImageInv;
    //lock image
    public UnityEngine.Texture2D _lockImage;
    //lock image offset
    public UiOffset _lockImageOffset;
    //level title image offset
    public UiOffset _titleImageOffset;
    //current selected item index, start at 0, -1 no selected
    private int mCurSelected = -1;
    /// <summary>
    /// The selection Tick last acted on; when it differs from mCurSelected, scrolling and
    /// notification follow.
    /// </summary>
    private int mOldSelected = -1;
    //container scroll position
    private UnityEngine.Vector2 mScrollPosition = UnityEngine.Vector2.zero;
    //scroll animation
    private UiScrollAnim mScrollAnim = new UiScrollAnim();
    //touch
    private UiScrollTouch mScrollTouch = new UiScrollTouch();
    //register parent
    private IUiTaskSelectNotify mNotifyParent;
    //task ui data
    private List<TaskUiData> _taskUiData = new List<TaskUiData>();
    //task item control
    private List<UiButtonEx> _controlList = new List<UiButtonEx>();

    /// <summary>
    /// Set during Draw when a MouseUp ends a drag, so button clicks from that release are
    /// discarded.
    /// </summary>
    private bool _moveState = false;
	public 	override void  Init() {
		// Touch listening uses the control's rectangle as it is at Init.
		mScrollTouch.StartTouch(GetUiRect());
	}
    /// <summary>
    /// regist notify
    /// </summary>
    public virtual void  SetNotify(IUiTaskSelectNotify notify) {
        mNotifyParent = notify;
    }
    /// <summary>
    /// return current item index
    /// </summary>
    public virtual int GetCurSel() {
        return this.mCurSelected;
    }
    /// <summary>
    /// set current slect item index
    /// </summary>
    public virtual void  SetCurSel(int sel) {
        // Out-of-range values deselect; a change takes effect at the next Tick.
        if (sel != -1 && sel >= 0 && sel < _controlList.Count)
            mCurSelected = sel;
        else mCurSelected = -1;
    }
    public virtual int GetItemCount() {
        return _controlList.Count;
    }
    /// <summary>
    /// add new control
    /// </summary>
    public virtual void  AddControl() {
        // Buttons start at the container offset, so AutoCaclContainRect is needed afterwards to
        // stack them.
        UiButtonEx btn = new UiButtonEx();
        btn.SetTextureNormal(_taskBtnNormal);
        btn.SetTextureHover(_taskBtnHover);
        btn.SetTexturePressed(_taskBtnPressed);
        btn.SetX(_containOffset.x);
        btn.SetY(_containOffset.y);
        btn.Init();
        // The data and button lists grow together, so index i in one matches index i in the other.
        TaskUiData data = new TaskUiData();
        _taskUiData.Add(data);
        _controlList.Add(btn);
    }
	public virtual void  SetStarCount(int index, int count, bool isLock) {
        if (index < 0 || index >= _taskUiData.Count) return;
        _taskUiData[index].starCount = count;
        _taskUiData[index].isLock = isLock;
    }
	public virtual void  SetTaskTitle(int index,UnityEngine.Texture2D title,UnityEngine.Texture2D locktitle){
        if (index < 0 || index >= _taskUiData.Count) return;
        _taskUiData[index].titleImage = title;
        _taskUiData[index].lockTitleImage = locktitle;
    }
	public virtual void  AutoCaclContainRect() {
        _containRect.width = 0;
        _containRect.height = 0;
        // Stacks buttons from the top offset and pads the content by the offset on both sides.
        // Offset (10, 20), heights 50, 50, 50 and a widest width of 120 give Y values 20, 70, 120,
        // height 150 + 40 = 190 and width 120 + 20 = 140.
        int height = _containOffset.y;
        int maxWdith = 0;
        for (int i = 0; i < _controlList.Count; i++) {
            _controlList[i].SetY(height);
            height += _controlList[i].GetHeight();
            _containRect.height += _controlList[i].GetHeight();

            if (_controlList[i].GetWidth() > maxWdith)
                maxWdith = _controlList[i].GetWidth();
        }
        _containRect.height += _containOffset.y << 1;
        _containRect.width = maxWdith + (_containOffset.x << 1);
    }
	protected override void  Draw(UiRenderState renderState) {
        _moveState = false;
        // A release inside the control right after a drag past the move threshold marks this frame
        // as a drag end. The vertical touch info is reset so only one release is treated this way.
        if ((UnityEngine.Event.current.type == UnityEngine.EventType.MouseUp)) {
            UiRect rect = GetUiRect();
            if (rect.IsPointInRect(UnityEngine.Event.current.mousePosition)) {
                if (mScrollTouch.GetLastTouchY().IsEnd() && mScrollTouch.GetLastTouchY().HasMoved()) {
                    _moveState = true;
                    mScrollTouch.ResetLastTouchY();
                }
            }
        }
        UnityEngine.Vector2 newPosition = UnityEngine.GUI.BeginScrollView(GetRect(), mScrollPosition, _containRect.ToRect());
        // Any scroll change made by the scroll view stops a running animation; the assignment
        // below sits outside the inner if and runs on every change.
        if (newPosition != mScrollPosition) {
            //如果手指端起来更据跳动速度值算出来还在滚动
            //此时如果手指又点了上去开始拖动会瞬间停住
            if (mScrollAnim.IsScrolling())
                mScrollAnim.StopScroll();
                mScrollPosition = newPosition;
        }
        for (int i = 0; i < _controlList.Count; i++) {
            _controlList[i].Render(renderState);
            // Locked items show the lock and locked title. Unlocked items show a star background,
            // starCount stars spaced by _starImageInv, and the normal title.
            if (_taskUiData[i].isLock) {
                UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(_controlList[i].GetX() + _lockImageOffset.x,
                                                                 _controlList[i].GetY() + _lockImageOffset.y,
                                                                 _lockImage.width,
                                                                 _lockImage.height), _lockImage, UnityEngine.ScaleMode.StretchToFill, true);
                // Titles are centred horizontally: a 200 px button with a 120 px title starts the
                // title at x + 40.
                if (_taskUiData[i].lockTitleImage)
                    UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(_controlList[i].GetX() + ((_controlList[i].GetWidth() - _taskUiData[i].lockTitleImage.width) >> 1),
                                                                                  _controlList[i].GetY() + _titleImageOffset.y,
                                                                                  _taskUiData[i].lockTitleImage.width,
                                                                                  _taskUiData[i].lockTitleImage.height), _taskUiData[i].lockTitleImage, UnityEngine.ScaleMode.StretchToFill, true);
            }
            else {
                UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(_controlList[i].GetX() + _starBgOffset.x,
                                                              _controlList[i].GetY() + _starBgOffset.y,
                                                              _starBg.width,
                                                              _starBg.height), _starBg, UnityEngine.ScaleMode.StretchToFill, true);
                for(int j = 0; j < _taskUiData[i].starCount; j++)
                    UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(_controlList[i].GetX() + _starBgOffset.x + _starImageOffset.x + (j * _starImageInv),
                                                                  _controlList[i].GetY() + _starBgOffset.y + _starImageOffset.y,
                                                                  _starImage.width,
                                                                  _starImage.height), _starImage, UnityEngine.ScaleMode.StretchToFill, true);
                if (_taskUiData[i].titleImage)
                    UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(_controlList[i].GetX() + ((_controlList[i].GetWidth() - _taskUiData[i].titleImage.width) >> 1),
                                                                  _controlList[i].GetY() + _titleImageOffset.y,
                                                                  _taskUiData[i].titleImage.width,
                                                                  _taskUiData[i].titleImage.height), _taskUiData[i].titleImage, UnityEngine.ScaleMode.StretchToFill, true);
            }
            // Clicks produced by the drag release are cleared, so dragging does not select an
            // item.
            if (_moveState && _controlList[i].IsClick()) {
                _controlList[i].ResetClick();
            }
        }
        // The selection frame is drawn after all items, so it sits on top.
        if (mCurSelected != -1 && mCurSelected >= 0 && mCurSelected < _controlList.Count)
            UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(_controlList[mCurSelected].GetX() + _taskSelectedOffset.x,
                                                             _controlList[mCurSelected].GetY() + _taskSelectedOffset.y,
                                                             _taskSelected.width,
                                                             _taskSelected.height), _taskSelected, UnityEngine.ScaleMode.StretchToFill, true);

        UnityEngine.GUI.EndScrollView();
    }

	public 	override void  Tick(float deltaTime) {

        if (mScrollTouch.IsListen()) {
            // If a finger was just adopted while an animation runs, the animation stops so the
            // list halts under the finger.
            bool lastState = mScrollTouch.IsTouch();
            mScrollTouch.Tick(deltaTime);
            bool curState = mScrollTouch.IsTouch();
            //用户手指起来后不但还能继续滚动
            //而且如果手指又按下去时还会闪一下
            if (!lastState) {
                if (curState && mScrollAnim.IsScrolling())
                    mScrollAnim.StopScroll();
            }
            // Dragging adds the finger's per-frame y delta, which stays 0 until the move threshold
            // is passed.
            if (mScrollTouch.IsMoveY())
                mScrollPosition.y += mScrollTouch.GetMoveY();
            // A fling becomes an animation from the current y, moving by the run distance over the
            // run time; it is then reset so it starts only once.
            if (mScrollTouch.GetLastRunInfoY().IsRun()) {
                mScrollAnim.StartScroll(mScrollPosition.y, mScrollPosition.y + mScrollTouch.GetLastRunInfoY().GetRunDistance(), mScrollTouch.GetLastRunInfoY().GetRunTime());
                mScrollTouch.ResetRunTouchY();
            }
        }

        // Only the first clicked button per tick is handled. Clicking the item that is already
        // selected scrolls it into view again.
        for (int i = 0; i < _controlList.Count; i++) {
            if (_controlList[i].IsClick()) {
                if (mCurSelected == i) {
                    ShowItem(i);
                }
                mCurSelected = i;
                _controlList[i].ResetClick();
                break;
            }
        }
        // Covers both clicks and SetCurSel: the new item is scrolled into view and the parent is
        // notified once.
        if (mCurSelected != mOldSelected) {
            ShowItem(mCurSelected);
            mOldSelected = mCurSelected;
            if (mNotifyParent != null) mNotifyParent.OnTaskSelectChanged(this);
        }

        // A running animation overrides the y position after drag handling in the same tick.
        if (mScrollAnim.IsScrolling()) {
            mScrollAnim.Tick(deltaTime);
            mScrollPosition.y = mScrollAnim.GetCurValue();
        }
    }
    /// <summary>
    /// make item visible
    /// </summary>
    private void ShowItem(int index) {
        // Scrolls over 0.4 s only when the item is cut off; a fully visible item leaves the
        // position alone.
        if (index < 0 || index >= _controlList.Count) return;
        float value = 0;
        // Above the view: the target lines up with the item's top, shifted by half the selection
        // offset.
        if (_controlList[index].GetY() < mScrollPosition.y) {
            value = _controlList[index].GetY() + (_taskSelectedOffset.y >> 1);
            this.mScrollAnim.StartScroll(mScrollPosition.y, value, 0.4f);
        }
        else if ((_controlList[index].GetY() + _controlList[index].GetHeight()) > (mScrollPosition.y + GetHeight())) {
            value = _controlList[index].GetY() + _controlList[index].GetHeight() - this.GetHeight() - (_taskSelectedOffset.y >> 1);
            mScrollAnim.StartScroll(mScrollPosition.y, value, 0.4f); 
        }
    }
	public override void  Main() {
	}
}
