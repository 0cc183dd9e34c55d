/// <summary>
/// A box whose texture follows a rank from 1 to 6, with each rank mapped to its own assigned
/// texture; SetCurRank stores the rank and swaps the texture at once.
/// </summary>
[System.Serializable]
public class UiRankNumber : UiBox {
    
    //排名图片
    public UnityEngine.Texture2D mRank1;
    //排名图片
    public UnityEngine.Texture2D mRank2;
    //排名图片
    public UnityEngine.Texture2D mRank3;
    //排名图片
    public UnityEngine.Texture2D mRank4;
    //排名图片
    public UnityEngine.Texture2D mRank5;
    //排名图片
    public UnityEngine.Texture2D mRank6;

    private int mCurRank;
    /// <summary>
    /// Ranks here are one-based, unlike the zero-based index used by UiResultRank.
    /// </summary>
    public virtual void  SetCurRank(int rank) {
        mCurRank = rank;
        switch (mCurRank) {
            case 1:
                SetTexture(mRank1);
                break;
            case 2:
                SetTexture(mRank2);
                break;
            case 3:
                SetTexture(mRank3);
                break;
            case 4:
                SetTexture(mRank4);
                break;
            case 5:
                SetTexture(mRank5);
                break;
            case 6:
                SetTexture(mRank6);
                break;
            // Any rank outside 1..6, such as 0 or 7, clears the texture.
            default:
                SetTexture(null);
                break;
        }
    }
	public override void  Main() {
	}
}
