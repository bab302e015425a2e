using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Stage mode: chapters chosen from the list, their stages played from the stage files,
/// the game-over popup's revives, the result window and a cleared chapter's rewards.
/// </summary>
public class StageModeTests : GameTest
{
	// Saves as a player who got this far has them: earlier chapters cleared, this one open and
	// selected in the list; the first-ball window and the in-game tutorials already seen.
	void StartAt(int chapter, int gold, string ball = "1")
	{
		PlayerPrefs.SetString("Stage_Save_Data", "[" + string.Join(",", Enumerable.Range(1, 78).Select(i =>
			"{\"id\":" + i + ",\"stat\":" + (i < chapter ? 2 : i == chapter ? 1 : 0) + ",\"starScore\":0}")) + "]");
		PlayerPrefs.SetInt("SelectStage", chapter);
		PlayerPrefs.SetString("Is_Lottery", "true");
		PlayerPrefs.SetString("SelectPong_ID", ball);
		PlayerPrefs.SetString("INGAMETutorial_Bool", "[true,true,true,true,true]");
		StartInGame(gold);
	}

	void Play(int chapter)
	{
		Do("tap StageModeButton", "tap CHAPTER " + chapter, "wait 5");
		Assert.Equal(GAME_STATE.GAME_PLAYING, G.state);
		Assert.Equal(chapter - 1, G.laststageid);
	}

	// Breaks every brick of the stage as a player would: hp bricks worn down, colour 1 under a
	// held touch, white ones left.
	void ClearStage()
	{
		List<GameObject> bricks = G.brickList.ToList();
		for (int i = 0; i < bricks.Count; i++)
		{
			Brick b = bricks[i].GetComponent<Brick>();
			if (b.color == 2) continue;
			while (b.hp > 0) Do("hit ball " + i);
			if (b.color == 1) Do("touch down", "hit ball " + i, "touch up");
			else Do("hit ball " + i);
		}
		Do("wait 0.1");
	}

	void ClearChapter(int chapter)
	{
		Play(chapter);
		for (int i = 0; i < FileManager.Manager.stageinfo[chapter][0]; i++) ClearStage();
		Do("wait 1");
		Assert.True(Active("StageModeResultWindow"));
	}

	// A wrong-colour hit (the ball is colour 0) and the game-over sequence up to the popup.
	void Die()
	{
		int wrong = G.brickList.FindIndex(b => b.activeSelf && b.GetComponent<Brick>().color == 1 && b.GetComponent<Brick>().hp == 0);
		Do("hit ball " + wrong);
		Assert.Equal(GAME_STATE.GAME_DIE, G.state);
		Do("wait 3");
	}

	static int Stat(int chapter) => Singleton<StageSaveDataManager>.Inst.GetData(chapter).stat;
	static NewStageItem Item(int chapter) =>
		Host.Objects.Select(o => o.GetComponent<NewStageItem>()).First(i => i != null && i.stageId == chapter);
	static string Text(string name) => Host.Find(name).GetComponent<UILabel>().text;

	[Fact]
	public void ChapterChosenPlayedStageByStageAndClearedOpensTheNext()
	{
		StartInGame(1000);
		Do("tap OkButton", "tap StageModeButton", "tap CHAPTER 2");
		Assert.Equal(GAME_STATE.GAME_WAITING, G.state);
		Assert.False(Item(2).isselect);

		// Chapter 1 is selected already: one tap, the countdown, then stage file 8.
		Do("tap CHAPTER 1", "wait 2");
		Assert.True(Active("CountPanel"));
		Do("wait 3");
		Assert.Equal(GAME_STATE.GAME_PLAYING, G.state);
		Assert.Equal(8, G.stageNumber);
		Assert.Equal(new[] { 0, 1, 0 }, G.brickList.Select(b => b.GetComponent<Brick>().color));
		Do("hit ball 0");
		Assert.Equal(1010, Gold);
		Do("touch down");
		Assert.Equal(1, G.ballList[0].GetComponent<Ball>().color);
		Do("hit ball 1", "touch up", "hit ball 2", "wait 0.1");
		Assert.Equal(1030, Gold);
		Assert.Equal(9, G.stageNumber);
		Assert.Equal("2 / 2", Text("stageLabel"));
		ClearStage();
		Do("wait 1");

		Assert.Equal(2, Stat(1));
		Assert.Equal(1, Stat(2));
		Assert.True(Active("StageModeResultWindow"));
		Assert.Equal("2 / 2", Text("completeness"));
		Do("tap NextButton", "wait 5");
		Assert.Equal(1, G.laststageid);
		Assert.Equal(10, G.stageNumber);

		// Kept after a restart: chapter 2 selected and open; chapter 1 (cleared) takes a tap to
		// select and a second to start.
		Start();
		Assert.Equal(2, Stat(1));
		Assert.Equal(1, Stat(2));
		Do("tap StageModeButton");
		Assert.True(Item(2).isselect);
		Do("tap CHAPTER 1");
		Assert.Equal(GAME_STATE.GAME_WAITING, G.state);
		Assert.True(Item(1).isselect && !Item(2).isselect);
		Do("tap CHAPTER 1", "wait 5");
		Assert.Equal(GAME_STATE.GAME_PLAYING, G.state);
		Assert.Equal(0, G.laststageid);
	}

	[Fact]
	public void HpAndSpecialBricksActAsBrickHitSaysAndHitsPayTheBallsGold()
	{
		// Stage 14: a speed-up (6) and a slow-down (9) brick break under either colour, unpaid.
		StartAt(4, 0, "83");
		Play(4);
		float step = Step();
		Do("hit ball 0");
		float fast = Step();
		Do("touch down", "hit ball 1", "touch up");
		Assert.True(fast > step && Step() < fast);
		Assert.Equal(GAME_STATE.GAME_PLAYING, G.state);
		Assert.Equal(2, G.brickCount);
		Assert.Equal(0, Gold);
		// Ball 83 pays 20 a brick.
		Do("hit ball 2");
		Assert.Equal(20, Gold);

		// Stage 68 (chapter 31): its hp brick takes two hits of either colour, then wants colour 1.
		StartAt(31, 0);
		Play(31);
		Do("hit ball 0");
		Assert.Equal(1, G.brickList[0].GetComponent<Brick>().hp);
		Do("touch down", "hit ball 0", "touch up");
		Assert.Equal(GAME_STATE.GAME_PLAYING, G.state);
		Do("hit ball 0");
		Assert.Equal(GAME_STATE.GAME_DIE, G.state);
	}

	// How far the ball goes in a tenth of a second.
	float Step()
	{
		Vector3 from = G.ballList[0].transform.position;
		Do("wait 0.1");
		return (G.ballList[0].transform.position - from).magnitude;
	}

	[Fact]
	public void WrongColourEndsTheRunRevivesForCoinsThenResultWindow()
	{
		StartAt(1, 1000);
		Play(1);
		Die();
		Assert.True(Active("StageModeResultWindowPopup"));
		Assert.Equal("0 / 30", Text("ReliveCountLabel"));
		Do("tap ReliveButton", "wait 6.5");
		Assert.Equal(900, Gold);
		Assert.Equal(GAME_STATE.GAME_PLAYING, G.state);
		Assert.Equal(G.speed[1], Time.timeScale);

		// The stage is played again from its start; a second fall costs 200. Closing goes to the result.
		Do("hit ball 0");
		Assert.Equal(910, Gold);
		Die();
		Assert.Equal("1 / 30", Text("ReliveCountLabel"));
		Assert.Equal("200", Text("goldlabel"));
		Do("tap CloseButton");
		Assert.True(Active("StageModeResultWindow"));
		Assert.Equal("0 / 2", Text("completeness"));
		Assert.Equal("CHAPTER 1", Text("resultLabel"));
		Assert.False(Host.Find("NextButton").GetComponent<UIButton>().isEnabled);

		Do("tap RetryButton", "wait 5");
		Assert.Equal(GAME_STATE.GAME_PLAYING, G.state);
		Assert.Equal(G.speed[0], Time.timeScale);
		Die();
		Do("tap CloseButton", "tap HomeButton", "wait 0.1");
		Assert.True(Active("StartWindow"));
		Assert.Equal(GAME_MODE.NONE, G.gameMode);
	}

	[Fact]
	public void RunLeftFromTheGameMenuAfterARevivePassesNoRevivesOn()
	{
		StartAt(1, 1000);
		Play(1);
		Die();
		Do("tap ReliveButton", "wait 6.5", "back", "tap HomeButton");
		Play(1);
		Assert.Equal(G.speed[0], Time.timeScale);
		Die();
		Assert.Equal("0 / 30", Text("ReliveCountLabel"));
	}

	[Fact]
	public void RevivesStopAtTheChaptersLimitAndWantTheGold()
	{
		// Chapter 31 allows 5 revives; each video revive slows the ball a step, down to the table's end.
		StartAt(31, 50);
		Play(31);
		float[] speeds = { G.speed[1], G.speed[2], G.speed[3], G.speed[3] };
		foreach (float speed in speeds)
		{
			Die();
			Do("tap VideoReliveButton", "wait 6.5");
			Assert.Equal(speed, Time.timeScale);
		}
		Die();
		Assert.Equal("4 / 5", Text("ReliveCountLabel"));
		Assert.Equal("100", Text("goldlabel"));
		Do("tap ReliveButton");
		Assert.True(Active("NoMoneyWindow"));
		Assert.Equal(50, Gold);
		Do("tap CloseButton", "tap VideoReliveButton", "wait 12");
		Die();
		Assert.False(Active("StageModeResultWindowPopup"));
		Assert.True(Active("StageModeResultWindow"));
		Assert.Equal("CHAPTER 31" + StringDataManager.Manager.menuStringData[28], Text("resultLabel"));

		// Chapters 41-70 use the second table, later ones a fixed speed.
		StartAt(71, 0);
		Play(71);
		Assert.Equal(0.82f, Time.timeScale);
		StartAt(41, 100);
		Play(41);
		Assert.Equal(G.speed1[0], Time.timeScale);
		Die();
		Do("tap ReliveButton", "wait 6.5");
		Assert.Equal(G.speed1[1], Time.timeScale);
	}

	[Fact]
	public void ClearedChapterPaysItsGiftOnceAndOffersTheNextVideo()
	{
		// Chapter 10's gift is both: 500 coins, then ball 4 after the coin popup.
		StartAt(10, 0);
		ClearChapter(10);
		int gold = Gold;
		Do("tap MissionGiftButton");
		Assert.Equal(gold + 500, Gold);
		Do("tap CloseButton", "wait 0.6");
		Assert.True(Active("TimeGiftWindow"));
		Assert.True(G.ball.Find(x => x.no == 4).flag);
		Do("tap CloseButton", "tap RetryButton", "wait 5");
		for (int i = 0; i < 2; i++) ClearStage();
		Do("wait 1");
		Assert.False(Active("MissionGift"));

		// The video before chapter 11, then chapter 11; with no-ads bought, none.
		Do("tap NextButton");
		Assert.True(Active("NextVideoWindow"));
		Do("wait 3.1", "wait 5");
		Assert.Equal(10, G.laststageid);
		PlayerPrefs.SetString("IS_BUY_ADS", "true");
		StartAt(10, 0);
		ClearChapter(10);
		Do("tap NextButton");
		Assert.False(Active("NextVideoWindow"));
		Assert.True(Active("CountPanel"));
	}

	[Theory]
	[InlineData(15, "MasterModeADWindow")]
	[InlineData(18, "ClearCountWindow")]
	public void ClearPopupsFollowTheGift(int chapter, string popup)
	{
		StartAt(chapter, 0);
		ClearChapter(chapter);
		Do("tap MissionGiftButton");
		Assert.False(Active(popup));
		Do("tap CloseButton");
		Assert.True(Active(popup));
	}

	[Fact]
	public void LastChapterClearedOpensNothingAndShowsTheEnd()
	{
		// Chapter 78's last stage brings the stage count to 185: no chapter 79 to open.
		StartAt(78, 0);
		ClearChapter(78);
		Assert.Equal(2, Stat(78));
		Assert.Equal(185, G.stagemodecount);
		Assert.False(Host.Find("NextButton").GetComponent<UIButton>().isEnabled);
		Do("wait 1");
		Assert.True(Active("StageClearWindow"));
	}
}
