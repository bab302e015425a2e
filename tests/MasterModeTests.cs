using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class MasterModeTests : GameTest
{
	static UIManager UI => UIManager.manager;
	static Dictionary<int, string> Menu => StringDataManager.Manager.menuStringData;

	// A player who has cleared the modes below the given one starts it from the start window.
	void StartMode(MASTER_MODE mode, int gold = 100000)
	{
		if (mode != MASTER_MODE.HUMAN) PlayerPrefs.SetString("IS_HUMAN_CLEAR", "true");
		if (mode == MASTER_MODE.GOD) PlayerPrefs.SetString("IS_ALIEN_CLEAR", "true");
		StartInGame(gold);
		string button = mode == MASTER_MODE.HUMAN ? "HumanButton" : mode == MASTER_MODE.ALIEN ? "AlienButton" : "GodButton";
		Do("tap OkButton", "tap MasterModeButton", "tap " + button, "wait 5");
		Assert.Equal(GAME_STATE.GAME_PLAYING, G.state);
	}

	// The round on the field played as a player would: each brick that breaks is hit by a ball of
	// its colour (a held touch is colour 1) until it breaks; white bricks (2) only bounce.
	void ClearRound()
	{
		List<GameObject> bricks = G.brickList.ToList();
		for (int i = 0; i < bricks.Count; i++)
		{
			int colour = bricks[i].GetComponent<Brick>().color;
			if (colour == 2 || colour == 3) continue;
			while (bricks[i].activeInHierarchy && G.state == GAME_STATE.GAME_PLAYING)
				Do(colour == 1 ? "touch down" : "touch up", "hit ball " + i);
		}
		Do("touch up", "wait 0.1");
	}

	// A ball of the other colour meets a plain brick: the run ends and the popup follows.
	void Fail()
	{
		int i = G.brickList.FindIndex(b => b.activeInHierarchy && b.GetComponent<Brick>().color < 2 && b.GetComponent<Brick>().hp == 0);
		Do(G.brickList[i].GetComponent<Brick>().color == 0 ? "touch down" : "touch up", "hit ball " + i, "touch up", "wait 3");
	}

	[Fact]
	public void HumanUnlocksAlienAfterFiftyRandomRoundsWhileLockedModesStartNothing()
	{
		StartInGame();
		Do("tap OkButton", "tap MasterModeButton", "tap AlienButton");
		Assert.Equal(Menu[167], UI.systemPopupLabel.text);
		Do("tap CloseButton", "tap GodButton");
		Assert.Equal(Menu[168], UI.systemPopupLabel.text);
		Assert.False(Active("CountPanel"));
		Assert.Equal(GAME_STATE.GAME_WAITING, G.state);

		Do("tap CloseButton", "tap HumanButton", "wait 5");
		List<int> stages = G.stageList.ToList();
		Assert.Equal(50, stages.Count);
		Assert.All(stages, s => Assert.Contains(s, FileManager.Manager.stage));
		for (int round = 1; round <= 50; round++)
		{
			Assert.Equal(round, G.mastermodecount);
			Assert.Equal(stages[round - 1], G.stageNumber);
			Assert.True(Active("GameTopMenuWindow"), "bar round " + round);
			ClearRound();
		}
		int score = G.Score;
		Assert.True(Active("MasterModeClearResultWindow"));
		Assert.Equal(string.Format(Menu[157], Menu[158], Menu[159]), Host.Find("Text").GetComponent<UILabel>().text);
		Assert.Equal("true", PlayerPrefs.GetString("IS_HUMAN_CLEAR"));

		Do("tap OkButton");
		MasterModeResultWindow result = UI.masterModeResultWindow;
		Assert.True(result.gameObject.activeSelf);
		Assert.Equal(Menu[32] + ": 50", result.stage.text);
		Assert.Equal(score.ToString(), result.bestScoreLabel.text);

		// Retry after the full clear goes back to the mode menu, Alien now open.
		Do("tap RetryButton");
		Assert.False(Active("GameTopMenuWindow"));
		Assert.Equal("alian_agility", UI.masterSelectWindow.GetComponent<MasterSelectWindow>().AlienlabelSP.spriteName);
		Do("tap AlienButton", "wait 5");
		Assert.Equal(MASTER_MODE.ALIEN, G.master_mode);
		Assert.Equal(GAME_STATE.GAME_PLAYING, G.state);
	}

	[Fact]
	public void GameOverRevivesForGrowingCoinsPaysTheBonusVideoOnceThenResultKeepsTheBest()
	{
		StartMode(MASTER_MODE.HUMAN, 1000);
		ClearRound();
		Fail();
		MasterModeResultWindowPopup popup = UI.masterModeResultWindowPopup;
		Assert.True(popup.gameObject.activeSelf);
		Assert.Equal("stage 2", popup.stageno.text);
		Assert.Equal("100", popup.goldlabel.text);
		int score = G.Score, gold = Gold;

		Do("tap ReliveButton", "wait 6");
		Assert.Equal(gold - 100, Gold);
		Assert.Equal(GAME_STATE.GAME_PLAYING, G.state);
		Assert.Equal(2, G.mastermodecount);
		Assert.Equal(score, G.Score);
		Fail();
		Assert.Equal("200", popup.goldlabel.text);

		// The bonus video pays once, then its cooldown runs on the label.
		Do("tap MasterVideo");
		Assert.Equal(gold + 4900, Gold);
		Assert.Equal("00:01:59", popup.time.text);
		Do("call TimeGiftWindow close", "tap MasterVideo");
		Assert.Equal(gold + 4900, Gold);

		Do("tap CloseButton", "wait 2");
		MasterModeResultWindow result = UI.masterModeResultWindow;
		Assert.True(result.gameObject.activeSelf);
		Assert.Equal(score.ToString(), result.scoreLabel.text);
		Assert.Equal(score.ToString(), result.bestScoreLabel.text);
		Assert.Equal(StringDataManager.Manager.agilityment[0], result.agilityLabel.text);

		// Retry: a new run of 50 random stages from round 1.
		Do("tap RetryButton", "wait 5");
		Assert.Equal(GAME_STATE.GAME_PLAYING, G.state);
		Assert.Equal(1, G.mastermodecount);
		Assert.Equal(G.stageList[0], G.stageNumber);
		Assert.Equal(0, G.Score);

		// The best is kept across restarts and shown when a run starts.
		Start();
		Do("tap MasterModeButton", "tap HumanButton");
		Assert.Equal(score, G.AgilityHighScore);
		Assert.Equal(score.ToString(), UI.gameTopMenuWindow.bestLabel.text);
	}

	[Theory]
	[InlineData(MASTER_MODE.HUMAN, 5)]
	[InlineData(MASTER_MODE.ALIEN, 10)]
	[InlineData(MASTER_MODE.GOD, 20)]
	public void EachHitScoresByMode(MASTER_MODE mode, int points)
	{
		StartMode(mode);
		int i = G.brickList.FindIndex(b => b.GetComponent<Brick>().color == 0 && b.GetComponent<Brick>().hp == 0);
		Do("hit ball " + i);
		Assert.Equal(points, G.Score);
	}

	// Revives used so far are the game's count (maxrelivecount), set here rather than played 20 times.
	[Theory]
	[InlineData(MASTER_MODE.HUMAN, 2, "300", false)]
	[InlineData(MASTER_MODE.ALIEN, 19, "4800", false)]
	[InlineData(MASTER_MODE.ALIEN, 20, "5000", true)]
	[InlineData(MASTER_MODE.ALIEN, 22, null, false)]
	[InlineData(MASTER_MODE.GOD, 4, "5000", false)]
	[InlineData(MASTER_MODE.GOD, 5, "6000", true)]
	[InlineData(MASTER_MODE.GOD, 7, null, false)]
	public void ReviveCostAndLimitFollowTheModeAndTheRevivesUsed(MASTER_MODE mode, int used, string cost, bool video)
	{
		StartMode(mode);
		ClearRound();
		G.maxrelivecount = used;
		Fail();
		MasterModeResultWindowPopup popup = UI.masterModeResultWindowPopup;
		if (cost == null)
		{
			// At the limit the popup gives way to the result at once.
			Assert.False(popup.gameObject.activeSelf);
			Assert.True(UI.masterModeResultWindow.gameObject.activeSelf);
			return;
		}
		Assert.Equal(cost, popup.goldlabel.text);
		Assert.Equal(video, popup.videogo.activeSelf);
		int gold = Gold;
		Do("tap ReliveButton", "wait 2");
		Assert.Equal(video ? gold : gold - int.Parse(cost), Gold);
		Assert.Equal(used + 1, G.maxrelivecount);
		Assert.True(Active("CountPanel"));
	}

	// The best before the run is 1000.
	[Theory]
	[InlineData(MASTER_MODE.HUMAN, 1300, 1300, 1200, 1300)]
	[InlineData(MASTER_MODE.HUMAN, 899, 899, 750, 1000)]
	[InlineData(MASTER_MODE.HUMAN, 20000, 20000, 12000, 20000)]
	[InlineData(MASTER_MODE.ALIEN, 3000, 5000, 5000, 5000)]
	[InlineData(MASTER_MODE.GOD, 0, 7000, 6400, 7000)]
	public void ResultAddsTheModeBonusRanksTheScoreAndKeepsTheBest(MASTER_MODE mode, int played, int shown, int agility, int best)
	{
		PlayerPrefs.SetInt("AGILITY_HIGH_SCORE", 1000);
		StartMode(mode);
		ClearRound();
		// The points of many hits, set rather than played.
		G.Score = played;
		Fail();
		Do("tap CloseButton", "wait 2");
		MasterModeResultWindow result = UI.masterModeResultWindow;
		Assert.Equal(shown.ToString(), result.scoreLabel.text);
		Assert.Equal(agility, G.Agility);
		Assert.Equal(StringDataManager.Manager.agilityment[agility], result.agilityLabel.text);
		Assert.Equal(StringDataManager.Manager.agilitylevel[agility] + Menu[155], result.LevelLabel.text);
		Assert.Equal(best.ToString(), result.bestScoreLabel.text);
		Assert.Equal(best, PlayerPrefs.GetInt("AGILITY_HIGH_SCORE"));
		Assert.Equal(shown > 1000, result.newrank.activeSelf);
	}

	// Round 50 is the game's counter, set rather than played (the first test plays all 50).
	[Theory]
	[InlineData(MASTER_MODE.ALIEN, false, "IS_ALIEN_CLEAR")]
	[InlineData(MASTER_MODE.GOD, false, "IS_GOD_CLEAR")]
	[InlineData(MASTER_MODE.HUMAN, true, "IS_HUMAN_CLEAR")]
	public void RoundFiftyShowsTheClearWindowOnlyOnTheFirstClearOfAMode(MASTER_MODE mode, bool clearedBefore, string flag)
	{
		if (clearedBefore) PlayerPrefs.SetString(flag, "true");
		StartMode(mode);
		G.mastermodecount = 50;
		ClearRound();
		Assert.Equal(!clearedBefore, Active("MasterModeClearResultWindow"));
		Assert.Equal(clearedBefore, UI.masterModeResultWindow.gameObject.activeSelf);
		Assert.Equal("true", PlayerPrefs.GetString(flag));
		if (!clearedBefore) Do("tap OkButton");
		Assert.Equal(Menu[32] + ": 50", UI.masterModeResultWindow.stage.text);
		Do("tap RetryButton");
		MasterSelectWindow select = UI.masterSelectWindow.GetComponent<MasterSelectWindow>();
		Assert.True(select.gameObject.activeSelf);
		Assert.Equal(mode == MASTER_MODE.HUMAN ? "lock_agility" : "got_agility", select.GodlabelSP.spriteName);
	}
}
