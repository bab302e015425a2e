using UnityEngine;
using Xunit;

public class TutorialCreditsTests : GameTest
{
	// Stage 1000: two colour-0 bricks. Stage 1001: colours 0, 1, 0 (a held touch turns the ball to colour 1).
	static readonly string[] ClearFirst = { "hit ball 0", "hit ball 1" };
	static readonly string[] ClearSecond = { "hit ball 0", "touch down", "hit ball 1", "touch up", "hit ball 2" };

	void PlayFirstStage()
	{
		Do("tap PlayButton", "tap StartButton", "wait 1.2");
		Assert.Equal(1000, G.stageNumber);
	}

	void ClearBothStages()
	{
		PlayFirstStage();
		Do(ClearFirst);
		Do("tap NextButton", "wait 1.2");
		Do(ClearSecond);
	}

	static bool BallShown => G.ballList.Count > 0 && G.ballList[0].activeInHierarchy;

	[Fact]
	public void TutorialFailsAndClearsBothStagesPaysOnceAndOpensTheGame()
	{
		Start();
		Assert.Equal("TutorialScene", Application.loadedLevelName);
		Assert.True(Active("StartWindow"));
		PlayFirstStage();
		Assert.Equal(2, G.brickCount);
		Assert.True(BallShown);

		// A wrong colour on the first stage: back to the play prompt, then a fresh first stage.
		Do("touch down", "hit ball 0", "touch up");
		Assert.Equal(GAME_STATE.GAME_OVER, G.state);
		Assert.True(Active("StartPlayWindow"));
		Assert.False(Active("NextWindow"));
		Assert.False(BallShown);
		Do("tap StartButton", "wait 1.2");
		Assert.Equal(1000, G.stageNumber);
		Assert.Equal(2, G.brickCount);
		Do(ClearFirst);
		Assert.True(Active("NextWindow"));

		// The second stage; a failure there offers the same stage again.
		Do("tap NextButton", "wait 1.2");
		Assert.Equal(1001, G.stageNumber);
		Assert.Equal(3, G.brickCount);
		Do("hit ball 0", "hit ball 1");
		Assert.Equal(GAME_STATE.GAME_OVER, G.state);
		Assert.True(Active("NextWindow"));
		Assert.False(Active("StartPlayWindow"));
		Do("tap NextButton", "wait 1.2");
		Assert.Equal(1001, G.stageNumber);
		Assert.Equal(3, G.brickCount);
		Do(ClearSecond);

		// Cleared: reward windows, 1500 gold once, the tutorial flag saved.
		Assert.True(Active("ClearWindow"));
		Assert.Equal("true", PlayerPrefs.GetString(GameDefine.GET_TUTORIAL_STR));
		Do("tap GiftButton");
		Assert.True(Active("GiftWindow"));
		Assert.Equal(0, Gold);
		Do("tap OkButton");
		Assert.Equal(1500, Gold);
		Assert.True(Active("ExWindow"));
		Do("tap ExitButton");
		Assert.Equal("InGameScene", Application.loadedLevelName);
		Assert.Equal(1500, G.currentGold);

		// The next start opens the game, not the tutorial.
		Start();
		Assert.Equal("InGameScene", Application.loadedLevelName);
	}

	[Fact]
	public void CreditsReplayOnGameOverShowTheLogoWhenEveryBrickBreaksAndExit()
	{
		StartInGame();
		Do("scene CreditScene", "wait 0.5");
		GameObject ball = Host.Find("Ball");
		Vector3 start = new Vector3(0, -3, 0);
		Assert.True(ball.transform.position.y > start.y);
		Do("hit Ball CreditBrick0");
		Assert.False(Active("CreditBrick0"));

		// A wrong colour: the bricks come back and the ball starts again from its place.
		Do("hit Ball CreditBrick1");
		Assert.True(Active("CreditBrick0"));
		Assert.True(Active("CreditBrick1"));
		Assert.True((ball.transform.position - start).magnitude < 0.2f);
		Do("wait 0.5");
		Assert.True(ball.transform.position.y > start.y + 1);

		Do("hit Ball CreditBrick0", "hit Ball CreditBrick2", "hit Ball CreditBrick4", "touch down",
			"hit Ball CreditBrick1", "hit Ball CreditBrick3");
		Assert.False(Active("Logo"));
		Do("hit Ball CreditBrick5", "touch up");
		Assert.True(Active("Logo"));
		Assert.False(ball.activeSelf);
		Do("tap ExitButton");
		Assert.Equal("InGameScene", Application.loadedLevelName);
	}

	// A run cut short by a game over counts from the full set again: the bricks broken before it
	// no longer count toward the logo.
	[Fact]
	public void CreditsGameOverResetsTheBrickCountAndBackLeaves()
	{
		StartInGame();
		Do("scene CreditScene", "hit Ball CreditBrick0", "hit Ball CreditBrick2", "hit Ball CreditBrick4", "touch down",
			"hit Ball CreditBrick1", "hit Ball CreditBrick3", "touch up", "hit Ball CreditBrick5");
		Assert.False(Active("Logo"));
		Assert.True(Active("CreditBrick1"));
		Do("touch down", "hit Ball CreditBrick5", "touch up");
		Assert.False(Active("Logo"));
		Do("back");
		Assert.Equal("InGameScene", Application.loadedLevelName);
	}

	// Leaving through the exit popup before the clear keeps the tutorial unfinished: the next start
	// opens it again. The popup stops time and its close button starts it at the tutorial's speed;
	// the back key opens and closes it too.
	[Fact]
	public void TutorialLeftEarlyOpensAgainAndTheExitPopupPausesTime()
	{
		Start();
		PlayFirstStage();
		Do("tap ExitPopupButton");
		Assert.True(Active("ExitWindow"));
		Assert.Equal(0f, Time.timeScale);
		Do("tap CloseButton");
		Assert.False(Active("ExitWindow"));
		Assert.Equal(1f, Time.timeScale);
		Do("back");
		Assert.True(Active("ExitWindow"));
		Do("back");
		Assert.False(Active("ExitWindow"));
		Do("tap ExitPopupButton", "tap HomeButton");
		Assert.Equal("InGameScene", Application.loadedLevelName);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal("false", PlayerPrefs.GetString(GameDefine.GET_TUTORIAL_STR));

		Start();
		Assert.Equal("TutorialScene", Application.loadedLevelName);
		Assert.Equal(0, Gold);
	}

	// The 1500 gold is paid once per device (firstmoney); a tutorial already finished skips the
	// reward windows and opens the game at the clear.
	[Fact]
	public void TutorialRewardIsPaidOnceAndAFinishedTutorialSkipsIt()
	{
		PlayerPrefs.SetInt("firstmoney", 1);
		Start();
		ClearBothStages();
		Do("tap GiftButton", "tap OkButton");
		Assert.Equal(0, Gold);
		Assert.True(Active("ExWindow"));

		Do("tap ExitButton", "scene TutorialScene");
		Assert.True(G.isTutorial);
		ClearBothStages();
		Assert.Equal("InGameScene", Application.loadedLevelName);
		Assert.Equal(0, Gold);
	}
}
