/*
 * Tests the frog ragdoll: limb setup, following bones and blending, going limp and standing,
 * bullets, impacts, forces, scaling, hand IK and the smaller physics helpers. Most tests play a
 * scene from tests/R and compare Values, one space-separated string of reported values, with an
 * expected string. R1 and R9_AFrogWithoutAHandScanner first play the frog scene and edit the
 * FrogSystem prefab from Resources. The scene played afterwards then builds its frog from the
 * edited prefab.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RagdollTests : World
{
	[Fact]
	public void R1_StartUpSetsUpTheLimbsOfAKillable2DFrog()
	{
		Play("Frog/frog.scene");
		var system = (GameObject)Resources.Load("frogs/FrogSystem");
		// The ragdoll gets a named limb material, and the head gets a bone visual, before r1
		// builds the frog. LimbMat in the expected string is this material's name.
		system.GetComponentInChildren<fjRagdollController>().limbPhysicsMaterial = new PhysicMaterial { name = "LimbMat" };
		var head = system.transform.Find("Ragdoll/Root/Head").GetComponent<fjRagdollLimbUnit>();
		head.hasBoneVisual = true;
		head.boneVisual = head.gameObject.AddComponent<MeshRenderer>();
		Play("R/r1.scene");
		Assert.Equal("PlayerLimb true 3.000 LimbMat FreezePositionZ false true", Values);
	}

	[Fact]
	public void R2_LimbsFollowTheirBonesAndBlendBackAfterStanding()
	{
		PlayFrog("R/r2.scene");
		Assert.Equal("true (5.000, 2.000, 0.000) (0.000, 1.297, 0.000) (0.000, 0.989, 0.000) (0.000, 1.150, 0.000) (0.000, 1.150, 0.000)", Values);
	}

	[Fact]
	public void R3_FrogGoesLimpAndStandsOnAction1AndAnNPCAfter4s()
	{
		PlayFrog("R/r3.scene");
		Assert.Equal("9 false (0.000, 0.100, 0.000) ANIMATING 22 true RAGDOLL ANIMATING", Values);
	}

	[Fact]
	public void R3_SubmergedFrogStaysLimp()
	{
		PlayFrog("R/r3-water.scene");
		Assert.True(Printed("exit huh"));
		Assert.Equal("RAGDOLL", Values);
	}

	[Fact]
	public void R4_ActionWhileLimpFartsTheFrogOutOfTheSharksJaws()
	{
		PlayFrog("R/r4.scene");
		Assert.True(Printed("[audio] fart on Fart"));
		Assert.Equal("true (0.000, -9.680, 0.000) false true (0.000, 30.151, 0.000)", Values);
	}

	[Fact]
	public void R5_FourthBulletKillsAndTheLimbsBreakOffOrAreReheld()
	{
		PlayFrog("R/r5.scene");
		Assert.Equal("false RAGDOLL true Infinity 0.000 nopickup Root", Values);
	}

	[Fact]
	public void R6_LimbImpactLowersSteeringAndPlaysTheImpactSound()
	{
		PlayFrog("R/r6.scene");
		Assert.True(Printed("[audio] impact on Impact"));
		Assert.Equal("3.838 0.543 (-0.400, 0.100, 0.000) (0.400, 0.100, 0.000)", Values);
	}

	[Fact]
	public void R7_ForcesOnTheRagdollReachItsLimbs()
	{
		PlayFrog("R/r7.scene");
		Assert.Equal("(0.000, 0.000, -1.000) (0.088, 0.000, 0.003) (0.014, 0.000, 0.957)", Values);
	}

	[Fact]
	public void R8_ScaledFrogScalesItsRagdoll()
	{
		PlayFrog("R/r8.scene");
		Assert.Equal("(2.000, 2.000, 2.000) 6.000 (0.000, 1.000, 0.000)", Values);
	}

	[Fact]
	public void R9_IKPutsTheHandsOnTheWallAndLooksAhead()
	{
		PlayFrog("R/r9.scene");
		Assert.Equal("(-0.300, 0.600, 0.750) 0.920 (0.000, 0.000, -1.000) true (0.000, 1.000, 5.000) 0.900", Values);
	}

	[Fact]
	public void R9_AFrogWithoutAHandScannerStillLooksAhead()
	{
		Play("Frog/frog.scene");
		var system = (GameObject)Resources.Load("frogs/FrogSystem");
		// HandScanner is removed and lookAtTarget points at Exo/Aim, so looking ahead has to work
		// without a scanner. The run must print no NullReferenceException.
		Object.DestroyImmediate(system.transform.Find("Character/HandScanner").gameObject);
		system.GetComponentInChildren<fjRagdollController>().lookAtTarget = system.transform.Find("Exo/Aim");
		Play("R/r9-noscanner.scene");
		Assert.False(Printed("NullReferenceException"));
		Assert.Equal("1.000 (5.000, 1.000, 1.000) RAGDOLL ANIMATING", Values);
	}

	[Fact]
	public void R10_PlacementPinsTheHandUntilReleased()
	{
		PlayFrog("R/r10.scene");
		Assert.Equal("PLACEMENT (-0.300, 1.300, 2.000) 1.000 ANIMATING 0.000 false", Values);
	}

	[Fact]
	public void R11_HandsTakeGripPointsOrHitPointsAndWrapACarriedBox()
	{
		PlayFrog("R/r11.scene");
		Assert.Equal("(-0.500, 0.800, 0.850) (0.300, 0.600, 0.750) (-0.241, 0.410, 1.450) (0.241, 0.410, 1.450)", Values);
	}

	[Fact]
	public void R12_CapsuleShrinksWhileRagdolledAndGrowsBack()
	{
		PlayFrog("R/r12.scene");
		Assert.Equal("0.283 0.200 1.100 2.000", Values);
	}

	[Fact]
	public void R13_CollisionPassUpwardsBouncesOffTheParentsMattress()
	{
		Play("R/r13-collision.scene");
		Assert.Equal("(0.000, 2.926, 0.000)", Values);
	}

	[Fact]
	public void R13_ExplosionPassUpwardsBlowsUpTheBodysObject()
	{
		Play("R/r13-explosion.scene");
		// "(no object)" is what the run prints for the body's object once the explosion has
		// destroyed it.
		Assert.Equal("(no object)", Values);
	}

	[Fact]
	public void R13_MimicTransformCopiesThePose()
	{
		Play("R/r13-mimic.scene");
		Assert.Equal("(1.000, 2.000, 3.000) (0.000, 90.000, 0.000)", Values);
	}

	[Fact]
	public void R13_GuideRigidbodyFacesAheadOfItsGuide()
	{
		Play("R/r13-guide.scene");
		Assert.Equal("(0.000, 135.000, 0.000)", Values);
		// a body rolled off the world axes still faces that point
		Transform body = Obj("Body").transform;
		body.rotation = Quaternion.Euler(0, 0, 90);
		Engine.RunFrames(2);
		// A yaw of 135 degrees faces (sin 135°, 0, cos 135°) ≈ (0.707, 0, -0.707), the direction
		// of (1, 0, -1). After the 90 degree roll and two frames, forward must still be within 1
		// degree of it.
		Assert.True(Vector3.Angle(body.forward, new Vector3(1, 0, -1)) < 1);
	}

	[Fact]
	public void R13_ItemHolderFollowsTheTrackedRotation()
	{
		Play("R/r13-itemholder.scene");
		Assert.Equal("(0.000, 0.000, 45.000)", Values);
	}

	[Fact]
	public void R13_JointLeaveParentLeavesOnABreak()
	{
		Play("R/r13-leaveparent.scene");
		// The two spaces mean the middle value printed is an empty string.
		Assert.Equal("Wheel  Untagged", Values);
	}

	[Fact]
	public void R13_JointBreakMessengerPassesTheBreakOnAndGoes()
	{
		Play("R/r13-jointbreak.scene");
		Assert.Null(Obj("Frame/Door"));
		Assert.NotNull(Obj("Door"));
		// The door must now be at the root and no longer under Frame, and the messenger must have
		// removed itself from Hinge.
		Assert.Null(Obj("Hinge").GetComponent<JointBreakMessenger>());
	}

	[Fact]
	public void R13_DetachJointOnLocYLetsGoBelowMinY()
	{
		Play("R/r13-detach.scene");
		Assert.Equal("Part false Part 0.000 true", Values);
	}
}
