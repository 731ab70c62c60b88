/*
 * Plays one scene per world-object job, such as doors, belts, fans, barrels, pots, mattresses,
 * black holes and props, and checks what it printed. Line gives the index of the first output line
 * that contains a text, so a test can require one event to be printed before another. Exact lines
 * are matched with Printed, Output.Count or the whole Output list.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldObjectTests : World
{
	/// <summary>
	/// Returns -1 when no line contains the text. Otherwise it compares the first matching lines,
	/// so Whoosh must come before the first Slide position.
	/// </summary>
	int Line(string text) => Output.FindIndex(l => l.Contains(text));

	[Fact]
	public void G1_FrogInTheTriggerOpensAllSixDoorsWhichCloseAfterItLeaves()
	{
		Play("G/doors.scene");
		string[] open = { "Slide position = (1.000, 0.000, 0.000)", "Lift position = (0.000, 1.000, 0.000)", "Turn rotation = (0.000, 105.000, 0.000)",
			"Left position = (0.000, 0.000, 1.000)", "Right position = (0.000, 0.000, -1.000)", "Top position = (0.000, 1.000, 0.000)",
			"Bottom position = (0.000, -1.000, 0.000)", "Roll position = (1.000, 0.000, 1.000)", "Roll rotation = (0.000, 0.000, 120.000)" };
		// Assert.All passes each expected line as its own failure message, so a failure names the
		// door reading that never appeared.
		Assert.All(open, l => Assert.True(Printed(l), l));
		Assert.True(Line("[audio] Whoosh on In") < Line("Slide position"));
		// The closing Clunk follows the last open Slide reading, and the line straight after it
		// must already show the slide back at the origin.
		Assert.True(Line("[audio] Clunk on Out") > Output.FindLastIndex(l => l == "Slide position = (1.000, 0.000, 0.000)"));
		Assert.Equal("Slide position = (0.000, 0.000, 0.000)", Output[Line("[audio] Clunk") + 1]);
		Assert.True(Printed("Lift position = (0.000, 0.000, 0.000)"));
	}

	[Fact]
	public void G2_CrateOnBeltIsCarriedAlongRightAndTheTexturesScroll()
	{
		Play("G/belt.scene");
		Assert.True(Printed("Crate position = (0.000, 0.600, 5.328)"));
		Assert.True(Printed("Box position = (13.320, 0.600, 40.000)"));
		Assert.True(Printed("BeltMat Material.mainTextureOffset = (0.000, 0.250)"));
		Assert.Equal(2, Output.Count(l => l == "FjMat Material.mainTextureOffset = (0.000, 0.250)"));
	}

	[Fact]
	public void G3_FanSpinsItsBladesPushesTheBodiesInsideAndRaisesItsPitch()
	{
		Play("G/fan.scene");
		Assert.True(Printed("Fan/Blades rotation = (0.000, 0.000, 20.000)"));
		Assert.True(Printed("A Rigidbody.velocity = (0.000, 0.000, 9.200)"));
		Assert.True(Printed("A Rigidbody.angularVelocity = (0.000, 0.000, 7.000)"));
		Assert.True(Printed("Fan AudioSource.pitch = 1.175"));
		Assert.True(Printed("Fan AudioSource.pitch = 1.000"));
	}

	[Fact]
	public void G3_FanSendsHitFanWhichRagdollsTheFrogAndPushesItsLimbs()
	{
		PlayFrog("G/fanfrog.scene");
		Assert.True(Printed("[audio] slip on Slip") && Printed("ragdollState = RAGDOLL"));
		Assert.True(Obj("Frog/FrogSystem(Clone)/Ragdoll/Root").transform.position.z > 2f);
	}

	[Fact]
	public void G4_FastHitExplodesTheBarrelAndPushesOnlyTheNearBody()
	{
		Play("G/explode.scene");
		Assert.True(Printed("Barrel active = true"));
		Assert.True(Printed("Barrel active = (no object)"));
		Assert.True(Printed("Boom(Clone) position = (0.000, 2.000, 0.000)"));
		// Far keeps exactly zero velocity, so the blast reaches only the body near the barrel.
		Assert.True(Printed("Near Rigidbody.velocity = (0.000, 0.000, 7.500)"));
		Assert.True(Printed("Far Rigidbody.velocity = (0.000, 0.000, 0.000)"));
	}

	[Fact]
	public void G5_PotBreaksOnAddedHitsTimeAndBullet()
	{
		Play("G/breakable.scene");
		// The crash sound must be printed after the pot was seen active.
		Assert.True(Line("Pot active = true") < Line("[audio] Crash on One shot audio"));
		Assert.True(Printed("One shot audio AudioSource.isPlaying = true"));
		Assert.True(Printed("Dust(Clone) position = (0.000, 0.000, 0.000)"));
		Assert.True(Printed("Crate Rigidbody.velocity = (0.000, 0.000, 2.203)"));
		Assert.True(Printed("Timed active = true") && Printed("Timed active = (no object)"));
		Assert.True(Printed("Shot active = (no object)") && Printed("Tough active = true"));
	}

	[Fact]
	public void G6_ExplosionsReachMovableLargeBodiesByTheDefaultMask()
	{
		Play("G/toolbox.scene");
		Assert.True(Printed("Vase active = (no object)"));
		Assert.True(Printed("Large Rigidbody.velocity = (0.778, 0.000, 0.000)"));
		// Wet stays still while Large and Far are pushed under the default mask.
		Assert.True(Printed("Wet Rigidbody.velocity = (0.000, 0.000, 0.000)"));
		Assert.True(Printed("Far Rigidbody.velocity = (1.100, 0.000, 0.000)"));
	}

	[Fact]
	public void G7_SleepingDebrisDropsOutAndTimedObjectsGo()
	{
		Play("G/cleanup.scene");
		// The whole output is compared in order, so any extra line fails the test. The debris
		// drops from y 1 to 0.346 before it is removed.
		Assert.Equal(new[] { "Shard active = true", "Shard active = (no object)", "Smoke active = true", "Smoke active = (no object)",
			"Debris position = (0.000, 1.000, 0.000)", "Debris position = (0.000, 0.346, 0.000)", "Debris active = (no object)" }, Output);
	}

	[Fact]
	public void G8_BlackHolesRepelAndAttractTheBodiesTheirSweepMeets()
	{
		Play("G/blackhole.scene");
		Assert.True(Printed("Rock Rigidbody.velocity = (0.000, 4.441, 0.000)"));
		Assert.True(Printed("Rock2 Rigidbody.velocity = (0.000, -4.994, 0.000)"));
		Assert.True(Printed("Hole/Field rotation = (0.000, 180.000, 0.000)"));
	}

	[Fact]
	public void G9_FirstTriggerContactSwapsInTheDetailedPrefab()
	{
		Play("G/replace.scene");
		Assert.True(Printed("Simple Rigidbody.isKinematic = true"));
		Assert.True(Printed("Simple active = (no object)"));
		Assert.True(Printed("Detailed(Clone) position = (1.000, 0.000, 0.000)"));
		Assert.True(Printed("Detailed(Clone) rotation = (0.000, 45.000, 0.000)"));
		Assert.True(Printed("Detailed(Clone) localScale = (2.000, 2.000, 2.000)"));
	}

	[Fact]
	public void G10_TriggerSoundPlaysOnce()
	{
		Play("G/trigsound.scene");
		Assert.True(Printed("Ball position = (7.000, 0.000, 0.000)"));
		// Assert.Single allows exactly one audio line in the whole run, even though the ball moves
		// on to x 7.
		Assert.Single(Output, l => l.StartsWith("[audio]"));
	}

	[Fact]
	public void G11_ChildSetsTheCentreOfMassThatTheBodyTurnsAbout()
	{
		Play("G/com.scene");
		Assert.True(Printed("Body Rigidbody.worldCenterOfMass = (0.000, -1.000, 0.000)"));
		Assert.True(Printed("Body Rigidbody.angularVelocity = (0.000, 0.000, -1.000)"));
		// The world centre of mass moves from (0, -1, 0) to (1, -1, 0) as the body turns about it.
		Assert.True(Printed("Body Rigidbody.worldCenterOfMass = (1.000, -1.000, 0.000)"));
	}

	[Fact]
	public void G12_MattressBouncesCratesPunchesItsScaleAndPlays()
	{
		Play("G/mattress.scene");
		// Crate2 is reported as not a ragdoll, and two Boing lines mean two bounces. The springs
		// are squashed to 0.019 in y and spread to 1.981 in x and z.
		Assert.True(Printed("not for rag doll Crate2"));
		Assert.Equal(2, Output.Count(l => l == "[audio] Boing on Mattress"));
		Assert.True(Printed("Mattress/Springs localScale = (1.981, 0.019, 1.981)"));
		Assert.True(Printed("Crate Rigidbody.velocity = (0.000, 3.055, 0.000)"));
		Assert.True(Printed("Crate2 Rigidbody.velocity = (0.000, 3.619, 0.000)"));
	}

	[Fact]
	public void G12_MattressPushesUpTheRagdollOfALandingFrog()
	{
		PlayFrog("G/mattressfrog.scene");
		Assert.True(Printed("for ragdoll"));
		Assert.True(Obj("Frog/FrogSystem(Clone)/Ragdoll/Root").GetComponent<Rigidbody>().velocity.y > 2f);
	}

	[Fact]
	public void G14_TreesLandOnTheMeshPlanetAlongItsNormals()
	{
		Play("G/scatter.scene");
		Assert.Equal(3, Object.FindObjectsOfType<MeshRenderer>().Length);
		Assert.True(Printed("Gardener position = (2.174, -4.348, -43.478)"));
		// Each component of the up vector has size 0.577, which makes it unit length, since 3 ×
		// 0.577² ≈ 1.
		Assert.True(Printed("Gardener up = (0.577, -0.577, -0.577)"));
	}

	[Fact]
	public void G15_BulbShowsAboveTheHeadWhileTheFrogSensesACrateAndHidesInRagdoll()
	{
		PlayFrog("G/bulb.scene");
		// Only lines starting with Frog/Bulb are compared, in order: the light off, then on, the
		// bulb 1.5 above the frog, and off again.
		Assert.Equal(new[] { "Frog/Bulb/Light active = false", "Frog/Bulb/Light active = true",
			"Frog/Bulb position = (0.000, 1.500, 0.000)", "Frog/Bulb/Light active = false" }, Output.Where(l => l.StartsWith("Frog/Bulb")));
	}

	[Fact]
	public void G16_LightningFlashesAtRandomPlacesAndThundersAfter14Seconds()
	{
		Play("G/lightning.scene");
		Assert.True(Printed("Sky Light.enabled = true"));
		Assert.True(Printed("Sky/Bolt position = (-5126.000, -13382.000, 266.000)"));
		Assert.Single(Output, l => l.StartsWith("[audio]"));
		// Thunder must be the only audio line, and it must come after the last bolt position.
		Assert.True(Line("[audio] Thunder on Sky") > Output.FindLastIndex(l => l.StartsWith("Sky/Bolt")));
	}

	[Fact]
	public void G18_SoftBodyMeshFollowsItsFallenBalls()
	{
		Play("G/softbody.scene");
		// The ball and link count line must appear twice, once for each soft body.
		Assert.Equal(2, Output.Count(l => l.Contains("balllist :4 links maade:5")));
		Assert.True(Printed("Blob position = (6.000, -1.480, 0.000)"));
		Assert.True(Printed("vertices = (-1.000, 0.000, 0.000), (0.000, 0.000, 0.000), (0.000, 0.000, 1.000), (-1.000, 0.000, 1.000)"));
		// Blob and Tilted must print the same vertex lists, so tilting leaves the mesh's local
		// vertices unchanged.
		Assert.Equal(ValuesOf("Blob MeshFilter.mesh.vertices"), ValuesOf("Tilted MeshFilter.mesh.vertices"));
	}

	[Fact]
	public void G19_TerrainGetsItsNeighbours()
	{
		Play("G/parents.scene");
		Assert.True(Printed("Land Terrain.leftNeighbor = West") && Printed("Land Terrain.topNeighbor = North"));
	}

	[Fact]
	public void G20_ChildrenAreAssignedAndScaleInverted()
	{
		// G19 and G20 play the same parents.scene and check different lines of its output.
		Play("G/parents.scene");
		Assert.True(Printed("Rig children = Hat, Cap") && Printed("Hat position = (1.000, 2.000, 3.000)"));
		Assert.True(Printed("Hat localScale = (0.500, 0.500, 0.500)"));
	}

	[Fact]
	public void G21_SkipCountsItsPickupsAndShowsTheTimeWhenAllAreIn()
	{
		Play("G/skip.scene");
		// The count reads 1 of 2 while a pickup is still out. Once both are in, the title shows
		// Time Taken with a time of 0:00:02, and the sign and trophy appear.
		Assert.True(Printed("Count TextDisplay.displayText = 1 / 2"));
		Assert.True(Printed("Clock TextDisplay.displayText = 0:00:01"));
		Assert.True(Printed("Title TextDisplay.displayText = Time Taken"));
		Assert.True(Printed("Time TextDisplay.displayText = 0:00:02"));
		Assert.True(Printed("SignC MeshRenderer.enabled = true") && Printed("Level/Trophy active = true"));
	}
}
