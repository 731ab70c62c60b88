/*
 * Checks sharks, cutters, missiles, bullets, aim and throw targets, and water objects, each test
 * playing a scene and then reading either the printed output or the live scene objects. Values
 * reads output lines of the form "name = value", and All finds live components by type. Static
 * registries on fjSecretaseFlight and fjAPPStrand outlive a single test, so the constructor resets
 * them.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CreatureWeaponWaterTests : World
{
	/// <summary>
	/// xUnit builds a new instance for each test, so this runs before every one and keeps cutters
	/// or strand targets from an earlier test out of the next.
	/// </summary>
	public CreatureWeaponWaterTests()
	{
		fjSecretaseFlight.resetVars();
		fjAPPStrand.alphaTargets.Clear();
	}

	static T[] All<T>() where T : Object => (T[])Object.FindObjectsOfType(typeof(T));

	/// <summary>
	/// Takes every output line that starts with the name followed by " = " and returns what
	/// follows, in output order. For example, "Shark position = (3.0, 1.0, 4.0)" yields "(3.0, 1.0,
	/// 4.0)". A name that matches no line gives an empty array.
	/// </summary>
	string[] Values(string printed) => Output.Where(l => l.StartsWith(printed + " = ")).Select(l => l.Substring(printed.Length + 3)).ToArray();

	[Fact]
	public void C1_SharkFindsTheFrogTurnsAndClosesInForAtMost30Seconds()
	{
		PlayFrog("C/shark.scene");
		// The shark must have no target, then acquire the frog, then lose it, and no other
		// hasTarget line may appear.
		Assert.Equal(new[] { "false", "true", "false" }, Values("Shark fjSharkController.hasTarget"));
		string[] jaw = Values("Shark/Jaw rotation");
		// The third component of the first two jaw rotations must differ, so the jaw turned
		// between those two readings.
		Assert.NotEqual(jaw[0].Split(", ")[2], jaw[1].Split(", ")[2]);
		// Parses the first shark position, so "(3.0, 1.0, 4.0)" becomes 3, 1, 4. The next line
		// drops y, which gives a horizontal distance of 5 from the origin, and that distance must
		// stay under 25.
		float[] p = Values("Shark position")[0].Trim('(', ')').Split(", ").Select(float.Parse).ToArray();
		Assert.True(new Vector2(p[0], p[2]).magnitude < 25f);
	}

	[Fact]
	public void C2_SharkJawsHoldALimbThenVaporizeTheFrog()
	{
		PlayFrog("C/sharkjaws.scene");
		Play("C/bite.scene");
		Assert.True(Printed("ragdollState = RAGDOLL"));
		Assert.True(Printed("Shark FixedJoint.connectedBody = Head"));
		Assert.True(Printed("[audio] Crunch on Shark"));
		Assert.True(Printed("isKilled = true"));
	}

	[Fact]
	public void C2_EscapingFrogIsReleasedAlive()
	{
		PlayFrog("C/sharkjaws.scene");
		Play("C/escape.scene");
		Assert.True(Printed("release Frog"));
		Assert.Equal(new[] { "false" }, Values("Frog fjFrogData.isDoneFor"));
		Assert.Equal(new[] { "null" }, Values("Shark FixedJoint.connectedBody"));
	}

	[Fact]
	public void C3_SpawnerRingsTheFrogWithSharksUpToItsCap()
	{
		PlayFrog("C/sharkspawn.scene");
		// Exactly three lines end in "Spawn Shark", and the list of sharks reads two clones twice
		// and then empty twice.
		Assert.Equal(3, Output.Count(l => l.EndsWith("Spawn Shark")));
		Assert.Equal(new[] { "Shark(Clone), Shark(Clone)", "Shark(Clone), Shark(Clone)", "", "" }, Values("Spawner fjSharkSpawner.sharks"));
		Assert.True(Printed("del shark dist"));
	}

	[Fact]
	public void C4_SpawnerPlacesCuttersInTurnUnderTheCap()
	{
		Play("C/cutterspawn.scene");
		fjSecretaseFlight[] cutters = All<fjSecretaseFlight>();
		Assert.Equal(2, cutters.Count(c => c.transform.position.y > 0f));
		Assert.Equal(1, cutters.Count(c => c.transform.position.y < 0f));
		while (fjSecretaseFlight.CanSpawn()) fjSecretaseFlight.cutters.Add(null);
		Engine.RunSeconds(2f);
		Assert.Equal(3, All<fjSecretaseFlight>().Length);
	}

	[Fact]
	public void C5_CutterTakesStrandTargetAndFliesWaypointPathToIt()
	{
		Play("C/cutterflight.scene");
		GameObject cutter = Obj("Cutter");
		Assert.Contains(new Vector3(6718f, 6718f, 0f), cutter.GetComponent<fjSecretasePathfinder>().Path);
		Assert.False(cutter.GetComponent<fjSecretaseFlight>().isPathFinding);
		Assert.True(Vector3.Distance(cutter.transform.position, Obj("Strand/Alpha").transform.position) < 1000f);
	}

	[Fact]
	public void C6_CutterHitThroughRelayExplodesAndLeavesRegistry()
	{
		Play("C/cuttershot.scene");
		Assert.True(Printed("hitbybullet fjSecretaseEvents"));
		Assert.Null(Obj("Cutter"));
		Assert.NotNull(Obj("Boom(Clone)"));
		Assert.Empty(fjSecretaseFlight.cutters);
	}

	[Fact]
	public void C7_MissileHomesOnHeatOrExplodesAfterFourSeconds()
	{
		Play("C/missile.scene");
		Assert.True(Printed("[audio] Siren on Homer"));
		Assert.True(Vector3.Distance(Obj("Boom(Clone)").transform.position, Obj("Jet").transform.position) < 50f);
		Assert.Null(Obj("Stray"));
		Assert.InRange(Obj("Puff(Clone)").transform.position.z, -10200f, -9900f);
	}

	[Fact]
	public void C8_BulletsHitStickPushAndRicochet()
	{
		Play("C/bullet.scene");
		Assert.Null(Obj("Cutter"));
		Assert.NotNull(Obj("Boom(Clone)"));
		Assert.NotNull(Obj("Crate/B"));
		Assert.True(Obj("Crate").GetComponent<Rigidbody>().velocity.z > 0.5f);
		Assert.True(Printed("[audio] Ping on C"));
		Assert.Equal(0.5f, Obj("C").GetComponent<fjBullet>().flightSpeed);
		Assert.True(Obj("C").transform.position.x < 29f);
		Assert.Null(Obj("Trail(Clone)"));
	}

	[Fact]
	public void C9_HomingBulletCurvesToHeatLosesItPast30DegreesAndIgnoresStaticHit()
	{
		Play("C/homing.scene");
		Assert.True(Printed("A fjBullet.nextFlightVector = (0.033"));
		Assert.InRange(Obj("A").transform.position.x, 0.1f, 5f);
		Assert.False(Printed("NullReferenceException"));
		Assert.Equal(20f, Obj("B").transform.position.x);
	}

	[Fact]
	public void C10_AimPointIsWallFaceOrFarPointAhead()
	{
		Play("C/aim.scene");
		Assert.True(Printed("targetLocation = (0.000, 0.000, 9.500)"));
		Assert.True(Printed("targetNormal = (0.000, 0.000, -1.000)"));
		var aim = Obj("Aim").GetComponent<fjSeekAimLocation>();
		Assert.True(Vector3.Distance(new Vector3(300f, 0f, 0f), aim.GetTargetPosition()) < 0.01f);
		Assert.True(Vector3.Distance(Vector3.left, aim.GetTargetNormal()) < 0.01f);
	}

	[Fact]
	public void C11_ThrowVectorIsFollowCameraForward()
	{
		Play("C/throwdir.scene");
		Transform cam = Obj("Cam").transform;
		// No frames run between the turn and the call, so GetThrowVector must reflect the camera
		// as it is now. A direction stored during play would still point the old way and fail the
		// exact comparison.
		cam.Rotate(0f, 45f, 0f);
		Assert.Equal(cam.forward, Obj("Frog/System/Aim").GetComponent<fjTargetController>().GetThrowVector());
	}

	[Fact]
	public void W1_TiltedRaftFloatsAndLevelsOnItsVoxels()
	{
		Play("C/buoyancy.scene");
		Transform raft = Obj("Raft").transform;
		Assert.True(raft.GetComponent<fjBuoyancy>().isFloating);
		Assert.InRange(raft.position.y, -0.6f, 0f);
		// DeltaAngle maps the stored angle into the range -180 to 180. A tilt of 357 degrees
		// becomes -3 and passes, where the raw 357 would fail.
		Assert.InRange(Mathf.DeltaAngle(0f, raft.eulerAngles.z), -5f, 5f);
	}

	[Fact]
	public void W2_TriggerLiftsDeepBodyAndEasesRiseNearTop()
	{
		Play("C/bouyancytrigger.scene");
		Assert.True(Obj("Deep").GetComponent<Rigidbody>().velocity.y > 1f);
		Assert.InRange(Obj("Top").GetComponent<Rigidbody>().velocity.y, 3.5f, 3.99f);
	}

	[Fact]
	public void W3_WaveStripBuildsItsMeshAndRipplesIt()
	{
		Play("C/wavestrip.scene");
		Mesh mesh = Obj("Strip").GetComponent<MeshFilter>().sharedMesh;
		// Eighteen triangle indices make six triangles. Vertex 7 is checked to three decimal
		// places at z 1.5, and its height must not be zero.
		Assert.Equal(18, mesh.triangles.Length);
		Assert.Equal(1.5f, mesh.vertices[7].z, 3);
		Assert.NotEqual(0f, mesh.vertices[7].y);
	}
}
