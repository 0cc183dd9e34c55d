/*
 * Static helpers that move a page's mAlpha by the frame delta, so a full fade takes about one
 * second. FadeIn and FadeOut can pass their bound by one step, and Flash has no bound.
 */
using UnityEngine;

[System.Serializable]
public class UiPageAnimation  {
	
	public UiPageAnimation () : base ()
	{
	}
	
	public static void FadeIn (UiPage page, float deltaTime)
	{
		if (page.mAlpha < 1.0f)
			page.mAlpha += deltaTime;
	}
	
	public static void FadeOut (UiPage page, float deltaTime)
	{
		if (page.mAlpha > 0.0f)
			page.mAlpha -= deltaTime;
	}
	
	public static void Flash (UiPage page, float deltaTime, bool show)
	{
		float add;
		
		if(show)
		add = 1.0f;
		else
		add = -1.0f;
		
		page.mAlpha += deltaTime * add;
		
	}
	
	public virtual void Main ()
	{
		
	}
	
}
