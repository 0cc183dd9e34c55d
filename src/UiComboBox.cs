/*
 * Implements a drop-down picker built from a child edit box and a child button. Releasing the
 * mouse over the button while it holds the capture opens a popup window below the edit box. The
 * popup lists the added strings in a scrollable one-column selection grid. Picking a row copies
 * its text into the edit box and requests a close. Flags carried across event passes let the
 * opening pass move focus into the popup, and a later repaint closes it once focus leaves the
 * popup or a row was picked. Init must run first so the children resolve screen positions through
 * this control.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]

public class UiComboBox : UiControl
{
    // Members
    public UiEdit	_edit;
    public UiButton	_button;

    /// <summary>
    /// Most rows shown at once; the popup height is min(item count, this) times _itemHeight, and
    /// further rows are reached by scrolling.
    /// </summary>
    public int		_dropDownMaxItem;
    /// <summary>
    /// The default of -1 makes the list as wide as the edit box; any other value is used as the
    /// list width in pixels.
    /// </summary>
    public int		_itemWidth;
    public int		_itemHeight;

    public Color	_listNormalColor;
    public Color	_listHoverColor;
    public Color	_listSelectedColor;

    public Texture2D	_listNormalTexture;
    public Texture2D	_listHoverTexture;
    public Texture2D	_listSelectedTexture;

    public int			_listFontSize;
    public FontStyle	_listFontStyle;
    public TextAnchor	_listTextAlignment;

    public bool			_alwaysShowHorizontal;
    /// <summary>
    /// When set, or when there are more items than visible rows, the popup is widened by the
    /// vertical scrollbar width so the bar does not cover the rows.
    /// </summary>
    public bool			_alwaysShowVertial;


    // private
    private bool			_isPopupChooseWindow;
    private Vector2			_scrollPosition;
    /// <summary>
    /// Index of the chosen row, or -1 for none; SelectionGrid compares against it to highlight a
    /// row and to detect a new pick.
    /// </summary>
    private int				_curSel;
    private List<string>	_containString;


    private GUIStyle		_guiWindowStyle;
    private GUIStyle		_guiListButtonStyle;

    private int				_curListWidth;
    private int				_curListHeight;
    private int				_curWindowWidth;
    private int				_curWindowHeight;

    /// <summary>
    /// Full content height of every item, used as the scroll view's content rect; for example 8
    /// items at 20 pixels gives 160 while only 100 is visible with 5 rows.
    /// </summary>
    private int				_realTotalHeight;

    /// <summary>
    /// True from the pass that opens the popup until the end of the next repaint, which keeps the
    /// focus-loss check from closing the popup before focus has moved into it.
    /// </summary>
    private bool			_isOnOpen;

    /// <summary>
    /// Deferred close request, acted on only during a repaint pass.
    /// </summary>
    private bool			_isNeedToClose;

    public UiComboBox()
    {
        _dropDownMaxItem	= 5;
        _itemWidth			= -1;
        _itemHeight			= 20;

        _listNormalColor	= new Color(0, 0, 0);
        _listHoverColor		= new Color(0, 0, 0);
        _listSelectedColor	= new Color(0, 0, 0);

        


        _scrollPosition		= new Vector2(0, 0);


        _curSel				= -1;

        _containString		= new List<string>();


        _guiWindowStyle		= new GUIStyle();
        _guiListButtonStyle = new GUIStyle();
    }


    public virtual void AddString(string text)
    {
        // Items keep insertion order, so a row index from SelectionGrid indexes this list
        // directly; duplicates are kept.
        _containString.Add(text);
    }

    public virtual int GetItemCount()
    {
        return _containString.Count;
    }

    public virtual void ClosePopWindow()
    {
        // Only hides the popup; the selection and scroll position stay, so reopening shows the
        // same state.
        _isPopupChooseWindow = false;
    }

    public override void	Init()
    {
        // Gives both children this control as parent so their GetGlobalRect adds this control's
        // position; the button hit test in Draw depends on it.
        _edit.SetParent(this);
        _button.SetParent(this);
    }

    protected override void		Draw(UiRenderState renderState)
    {
        // filter event
        if (
            (Event.current.type != EventType.repaint)					&&
            (Event.current.type != EventType.Layout)					&&
            (Event.current.type != EventType.KeyDown)					&&
            (Event.current.type != EventType.KeyUp)						&&
            (Event.current.type != EventType.MouseDown)					&&
            (Event.current.type != EventType.MouseUp)					&&
            (Event.current.type != EventType.MouseDrag)					&&
            (Event.current.type != EventType.Ignore)
            )
            return;

        bool wasPopupWindow;
        // Remembered so a closed-to-open change made by the button check below can be detected
        // after the group ends.
        wasPopupWindow = _isPopupChooseWindow;
        // Children are drawn inside a group at this control's rect, so their own local rects are
        // offsets from the combobox.
        GUI.BeginGroup(GetRect());
        _edit.Render(renderState);

        // A click on the button opens the list. The button has no page to send its click to, so
        // the combobox takes it, with the capture, before the button sees the release.
        if (Input.GetMouseButtonUp(0) && G.UiMgr.GetCapture() == _button &&
            _button.GetGlobalRect().Contains(UiManager.ScreenToGUIPoint(Input.mousePosition)))
        {
            G.UiMgr.ReleaseCapture();
            _isPopupChooseWindow = true;
        }
        _button.Render(renderState);

        GUI.EndGroup();

        // logic base on combobox
        if (wasPopupWindow == false && _isPopupChooseWindow == true)
            _isOnOpen = true;

        // On a repaint after the opening pass, the popup closes if its named control no longer has
        // focus, so clicking elsewhere dismisses it.
        if (
            (_isOnOpen != true)													&&
            (_isPopupChooseWindow == true)										&&
            (Event.current.type == EventType.repaint)							&&
            (GUI.GetNameOfFocusedControl() != "_combobox_popup_")
            )
            _isNeedToClose = true;


        if ((Event.current.type == EventType.repaint)							&&
            (_isNeedToClose == true)
            )
        {
            ClosePopWindow();
            _isNeedToClose = false;
        }


        // draw window
        if (_isPopupChooseWindow)
        {

            int realItemCount;
            // For example 8 items with a maximum of 5 gives 5 visible rows; 3 items gives 3 rows.
            realItemCount = Mathf.Min(_containString.Count, _dropDownMaxItem);

            _realTotalHeight		= _containString.Count * _itemHeight;
            _curListWidth			= ((_itemWidth != -1) ? _itemWidth : _edit.GetWidth());
            _curListHeight			= _itemHeight * realItemCount;

            _curWindowWidth			= _curListWidth;
            _curWindowHeight		= _curListHeight;

            // no need to set window height, horizontal, vertical.

            if (_alwaysShowVertial || _containString.Count > realItemCount)
                _curWindowWidth += G.UiMgr.GetVerticalBarWidth();

            Rect scrollRect;
            // The window is placed in screen space directly below the edit box: combobox global
            // position plus the edit box offset, shifted down by the edit box height.
            scrollRect = GetGlobalRect();
            scrollRect.x += _edit.GetX();
            scrollRect.y += _edit.GetY() + _edit.GetHeight();
            scrollRect.width	= _curWindowWidth;
            scrollRect.height	= _curWindowHeight;

            int id;
            // The window id comes from the UI manager and the same id is used below to focus the
            // window.
            id = G.UiMgr.GetComboboxWindowId();

            GUI.Window(id, scrollRect, _ChooseWindowDraw, string.Empty, _guiWindowStyle);

            // Only on the opening pass is focus moved into the popup's named control, which the
            // close check then finds on later repaints.
            if (_isOnOpen == true)
            {
                GUI.FocusWindow(id);
                GUI.BringWindowToFront(id);
                GUI.FocusControl("_combobox_popup_");
            }
        }

        // Cleared on repaint so the opening flag covers the passes up to and including the first
        // repaint after opening.
        if (Event.current.type == EventType.repaint)
        {
            _isOnOpen = false;
        }

    }

    /// <summary>
    /// Window function for the popup. The list style is rebuilt from the public fields on every
    /// call, and a missing hover or selected texture falls back to the manager's blank texture.
    /// </summary>
    private void	_ChooseWindowDraw(int windowID)
    {
        _guiListButtonStyle.normal.textColor		= _listNormalColor;
        _guiListButtonStyle.normal.background		= _listNormalTexture;
        _guiListButtonStyle.hover.textColor			= _listHoverColor;
        if (_listHoverTexture)
            _guiListButtonStyle.hover.background		= _listHoverTexture;
        else
            _guiListButtonStyle.hover.background		= G.UiMgr.GetBlankTexture();

        _guiListButtonStyle.onNormal.textColor		= _listSelectedColor;
        if (_listSelectedTexture)
            _guiListButtonStyle.onNormal.background		= _listSelectedTexture;
        else
            _guiListButtonStyle.onNormal.background		= G.UiMgr.GetBlankTexture();

        _guiListButtonStyle.fontSize				= _listFontSize;
        _guiListButtonStyle.fontStyle				= _listFontStyle;
        _guiListButtonStyle.alignment				= _listTextAlignment;
        _guiListButtonStyle.fixedHeight				= _itemHeight;

        int prevSel;
        prevSel = _curSel;

        // Names the next control so the close check in Draw can tell whether focus is still inside
        // the popup.
        GUI.SetNextControlName("_combobox_popup_");

        // The view is the window size while the content is the full list height, so rows beyond
        // the visible count scroll into view.
        _scrollPosition = GUI.BeginScrollView(new Rect(0, 0, _curWindowWidth, _curWindowHeight), _scrollPosition, new Rect(0, 0, _curListWidth, _realTotalHeight), _alwaysShowHorizontal, _alwaysShowVertial);

        // One column, so the returned value is the row index of the clicked item, or the previous
        // value if nothing was clicked.
        _curSel = GUI.SelectionGrid(new Rect(0, 0, _curListWidth, _realTotalHeight), _curSel, _containString.ToArray(), 1, _guiListButtonStyle);

        // A changed index means the user picked a row: its text goes into the edit box and the
        // popup closes on the next repaint.
        if (_curSel != prevSel)
        {
            if (_curSel >= 0 && _curSel <= _containString.Count)
                _edit.SetText(_containString[_curSel]);
            else
                _edit.SetText(string.Empty);

            _isNeedToClose = true;
        }

        GUI.EndScrollView();
    }


    public override void	Main()
    {
	
    }
}
