using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void FirstStartShowsLogosThenOpeningThenMainMenu()
	{
		Start();
		Assert.Empty(Engine.Errors);
		Assert.True(Page<UipCGLogo>().IsVisible());
		Wait(8);
		Assert.False(Page<UipCGLogo>().IsVisible());
		Assert.True(Page<UipOpening>().IsVisible());
		Click("UipOpening", "mButton");
		Wait(1);
		Assert.True(Page<UipMainMenu>().IsVisible());
	}
}
