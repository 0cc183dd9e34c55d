/// <summary>
/// Shows a speed number beside a unit image. Init creates either part if it is unassigned, and
/// SetSpeed pushes the value to the number.
/// </summary>
[System.Serializable]
public class UiSpeed : UiControl {
    //速度
    public UiNumber mSpeed;
    //公里
    public UiBox mKM;

    public override void  Init() {
        if (mSpeed == null)
            mSpeed = new UiNumber();
        if (mKM == null)
            mKM = new UiBox();
    }
    protected override void  Draw(UiRenderState renderState) {
        UnityEngine.GUI.BeginGroup(GetRect());

        mSpeed.Render(renderState);
        mKM.Render(renderState);

        UnityEngine.GUI.EndGroup();
    }
    public virtual void  SetSpeed(int nSpeed) {
        // A negative speed wraps when cast to uint.
        mSpeed.SetCurValue((uint)nSpeed);
    }
	public override void  Main() {
	}
}
