/*
 * Tests the text helpers: the font-atlas text display, wrapped paragraphs, sprite text, HUD
 * anchors, nine-slice boxes, sliding labels and boxes, skin editors, shouted letters, speech
 * bubbles and newspapers. Tests that draw with the font play font.scene first through WithFont,
 * then their own scene from tests/T. The checks read printed lines, mesh data, component fields or
 * PlayerPrefs.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class TextTests : World
{
	/// <summary>The font prefab (font.scene), then the job's scene.</summary>
	void WithFont(string scene) { Play("T/font.scene"); Play("T/" + scene); }

	[Theory]
	[InlineData("")]
	[InlineData("de-DE")] // a comma-decimal culture: the font's width factors read the same
	public void T1_TextDisplayDrawsOneQuadPerLetterFromTheFontAtlas(string culture)
	{
		CultureInfo before = CultureInfo.CurrentCulture;
		// An empty name gives the invariant culture. The old culture is restored in finally, so
		// later tests keep their own culture even if the play fails.
		CultureInfo.CurrentCulture = new CultureInfo(culture);
		try { WithFont("t1.scene"); } finally { CultureInfo.CurrentCulture = before; }
		// Four characters give 12 vertices, which is three quads of four: the space draws no quad
		// and only adds its width.
		Assert.Equal(12, Obj("Text").GetComponent<MeshFilter>().sharedMesh.vertices.Length);
		// A (full width), B (half), a space as wide as B, C: each quad maps its own atlas cell.
		Assert.True(Printed("vertices = (-0.250, -0.125, 0.000), (0.000, -0.125, 0.000), (-0.250, 0.125, 0.000), (0.000, 0.125, 0.000), (-0.500,"));
		Assert.True(Printed("(-0.750, -0.125, 0.000), (-0.500, -0.125, 0.000), (-0.750, 0.125, 0.000), (-0.500, 0.125, 0.000)"));
		Assert.True(Printed("uv = (0.250, 0.750), (0.000, 0.750), (0.250, 1.000), (0.000, 1.000), (0.500, 0.750), (0.250, 0.750)"));
		Assert.True(Printed("(0.750, 0.750), (0.500, 0.750), (0.750, 1.000), (0.500, 1.000)"));
	}

	[Fact]
	public void T2_ParagraphWrapsIntoThreeLinesAndShrinksToFit()
	{
		WithFont("t2.scene");
		string[] lines = Obj("Box").transform.Cast<Transform>().Select(t => t.GetComponent<TextDisplay>().displayText).ToArray();
		// Each child of Box holds one line, and every line keeps a trailing space.
		Assert.Equal(new[] { "ABC DE ", "FGH AB ", "CD EF GH " }, lines);
		// Box is scaled down to 0.986 so the three lines fit.
		Assert.True(Printed("Box localScale = (0.986, 0.986, 0.986)"));
	}

	[Fact]
	public void T2_ANewTextReplacesTheLinesAndASingleWordIsDrawn()
	{
		WithFont("t2.scene");
		Play("T/t2-word.scene");
		var lines = Obj("Box").transform.Cast<Transform>().Select(t => t.GetComponent<TextDisplay>().displayText);
		Assert.Equal("ABCDEFGH ", string.Concat(lines)); // no line left from the first text
	}

	[Fact]
	public void T3_SpriteTextLaysOutOneSpritePerLetterCentred()
	{
		Play("T/t3.scene");
		Assert.True(Printed("Title/phrase children = A, B, A"));
		Assert.True(Printed("Title/phrase position = (-3.000, 0.000, 0.000)"));
		Assert.True(Printed("Title/phrase/B position = (-1.000, 0.000, 0.000)"));
		Assert.True(Printed("SpriteRenderer.sprite = SprB"));
		Assert.True(Printed("Odd/phrase/B position = (1.000, 0.000, 0.000)"));
	}

	[Fact]
	public void T7_AnchorsSpreadForTheAspectAndCarryTheirHudItems()
	{
		Play("T/t7.scene");
		Assert.True(Printed("Hud/TL position = (-2.370, 1.000, 0.000)"));
		Assert.True(Printed("Hud/RightCenter position = (2.370, 0.000, 0.000)"));
		Assert.True(Printed("Score position = (1.870, 0.000, 0.000)"));
	}

	[Fact]
	public void T7_AnItemAddedAfterStartInPortraitKeepsItsOffsetFromItsAnchor()
	{
		Play("T/t7-late.scene");
		Assert.True(Printed("Score position = (4.833, 0.000, 0.000)"));
	}

	[Fact]
	public void T8_GuiBoxBuildsANineSliceMesh()
	{
		Play("T/t8.scene");
		Mesh mesh = Obj("Box").GetComponent<MeshFilter>().sharedMesh;
		// 54 indices make 18 triangles, two for each of the nine cells.
		Assert.Equal(54, mesh.triangles.Length);
		Assert.Equal(new Vector3(2.5f, 1.5f, 0f), mesh.vertices[10]);
		Assert.Equal(new Vector2(0.875f, 0.875f), mesh.uv[10]);
		Assert.Equal(new Vector3(3f, 2f, 0f), mesh.vertices[15]);
	}

	[Fact]
	public void T9_LabelSlidesInReadsItsButtonAndCloses()
	{
		WithFont("t9.scene");
		Assert.True(Printed("Label position = (-10.000, 0.000, 0.000)"));
		var label = Obj("Label").GetComponent<fjIntefaceLabel>();
		// CheckInput is false with no input and true while Fire1 on joystick 1 is held. It is
		// false again once the label is closed, even though the button is still down.
		Assert.False(label.CheckInput());
		Engine.SetButton("Joy1 Fire1", true);
		Assert.True(label.CheckInput());
		label.CloseLabel();
		Assert.False(label.CheckInput());
		// Closing the label leaves it at x = 5.
		Assert.Equal(5f, label.transform.localPosition.x);
	}

	[Fact]
	public void T10_DescriptionBoxParksThenSlidesInWithItsMessage()
	{
		WithFont("t10.scene");
		// The box is first parked at x = -19.25 and later slides in to 5.75.
		Assert.True(Printed("Box position = (-19.250, 0.000, 0.000)"));
		Assert.True(Printed("Box position = (5.750, 0.000, 0.000)"));
		Assert.Equal("EGG", Obj("Box/Title").GetComponent<TextDisplay>().displayText);
	}

	[Fact]
	public void T12_SkinEditorsSetTheDeclaredProperties()
	{
		Play("T/t12.scene");
		var skin = (ProceduralMaterial)Obj("Frog").GetComponent<Renderer>().sharedMaterial;
		Assert.True(skin.GetProceduralBoolean("Warts"));
		Assert.Equal(1, skin.GetProceduralEnum("Pattern"));
		// The HorizontalSlider and Window lines are the GUI calls the editors print.
		Assert.True(Printed("HorizontalSlider: 1.5"));
		Assert.True(Printed("Window: Skin Properties"));
		Assert.Equal(0.5f, skin.GetProceduralFloat("Size"));
	}

	[Fact]
	public void T14_AFastHeadShoutsLettersThatGrowAndCollapse()
	{
		Play("T/t14.scene");
		Assert.True(Printed("localScale = (0.761, 1.000, 1.685)"));
		Assert.True(Printed("uv.0 = (0.332, 0.834)")); // H, the first letter of the phrase
		Assert.True(Printed("isFinished = true"));
		Assert.True(Printed("vertices.3 = (30.000, 16.441, 0.000)"));
	}

	[Fact]
	public void T15_TheAvatarsBubbleFollowsItAndHidesAfterItsDropTime()
	{
		WithFont("t15.scene");
		Play("T/t15-speak.scene");
		Assert.True(Printed("Line1 TextDisplay.displayText = BAD EGG"));
		Assert.True(Printed("Bubble position = (2.000, 2.000, 3.000)"));
		// The large bubble is shown in the first two samples and hidden in the third, after its
		// drop time.
		Assert.Equal(new[] { "true", "true", "false" }, ValuesOf("Bubble/Holder/Large MeshRenderer.enabled"));
	}

	[Fact]
	public void T16_EachLoadShowsTheNextNewspaper()
	{
		Play("T/t16.scene");
		Assert.True(Printed("News/P2 active = true"));
		Assert.True(Printed("News/P0 active = true"));
		// nextNewspaper is left at 1, the paper for the next load.
		Assert.Equal(1, PlayerPrefs.GetInt("nextNewspaper"));
	}
}
