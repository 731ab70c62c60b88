/*
 * Checks split-screen cameras, the audio listener, cursor locking, camera culling, the follow
 * camera, camera focus points, NPC look targets, the frog tracker and a few camera-facing helpers.
 * Every test plays a scene under K with Play or PlayFrog. It then compares what the scene reports,
 * through Vals or Printed, with expected text, or reads components found with Obj. Some tests go
 * on to remove cameras, change fields or press a button and run more frames through Engine, so the
 * order of those steps inside a test matters.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CameraTests : World
{

	[Fact]
	public void K1_TwoAndFourCamerasSplitTheScreenAndNoneShowsTheDefault()
	{
		Play("K/k1.scene");
		// The values come in two groups. First come two half-screen rects with a field of view and
		// a flag. Then come four quarter-screen rects with a second field of view and flag.
		Assert.Equal(new[] { "(0.000, 0.000, 0.500, 1.000)", "(0.500, 0.000, 1.000, 1.000)", "60.000", "false",
			"(0.000, 0.500, 0.500, 1.000)", "(0.500, 0.500, 1.000, 1.000)", "(0.000, 0.000, 0.500, 0.500)",
			"(0.500, 0.000, 1.000, 0.500)", "45.000", "true" }, Vals);
	}

	[Fact]
	public void K1_RemovingTwoCamerasLeavesTheOtherTwoSplit()
	{
		Play("K/k1.scene");
		// Cameras are removed from the manager before the two that remain are activated, so the
		// split is worked out for two cameras. One frame runs before the rects are read.
		foreach (string c in new[] { "Cam1", "Cam3" }) fjCameraManager.GetInstance().RemoveAmazingFrogCamera(Obj(c).GetComponent<fjAmazingFrogCamera>());
		foreach (string c in new[] { "Cam2", "Cam4" }) Obj(c).GetComponent<fjSplitScreenCamera>().Activate();
		Engine.RunFrames(1);
		Assert.Equal(new[] { new Rect(0, 0, 0.5f, 1), new Rect(0.5f, 0, 1, 1) }, new[] { Obj("Cam2").GetComponent<Camera>().rect, Obj("Cam4").GetComponent<Camera>().rect });
	}

	[Fact]
	public void K2_AudioListenerFollowsTheWalkingPlayerFrog()
	{
		PlayFrog("K/k2.scene");
		string[] v = Vals;
		// The listener must have moved off (10, 5, 10), and it must have moved again between the
		// first two samples. The third sample must equal the second.
		Assert.NotEqual("(10.000, 5.000, 10.000)", v[0]);
		Assert.NotEqual(v[0], v[1]);
		Assert.Equal(v[1], v[2]);
	}

	[Fact]
	public void K3_CursorIsLockedAndHiddenOnce()
	{
		PlayFrog("K/k2.scene");
		Assert.True(Screen.lockCursor);
		Assert.False(Screen.showCursor);
		// The cursor is shown again by hand and two frames run, to check that the hide is not
		// applied again every frame.
		Screen.showCursor = true;
		Engine.RunFrames(2);
		Assert.True(Screen.showCursor);
	}

	[Fact]
	public void K4_CameraLayersFollowTheManagersDrawDistance()
	{
		Play("K/k4.scene");
		Camera cam = Obj("Cam").GetComponent<Camera>();
		float[] d = cam.layerCullDistances;
		// Layer 4 culls at the same 8000 as the far plane, while layers 0, 11 and 16 cull nearer.
		Assert.Equal(new[] { 8000f, 1.8f, 100f, 3000f, 8000f, 150f }, new[] { cam.farClipPlane, cam.nearClipPlane, d[0], d[11], d[4], d[16] });
		// Masking with layers 0, 8 and 11 (1 | 256 | 2048) must leave 2049: layers 0 and 11 are
		// drawn and layer 8 is left out.
		Assert.Equal(1 | 1 << 11, cam.cullingMask & (1 | 1 << 8 | 1 << 11));
		Assert.Equal(RenderSettings.fogColor, cam.backgroundColor);
	}

	[Fact]
	public void K5_FlareStays3000FromTheRenderingCamera()
	{
		Play("K/k5.scene");
		Assert.True(Printed("Sun/Flare position = (-2989.999, 20.000, 30.000)"));
	}

	[Fact]
	public void K6_FollowCameraMeetsWallsOrbitsTiltsInvertsZoomsAndHoldsWhenOverridden()
	{
		PlayFrog("K/k6.scene");
		string[] v = Vals;
		// The first four camera positions are fixed values. Samples v[4] and v[5] must match each
		// other, and v[6] must differ from them.
		Assert.Equal(new[] { "(2.790, 0.619, 2.101)", "(8.397, -0.729, -2.250)", "(8.660, 0.816, -2.320)", "(7.879, -2.204, -2.111)" }, v.Take(4));
		Assert.Equal(v[4], v[5]);
		Assert.NotEqual(v[5], v[6]);
		Transform cam = Obj("Frog/FrogSystem(Clone)/FollowCamera").transform, focus = Obj("Frog/FrogSystem(Clone)/CameraFocus").transform;
		Engine.SetButton("Joy1 LeftBumper", true);
		Engine.RunFrames(1);
		// With the left bumper held for one frame, the camera must be sqrt(2.5² + 1.5²) =
		// sqrt(8.5) ≈ 2.915 from the focus, compared to two decimals. It must also be behind the
		// focus, which the negative dot product with focus.forward shows.
		Assert.Equal(Mathf.Sqrt(2.5f * 2.5f + 1.5f * 1.5f), Vector3.Distance(cam.position, focus.position), 2);
		Assert.True(Vector3.Dot(cam.position - focus.position, focus.forward) < 0);
	}

	[Fact]
	public void K6_FollowCameraWithoutFrogDataOrbitsAndZoomsOnItsTarget()
	{
		Play("K/k6-nofrog.scene");
		Assert.Equal(new[] { "(7.121, -1.329, 4.986)", "(1.500, 0.353, -2.415)" }, Vals);
	}

	[Fact]
	public void K7_CameraFocusEasesAboveTheFrogToTheHeadWhenLimpToTheSeatPointAndOculus()
	{
		PlayFrog("K/k7.scene");
		Vector3[] v = Vals.Select(Vec).ToArray();
		// The first focus sample must sit 1.6 above the first frog position, within 0.01.
		Assert.True(Vector3.Distance(v[0] + new Vector3(0, 1.6f, 0), v[1]) < 0.01f);
		// The eased focus height must be at least 0.1 above v[3] and at most 1.5.
		Assert.InRange(v[2].y, v[3].y + 0.1f, 1.5f);
		Assert.Equal(v[3], v[4]);
		Assert.Equal(new Vector3(5, 2, 6), v[5]);
		var focus = Obj("Frog/FrogSystem(Clone)/CameraFocus").GetComponent<fjCameraFocusTarget>();
		focus.useOculus = true;
		focus.targetOculusTransform = Obj("Seat").transform;
		// Both Oculus fields are set before StartFrog is called, then one frame runs. The follow
		// camera must end up disabled, with the focus at the seat's position.
		focus.StartFrog();
		Engine.RunFrames(1);
		Assert.False(Obj("Frog/FrogSystem(Clone)/FollowCamera").GetComponent<Camera>().enabled);
		Assert.Equal(new Vector3(5, 0, 5), focus.transform.position);
	}

	[Fact]
	public void K8_NpcsLookAtThePlayerOrAheadOfThemselvesAndDemandFocusOverridesAll()
	{
		PlayFrog("K/k8.scene");
		string[] v = Vals;
		Assert.Equal(v[1], v[0]);
		// The NPC's focus must sit 2.3 up and 10 ahead in z of its character, within 0.01.
		Assert.True(Vector3.Distance(Vec(v[3]) + new Vector3(0, 2.3f, 10), Vec(v[2])) < 0.01f);
		// Every sample from the seventh on must be the demanded point (0, 5, -5).
		Assert.All(v.Skip(6), f => Assert.Equal("(0.000, 5.000, -5.000)", f));
	}

	[Fact]
	public void K8_DemandedFocusEndsAfterItsFiveSeconds()
	{
		PlayFrog("K/k8.scene");
		// Five seconds on, the demand has lapsed. The idle frog's focus is back at its look-ahead
		// point, and the NPC's focus is on the player's character.
		Engine.RunSeconds(5);
		Transform idle = Obj("Idle/FrogSystem(Clone)/Character").transform;
		Assert.True(Vector3.Distance(idle.position + new Vector3(0, 2.3f, 10), Obj("Idle/FrogSystem(Clone)/AvatarFocus").transform.position) < 0.01f);
		Assert.Equal(Obj("Frog/FrogSystem(Clone)/Character").transform.position, Obj("Npc/FrogSystem(Clone)/AvatarFocus").transform.position);
	}

	[Fact]
	public void K8_PlayerFrogWithoutInteractionLooksAheadOfItsCamera()
	{
		Play("Frog/frog.scene");
		// The FrogSystem prefab loses its Interaction child between the two Play calls, so the
		// frog in k8-nohands is built without it.
		Object.DestroyImmediate(((GameObject)Resources.Load("frogs/FrogSystem")).transform.Find("Character/Interaction").gameObject);
		Play("K/k8-nohands.scene");
		string[] v = Vals;
		// Without that child, the look target lies more than 100 from the first sampled point.
		Assert.True(Vector3.Distance(Vec(v[0]), Vec(v[1])) > 100);
	}

	[Fact]
	public void K9_TrackerCentresOnTheFrogsAndSizesBySpread()
	{
		Play("K/k9.scene");
		Assert.Equal(new[] { "(2.000, 2.000, -10.000)", "10.071" }, Vals);
	}

	[Fact]
	public void K10_ReadyAfterTheDelayAndResetCancels()
	{
		Play("K/k10.scene");
		// The empty string is the first sample. Once the delay has passed, ready reads True, and
		// the reset turns it back to False.
		Assert.Equal(new[] { "", "[ready, True]", "[ready, False]" }, Vals);
	}

	[Fact]
	public void K11_AlwaysLookUpFacesUpTurnedByTheMainCamera()
	{
		Play("K/k11.scene");
		Assert.True(Printed("Label rotation = (270.000, 210.000, 0.000)"));
	}

	[Fact]
	public void K12_NearestFrogIsTheNearerNpcNotTheFartherPlayer()
	{
		PlayFrog("K/k12.scene");
		Assert.True(Printed("Shark fjSharkController.target = (0.000, 0.500, 11.000)"));
	}
}
