/*
 * Page whose single box pulses its alpha continuously while visible.
 */
using UnityEngine;

[System.Serializable]
public class UipTapToContinue : UiPage {
	public UiBox box;
	private bool show;
	
	protected override void CreateChild() {
		AddControl(box);		
		Hide();
	}
	
	protected override void Tick(float deltaTime) {
		UiPageAnimation.Flash(this, deltaTime, show);
		// The flag flips at the bounds, so alpha bounces between about 0.5 and 1.
		if (mAlpha >= 1)
			show = false;
		else if (mAlpha <= 0.5f)
			show = true;
	}
}
