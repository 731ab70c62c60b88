using UnityEngine;
using Xunit;

public class FrogTests : World
{
	[Fact]
	public void F1_FrogDataBuildsAPlayerFrogThatStandsOnTheFloor()
	{
		Play("Frog/frog.scene");
		Play("Frog/f1.scene");
		Assert.True(Printed("Frog tag = Player"));
		Assert.True(Printed("Character tag = PlayerController"));
		Assert.True(Printed("Controls children = Sounds2D(Clone)"));
		Assert.True(Printed("Root tag = PlayerLimb"));
		Assert.True(Printed("Character position = (0.000, 0.000, 0.000)"));
		Assert.True(Printed("onGround = true"));
	}
}
