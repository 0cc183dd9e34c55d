/// <summary>
/// Places head icons of other racers along the bottom of this control while the host player races.
/// CalPos compares each other player's remaining distance with the host's and hides heads outside a
/// distance band. For the rest it picks a normal or time-bomb texture and offsets the head from the
/// centre by the x gap between the two positions. SetHead prepares a slot sized to mTexRect, and
/// HideHead hides all four.
/// </summary>
[System.Serializable]
public class UiFollowTips : UiControl {
    //最小距离
    private readonly float MIN_DISTANCE = 8;
    //最大距离
    private readonly float MAX_DISTANCE = 20;
    //显示的图片
    public UnityEngine.Texture2D[] mTexture = new UnityEngine.Texture2D[10];
    //角色头像ui
    public UiBox[] mHead = new UiBox[4];
    //图片区域
    public UiRect mTexRect;
    public override void  Init() {
    }
	protected override void  Draw(UiRenderState renderstate) {
        // Heads draw only while a host player exists, its race is unfinished and G.GetIsShadow()
        // is false; Draw and HideHead touch all four slots, so each needs a UiBox first.
        if (G.PlayerMgr.GetHostPlayer() != null && !G.PlayerMgr.GetHostPlayer().GetRaceInfo().IsFinish() && !G.GetIsShadow()) {
            UnityEngine.GUI.BeginGroup(GetRect());
            for(int i = 0; i < 4; i++)
                mHead[i].Render(renderstate);
            UnityEngine.GUI.EndGroup();
        }
    }
	public virtual void  SetHead(CharacterName character, int index) {
        if (index < 0 || index >= 4) return;
        if (mHead[index] == null)
            mHead[index] = new UiBox();
        mHead[index]._drawType = TexDrawType.Stretch;
        mHead[index]._width = mTexRect.width;
        mHead[index]._height = mTexRect.height;
        mHead[index].SetTexture(mTexture[(int)character]);
    }
	public virtual void  CalPos() {
        NPC hostPlayer = G.PlayerMgr.GetHostPlayer();
        float hostDis = hostPlayer.GetRaceInfo().mRestDistance;

        NPC[] ai = G.PlayerMgr.GetAllPlayerArray();
        for (int i = 0, max = ai.Length; i < max; ++i) {
            if (ai[i] == G.PlayerMgr.GetHostPlayer()) {
                continue;
            }
            if (ai[i] != null) {
                float curDis = ai[i].GetRaceInfo().mRestDistance;
                // The head slot comes from the player's index minus one, so index 1 uses mHead[0].
                int stID = ai[i].GetIndex() - 1;

                // The visible band is a gap above MIN_DISTANCE and up to MAX_DISTANCE: host rest
                // 100 and other 110 give 10, which shows; other 105 gives 5, which hides.
                if (curDis - hostDis <= MIN_DISTANCE || curDis - hostDis > MAX_DISTANCE) {
                    mHead[stID]._isVisible = false;
                    mHead[stID]._isEnable = false;
                }
                else {
                    mHead[stID]._isVisible = true;
                    mHead[stID]._isEnable = true;

                    float xpos = (G.PlayerMgr.GetHostPlayer().GetPosition().x - ai[i].GetPosition().x);
                    float showXpos = GetWidth() / 2 + CalXPos(xpos);
                    float showYpos = GetRect().height - mTexRect.height;

                    if (ai[i].GetTimeBomb()) {
                        // Time-bomb holders use the texture five slots after their character's
                        // normal one.
                        mHead[stID].SetTexture(mTexture[(int)ai[i].GetCharacterName() + 5]);
                    }
                    else {
                        mHead[stID].SetTexture(mTexture[(int)ai[i].GetCharacterName()]);
                    }
                    mHead[stID].SetPos((int)showXpos, (int)showYpos);
                }
            }
        }
    }
	public virtual void  HideHead() {
        for(int i = 0; i < 4; i++) {
            mHead[i]._isVisible = false;
            mHead[i]._isEnable = false;
        }
    }
    private int CalXPos(float dis) {
        // Pixels per distance unit over the span -MAX..MAX. Width 200 and texture 40 give 160/40 =
        // 4, so dis 10 returns -40, and dis -30 clamps to -20 and returns 80.
        float GapWdith = (GetWidth() - mTexRect.width) / (MAX_DISTANCE * 2);
        int distance = 0;
        if (dis > 0) {
            distance = (int)(GapWdith * UnityEngine.Mathf.Min(dis, MAX_DISTANCE));
        }
        else {
            distance = (int)(GapWdith * UnityEngine.Mathf.Max(dis, -MAX_DISTANCE));
        }
        return (0 - distance);
    }
	public override void  Main() {
	}
}
