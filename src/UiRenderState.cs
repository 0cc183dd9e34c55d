/*
 * Per-render flags: focus, and whether a modal page lies above, which stops radio-button mouse
 * handling.
 */
using UnityEngine;

[System.Serializable]
public class UiRenderState  {
	
	public bool mRenderBackModal;
	
	public bool mFocus;
	
	public UiRenderState () : base ()
	{
	}
	
	public virtual bool IsFocus ()
	{
		
		return mFocus;
	}
	
}
