/*
 * Tests the menu navigation, the settings rows and the play and quit rows. Each test plays a scene
 * from tests/S and checks the exact output, PlayerPrefs, screen and quality settings, or the quit
 * request.
 */
using UnityEngine;
using Xunit;

public class MenuTests : World
{
	[Fact]
	public void T4_StickPadAndMouseMoveTheSelectionAndActionOrClickActs()
	{
		Play("S/T4.scene");
		// The whole output is compared in order, so any extra, missing or reordered line fails the
		// test.
		Assert.Equal(new[] { "[level] Menu", "[t=0.02] cycle resolution", "[t=0.02] build",
			"Menu children = Row, Row(Clone), Row(Clone), Row(Clone), Row(Clone), Row(Clone), Row(Clone), Row(Clone), Row(Clone)",
			"Menu fjSimpleMenuNav.selectedItem = 1", "Menu fjSimpleMenuNav.selectedItem = 0", "Menu/Row(Clone)/Entry/phrase children = Y, e, s",
			"Menu fjSimpleMenuNav.selectedItem = 6", "[level] settings" }, Output);
	}

	[Fact]
	public void T5_SettingsRowsChangeAndApplyPrefsScreenAndQuality()
	{
		Play("S/T5.scene");
		Assert.Equal(1, PlayerPrefs.GetInt("useInvert"));
		Assert.Equal(4, QualitySettings.GetQualityLevel());
		Assert.Equal((1366, 768, true), (Screen.width, Screen.height, Screen.fullScreen));
		Assert.Equal(2, QualitySettings.vSyncCount);
		Assert.Equal(51, PlayerPrefs.GetInt("mousesensitivity"));
	}

	[Fact]
	public void T6_PlayRowLoadsThroughTheNavigatorAndQuitQuits()
	{
		Play("S/T6.scene");
		Assert.Equal("[level] AmazingFrog_SwindonShire", Output[6]);
		Assert.Equal("[t=0.08] scene hopper AmazingFrog_SwindonShire Menu LoadingScene Menu", Output[3]);
		Assert.True(Engine.QuitRequested);
		// Output[^1] is the last printed line, the selection after quitting.
		Assert.Equal("Menu fjSimpleMenuNav.selectedItem = 7", Output[^1]);
	}
}
