/*
 * Keeps exactly one of its radio buttons selected. Tick spots a button whose latched selection is
 * not the current index, records that index and notifies. Draw then sets every button's selection
 * to match mCurSelect before rendering it, which clears the previous choice.
 */
using UnityEngine;

[System.Serializable]
public class UiRadioButtonList : UiControl {
	
	public UiRadioButton[] mListRadioButton;
	
	public UiRect mRbRect;
	
	public UiOffset mOffset;
	
	public bool mSameSize;
	
	private int mCount;
	
	private IUiRadioButtonList mNotify;
	
	private int mCurSelect;
	
	public UiRadioButtonList () : base()
	{
		
	}
	
	public override void Init ()
	{
		mCount = mListRadioButton.Length;
		
		// The buttons are drawn in the page's group, so their hit test needs the page's offset.
		for (int i = 0; i < mListRadioButton.Length; ++ i)
			if (mListRadioButton[i] != null)
				mListRadioButton[i].SetParent (GetParent ());
		
		// Same-size layout steps each button by the offset: mRbRect.y 100 and mOffset.y 40 place
		// buttons at 100, 140 and 180.
		if (mSameSize == true)
		for (int i = 0; i < mListRadioButton.Length; ++ i)
		{
			if (mListRadioButton[i] != null)
			{
				mListRadioButton[i].SetRect (mRbRect.x + mOffset.x * i, 
											 mRbRect.y + mOffset.y * i, 
											 mRbRect.width, 
											 mRbRect.height);
			}
		}
	}
	
	public virtual void SetNotify (IUiRadioButtonList notify)
	{
		mNotify = notify;
	}
	
	public override void Tick(float deltaTime)
	{
		for (int i = 0; i < mListRadioButton.Length; ++ i)
		{
			// The old choice stays selected until the next Draw, so the scan stops at the first
			// selected button that is not the current one.
			if (mListRadioButton[i].GetSelect () == true)
			{
				if (i != mCurSelect)
				{
					mCurSelect = i;
					
					if (mNotify != null)
					mNotify.OnChange (this);
					break;	
				}
			}
		}
	}
	
	protected override void Draw (UiRenderState renderState)
	{
		
		for (int i = 0; i < mListRadioButton.Length; ++ i)
		{
			if (i != mCurSelect)
			{
				mListRadioButton[i].SetSelect (false);
			}
			else
			{
				mListRadioButton[i].SetSelect (true);
			}
		}
		
		for (int i = 0; i < mListRadioButton.Length; ++ i)
		{
			mListRadioButton[i].Render (renderState);
		}
	}

	public virtual int GetCurSelect ()
	{
		return mCurSelect;
	}
	
	public virtual void SetCurSelect (int select)
	{
		// The index is not range-checked; a value outside the list leaves every button unselected.
		mCurSelect = select;
		
		for (int i = 0; i < mListRadioButton.Length; ++ i)
		{
			if (i != mCurSelect)
			{
				mListRadioButton[i].SetSelect (false);
			}
			else
			{
				mListRadioButton[i].SetSelect (true);
			}
		}
	}
	
	public override void Main()
	{
		
	}
}
