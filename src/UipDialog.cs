/*
 * Dialog overlay that shows a speaker portrait and one or two speech bubbles. Init loads six
 * portrait and twelve bubble textures by appending an index to fixed resource paths. SetUserHead
 * and SetDialogContent pick textures by index, set which boxes are visible and show the page. Tick
 * then waits two seconds, fades the page out, hides it and restores full alpha.
 */
using System;
using UnityEngine;


[Serializable]
public class UipDialog : UiPage
{
    public UiBox[] mCurUserHead;
    private Texture2D[] mAllUserHead;
    private Texture2D[] mAllTalk;
    public UiBox[] mCurTalk;
    private float mTimePass;
    private int mTalkType;

    public int mCurTalkNum = 0;

    private readonly string HEAD_PATH = "Textures/Dialog/Role_";

    private readonly string TALK_PATH = "Textures/Dialog/Talk_";
    private bool show;

    private int mCurPlayer;

    private bool isHitJuQingDian = false;

    private int mCurRank = 0;

    protected override void Init()
	{
		mAllUserHead = new Texture2D[6];
		mAllTalk = new Texture2D[12];

		// Index i loads the file at the path followed by i, e.g. portrait 3 comes from HEAD_PATH +
		// 3. The setters check each slot for null before using it.
		for(int i = 0; i < mAllUserHead.Length; i ++) mAllUserHead[i] = ObjectLoader.LoadTexture2D(HEAD_PATH + i);
		for(int i = 0; i < mAllTalk.Length; i ++) mAllTalk[i] = ObjectLoader.LoadTexture2D(TALK_PATH + i);
	}

    protected override void CreateChild()
	{
		for(int i = 0; i < mCurUserHead.Length; i ++) AddControl(mCurUserHead[i]);
		for(int i = 0; i < mCurTalk.Length; i ++) AddControl(mCurTalk[i]);
	}

    public virtual int GetCurRank()
    {
        return this.mCurRank;
    }

    public virtual void SetUserHead(int user, int rank, int tStyle)
    {
        // The range 0 to 5 matches the six portraits that Init loads. Style 0 or 2 uses the first
        // portrait box and style 1 the second; any other style changes no visibility but still
        // shows the page.
        if (user < 0 || user > 5)
        {
            Debug.LogError("mAllUserHead : Index is out of range");
            return;
        }

        this.mCurPlayer = user;
        // Only this overload stores the rank, so GetCurRank returns the last value set here.
        this.mCurRank = rank;

        if (!mAllUserHead[mCurPlayer])
        {
            Debug.Log("Error : mAllUserHead is null");
        }
        else
        {
			if (tStyle == 0 || tStyle == 2)
			{
				mCurUserHead[0]._isVisible = true;
				mCurUserHead[1]._isVisible = false;
				mCurUserHead[0].SetTexture(mAllUserHead[user]);
			}
			else if (tStyle == 1)
			{
				mCurUserHead[0]._isVisible = false;
				mCurUserHead[1]._isVisible = true;
				mCurUserHead[1].SetTexture(mAllUserHead[user]);
			}
            Show();
        }
    }
    public virtual void SetUserHead(int user, int tStyle)
    {
        if (user < 0 || user > 5)
        {
            Debug.LogError("mAllUserHead : Index is out of range");
            return;
        }

        this.mCurPlayer = user;


        if (!mAllUserHead[mCurPlayer])
        {
            Debug.Log("Error : mAllUserHead is null");
        }
        else
        {
			if (tStyle == 0 || tStyle == 2)
			{
				mCurUserHead[0]._isVisible = true;
				mCurUserHead[1]._isVisible = false;
				mCurUserHead[0].SetTexture(mAllUserHead[user]);
			}
			else if (tStyle == 1)
			{
				mCurUserHead[0]._isVisible = false;
				mCurUserHead[1]._isVisible = true;
				mCurUserHead[1].SetTexture(mAllUserHead[user]);
			}
            Show();
        }
    }

	public virtual void SetDialogContent(int talkType, int tStyle)
	{

        // tStyle is bounded to 0..11 because the last branch also uses it as a bubble index.
        if (talkType < 0 || talkType > 11 || tStyle < 0 || tStyle > 11)
        {
            Debug.LogError("mAllTalk : Index is out of range");
            return;
        }

		// The left style puts a single bubble in box 0 and the right style puts one in box 2. Any
		// other style shows two bubbles in boxes 0 and 1, the second taken from mAllTalk[tStyle].
		if(tStyle == DIALOG_CONTENT.STARTINGPOS_LEFT_1)
		{
			if(!mAllTalk[talkType])
			{
				Debug.Log ("Error : mAllTalk is null");
				return;
			}
            
			mCurTalk[0]._isVisible = true;
			mCurTalk[1]._isVisible = false;
			mCurTalk[2]._isVisible = false;
			mCurTalk[0].SetTexture(mAllTalk[talkType]);

		}
		else if(tStyle == DIALOG_CONTENT.STARTINGPOS_RIGHT_1)
		{
			if(!mAllTalk[talkType])
			{
				Debug.Log ("Error : mAllTalk is null");
				return;
			}
			mCurTalk[2]._isVisible = true;
			mCurTalk[0]._isVisible = false;
			mCurTalk[1]._isVisible = false;
			mCurTalk[2].SetTexture(mAllTalk[talkType]);
		}
		else
		{
			if(!mAllTalk[talkType] || !mAllTalk[tStyle])
			{
				Debug.Log ("Error : mAllTalk is null");
				return;
			}
			mCurTalk[0]._isVisible = true;
			mCurTalk[1]._isVisible = true;
			mCurTalk[2]._isVisible = false;
			mCurTalk[0].SetTexture(mAllTalk[talkType]);
			mCurTalk[1].SetTexture(mAllTalk[tStyle]);

		}
		Show();
	}

    public virtual int GetCurPlayer()
    {
        return this.mCurPlayer;
    }

    protected override void OnShow()
    {
        mTimePass = 0;
        mAlpha = 1;
    }

    protected override void Tick(float deltaTime)
    {

        mTimePass += deltaTime;

        // OnShow resets mTimePass, so each new dialog stays fully visible for two seconds before
        // it fades.
        if (mTimePass > 2)
        {
            UiPageAnimation.FadeOut(this, deltaTime);
        }

        // Hides the page once the fade goes below zero and restores full alpha.
        if (mAlpha < 0)
        {
            Hide();
            mAlpha = 1;
        }
    }

    public virtual void SetIsHitJuQingDian(bool bHit)
    {
        this.isHitJuQingDian = bHit;
    }

    public virtual bool GetIsHitJuQingDian()
    {
        return this.isHitJuQingDian;
    }

    public override void Main()
    {
    }
}
