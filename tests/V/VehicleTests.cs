/*
 * Tests seats, chairs, pads, riders, boats, buses, the cannon, ships, the turret, the ball,
 * wheels, tracks, the costume and stand stations, portaloos and teleports. Every test plays a
 * scene from tests/V. Most compare Values, one space-separated string, or read the latest printed
 * vector of a transform or rigidbody through LastVec. Character is the path of the player's
 * spawned character.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class VehicleTests : World
{
	/// <summary>The vector of the last print line that starts with the text.</summary>
	Vector3 LastVec(string start) => Vec(Output.Last(l => l.StartsWith(start + " = ")).Split(" = ")[1]);

	const string Character = "Frog/FrogSystem(Clone)/Character";

	[Fact]
	public void V1_SeatHoldsTheFrogAtItsPoseUntilAction4AndATeleporterHandsItOn()
	{
		PlayFrog("V/v1.scene");
		Assert.Equal("(3.000, 0.000, 2.000) (3.300, 0.600, 1.700) true false false false false (0.000, 0.000, 20.000) true", Values);
		// The creak must play exactly twice.
		Assert.Equal(2, Output.Count(l => l == "[audio] creak on Seat"));
	}

	[Fact]
	public void V2_Action4OnAChairSeatsTheFrogInItsSlot()
	{
		PlayFrog("V/v2.scene");
		Assert.Equal("false (4.000, 0.000, 4.000) true", Values);
	}

	[Fact]
	public void V3_FrogEnteringThePadIsSeated()
	{
		PlayFrog("V/v3.scene");
		Assert.Equal("(0.000, 0.000, 0.000) (-5.000, 0.000, 3.000) true", Values);
	}

	[Fact]
	public void V4_RiderHandsTheNpcItsPlayerAndCameraAndTakesThemBack()
	{
		PlayFrog("V/v4.scene");
		Assert.Equal("Player 1 true false Ragdoll NPC 1 true ", Values);
	}

	[Fact]
	public void V5_KeyboardThrottlesSteersAndReversesTheBoatAndExitStopsTheMotor()
	{
		PlayFrog("V/v5.scene");
		Assert.True(LastVec("Boat/Hull position").z > 3f);
		// Tokens 3 to 13 are two numbers followed by three vectors of three tokens each: 2 + 3 × 3
		// = 11.
		Assert.Equal("0.268 1.261 (0.000, 0.000, 90.000) (0.000, 0.000, 90.000) (0.000, 30.000, 0.000)",
			string.Join(" ", Values.Split(' ').Skip(3).Take(11)));
		// A yaw between 270 and 350 degrees shows the steering. The velocity must point against
		// the hull's forward at more than 1, which shows reversing.
		Assert.InRange(LastVec("Boat/Hull rotation").y, 270f, 350f);
		Assert.True(Vector3.Dot(LastVec("Boat/Hull Rigidbody.velocity"), Obj("Boat/Hull").transform.forward) < -1f);
		// The last two values must both be false once the frog has exited.
		Assert.EndsWith("false false", Values);
	}

	[Fact]
	public void V6_GroupOffHidesEmptyBusesButKeepsAnOccupiedOneAndAWipedRegistryReachesNone()
	{
		PlayFrog("V/v6.scene");
		Assert.Equal("false true true true true true", Values);
	}

	[Fact]
	public void V7_CannonAimsWithinItsLimitsAndShootsTheFrogAlongTheBarrel()
	{
		PlayFrog("V/v7.scene");
		// An X angle of 340 equals -20, a 20 degree upward pitch. With the 40 degree yaw, the
		// barrel points along Euler(-20, 40, 0) × forward.
		Assert.StartsWith("(0.000, 40.000, 0.000) (340.000, 0.000, 0.000) RAGDOLL", Values);
		Assert.True(Printed("[audio] boom on Cannon"));
		// The flight is measured from (0, 1, 10). It must cover more than 20 units and stay within
		// 5 degrees of the barrel direction.
		Vector3 flight = LastVec("Frog/FrogSystem(Clone)/Ragdoll/Root position") - new Vector3(0, 1, 10);
		Assert.True(flight.magnitude > 20f);
		Assert.True(Vector3.Angle(flight, Quaternion.Euler(-20, 40, 0) * Vector3.forward) < 5f);
	}

	[Fact]
	public void V8_KeyboardPlayerFliesTheShipAndYawsIt()
	{
		PlayFrog("V/v8.scene");
		Assert.True(LastVec("Craft/Ship position").z > 50f);
		Assert.True(LastVec(Character + " position").z > 50f);
		Assert.InRange(LastVec("Craft/Ship rotation").y, 20f, 30f);
	}

	[Fact]
	public void V9_CrashReleasesTheSeatSpawnsTheWreckAndABulletOnAPartCrashesAParkedShip()
	{
		PlayFrog("V/v9.scene");
		// The first two values must both be false.
		Assert.Equal("false false", string.Join(" ", Values.Split(' ').Take(2)));
		Assert.True(LastVec("Wreck(Clone) Rigidbody.velocity").y > 1f);
		Assert.EndsWith("false RAGDOLL false", Values);
		Assert.True(Printed("hitbybullet fjShip"));
	}

	[Fact]
	public void V10_TurretAimsItsReticulesAndFiresItsBarrelsInTurn()
	{
		PlayFrog("V/v10.scene");
		Assert.Equal("(-1.000, 1.000, 29.500) (1.000, 1.000, 29.500) 1 (-1.000, 1.000, 0.000) 0", Values);
		// Two bangs must play.
		Assert.Equal(2, Output.Count(l => l == "[audio] bang on Turret"));
	}

	[Fact]
	public void V11_BallRollsAlongTheCameraAndJumps()
	{
		PlayFrog("V/v11.scene");
		Vector3 v = LastVec("Ball Rigidbody.velocity");
		Assert.True(v.x > 0.1f && Mathf.Abs(v.z) < 0.01f);
		Assert.True(LastVec("Ball position").y > 3f);
		// The ball must roll along x with a z velocity under 0.01 and be above 3 in y after the
		// jump. Its spin about x must be zero to three decimals.
		Assert.Equal(0f, LastVec("Ball Rigidbody.angularVelocity").x, 3);
	}

	[Fact]
	public void V13_WheelsTurnByTheDistanceMoved()
	{
		Play("V/v13.scene");
		Assert.Equal("(3.000, 5.000, 0.000) (60.000, 90.000, 0.000) (60.000, 90.000, 0.000)", Values);
	}

	[Fact]
	public void V14_TrackQuadsStretchAdvanceAndRestartAfterCloseDraw()
	{
		Play("V/v14.scene");
		// The twelve track vertices come first, then the triangle indices, three per triangle: 1,
		// 0, 3 and 3, 0, 2 cover the first quad.
		Assert.StartsWith("(0.250, 0.000, 1.500), (-0.250, 0.000, 1.500), (0.250, 0.000, 0.000), (-0.250, 0.000, 0.000), "
			+ "(0.250, 0.000, 2.000), (-0.250, 0.000, 2.000), (0.250, 0.000, 1.500), (-0.250, 0.000, 1.500), "
			+ "(4.250, 0.000, 5.000), (3.750, 0.000, 5.000), (4.250, 0.000, 5.000), (3.750, 0.000, 5.000) 1, 0, 3, 3, 0, 2, 5, 4, 7", Values);
	}

	[Fact]
	public void V15_CostumeStationEditsTheFrogSkinUntilAction4()
	{
		PlayFrog("V/v15.scene");
		Assert.True(Printed("HorizontalSlider: 0.7"));
		var skin = (ProceduralMaterial)Obj("Frog").GetComponent<fjFrogData>().frogMaterial;
		Assert.True(skin.GetProceduralBoolean("Warts"));
		Assert.Equal(0.7f, skin.GetProceduralFloat("Green"), 3);
		Assert.True(Printed("commit changes"));
		Assert.Equal("true true false", Values);
	}

	[Fact]
	public void V16_StandSwitchSpawnsAFrogAndLetsGoOnAction4()
	{
		PlayFrog("V/v16.scene");
		Assert.Equal("NPC true false", Values);
	}

	[Fact]
	public void V16_FrogHoldingTheCookieOrTheRemoteHasNpcFrogsSpawnedIntoTheSpawnersPlacements()
	{
		PlayFrog("V/v16-hold.scene");
		Assert.Equal("NPC (5.000, 0.000, -8.000) 1 NPC 2 3 11", Values);
	}

	[Fact]
	public void V17_PortalooSendsTheFrogToARandomPortalooThatRestylesAndLaunchesIt()
	{
		PlayFrog("V/v17.scene");
		Assert.StartsWith("false (5.000, 0.000, 0.000) (-5.000, 0.000, 0.000)", Values);
		// Token 7, the value after the two vectors, is read as an int, and the next outfit wraps
		// over two. For example, 0 gives 1, so Special_outfit must be 2; 1 gives 0, so it must be
		// 1.
		int next = (int.Parse(Values.Split(' ')[7]) + 1) % 2;
		var skin = (ProceduralMaterial)Obj("Frog").GetComponent<fjFrogData>().frogMaterial;
		Assert.Equal(next + 1, skin.GetProceduralEnum("Special_outfit"));
		Assert.True(Printed("[audio] plop on Loo2") && Printed("[audio] fart1 on Fart"));
		Assert.True(Printed("mainTextureOffset = (0.000, 0.700)"));
		// The launched ragdoll root must end past x = -15.
		Assert.True(LastVec("Frog/FrogSystem(Clone)/Ragdoll/Root position").x < -15f);
	}

	[Fact]
	public void V18_TeleportTriggersHoldTheFrogAtTheirTargets()
	{
		PlayFrog("V/v18.scene");
		Assert.StartsWith("(0.000, 0.000, 6.000) (20.000, 0.000, 0.000) (-20.000, 0.000, ", Values);
	}

	[Fact]
	public void V19_SeatCamerasReplaceFollowAndBackAwayFromTheCrash()
	{
		PlayFrog("V/v19.scene");
		Assert.StartsWith("true false (0.000, 50.800, -2.000) (0.000, 40.000, 0.000)", Values);
		// The eye must end more than 400 from the recorded impact point.
		Assert.True(Vector3.Distance(LastVec("Craft/Ship/Eye position"), LastVec("Craft/Ship fjSpaceShipControl.impactpoint")) > 400f);
	}
}
