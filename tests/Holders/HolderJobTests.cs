/*
 * Checks small holder components, such as billboards, frame counters, toggles, scrolling
 * materials, saved settings and path following. Most tests compare one Values string, whose
 * readings are separated by spaces, against an exact expected string.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HolderJobTests : World
{
	[Fact]
	public void K11_BillboardFacesTheRenderingCameraAndClonesCopyTheirSources()
	{
		Play("Holders/K11.scene");
		Assert.Equal("(0.000, 0.000, 30.000) (1.000, 2.000, 3.000) (0.000, 90.000, 0.000) 0.700 40.000 (0.000, 0.000, 0.500, 1.000)", Values);
		// Turning off the source camera and running one frame must turn off the clone too, so
		// copying continues after the scene's run.
		Obj("Cam").GetComponent<Camera>().enabled = false;
		Engine.RunFrames(1);
		Assert.False(Obj("Cam/Clone").GetComponent<Camera>().enabled);
	}

	[Fact]
	public void T11_FrameRateGoesToTheGUITextAndACounterWithoutOneStops()
	{
		Play("Holders/T11.scene");
		Assert.True(Printed("FramesPerSecond needs a GUIText component!"));
		Assert.Equal("60.00 false", Values);
	}

	[Fact]
	public void T13_ToggleShowsTheOnOrOffRenderer()
	{
		Play("Holders/T13.scene");
		Assert.Equal("false false true true false false true", Values);
	}

	[Fact]
	public void G17_MaterialsScrollWrappedShuntStepsAndAnimatorSpeedVaries()
	{
		Play("Holders/G17.scene");
		Assert.StartsWith("(0.400, 0.000) (0.600, 0.750) (0.000, 0.000) (0.000, 0.250) ", Values);
		float speed = Obj("Dancer").GetComponent<Animator>().speed;
		Assert.InRange(speed, 0.6f, 1.4f);
		// The animator speed must land between 0.6 and 1.4 and differ from the default of 1.
		Assert.NotEqual(1f, speed);
	}

	[Fact]
	public void G13_RendererShowsAfterItsDelayOrBlinksAndObjectHides()
	{
		Play("Holders/G13.scene");
		Assert.Equal("false false false true true false true", Values);
	}

	[Fact]
	public void N5_NavigateHeadsForTheNearestPlayerWithin500()
	{
		Play("Holders/N5.scene");
		Assert.Equal("(0.000, 0.000, 0.000) (10.000, 0.000, 0.000) (3.500, 0.000, 0.000) (3.500, 0.000, 0.000) false", Values);
	}

	[Fact]
	public void F16_TongueShowsAfterItsWaitScalesOutAndBackThenHides()
	{
		Play("Holders/F16.scene");
		Assert.Equal("false true (1.000, 1.000, 1.000) false (1.000, 0.010, 1.000)", Values);
	}

	[Fact]
	public void S8_SavedSettingsOverrideTheDefaultsAndApply()
	{
		// Clears saved data first, then stores the settings JSON before Play so the scene starts
		// with NPCs off, water off, draw distance 500 and buses off.
		fjBoatController.WipeData();
		PlayerPrefs.SetString("ingamesettings_021", "{\"settings\":[{\"name\":\"usenpc\",\"value\":false,\"description\":\"\"},"
			+ "{\"name\":\"renderwater\",\"value\":false,\"description\":\"\"},{\"name\":\"drawdistance\",\"value\":500,\"description\":\"\"},"
			+ "{\"name\":\"buses\",\"value\":false,\"description\":\"\"}]}");
		Play("Holders/S8.scene");
		Assert.Equal("true false 500.000 false true false", Values);
		// With usenpc saved as false, the NPC manager must refuse to spawn.
		Assert.False(fjNPCManager.GetInstance().OKToSpawn());
	}

	[Fact]
	public void V12_FpsControllerWalksByTheAxesAndJumps()
	{
		Play("Holders/V12.scene");
		Assert.Equal("(5.900, 0.000, 0.000) (6.000, 0.000, -1.475) (6.000, 0.998, -1.500) (6.000, 0.000, -1.500)", Values);
	}

	[Fact]
	public void N4_ProxyGetsAPathAroundTheWallAndStepsAlongIt()
	{
		Play("Holders/N4.scene");
		Assert.True(Printed("Path = (0.000, 0.000, 1.000), (8.000, 0.000, 10.000), (0.000, 0.000, 19.000), (0.000, 0.000, 20.000)"));
		Transform npc = Obj("Npc").transform;
		var proxy = npc.GetComponent<fjPathFindingProxy>();
		float widest = 0f;
		// Moves the NPC by GetMovement 100 times without running the engine. A widest x past 6
		// shows it swung toward the (8, 0, 10) waypoint, and it must finish within 0.2 of the last
		// one.
		for (int i = 0; i < 100; i++)
		{
			npc.position += proxy.GetMovement();
			widest = Mathf.Max(widest, npc.position.x);
		}
		Assert.True(widest > 6f);
		Assert.True(Vector3.Distance(npc.position, new Vector3(0, 0, 20)) < 0.2f);
	}
}
