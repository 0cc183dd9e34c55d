/// <summary>
/// Draws one rank texture, chosen by index from mRankTexture, at its native size in this control's
/// top-left corner, during repaint events only.
/// </summary>
[System.Serializable]
public class UiResultRank : UiControl {
    //排名图片
    public UnityEngine.Texture2D[] mRankTexture = new UnityEngine.Texture2D[4];
    //当前图片
    private UnityEngine.Texture2D mCurTexture;
    //当前值
    private int mCurRank;

    public virtual void  SetCurValue(int val) {
        mCurRank = val;
    }
	public virtual int GetCurValue() {
        return (mCurRank);
    }
	protected override void  Draw(UiRenderState renderState) {
        if (UnityEngine.Event.current.type != UnityEngine.EventType.Repaint) return;
        // The index is zero-based: with four textures, values 0 to 3 draw and anything else draws
        // nothing.
        if (mCurRank < 0 || mCurRank >= mRankTexture.Length) return;

        UnityEngine.GUI.BeginGroup(GetRect());

        UnityEngine.Texture2D curTexture = mRankTexture[mCurRank];
        // Unassigned slots fail the Unity object truth test and are skipped.
        if (curTexture) {
            UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(0, 0, curTexture.width, curTexture.height), curTexture, UnityEngine.ScaleMode.StretchToFill, GuiCtrl.HasAlpha(curTexture));
        }

        UnityEngine.GUI.EndGroup();
    }
	public override void  Main() {
	}
}
