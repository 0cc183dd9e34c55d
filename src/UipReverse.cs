/*
 * Holds a single box, BGReverse, that is registered and hidden at creation; other pages show and
 * hide it.
 */
using UnityEngine;

[System.Serializable]
public class UipReverse : UiPage
{
	public UiBox BGReverse;
	
	protected override void CreateChild()
	{
		AddControl(BGReverse);
		Hide();
	}
	
	protected override void Init()
	{
		
	}
	
	protected override void OnShow()
	{
		
	}
	
	protected override void Tick (float deltaTime)
	{
	}
	
	public override void OnButtonClick(UiButton button, int type)
	{
	}
	
	public override void Main()
	{
	}
}
