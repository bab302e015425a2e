using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void FirstStartOpensTheTutorialWithBallOneOwned()
	{
		Start();
		Assert.Equal("TutorialScene", Application.loadedLevelName);
		Assert.True(G.ball.Find(x => x.no == 1).flag);
	}
}
