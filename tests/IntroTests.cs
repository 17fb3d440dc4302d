/*
 * Plays the intro scene frame by frame: the studio logo's alpha is 0 after 2 frames, partway at
 * frame 32 and 0.99 by frame 72. By frame 152 the start menu has loaded, dontKillMe has survived
 * the load and the logo is gone.
 */
using UnityEngine;
using Xunit;

public class IntroTests : HostTest
{
	[Fact]
	public void LogoFadesInThenTheStartMenuLoadsKeepingDontKillMe()
	{
		Start(0);
		Renderer logo = Find<Renderer>("studioLogo");
		Run("frames 2");
		Assert.Equal(0f, logo.material.color.a);
		Run("frames 30");
		float midway = logo.material.color.a;
		Assert.InRange(midway, 0.01f, 0.98f);
		Run("frames 40");
		Assert.Equal(0.99f, logo.material.color.a, 3);
		Assert.Equal("intro", Engine.loadedLevelName);
		string shown = Run("frames 80");
		Assert.Contains("load scene 2 startMenu", shown);
		Assert.Equal("startMenu", Engine.loadedLevelName);
		Assert.NotNull(GameObject.Find("dontKillMe"));
		Assert.Null(GameObject.Find("studioLogo"));
	}
}
