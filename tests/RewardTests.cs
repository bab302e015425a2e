/*
 * Drives the game's reward paths through the GameTest host: scripted commands given to Do tap
 * buttons, hit bricks, wait, pause and resume, and the assertions then read the shared G state,
 * PlayerPrefs and UI labels. Helpers play a stage-mode or master-mode run up to the screen that
 * offers a reward. Setting the refuse flags on Vungle and Advertisement makes ad-backed rewards
 * fail. Share rewards are timed by rewriting the "screenshottime" pref between a pause and a
 * resume.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>The destroyed-brick gift, video rewards, the share reward and the coupon.</summary>
public class RewardTests : GameTest
{
	/// <summary>
	/// Reads the ownership flag of the ball-list entry whose number equals id.
	/// </summary>
	static bool Owned(int id) => G.ball.Find(x => x.no == id).flag;

	/// <summary>
	/// Text of the system popup, where ad failures and coupon server answers appear.
	/// </summary>
	static string Popup => UIManager.manager.systemPopupLabel.text;

	// Chapter 1 (bricks 0 and 2 of the ball's colour 0, brick 1 of colour 1) from the start window.
	void PlayChapterOne() => Do("tap OkButton", "tap StageModeButton", "tap StageItem(Clone)#1", "tap StageItem(Clone)#1", "wait 7");

	// A brick of the other colour ends the run; the popup's close leads to the result window.
	void FailToResult() => Do("hit ball 1", "wait 3", "tap CloseButton", "wait 1");

	[Fact]
	public void BrickGiftIsClaimedAtTheLevelsTarget()
	{
		// Saves 48 destroyed bricks before start, so the two right-colour bricks of chapter one
		// reach level 1's target: 48 + 2 = 50.
		PlayerPrefs.SetInt(GameDefine.GET_IS_DESTORYCOUNT, 48);
		StartInGame();
		Assert.Equal(1, G.DestoryGiftLv);
		PlayChapterOne();
		// Bricks 0 and 2 break and count; brick 1 is the other colour, so it ends the run and
		// opens the result popup instead.
		Do("hit ball 0", "hit ball 2", "hit ball 1", "wait 3");
		Assert.True(Active("StageModeResultWindowPopup"));
		ADWindow ad = UIManager.manager.ADWindow;
		Assert.Equal("50 / 50", ad.destorylabel.text);

		// Claiming at the target gives ball 2, whose sprite is c_1, resets the saved count to 0
		// and raises the level to 2.
		Do("tap BrickGiftButton");
		Assert.True(Owned(2));
		Assert.Equal("c_1", UIManager.manager.timegiftWindow.uiball.spriteName);
		Assert.Equal(0, PlayerPrefs.GetInt(GameDefine.GET_IS_DESTORYCOUNT));
		Assert.Equal(2, PlayerPrefs.GetInt(GameDefine.GET_IS_DESTORYLV));
		Do("wait 0.1");
		// After a short wait, the gray label shows level 2's target of 100.
		Assert.Equal("0 / 100", ad.destorylabelgray.text);
	}

	/// <summary>
	/// Each row is level, count and the expected ball, where 0 means none. At level 1, 49 is one
	/// short of 50 and gives nothing, while 50 gives ball 2.
	/// </summary>
	[Theory]
	[InlineData(1, 49, 0)]
	[InlineData(1, 50, 2)]
	[InlineData(7, 500, 33)]
	[InlineData(15, 10001, 76)]
	public void BrickGiftLevelGivesItsBallOnlyAtItsTarget(int level, int count, int ball)
	{
		StartInGame();
		G.DestoryGiftLv = level;
		G.DestoryGiftCont = count;
		// Calls the close handler directly, which runs the gift check without any ad.
		UIManager.manager.ADWindow.lotteryadclose();
		Assert.Equal(ball != 0, Active("TimeGiftWindow"));
		// A claim advances the level by one and zeroes the count; a miss leaves both as they were.
		Assert.Equal(ball == 0 ? level : level + 1, G.DestoryGiftLv);
		Assert.Equal(ball == 0 ? count : 0, G.DestoryGiftCont);
		if (ball != 0) Assert.True(Owned(ball));
	}

	[Fact]
	public void StageResultOffersUnownedVideoBallsInTurn()
	{
		StartInGame();
		PlayChapterOne();
		FailToResult();
		StageModeResultWindow result = UIManager.manager.stageModeResultWindow;
		// The first offer is ball 20. After it is owned the offer moves to ball 22, not 21.
		Assert.Equal(StringDataManager.Manager.ballname[20], result.StageGAMEADDText.text);

		Do("tap StageGAMEADDButton");
		Assert.True(Owned(20));
		Assert.Equal("c_19", UIManager.manager.timegiftWindow.uiball.spriteName);
		Assert.Equal(StringDataManager.Manager.ballname[22], result.StageGAMEADDText.text);

		Do("back");
		// With both ad providers refusing, the tap for ball 22 grants nothing and shows menu
		// string 83.
		Vungle.refuse = true;
		UnityEngine.Advertisements.Advertisement.refuse = true;
		Do("tap StageGAMEADDButton");
		Assert.False(Owned(22));
		Assert.Equal(StringDataManager.Manager.menuStringData[83], Popup);
	}

	// Master mode (Human) with the in-game tutorials seen.
	void PlayMaster()
	{
		PlayerPrefs.SetString(GameDefine.GET_INGAMETUTORIAL, "[true,true,true,true,true]");
		StartInGame();
		Do("tap OkButton", "tap MasterModeButton", "tap HumanButton", "wait 7");
	}

	// A brick of the other colour than the ball's ends the round.
	void FailMasterRound()
	{
		// Picks an active brick with no hp left, of colour 0 or 1. The touch chosen on the next
		// line gives the ball the other colour, so the hit fails the round.
		int i = G.brickList.FindIndex(b => b != null && b.activeInHierarchy && b.GetComponent<Brick>().hp <= 0 && b.GetComponent<Brick>().color < 2);
		Do(G.brickList[i].GetComponent<Brick>().color == 1 ? "touch up" : "touch down", "hit ball " + i, "wait 3");
	}

	[Fact]
	public void MasterPopupsBonusVideoPaysItsCoins()
	{
		PlayMaster();
		// Round 1 cleared (its popup offers nothing): each brick hit with the ball in its colour.
		for (int n = 0; n < 40 && G.mastermodecount == 1; n++)
		{
			int i = G.brickList.FindIndex(b => b != null && b.activeInHierarchy && b.GetComponent<Brick>().color != 2);
			// No brick is ready yet, or play has paused between rounds, so the loop waits and
			// tries again. The 40-pass cap stops a stuck round from looping forever.
			if (i < 0 || G.state != GAME_STATE.GAME_PLAYING) { Do("wait 1"); continue; }
			Brick brick = G.brickList[i].GetComponent<Brick>();
			// A brick with hp left breaks under either colour. Otherwise a held touch turns the
			// ball to colour 1 and a released touch back to 0, to match the brick.
			if (brick.hp <= 0 && brick.color < 2) Do(brick.color == 1 ? "touch down" : "touch up");
			Do("hit ball " + i);
		}
		Do("wait 7");
		FailMasterRound();
		Assert.True(Active("MasterModeResultWindowPopup"));
		int gold = Gold;

		// Only Vungle refuses here, yet the video still pays 5000 coins, and the gift window shows
		// that sum.
		Vungle.refuse = true;
		Do("tap MasterVideo");
		Assert.Equal(gold + 5000, Gold);
		Assert.Equal("5000", UIManager.manager.timegiftWindow.label.text);
	}

	[Fact]
	public void MasterResultShareStampsTheLeaveSoAQuickReturnPaysNothing()
	{
		// A stamp a minute old would already pay on return. The zero gold after the quick resume
		// shows that the share rewrote the stamp.
		PlayerPrefs.SetString("screenshottime", DateTime.Now.AddMinutes(-1).ToString());
		PlayMaster();
		FailMasterRound();
		Do("wait 3", "tap ShareButton", "pause", "resume");
		Assert.True(Active("MasterModeResultWindow"));
		Assert.Equal(0, Gold);

		Do("pause");
		// Backdating the stamp past six seconds makes the next resume pay the 5000.
		PlayerPrefs.SetString("screenshottime", DateTime.Now.AddSeconds(-7).ToString());
		Do("resume");
		Assert.Equal(5000, Gold);
	}

	[Fact]
	public void ShareRewardPaysOnReturnAfterSixSecondsAtMostThreeTimes()
	{
		StartInGame(2000);
		Do("tap OkButton", "tap LotteryButton", "tap OpenButton", "wait 2.5", "tap ShareButton");
		// AndroidShare.Posts records one post per share tap.
		Assert.Single(AndroidShare.Posts);

		Do("pause", "resume");
		Assert.Equal(0, Gold);
		for (int i = 1; i <= 4; i++)
		{
			Do("pause");
			PlayerPrefs.SetString("screenshottime", DateTime.Now.AddSeconds(-7).ToString());
			Do("resume");
			// With i = 4 the total stays at 3 × 5000 = 15000, because the fourth return pays
			// nothing.
			Assert.Equal(5000 * Math.Min(i, 3), Gold);
		}
		Assert.Equal(3, PlayerPrefs.GetInt("SHARE_COUNT"));
		Assert.False(UIManager.manager.lotteryitemWindow.sharerebone.activeSelf);
	}

	[Theory]
	[InlineData(25, 0)]
	[InlineData(23, 3)]
	public void ShareCountResetsADayAfterItsStamp(int hoursAgo, int left)
	{
		// Rows: a stamp 25 hours old resets the count to 0, while one 23 hours old keeps all 3.
		PlayerPrefs.SetInt("SHARE_COUNT", 3);
		PlayerPrefs.SetString("IS_ONEDAY", DateTime.Now.AddHours(-hoursAgo).ToString());
		StartInGame();
		Assert.Equal(left, G.sharecount);
		Assert.Equal(left, PlayerPrefs.GetInt("SHARE_COUNT"));
	}

	[Fact]
	public void CouponPaysItsGoldThenItsBallAfterTheCoinPopup()
	{
		StartInGame();
		// The coupon pays its 500 gold at once and closes the code window. Ball 20 comes only
		// after the coin popup closes.
		Do("tap OkButton", "tap CouponButton", "type input BALL0020", "tap SendButton");
		Assert.Equal(500, Gold);
		Assert.Equal("500", UIManager.manager.timegiftWindow.label.text);
		Assert.False(Active("CodeRegisterWindow"));
		Assert.False(Owned(20));

		Do("back", "wait 0.5");
		Assert.True(Owned(20));
		Assert.Equal("c_19", UIManager.manager.timegiftWindow.uiball.spriteName);
	}

	[Fact]
	public void CouponServerAnswersAreShownAndACodePaysOnce()
	{
		StartInGame();
		// An unknown code leaves the code window open with the server's message in the popup.
		Do("tap OkButton", "tap CouponButton", "type input NOSUCHCODE", "tap SendButton");
		Assert.Contains("does not exist", Popup);
		Assert.True(Active("CodeRegisterWindow"));

		Do("back", "type input USED0001", "tap SendButton");
		Assert.Contains("already been used", Popup);

		Do("back", "type input GOLD1000", "tap SendButton");
		Assert.Equal(1000, Gold);
		Assert.False(Active("CodeRegisterWindow"));
		// A code that pays clears the input field and closes the window; a gold-only code opens no
		// ball gift afterwards.
		Assert.Equal("", UIManager.manager.CodeRegisterwindow.input.value);
		Do("back", "wait 0.5");
		Assert.False(Active("TimeGiftWindow"));

		// Entering the same code again is refused, gold stays at 1000, and no loading screen is
		// left open.
		Do("tap CouponButton", "type input GOLD1000", "tap SendButton");
		Assert.Contains("already been used", Popup);
		Assert.Equal(1000, Gold);
		Assert.False(Active("Loading"));
	}
}
