/// <summary>
/// Wraps Unity's IMGUI slider. Draw shows a horizontal or vertical slider in this control's
/// rectangle and writes the user's choice back into _curValue, truncated to an int.
/// </summary>
[System.Serializable]
public class UiSlider : UiControl {
    //滑动条方向
    public UiSliderDir _sliderDir = UiSliderDir.Horizontal;
    //当前值
    public int _curValue = 0;
    //最小值
    public int _minValue = 0;
    //最大值
    public int _maxValue = 100;

    public virtual void  SetCurValue(int val) {
        _curValue = val;
    }
    public virtual void  SetMinValue(int val) {
	    _minValue = val;
    }
	public virtual void  SetMaxValue(int val) {
	    _maxValue = val;
    }
	public virtual void  SetDir(UiSliderDir dir) {
	    _sliderDir = dir;
    }
	protected override void  Draw(UiRenderState renderState) {
        // Only repaint, mouse and Ignore events reach the slider, so it draws and handles dragging
        // while other events, such as key presses, are skipped.
        if (UnityEngine.Event.current.type != UnityEngine.EventType.Repaint && 
            UnityEngine.Event.current.type != UnityEngine.EventType.MouseDown && 
            UnityEngine.Event.current.type != UnityEngine.EventType.MouseDrag && 
            UnityEngine.Event.current.type != UnityEngine.EventType.MouseUp && 
            UnityEngine.Event.current.type != UnityEngine.EventType.Ignore) return;
        if(_sliderDir == UiSliderDir.Horizontal)
            _curValue = (int)UnityEngine.GUI.HorizontalSlider(GetRect(), _curValue, _minValue, _maxValue);
        else
            _curValue = (int)UnityEngine.GUI.VerticalSlider(GetRect(), _curValue, _maxValue, _minValue);
	}
	public override void  Main() {
	}
}
