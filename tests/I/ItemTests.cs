/*
 * Tests picking up, wearing, using and fighting with items, each starting from PlayItems. Most
 * checks read ordered value lists from the output. I8 and I9 also act on components directly, by
 * adding fighters or calling ResolveBumperIK, before checking the result.
 */
using System.Linq;
using RootMotion.FinalIK;
using UnityEngine;
using Xunit;

public class ItemTests : World
{
	/// <summary>
	/// Anim is the first frog's animated body path. Holding is the printed name of the holding
	/// flag, appended to a character path in I1.
	/// </summary>
	const string Anim = "Frog/FrogSystem(Clone)/Anim", Holding = "Interaction fjCharacterInteraction.isHolding";

	/// <summary>The shared frog, the items group's settings (I/hands.scene), then the job's scenes.</summary>
	void PlayItems(params string[] scenes)
	{
		PlayFrog("I/hands.scene");
		// Scenes play in the order given, so a later scene sees objects from earlier ones;
		// frog2.scene, for example, supplies the second frog that i1-ragdoll.scene uses.
		foreach (string scene in scenes) Play("I/" + scene);
	}

	[Fact]
	public void I1_CrateIsHeldOnTheBumperDroppedTakenAgainWhereItFellAndThrownAfterTheMinimumHold()
	{
		PlayItems("i1.scene");
		string[] crate = ValuesOf("Crate FixedJoint.connectedBody");
		// The joint goes to the bumper, is released, is taken again and is released by the throw.
		// The first position has z under 0.75, and the crate leaves faster than 4 along z.
		Assert.Equal(new[] { "CharacterBumper", "null", "CharacterBumper", "null" }, crate);
		Assert.True(Vec(ValuesOf("Crate position")[0]).z < 0.75f);
		Assert.True(Obj("Crate").GetComponent<Rigidbody>().velocity.z > 4);
	}

	[Fact]
	public void I1_FrogThatDroppedItsCrateDoesNotTakeItBackWhenItStandsUp()
	{
		PlayItems("frog2.scene", "i1-ragdoll.scene");
		string[] crate = ValuesOf("Crate FixedJoint.connectedBody");
		// The first joint reading is the ragdoll's Root. The third ends in Bumper, and since only
		// Frog2 is holding, it belongs to the second frog.
		Assert.Equal("Root", crate[0]);
		Assert.Equal(new[] { "false" }, ValuesOf("Frog/FrogSystem(Clone)/Character/" + Holding));
		Assert.Equal(new[] { "true" }, ValuesOf("Frog2/FrogSystem(Clone)/Character/" + Holding));
		Assert.EndsWith("Bumper", crate[2]);
	}

	[Fact]
	public void I2_WearableTouchedGoesOnTheHeadAndAction4LosesIt()
	{
		PlayItems("i2.scene");
		Assert.Equal(new[] { "Head", "null" }, ValuesOf("Hat parent"));
		Assert.True(Printed("DROP HAT"));
	}

	[Fact]
	public void I3_InteractionInFrontGetsActivateInteractionWithTheFrog()
	{
		PlayItems("i3.scene");
		Assert.Equal(new[] { "Frog" }, ValuesOf("Spot fjFrogPlacement.frogData"));
		Assert.Equal(new[] { "(0.000, 1.000, 1.500)" }, ValuesOf("Character position"));
	}

	[Fact]
	public void I4_ToolTakesItsSlotsAndKnocksTheFrogOverOnABigGap()
	{
		PlayItems("i4.scene");
		// The tool moves from its slot to a point 0.3 higher and 0.3 further forward at x 0, then
		// returns to the slot.
		Assert.Equal(new[] { "(0.300, 0.896, 0.500)", "(0.000, 1.196, 0.800)", "(0.300, 0.896, 0.500)" }, ValuesOf("Tool position"));
		Assert.True(Printed("gun made you fall"));
		Assert.Equal(new[] { "RAGDOLL" }, ValuesOf("fjRagdollController.ragdollState"));
		Assert.NotEqual(Vector3.zero, Obj("Tool").GetComponent<Rigidbody>().angularVelocity);
	}

	[Fact]
	public void I5_GunFiresOnceASecondWhileTheBumperIsHeldAndTheCarryAllows()
	{
		PlayItems("i5.scene");
		Assert.Equal(new[] { "false", "true" }, ValuesOf("Reticule active"));
		Assert.Equal(new[] { "(0.000, 0.796, 9.500)" }, ValuesOf("Reticule position"));
		Assert.Equal(2, Output.Count(l => l == "[audio] shot on Gun"));
		Assert.Equal(new[] { "Muzzle, Hole, Flash(Clone), Flash(Clone)" }, ValuesOf("Gun children"));
		// Two shell bodies, two flash clones and two shot sounds mean exactly two shots were
		// fired.
		Assert.Equal(2, Object.FindObjectsOfType<Rigidbody>().Count(b => b.name == "Shell(Clone)"));
	}

	[Fact]
	public void I6_CameraIsTheMovieCameraWhileTheBumperIsHeld()
	{
		PlayItems("i6.scene");
		Assert.Equal(new[] { "(0.000, 0.796, 9.500)" }, ValuesOf("Reticule position"));
		Assert.Equal(new[] { "false", "true", "false" }, ValuesOf("Cam/Lens Camera.enabled"));
		Assert.Equal(new[] { "true", "false" }, ValuesOf("fjCameraManager.isUsingMovieCamera"));
		Assert.Same(Obj("Cam/Lens").transform, fjCameraManager.GetInstance().GetMovieCameraTransform());
	}

	[Fact]
	public void I7_SwingSetsAttackAndItsEventsClearItAndPushWhatIsInFrontOfTheFrog()
	{
		PlayItems("i7.scene");
		Assert.True(Printed("impact Dummy"));
		Assert.True(Obj("Dummy").GetComponent<Rigidbody>().velocity.z > 1);
		Animator bat = Obj("Bat").GetComponent<Animator>();
		Assert.Equal(0, bat.GetInteger("attack"));
		// Holding Joy1 Fire3 for one frame after the scene sets the bat's attack integer back to
		// 1.
		Engine.SetButton("Joy1 Fire3", true);
		Engine.RunFrames(1);
		Assert.Equal(1, bat.GetInteger("attack"));
	}

	[Fact]
	public void I8_Action3StartsAFightWhosePunchPushesWhatIsInFrontAndFinishEndsIt()
	{
		PlayItems("i8.scene");
		Assert.Equal(new[] { "true", "false" }, ValuesOf("fjCombatController.isFighting"));
		Assert.Equal(new[] { "FrogFight", "FrogGrounded" }, ValuesOf("Animator.runtimeAnimatorController"));
		Assert.True(Printed("impact Dummy"));
		Assert.True(Obj("Dummy").GetComponent<Rigidbody>().velocity.z > 1);
		// two fighters sharing a clip give it one impact event
		var clip = new AnimationClip();
		foreach (string f in new[] { "Fighter1", "Fighter2" })
			new GameObject(f).AddComponent<fjFrogData>().gameObject.GetComponentInChildren<fjCombatController>().forceClip = new[] { clip };
		Engine.RunFrames(2);
		Assert.Single(clip.events);
	}

	[Fact]
	public void I9_HeldWeaponLeansBodyAndShouldersAway()
	{
		PlayItems("i9.scene");
		var character = Obj("Frog/FrogSystem(Clone)/Character").GetComponent<fjCharacterRagdollFrog>();
		// Calls ResolveBumperIK directly, then compares the offsets with the rifle's flattened
		// direction d. With d = (0, 0, 0.5), the body offset is (0, 0, -0.1) and each shoulder
		// offset is (0, 0, -0.2).
		Obj("Frog/FrogSystem(Clone)/Ragdoll").GetComponent<fjRagdollController>().ResolveBumperIK(character.GetCharacterBumper());
		IKSolverFullBodyBiped solver = Obj(Anim).GetComponent<FullBodyBipedIK>().solver;
		Vector3 d = Obj("Rifle").transform.position - character.transform.position;
		// Dropping y keeps the expected lean horizontal.
		d.y = 0;
		Assert.True(d.z > 0.4f);
		Assert.Equal(-d * 0.2f, solver.bodyEffector.positionOffset);
		Assert.Equal(-d * 0.4f, solver.leftShoulderEffector.positionOffset);
		Assert.Equal(-d * 0.4f, solver.rightShoulderEffector.positionOffset);
	}

	[Fact]
	public void I10_HandIsPinnedToTheHeldItemsGrip()
	{
		PlayItems("i10.scene");
		// Both position readings must match the grip point, and the left hand's weight must be
		// full at 1.
		Assert.Equal(new[] { "(-0.300, 1.073, 0.661)", "(-0.300, 1.073, 0.661)" }, ValuesOf("position"));
		Assert.Equal(new[] { "1.000" }, ValuesOf("leftHandEffector.positionWeight"));
	}

	[Fact]
	public void I11_WornItemsAttachPointIsFoundByARayOnItsOwnBody()
	{
		PlayItems("i11.scene");
		Assert.Equal(new[] { "Head" }, ValuesOf("Cap parent"));
		// The cap hangs on the head, with its connection point 0.15 below its own origin.
		Assert.Equal(new[] { "(0.000, -0.150, 0.000)" }, ValuesOf("Cap fjFrogCarriedItem.connectivity.localConnectionPoint"));
	}
}
