/*
 * Tests scene loading: the splash, the boot loader, timed jumps, the navigator with its loading
 * screen, the hopper, gates, the Ouya object, the disclaimer and escaping to the map. S1 to S3
 * build their objects directly between Engine.BeginBuild and Engine.EndBuild. They then run time
 * in steps and check what has or has not happened at each step. The others play a scene from
 * tests/S and mostly compare the whole output in order.
 */
using System.Collections;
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

		// At 1.9 seconds the renderer is still off. By 2.1 seconds the laugh has played and the
		// renderer is on, with no level loaded yet.
		Engine.RunSeconds(1.9f);
		Assert.False(start.rend.enabled);
		Engine.RunSeconds(0.2f);
		Assert.True(Printed("[audio] laugh on Splash"));
		Assert.True(start.rend.enabled);
		Assert.False(Printed("[level]"));

		// By 7.1 seconds the first level is loaded, and the splash object still exists after the
		// load.
		Engine.RunSeconds(5f);
		Assert.Equal("OuyaGoldiePiano", Application.loadedLevelName);
		Assert.True(splash);

		// Fire on joystick 2 for two frames moves on to the next level. Another 0.2 seconds later,
		// the splash object is gone.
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
		// The load must happen after 0.25 seconds and no later than 0.35 seconds.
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
		// 2.9 seconds is just before the three-second mark, and 3.1 is just after it.
		Engine.RunSeconds(2.9f);
		Assert.False(Printed("[level]"));
		Engine.RunSeconds(0.2f);
		Assert.Equal("navigation", Application.loadedLevelName);
	}

	[Fact]
	public void S4_NavigatorGoesThroughTheLoadingScreenWipesTheBoatsAndRefusesASecondLoad()
	{
		// The registry starts with one entry, so an empty table at the end shows it was wiped.
		fjBoatController.boats = new Hashtable { { "boat", null } };
		Play("S/S4.scene");
		Assert.Equal(new[] { "[t=0.00] scene hopper Hideout S4 LoadingScene S4", "[t=0.00] you can only load one scene at a time ... chill Moon Hideout",
			"[level] LoadingScene", "Loader active = true", "[t=0.48] wipe data boats", "[level] Hideout" }, Output);
		Assert.Empty(fjBoatController.boats);
	}

	[Fact]
	public void S5_HopperWaitsItsDelayWithATipOrGoesOnAfterFourTenthsWithout()
	{
		Play("S/Hopper/S5.scene");
		Assert.Equal(new[] { "[level] LoadingScene", "Loader/Tip TextDisplay.displayText = Hop on", "Loader active = true", "[level] Sewer",
			"[level] LoadingScene", "Loader/Tip TextDisplay.displayText = text", "[level] Moon" }, Output);
	}

	[Fact]
	public void S6_JumperArrivesAtItsSceneThroughTheLoadingScreen()
	{
		Play("S/S6.scene");
		Assert.Equal(new[] { "[level] LoadingScene", "[level] Hideout" }, Output);
		// The NextScene key must be gone once the jump has arrived.
		Assert.False(PlayerPrefs.HasKey("NextScene"));
	}

	[Fact]
	public void S7_FrogAtTheGateClosesTheIrisFromItsOwnRadiiThenLoadsTheScene()
	{
		Play("S/S7.scene");
		Assert.Equal(new[] { "[t=0.20] dispatch", "Cam Camera.enabled = true", "Iris MeshRenderer.enabled = true", "Player fjFrogData.interactionEnabled = false",
			"Iris MeshFilter.mesh.vertices = (1.611, 0.000, 0.000), (0.000, 2.685, 0.000), (10.000, 0.000, 0.000)",
			"[t=0.70] scene hopper Moon S7 LoadingScene S7", "[level] LoadingScene", "[t=1.17] wipe data boats", "[level] Moon" }, Output);
	}

	[Fact]
	public void S9_TwoCheckersMakeOneOuyaObject()
	{
		Play("S/S9.scene");
		// After both checkers run, only one object named OuyaGameObject or Ouya(Clone) may exist.
		Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name == "OuyaGameObject" || t.name == "Ouya(Clone)");
	}

	[Fact]
	public void S10_DisclaimerFindsItsOutputText()
	{
		Play("S/S10.scene");
		Assert.True(Printed("Exit ExitDisclaimerScene.guiDebug = OutPutText"));
	}

	[Fact]
	public void S11_PlayerFrogGoesToTheMapOnEscape()
	{
		PlayFrog("S/S11.scene");
		Assert.Equal(new[] { "Frog tag = Player", "[level] navigation" }, Output.FindAll(l => l.StartsWith("Frog tag") || l.StartsWith("[level]")));
		Assert.Equal("navigation", Application.loadedLevelName);
	}
}
