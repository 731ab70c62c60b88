/*
 * Runs the frog jobs and checks the lines they print through Printed, ValuesOf, Values and the
 * Output list, or inspects scene objects directly. Several tests change a prefab, a component or a
 * setting after the scene has played, then advance the engine by frames or seconds. This checks
 * the frog's response to that change apart from the scene's own run.
 */
using UnityEngine;
using Xunit;

/// <summary>The frog jobs (F1-F19); most play the shared frog scene (Frog/frog.scene) first, then their own.</summary>
public class FrogTests : World
{
	/// <summary>
	/// Prefix of the first frog's FrogSystem clone, joined to child names such as Anim and
	/// Character for Obj lookups.
	/// </summary>
	const string Sys = "Frog/FrogSystem(Clone)/";

	[Fact]
	public void F1_FrogDataBuildsAPlayerFrogThatStandsAndAWaitingOneOnAction1()
	{
		PlayFrog("Frog/f1.scene");
		Assert.True(Printed("Frog tag = Player"));
		Assert.True(Printed("Character tag = PlayerController"));
		Assert.True(Printed("Controls children = Sounds2D(Clone)"));
		Assert.True(Printed("Root tag = PlayerLimb"));
		Assert.True(Printed("Frog/FrogSystem(Clone)/Character position = (0.000, 0.000, 0.000)"));
		Assert.True(Printed("onGround = true"));
		Assert.True(Printed("Frog2 children = "));
		Assert.True(Printed("Frog2/FrogSystem(Clone)/Character position = (4.000, 0.000, 2.000)"));
		// the head speech: kept on a player, removed from an NPC
		((GameObject)Resources.Load("frogs/FrogSystem")).transform.Find("Ragdoll/Root/Head").gameObject.AddComponent<fjFrogHeadSpeach>();
		var npc = new GameObject("Npc");
		npc.AddComponent<fjFrogData>().isNPC = true;
		new GameObject("Frog3").AddComponent<fjFrogData>();
		Engine.RunFrames(2);
		Assert.Null(npc.GetComponentInChildren<fjFrogHeadSpeach>());
		Assert.NotNull(Obj("Frog3").GetComponentInChildren<fjFrogHeadSpeach>());
	}

	[Fact]
	public void F2_AChangedFrogScaleScalesTheFrogsParts()
	{
		PlayFrog("Frog/f2.scene");
		Assert.True(Printed("BigFrog/FrogSystem(Clone)/Character localScale = (2.000, 2.000, 2.000)"));
		Assert.True(Printed("BigFrog/FrogSystem(Clone)/Anim localScale = (2.000, 2.000, 2.000)"));
		Assert.True(Printed("Root localScale = (2.000, 2.000, 2.000)"));
		Assert.True(Printed("scaleFactor = 2.000"));
		// The eye sits under Anim with fjInvertScale. After the frog scale drops to 0.5, the
		// character follows to 0.5 and the eye goes to 2, the reciprocal.
		var eye = new GameObject("Eye").AddComponent<fjInvertScale>();
		eye.transform.parent = Obj(Sys + "Anim").transform;
		Obj("Frog").GetComponent<fjFrogData>().frogScale = 0.5f;
		Engine.RunFrames(2);
		Assert.Equal(new Vector3(0.5f, 0.5f, 0.5f), Obj(Sys + "Character").transform.localScale);
		Assert.Equal(new Vector3(2f, 2f, 2f), eye.transform.localScale);
		// ScaleFrog(float) stores the scale for the next CheckScale
		Obj("Frog/FrogSystem(Clone)").GetComponent<fjFrogSystem>().ScaleFrog(3f);
		Engine.RunFrames(2);
		Assert.Equal(new Vector3(3f, 3f, 3f), Obj(Sys + "Character").transform.localScale);
	}

	[Fact]
	public void F3_ThePlayerFrogWalksAndTurnsWithTheStickRelativeToItsCameraAndAnNpcSteersItself()
	{
		PlayFrog("Frog/f3.scene");
		// The expected pitch, position and angles are exact to three decimals, so a change to
		// walking speed, turning or the camera shows up here.
		Assert.True(Printed("FollowCamera rotation = (346.896, 235.000, 0.000)"));
		Assert.True(Printed("Character position = (-2.395, 0.000, -0.924)"));
		Assert.True(Printed("Character rotation = (0.000, 235.692, 0.000)"));
		Assert.True(Printed("material = FrogSlide"));
		Assert.True(Printed("Character rotation = (0.000, 324.506, 0.000)"));
		Assert.True(Printed("material = FrogGrip"));
		// The second frog is recognised as an NPC by its controller tag. Its character must end
		// below x 1 with no stick input of its own.
		Assert.True(Printed("Npc/FrogSystem(Clone)/Character tag = NPCController"));
		Assert.True(Obj("Npc/FrogSystem(Clone)/Character").transform.position.x < 1f);
	}

	[Fact]
	public void F4_Action1JumpsAndLandsAndAnAirPressFartsIntoRagdollAndAPressStandsUp()
	{
		PlayFrog("Frog/f4.scene");
		Assert.True(Printed("Character position = (0.000, 0.577, 0.000)"));
		Assert.True(Printed("onGround = false"));
		Assert.True(Printed("Character position = (0.000, 0.000, 0.000)"));
		Assert.True(Printed("[audio] fart on Fart"));
		Assert.True(Printed("ragdollState = RAGDOLL"));
		// Output[^1] is the last line printed, so the frog must end standing, not merely pass
		// through ANIMATING.
		Assert.Equal("Frog/FrogSystem(Clone)/Ragdoll fjRagdollController.ragdollState = ANIMATING", Output[^1]);
	}

	[Fact]
	public void F5_TheAnimatorGetsJumpAndLandStylesControllersAndFootsteps()
	{
		PlayFrog("Frog/f5.scene");
		Assert.True(Printed("m_Ints = [JumpStyle, 0], [LandStyle, 0]"));
		Assert.True(Printed("m_Ints = [JumpStyle, -1], [LandStyle, 0]"));
		Assert.Equal(new[] { "[OnGround, False]", "[OnGround, True]" }, ValuesOf("m_Bools"));
		Assert.True(Printed("runtimeAnimatorController = FrogStrafe"));
		Assert.True(Printed("[audio] footstep on Step"));
		Assert.True(Printed("Anim position = (-0.917, 0.000, -0.054)"));
	}

	[Fact]
	public void F5_RootMotionThatTheAnimatorGivesMovesAndTurnsTheCharacter()
	{
		PlayFrog("Frog/f5-root.scene");
		// The one string holds a position and a rotation: the character moved 3 along x and turned
		// 60 about y.
		Assert.Equal("(3.000, 0.000, 0.000) (0.000, 60.000, 0.000)", Values);
	}

	[Fact]
	public void F6_AHeavyFastCrateRagdollsTheFrog()
	{
		PlayFrog("Frog/f6.scene");
		Assert.True(Printed("ragdollState = ANIMATING"));
		Assert.True(Printed("ragdollState = RAGDOLL"));
	}

	[Fact]
	public void F7_LayerModesAndTheFanExplosionAndBulletHooks()
	{
		PlayFrog("Frog/f7.scene");
		Assert.True(Printed("CharacterBumper layer = 14"));
		Assert.True(Printed("Character layer = 2"));
		Assert.True(Printed("Character layer = 8"));
		Assert.True(Printed("[audio] slip on Slip"));
		// Exactly three lines end in RAGDOLL, one each for the fan, the explosion and the bullet
		// hooks named by the test.
		Assert.Equal(3, Output.FindAll(l => l.EndsWith("ragdollState = RAGDOLL")).Count);
	}

	[Fact]
	public void F8_ADeathTriggerKillsAnNpcOutOfTheManagerAndAPlayerIsRebuiltOnAction1()
	{
		PlayFrog("Frog/f8.scene");
		Assert.True(Printed("[audio] zap on Pit"));
		Assert.True(Printed("NPCFrogs = Npc"));
		// Assert.Contains on the list needs a whole matching line. This entry, with nothing after
		// " = ", shows the manager's NPCFrogs list emptied after it had listed Npc.
		Assert.Contains("_fjNPCManagerGameObject fjNPCManager.NPCFrogs = ", Output);
		Assert.True(Printed("Root tag = nopickup"));
		Assert.Equal(3, Output.FindAll(l => l.EndsWith("add gameplay cam")).Count);
		// a bullet on the dead frog does not start a second reset that takes the frog away before the press
		Assert.Equal(new[] { "FrogSystem(Clone)", "FrogSystem(Clone)" }, ValuesOf("Frog children"));
		Assert.Equal(new[] { "RAGDOLL", "ANIMATING" }, ValuesOf("Frog/FrogSystem(Clone)/Ragdoll fjRagdollController.ragdollState"));
		// the rebuilt frog counts its bullets from none
		Assert.Equal(new[] { "false", "true" }, ValuesOf("fjRagdollController.isDead"));
	}

	[Fact]
	public void F9_TheCameraChannelTurnsLaysOutAndSwapsTheFrogsCamera()
	{
		PlayFrog("Frog/f9.scene");
		Assert.True(Printed("FollowCamera Camera.enabled = false"));
		Assert.True(Printed("FollowCamera Camera.enabled = true"));
		// A rect of (0, 0, 0.5, 1) is the left half of the screen in Unity's normalized viewport,
		// and (0, 0, 1, 1) is the whole screen. The ordered lists below fix the sequence: TempCam
		// on then off, and FollowCamera off, then on twice.
		Assert.True(Printed("FollowCamera Camera.rect = (0.000, 0.000, 0.500, 1.000)"));
		Assert.True(Printed("Warning temp camera already asssigned"));
		Assert.True(Printed("TempCam Camera.enabled = true"));
		Assert.True(Printed("TempCam Camera.rect = (0.000, 0.000, 0.500, 1.000)"));
		Assert.True(Printed("FollowCamera Camera.rect = (0.000, 0.000, 1.000, 1.000)"));
		Assert.Equal(new[] { "true", "false" }, ValuesOf("TempCam Camera.enabled"));
		Assert.Equal(new[] { "false", "true", "true" }, ValuesOf("FollowCamera Camera.enabled"));
	}

	[Fact]
	public void F10_TheIntroSuspendsFrogsAndHidesWhenComplete()
	{
		PlayFrog("Frog/f10.scene");
		Assert.True(Printed("Frog fjFrogData.suspended = true"));
		Assert.True(Printed("FollowCamera Camera.enabled = false"));
		Assert.True(Printed("Intro active = false"));
	}

	[Fact]
	public void F11_FreezeStopsBodiesAnimatorsAndParticlesAndUnfreezeRestoresThem()
	{
		PlayFrog("Frog/f11.scene");
		// FindAll keeps only the ball's position lines, which must be exactly these two in this
		// order.
		Assert.Equal(new[] { "Ball position = (6.000, 3.000, 0.000)", "Ball position = (7.000, 3.000, 0.000)" }, Output.FindAll(l => l.StartsWith("Ball position")));
		Assert.True(Printed("Gear Animator.speed = 0.000"));
		Assert.True(Printed("Fx ParticleSystem.isPaused = true"));
		Assert.True(Printed("Ball Rigidbody.velocity = (2.000, 0.000, 0.000)"));
		Assert.True(Printed("Gear Animator.speed = 0.500"));
		Assert.True(Printed("Fx ParticleSystem.isPlaying = true"));
	}

	[Fact]
	public void F12_FrogSoundsPlayByStrengthAndTheOldPlayerThrottles()
	{
		// Uses Play rather than PlayFrog, so this scene runs without the shared frog.
		Play("Frog/f12.scene");
		Assert.True(Printed("[audio] step on Step"));
		Assert.True(Printed("Puff(Clone) active = true"));
		Assert.True(Printed("Voice/Slip AudioSource.volume = 0.250"));
		Assert.True(Printed("Voice/Impact AudioSource.volume = 0.200"));
		Assert.True(Printed("Boom(Clone) active = (no object)"));
		Assert.True(Printed("Voice/Impact AudioSource.volume = 1.000"));
		Assert.Equal(2, Output.FindAll(l => l == "[audio] toot on Old").Count);
		Assert.True(Printed("[audio] bonk on Old"));
		Assert.True(Printed("Old AudioSource.volume = 0.500"));
	}

	[Fact]
	public void F13_ATreadmillPushesACrateAlongUnlessFrozen()
	{
		PlayFrog("Frog/f13.scene");
		Assert.True(Printed("Crate Rigidbody.velocity = (0.000, -0.196, -8.800)"));
		Assert.Equal(2, Output.FindAll(l => l == "Crate position = (10.000, 0.831, -2.132)").Count);
		// Unfreezes first so the crate can be reset, then places it at rest near its earlier
		// height and freezes physics through the field. After 0.3 s its z velocity must still be
		// exactly 0.
		BodyMovementManager.GetInstance().UnFreezeObjects();
		Rigidbody crate = Obj("Crate").rigidbody;
		crate.velocity = Vector3.zero;
		crate.position = new Vector3(10f, 0.8f, 0f);
		BodyMovementManager.GetInstance().physicsFrozen = true;
		Engine.RunSeconds(0.3f);
		Assert.Equal(0f, crate.velocity.z);
	}

	[Fact]
	public void F14_TheBumperGivesAClampedOffsetAndIsPulledBack()
	{
		PlayFrog("Frog/f14.scene");
		// Between the two bumper readings x drops from 0.800 to 0.747 while y and z stay put.
		Assert.True(Printed("CharacterBumper localPosition = (0.800, 0.700, 0.150)"));
		Assert.True(Printed("bumperOffset = (0.500, 0.000, 0.000)"));
		Assert.True(Printed("CharacterBumper localPosition = (0.747, 0.700, 0.150)"));
	}

	[Fact]
	public void F15_TheExoSkeletonKeepsAheadOfTheBodyAndClonesADefinition()
	{
		PlayFrog("Frog/f15.scene");
		// The exo leads the character by about 0.020 in x and 0.014 in z.
		Assert.True(Printed("Character position = (-2.173, 0.000, -0.927)"));
		Assert.True(Printed("Exo position = (-2.193, 0.000, -0.941)"));
		Assert.True(Printed("Exo/Hold localPosition = (0.000, 1.000, 0.300)"));
	}

	[Fact]
	public void F16_TheTongueFlickersOutAndBackIn()
	{
		Play("Frog/f16.scene");
		// Keeps the text after the first "= " on every output line, so the scene must print
		// exactly these six values in this order, ending with the tongue hidden and its y scale at
		// 0.01.
		Assert.Equal(new[] { "false", "false", "true", "(1.000, 1.000, 1.000)", "false", "(1.000, 0.010, 1.000)" },
			Output.ConvertAll(l => l.Substring(l.IndexOf("= ") + 2)).ToArray());
	}

	[Fact]
	public void F17_AnAutoTrailStretchesARibbonAndEndTapersAndRemovesIt()
	{
		Play("Frog/f17.scene");
		Assert.True(Printed("Extents: (0.25, 0.00, 0.40)"));
		// The third line must not start a vector at x and y zero, and the fourth must.
		Assert.DoesNotContain("(0.000, 0.000,", Output[2]);
		Assert.Contains("(0.000, 0.000,", Output[3]);
		Assert.True(Printed("Trail(Clone) active = (no object)"));
	}

	[Fact]
	public void F18_DefinitionsFindsCamerasAndControllerAndKeepsToggles()
	{
		Play("Frog/f18.scene");
		Assert.True(Printed("mainCamera = Main Camera"));
		Assert.True(Printed("interfaceCamera = InterfaceCamera"));
		Assert.True(Printed("animationController = AnimCtl(Clone)"));
		// Sound off and music on are the toggles the scene leaves. Loading FirstScreenMainGame and
		// running one frame must make IsTitleScreen true.
		Assert.False(Definitions.GetInstance().GetSound());
		Assert.True(Definitions.GetInstance().GetMusic());
		Assert.False(Definitions.GetInstance().IsTitleScreen());
		Application.LoadLevel("FirstScreenMainGame");
		Engine.RunFrames(1);
		Assert.True(Definitions.GetInstance().IsTitleScreen());
	}

	[Fact]
	public void F19_AMountTakesItsRidersControlAndItsSaddleIsSolidOnlyWhileRidden()
	{
		PlayFrog("Frog/f19.scene");
		// The "Frog " prefix with its space leaves out paths such as "Frog/FrogSystem(Clone)/..."
		// and names such as "Frog2". The eleven values after each first "= " must come in exactly
		// this order.
		Assert.Equal(new[] { "true", "Player", "false", "1", "false", "Pig", "0.200", "false", "NPC", "true", "true" },
			Output.FindAll(l => l.StartsWith("Pig") || l.StartsWith("Frog ")).ConvertAll(l => l.Substring(l.IndexOf("= ") + 2)).ToArray());
	}
}
