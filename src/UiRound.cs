/// <summary>
/// Displays a lap counter as an image, a slash and two numbers for current and total laps, drawn in
/// that order inside this control's rectangle.
/// </summary>
[System.Serializable]
public class UiRound : UiControl {
    //圈数图片
    public UiBox _quanShuImage;
    //斜杠
    public UiBox _slant;
    //当前圈数
    public UiNumber _curRound;
    //所有圈数
    public UiNumber _totalRound;

    public virtual void  SetCurRound(uint num) {
        _curRound.SetCurValue(num);
    }
    public virtual void  SetTotalRound(uint num) {
        _totalRound.SetCurValue(num);
    }
    /// <summary>
    /// Later renders draw over earlier ones within the group.
    /// </summary>
    protected override void  Draw(UiRenderState renderState) {
        UnityEngine.GUI.BeginGroup(GetRect());

        _quanShuImage.Render(renderState);
        _slant.Render(renderState);
        _curRound.Render(renderState);
        _totalRound.Render(renderState);
       
        UnityEngine.GUI.EndGroup();
    }
    public override void  Main() {
    }
}
