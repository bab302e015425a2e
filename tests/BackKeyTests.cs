/*
 * Plays the game through typed lines and checks what the back key does in each situation: closing
 * the top window, opening the quit window and quitting, pausing and resuming the game menu,
 * leaving result windows, paying the mission gift, and closing the shop and lottery windows. Each
 * test starts as a player past the tutorial and asserts on active windows, sounds, Time.timeScale
 * and the shared game state G. Where playing to a state would be long, a test sets G fields or
 * calls a game method directly before pressing back.
 */
using UnityEngine;
using Xunit;

/// <summary>The back key (GameManager.BackKeyUpdate) and the quit window.</summary>
public class BackKeyTests : GameTest
{
	/// <summary>
	/// Indexes the sound list by the enum's number, so SOUND values must match that list's order.
	/// </summary>
	static bool Playing(SOUND s) => SoundManager.manager.sounds[(int)s].isPlaying;

	/// <summary>
	/// The 5-second wait runs out the countdown, so play has started when this returns.
	/// </summary>
	void PlayChapter1() => Do("tap OkButton", "tap StageModeButton", "tap CHAPTER 1", "wait 5");

	[Fact]
	public void BackClosesTheTopWindowThenTheQuitWindowQuits()
	{
		StartInGame();
		Do("back");
		Assert.True(Active("firstball"));
		Do("tap OkButton", "tap LotteryButton");
		// Opening the lottery stops the background music; the back that closes it must start it
		// again.
		Assert.False(Playing(SOUND.BackGround));
		Do("back");
		Assert.False(Active("LotterypopupWindow"));
		Assert.True(Playing(SOUND.BackGround));
		Do("back");
		Assert.True(Active("QuitWindow"));
		Do("tap RightButton");
		// Quitting both asks the host to quit and saves "savetime" in PlayerPrefs.
		Assert.True(Host.QuitRequested);
		Assert.Contains("the app quit", Out.ToString());
		Assert.True(PlayerPrefs.HasKey("savetime"));
	}

	[Fact]
	public void BackOpensAndResumesTheGameMenuInCountdownAndPlay()
	{
		StartInGame();
		Do("tap OkButton", "tap StageModeButton", "tap CHAPTER 1", "wait 1.5", "back");
		Assert.True(Active("GameMenuWindow"));
		// In the countdown the menu stops time, so the count label must not change over the next 3
		// seconds.
		Assert.Equal(0f, Time.timeScale);
		string count = UIManager.manager.countPanel.countLabel.text;
		Do("wait 3");
		Assert.Equal(count, UIManager.manager.countPanel.countLabel.text);
		Do("back");
		Assert.False(Active("GameMenuWindow"));
		Assert.Equal(1f, Time.timeScale);
		Do("wait 5");
		Assert.Equal(GAME_STATE.GAME_PLAYING, G.state);
		Do("back");
		Assert.True(Active("GameMenuWindow"));
		Assert.Equal(0f, Time.timeScale);
		Do("back");
		// Resuming during play restores G.pongspeed, not 1, as the time scale.
		Assert.Equal(G.pongspeed, Time.timeScale);
		Assert.False(Host.QuitRequested);
	}

	[Fact]
	public void BackThroughAFailedRunResetsRevivesAndGoesHome()
	{
		StartInGame();
		PlayChapter1();
		Do("hit ball 1", "wait 4");
		Assert.True(Active("StageModeResultWindowPopup"));
		// Revive state is set by hand so the back can be shown to clear all four values at once.
		G.giftrelive = 2; G.relivespeedcount = 1; G.isrelive = true;
		UIManager.manager.stageModeResultWindowPopup.flag = true;
		Do("back");
		Assert.True(Active("StageModeResultWindow"));
		Assert.False(Active("ADWindow"));
		Assert.Equal((0, 0, false, false), (G.giftrelive, G.relivespeedcount, G.isrelive, UIManager.manager.stageModeResultWindowPopup.flag));
		// The lottery over a result window: its pending gift dropped and the ad window back.
		G.ballgift = true;
		Do("call UIManager OnLottery", "back");
		Assert.False(G.ballgift);
		Assert.True(Active("ADWindow"));
		Do("back");
		Assert.False(Active("StageModeResultWindow"));
		Assert.True(Active("StartWindow") && Active("SelectWindow"));
		Assert.False(Active("ADWindow"));
		Assert.True(G.isPause);
	}

	[Fact]
	public void BackOnTheMissionGiftPaysIt()
	{
		StartInGame();
		PlayChapter1();
		// Hits with the touch held and released between them, in the order that earns the
		// chapter's mission.
		Do("hit ball 0", "touch down", "hit ball 1", "touch up", "hit ball 2", "wait 0.1",
			"hit ball 0", "touch down", "hit ball 1", "hit ball 2", "touch up", "hit ball 3", "wait 1");
		Assert.True(Active("MissionGift"));
		int gold = Gold;
		Do("back");
		Assert.False(Active("MissionGift"));
		// The gift pays 50 gold and marks "Chapter1" as 1.
		Assert.Equal(gold + 50, Gold);
		Assert.Equal(1, PlayerPrefs.GetInt("Chapter1"));
		Assert.True(Active("StageModeResultWindow"));
	}

	[Theory]
	[InlineData(false, "MasterModeClearResultWindow")]
	[InlineData(true, "MasterModeResultWindow")]
	public void BackOnMasterPopupShowsTheClearResultOnlyTheFirstTime(bool clearedBefore, string shown)
	{
		StartInGame();
		Do("tap OkButton", "tap MasterModeButton", "tap HumanButton", "wait 5");
		G.mastermodecount = 50;
		G.ismasterclear = true;
		G.ishumanclear = clearedBefore;
		G.masterrelivecount = 3;
		// The popup of a 50th-round clear leaves as the back key does (UIManager.OnBack).
		Do("call GameManager mastermodepopup");
		Assert.False(Active("MasterModeResultWindowPopup"));
		Assert.True(Active(shown));
		Assert.True(G.ishumanclear);
		Assert.Equal(0, G.masterrelivecount);
	}

	[Fact]
	public void BackOnMasterResultGoesHome()
	{
		StartInGame();
		Do("tap OkButton", "tap MasterModeButton", "tap HumanButton", "wait 5", "call GameManager mastermodepopup");
		Assert.True(Active("MasterModeResultWindow"));
		Do("back");
		Assert.False(Active("MasterModeResultWindow"));
		Assert.True(Active("StartWindow"));
		Assert.True(Playing(SOUND.BackGround));
	}

	[Fact]
	public void BackOnShopAndLotteryItemAndIgnoredWhileTheLotteryTurns()
	{
		StartInGame(5000);
		Do("tap OkButton", "tap BallShopButton", "back");
		Assert.False(Active("PongShopWindow"));
		Assert.True(Playing(SOUND.BackGround));
		Assert.False(Playing(SOUND.BallShop));
		Do("tap LotteryButton", "tap OpenButton");
		Assert.True(Active("ButtonXWindow"));
		// Back is ignored while the lottery turns; after 3 seconds the item popup shows, and back
		// then closes it and hides the ball box.
		Do("back");
		Assert.True(Active("LotterypopupWindow"));
		Do("wait 3");
		Assert.True(Active("LotteryItempopupWindow"));
		Assert.True(UIManager.manager.lotteryWindow.ballbox.activeSelf);
		Do("back");
		Assert.False(Active("LotteryItempopupWindow"));
		Assert.True(Active("LotterypopupWindow"));
		Assert.False(UIManager.manager.lotteryWindow.ballbox.activeSelf);
	}
}
