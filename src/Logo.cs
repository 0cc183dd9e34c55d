/*
 * Shows each texture in mLogos on mBG for mTimeLimit seconds in turn, then waits mEndTime more
 * seconds and calls EndLogoPage, which subclasses override.
 */
using System;
using UnityEngine;

[Serializable]
public class Logo : UiPage {
	public UiBox mBG = null;
	public Texture2D[] mLogos = null;
	public float mTimeLimit = 0; 
	public float mEndTime = .6f;
	protected int mIndex = 0;
	float mTimePass = 0;

	protected override void CreateChild ()
	{
		AddControl(mBG);
	}
	
	protected override void Tick (float deltaTime)
	{
		if (mIndex >= mLogos.Length)
		{
			mTimePass += deltaTime;
			if (mTimePass < mEndTime)
			{
				return;
			}
			EndLogoPage();
		}
		else
		{
			mTimePass += deltaTime;
			mBG.SetTexture(mLogos[mIndex]);
			if (mTimePass < mTimeLimit)
			{
				return;
			}
			// Resetting the timer here means the final wait counts mEndTime from the end of the
			// last logo.
			mIndex++;
			mTimePass = 0;
		}
	}
	
	protected virtual void EndLogoPage()
	{
	}
}
