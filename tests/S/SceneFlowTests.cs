using UnityEngine;
using Xunit;

public class SceneFlowTests : World
{
	[Fact]
	public void S1_SplashLaughsThenLoadsTheMenusAndGoesOnFire()
	{
		Engine.BeginBuild();
		var splash = new GameObject("Splash");
		var start = splash.AddComponent<StartScene>();
		start.laugh = splash.AddComponent<AudioSource>();
		start.laugh.clip = new AudioClip { name = "laugh" };
		start.rend = splash.AddComponent<MeshRenderer>();
		Engine.EndBuild();

		Engine.RunSeconds(1.9f);
		Assert.False(start.rend.enabled);
		Engine.RunSeconds(0.2f);
		Assert.True(Printed("[audio] laugh on Splash"));
		Assert.True(start.rend.enabled);
		Assert.False(Printed("[level]"));

		Engine.RunSeconds(5f);
		Assert.Equal("OuyaGoldiePiano", Application.loadedLevelName);
		Assert.True(splash);

		Engine.SetButton("Joy2 Fire1", true);
		Engine.RunFrames(2);
		Assert.Equal("OuyaGoldilocksScene_final", Application.loadedLevelName);
		Engine.RunSeconds(0.2f);
		Assert.False(splash);
	}

	[Fact]
	public void S2_BootLoaderLoadsItsFirstLevelAfterADelay()
	{
		Engine.BeginBuild();
		new GameObject("Boot").AddComponent<SceneHopperBegin>().loadFirstLevel = "Menu";
		Engine.EndBuild();
		Engine.RunSeconds(0.25f);
		Assert.False(Printed("[level] Menu"));
		Engine.RunSeconds(0.1f);
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void S3_TimedJumpLoadsTheMapAfterThreeSeconds()
	{
		Engine.BeginBuild();
		new GameObject("Jump").AddComponent<GoMainScene>();
		Engine.EndBuild();
		Engine.RunSeconds(2.9f);
		Assert.False(Printed("[level]"));
		Engine.RunSeconds(0.2f);
		Assert.Equal("navigation", Application.loadedLevelName);
	}
}
