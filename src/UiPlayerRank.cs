/// <summary>
/// Groups a background image, a ping number and a player name label, drawing all three inside this
/// control's rectangle so their positions are relative to it.
/// </summary>
[System.Serializable]
public class UiPlayerRank : UiControl {
    //背景图
    public UiBox _backgroundImage;
    //Ping值
    public UiNumber _pingImage;
    //玩家名字
    public UiLabel _playerName;

    public virtual void  SetPingValue(int val) {
        // A negative ping wraps when cast to uint.
        _pingImage.SetCurValue((uint)val);
    }
    public virtual void  SetPlayerName(string name) {

        _playerName.SetText(name);
    }
	protected override void  Draw(UiRenderState renderState) {
        UnityEngine.GUI.BeginGroup(GetRect());

        _backgroundImage.Render(renderState);
        _pingImage.Render(renderState);
        _playerName.Render(renderState);

        UnityEngine.GUI.EndGroup();

    }
	public override void  Main() {
	}
}
