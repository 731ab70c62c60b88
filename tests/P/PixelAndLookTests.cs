/*
 * Tests the pixel level editor, its camera, the frog customiser and the frog eyes. The P1, P2, L2
 * and L3 tests run scenes through Player.Program.Play with a data folder. Unless P1 passes its own
 * folder, that is a fresh folder under the system temp path, deleted with everything in it when
 * the class is disposed. The other tests use Play and check printed lines.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class PixelAndLookTests : World, IDisposable
{
	/// <summary>
	/// xUnit builds a new instance for each test, so each test gets its own folder name.
	/// </summary>
	readonly string data = Path.Combine(Path.GetTempPath(), "pixel-" + Guid.NewGuid().ToString("N"));

	/// <summary>
	/// The inherited Dispose runs first. Then the temporary folder is deleted recursively, if a
	/// test created it.
	/// </summary>
	void IDisposable.Dispose() { Dispose(); if (Directory.Exists(data)) Directory.Delete(data, true); }

	/// <summary>Plays tests/P/SCENE with the given data folder, else a temporary one with that Resources folder.</summary>
	void Run(string scene, string folder, string dataFolder = null)
	{
		// Only the Resources subfolder the scene needs is created; with a null folder nothing is
		// made.
		if (folder != null) Directory.CreateDirectory(Path.Combine(data, "Resources", folder));
		// Any non-zero return from Player.Program.Play fails the test.
		Assert.Equal(0, Player.Program.Play(Path.Combine(Root, "tests/P", scene), dataFolder ?? data));
	}

	/// <summary>
	/// Each line must match a whole output line, because Output is searched as a list of lines, not
	/// as one text.
	/// </summary>
	bool All(params string[] lines) => lines.All(l => Output.Contains(l));

	[Fact]
	public void P1_StartRendersTheLevelClearsItAndReadsTheRowFormat()
	{
		Run("p1.scene", null, Path.Combine(Root, "tests/P/data"));
		Assert.True(All("Px fjPixelOrganizor.sprites.Keys = (2.000, 3.000), (4.000, 3.000)",
			"SpriteContainer/Solid(Clone) SpriteRenderer.sprite = brick", "SpriteContainer active = (no object)",
			"Px fjPixelOrganizor.sprites.Keys = (1.000, 200.000), (0.000, 199.000)"));
	}

	[Fact]
	public void P2_APaintedLevelIsSavedClearedAndLoadedBackTheSame()
	{
		Run("p2.scene", "_retro_profiles/levels");
		Assert.True(All("Button SpriteRenderer.sprite = grass", "Palette position = (8.000, -20.000, 0.000)"));
		// The same key set must appear exactly twice: once for the painted level and once after it
		// is loaded back.
		Assert.Equal(2, Output.Count(l => l.EndsWith("Keys = (1.000, 1.000), (3.000, 1.000), (1.000, -2.000)")));
		Assert.Equal(1, Obj("Px").GetComponent<fjPixelOrganizor>().sprites[new Vector2(1f, -2f)].blockType);
		Assert.Equal(new[] { "true", "false" }, Output.Where(l => l.StartsWith("Box")).Select(l => l.Split(' ').Last()));
	}

	[Fact]
	public void P3_CameraPansAndZoomsWhileEditingThenFollowsTheFrog()
	{
		Play("P/p3.scene");
		Assert.True(All("Cam position = (2.000, 2.000, -10.000)", "Cam Camera.orthographicSize = 9.000",
			"Cam position = (45.000, -7.000, -10.000)", "Cam Camera.orthographicSize = 11.000"));
	}

	[Fact]
	public void L1_CustomizerDressesAPlayerFrogAndAnNpcPixelFrog()
	{
		Play("P/l1.scene");
		Assert.True(All("P2/Skin SkinnedMeshRenderer.sharedMesh = m1", "P2/Skin SkinnedMeshRenderer.material = skin",
			"P2/Body localScale = (1.500, 1.500, 1.500)", "NPC/Skin SkinnedMeshRenderer.sharedMesh = m6",
			"NPC/Skin layer = 13", "NPC/Head localScale = (1.210, 1.210, 1.210)"));
	}

	[Fact]
	public void L2_EyeTemplateKeepsBothEyes()
	{
		Run("eyes.scene", "frogs/eyes");
		var eyes = (Hashtable)MiniJSON.jsonDecode(File.ReadAllText(Path.Combine(data, "Resources/frogs/eyes/eyeTemplate.txt")));
		var left = (Hashtable)((Hashtable)eyes["leftEye"])["uvs"];
		var right = (Hashtable)((Hashtable)eyes["rightEye"])["uvs"];
		// Both eyes in the written JSON keep ten UV entries. A1 of the left eye and D1 of the
		// right are cast to double for the comparison.
		Assert.Equal((10, 10, 0.0, 10.0), (left.Count, right.Count, (double)left["A1"], (double)right["D1"]));
	}

	[Fact]
	public void L3_EyesWinkBlinkAndOpenOnDisable()
	{
		Run("eyes.scene", "frogs/eyes");
		string[] uv = Output.Where(l => l.StartsWith("Eyes SkinnedMeshRenderer.sharedMesh.uv")).ToArray();
		string twin = Output.Single(l => l.StartsWith("Twin"));
		string leftOpen = "(0.120, 0.600)", leftShut = "(0.200, 0.500), (0.100, 0.500), (0.100, 0.500)";
		string rightOpen = "(0.320, 0.600)", rightShut = "(0.400, 0.500), (0.300, 0.500), (0.300, 0.500)";
		// The first sample is a wink (left open, right shut) and the second a blink with both
		// shut. The third has both open again, as does the twin.
		Assert.True(uv[0].Contains(leftOpen) && uv[0].Contains(rightShut));
		Assert.True(uv[1].Contains(leftShut) && uv[1].Contains(rightShut));
		Assert.True(uv[2].Contains(leftOpen) && uv[2].Contains(rightOpen));
		Assert.True(twin.Contains(leftOpen) && twin.Contains(rightOpen));
	}
}
