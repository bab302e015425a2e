/*
 * Checks the screens outside the reward paths: pause and resume, muting, the shop's ball sounds,
 * the in-game tutorials, the mode and stage-page windows, training locks, the upgrade balloon, the
 * Korean popup ad and the results sent to the play service. Each test drives the GameTest host
 * with Do commands and then reads G, PlayerPrefs, SoundManager and UI objects. Calling Start again
 * shows what survives a restart. GooglePlayManager's unlocked list and scores record what reached
 * the play service.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Pause, sound, in-game tutorials, other screens, achievements.</summary>
public class ScreensTests : GameTest
{
	static SoundManager S => SoundManager.manager;
	static GooglePlayManager Play => GooglePlayManager.instance;

	/// <summary>
	/// Saves the chapter as open (stat 1) before the menu is shown. The first tap on its entry
	/// selects it, the second starts it, and five seconds cover the countdown.
	/// </summary>
	void PlayChapter(int chapter)
	{
		Singleton<StageSaveDataManager>.Inst.SaveData(chapter, new StageSaveData { id = chapter, stat = 1 });
		Do("tap OkButton", "tap StageModeButton", "tap CHAPTER " + chapter, "tap CHAPTER " + chapter, "wait 5");
	}

	[Fact]
	public void PauseInPlayOpensTheMenuAndSavesResumeWithTheClockBackRestoresGold()
	{
		StartInGame(5000);
		PlayChapter(1);
		// Pausing mid-play saves gold of 5010 (5000 plus 10 for the one brick) and a savetime
		// stamp from now.
		Do("hit ball 0", "pause");
		Assert.True(Active("GameMenuWindow"));
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(5010, PlayerPrefs.GetInt("savemoney"));
		Assert.True((DateTime.Now - DateTime.Parse(PlayerPrefs.GetString("savetime"))).TotalMinutes < 1);
		PlayerPrefs.SetInt(GameDefine.GET_GOLD_STR, 7000);
		// With a fresh stamp, resuming loads the gold pref of 7000. Time stays stopped, because
		// the game menu is still open.
		Do("resume");
		Assert.Equal(7000, Gold);
		Assert.Equal(0f, Time.timeScale);
		Do("pause");
		// With a stamp an hour ahead, the resume keeps 7000 and ignores the 99999 pref.
		PlayerPrefs.SetString("savetime", DateTime.Now.AddHours(1).ToString());
		PlayerPrefs.SetInt(GameDefine.GET_GOLD_STR, 99999);
		Do("resume");
		Assert.Equal(7000, Gold);
		Do("tap ResumeButton");
		// Only the menu's resume button restarts time, at the ball speed.
		Assert.Equal(G.pongspeed, Time.timeScale);
	}

	[Fact]
	public void MuteIsKeptAcrossRestartsAndButtonsSound()
	{
		StartInGame();
		Do("tap OkButton");
		// A tap plays the ButtonSound clip of the tapped button as the effect source's last
		// one-shot.
		Assert.Same(Host.Find("OkButton").GetComponent<ButtonSound>().audioclip, S.effect.lastOneShot);
		Do("tap SoundButton");
		Assert.True(S.effect.mute && S.ballSound.mute && S.sounds.All(a => a.mute) && S.gameSounds.All(a => a.mute));
		// After the restart the mute is still on, and the sound button shows sound_off.
		Start();
		Assert.True(S.effect.mute && S.sounds.All(a => a.mute));
		Assert.Equal("sound_off", UIManager.manager.soundSprite.spriteName);
		Do("tap SoundButton");
		Assert.False(S.effect.mute || S.sounds.Any(a => a.mute));
		Assert.Equal("sound_on", UIManager.manager.soundSprite.spriteName);
	}

	[Fact]
	public void ShopPlaysAnOwnedBallsSoundCentresItsPageAndEquipsIt()
	{
		StartInGame();
		// Ball 2 is owned before the shop opens, so its page can play its sound.
		G.ball.Find(b => b.no == 2).flag = true;
		var log = new StringWriter();
		Host.Log = log;
		try { Do("tap OkButton", "tap BallShopButton", "drag ShopScrollView -100 0", "wait 0.5"); }
		finally { Host.Log = null; }
		Assert.Contains("PongBG", log.ToString());
		Assert.True(S.sounds[(int)SOUND.BallShop].isPlaying);
		Assert.True(S.ballSound.isPlaying);
		Assert.Equal("ballClips2", S.ballSound.clip.name);
		// One more page of 144 units moves off ball 2 and stops its sound. Dragging back and
		// tapping PongItem#2 equips it.
		Do("drag ShopScrollView -144 0", "wait 0.5");
		Assert.False(S.ballSound.isPlaying);
		Do("drag ShopScrollView 144 0", "wait 0.5", "tap PongItem#2");
		Assert.Equal("2", G.selectPongID);
		Assert.Equal("c_1", Host.Find("PongBox").GetComponent<PongBox>().pongSprite.spriteName);
		Assert.False(S.ballSound.isPlaying);
	}

	[Fact]
	public void InGameTutorialOpensOnceFreezesTimeAndClosingSavesTheFlag()
	{
		StartInGame();
		PlayChapter(3);
		Assert.True(Active("IngameTutorial"));
		Assert.Equal("ingametutorial1", UIManager.manager.ingametutorialWindow.image.spriteName);
		// The tutorial freezes play at a time scale of 0.
		Assert.Equal(0f, Time.timeScale);
		// Leaving and resuming from the game menu keeps play stopped behind the tutorial.
		Do("pause", "resume", "tap ResumeButton");
		Assert.True(Active("IngameTutorial"));
		Assert.Equal(0f, Time.timeScale);
		Do("tap CloseButton");
		Assert.False(Active("IngameTutorial"));
		Assert.Equal(G.pongspeed, Time.timeScale);
		// Closing saves the first tutorial's flag, so the second run of chapter 3 starts playing
		// with no tutorial.
		Assert.StartsWith("[true,false", PlayerPrefs.GetString("INGAMETutorial_Bool"));
		Start();
		PlayChapter(3);
		Assert.Equal(GAME_STATE.GAME_PLAYING, G.state);
		Assert.False(Active("IngameTutorial"));
	}

	/// <summary>
	/// Rows: the stage number, the chapter, and the tutorial number expected to open there.
	/// </summary>
	[Theory]
	[InlineData(12, 3, 1)]
	[InlineData(31, 12, 2)]
	[InlineData(39, 16, 3)]
	[InlineData(102, 36, 4)]
	[InlineData(7, 40, 5)]
	public void EachTutorialStageOpensItsTutorialOnceAndBackClosesIt(int stage, int chapter, int tutono)
	{
		StartInGame();
		Do("tap OkButton");
		for (int visit = 0; visit < 2; visit++)
		{
			G.gameMode = GAME_MODE.STAGE;
			G.laststageid = chapter - 1;
			G.stageNumber = stage;
			// Setting the mode, chapter, stage and start state directly makes the game run its
			// tutorial check within the short wait.
			G.state = GAME_STATE.GMAE_START;
			Do("wait 0.1");
			Assert.Equal(visit == 0, Active("IngameTutorial"));
			Assert.Equal(visit == 0 ? 0f : G.pongspeed, Time.timeScale);
			if (visit == 0) Assert.Equal(tutono, UIManager.manager.ingametutorialWindow.tutono);
			Do("back");
			// After back, exactly one flag is set, the one for this tutorial. The second visit
			// therefore plays at ball speed with nothing shown.
			Assert.True(G.Ingametutorial[tutono - 1]);
			Assert.Equal(1, G.Ingametutorial.Count(x => x));
		}
	}

	[Fact]
	public void ModeWindowClassicReopensTheMenuAndSurvivalStartsAtStageOne()
	{
		StartInGame();
		Do("scene MenuScene", "tap ClassicButton");
		Assert.Equal("MenuScene", Application.loadedLevelName);
		G.stageNumber = 9;
		Do("tap SurvivalButton");
		Assert.Equal("InGameScene", Application.loadedLevelName);
		// Survival resets the stage number from 9 to 1.
		Assert.Equal(1, G.stageNumber);
	}

	[Fact]
	public void StagePagesHoldSixteenChaptersEachAndFollowTheDrag()
	{
		StartInGame();
		Do("tap OkButton", "tap StagePagesButton");
		var pages = Host.Find("SelectStageWindow").GetComponent<SelectStageWindow>();
		var boxes = pages.grid.transform.Cast<Transform>().ToList();
		int[] Ids(int page) => boxes[page].GetComponentsInChildren<NewStageItem>(true).Select(i => i.stageId).ToArray();
		Assert.Equal(5, boxes.Count);
		// Chapters are laid out 16 to a page, so page 5 holds 65 to 78: 14 chapters, 78 in all.
		Assert.Equal(Enumerable.Range(1, 16), Ids(0));
		Assert.Equal(Enumerable.Range(65, 14), Ids(4));
		UISprite[] spots = Host.Objects.Where(g => g.name == "Spot(Clone)").Select(g => g.GetComponent<UISprite>()).ToArray();
		Assert.Equal("stageview_on", spots[0].spriteName);
		// Dragging 700 units left moves to the second page, and its spot lights while the first
		// goes dark.
		Do("drag PageScrollView -700 0", "wait 1");
		Assert.Equal(new[] { "stageview_off", "stageview_on" }, spots.Take(2).Select(s => s.spriteName));
		Do("call SelectStageWindow road", "back");
		Assert.False(Active("SelectStageWindow"));
	}

	[Fact]
	public void TrainingStagesStayLockedUntilNoAdIsSet()
	{
		StartInGame();
		Do("tap OkButton", "tap TrainingButton", "tap Training1");
		StageItem one = Host.Find("Training1").GetComponent<StageItem>();
		Assert.True(one.lockSprite.activeSelf);
		Assert.Equal(GAME_STATE.GAME_WAITING, G.state);
		// isADS unlocks Training1 but not Training78. Tapping a locked stage leaves
		// trainingStageNumber at 0.
		G.isADS = true;
		Do("tap CloseButton", "tap TrainingButton");
		Assert.False(one.lockSprite.activeSelf);
		Assert.True(Host.Find("Training78").GetComponent<StageItem>().lockSprite.activeSelf);
		Do("tap Training78");
		Assert.Equal(0, G.trainingStageNumber);
		Do("tap Training1");
		Assert.Equal(1, G.trainingStageNumber);
		Assert.Equal(GAME_STATE.GAME_PLAYING, G.state);
		Assert.True(G.brickList.Count > 0);
	}

	[Fact]
	public void UpgradeBalloonOpensTheStoreBelowTheTopUpgrade()
	{
		StartInGame();
		Do("tap OkButton", "call BallonBox SetBallon", "call BallonBox OnTouchMe");
		BallonBox b = Host.Find("BallonBox").GetComponent<BallonBox>();
		Assert.Equal("Upgrade Please", b.valueLabel.text);
		Assert.True(Active("StoreWindow"));
		Do("back");
		// At upgrade level 30 the balloon shows no text and no touch label, and touching it opens
		// no store.
		G.currentUpgrage = 30;
		Do("call BallonBox SetBallon", "call BallonBox OnTouchMe");
		Assert.Equal("", b.valueLabel.text);
		Assert.False(b.TouchMeLabel.gameObject.activeSelf);
		Assert.False(Active("StoreWindow"));
	}

	[Fact]
	public void KoreanStartShowsThePopupAdWhoseStoreLinkLeavesWithoutTheMenu()
	{
		Application.systemLanguage = SystemLanguage.Korean;
		StartInGame();
		Do("tap OkButton");
		Assert.True(Active("PopupAdWindow"));
		Do("call PopupAdWindow Button", "pause");
		Assert.StartsWith("market://details?id=", Host.LastURL);
		Assert.False(Active("GameMenuWindow"));
		Do("resume", "back");
		Assert.False(Active("PopupAdWindow"));
		Host.Find("NoADWindow").SetActive(true);
		Do("back");
		Assert.False(Active("NoADWindow"));
		// With the popup ad and no-ad windows closed by back, a pause opens the game menu again.
		Do("pause");
		Assert.True(Active("GameMenuWindow"));
	}

	[Fact]
	public void ChapterBricksVideoAndScoreReachThePlayService()
	{
		StartInGame();
		// At 99 bricks, one hit brings the total to 100 and unlocks D100.
		G.alldestorybrick = 99;
		PlayChapter(1);
		Do("hit ball 0");
		Assert.Contains("D100", Play.unlocked);
		// Clears chapter 1's two stages, held touches matching the colour-1 bricks, which unlocks
		// Mission01 and sends the brick total as the destroy score.
		Do("touch down", "hit ball 1", "touch up", "hit ball 2", "wait 0.1",
			"hit ball 0", "touch down", "hit ball 1", "hit ball 2", "touch up", "hit ball 3", "wait 1");
		Assert.Contains("Mission01", Play.unlocked);
		Assert.Equal(G.alldestorybrick, Play.scores["destroy"]);
		Do("tap MissionGiftButton", "tap CloseButton", "tap StageGAMEADDButton", "wait 1");
		Assert.Contains("Video", Play.unlocked);
	}

	[Fact]
	public void LotteryAgilityAndTutorialReachThePlayService()
	{
		Start();
		Do("tap PlayButton", "tap StartButton", "wait 1.2", "hit ball 0", "hit ball 1", "tap NextButton", "wait 1.2",
			"hit ball 0", "touch down", "hit ball 1", "touch up", "hit ball 2");
		Assert.Contains("Tutorial", Play.unlocked);
		Do("tap GiftButton", "tap OkButton", "tap ExitButton", "tap OkButton");
		// From count 2 with a free draw, the opened capsule raises the count to 3 and unlocks BH3.
		G.balllotterycount = 2;
		G.islotteryonefree = true;
		Do("tap LotteryButton", "tap OpenButton", "wait 3");
		Assert.Equal(3, G.balllotterycount);
		Assert.Contains("BH3", Play.unlocked);
		Do("back", "back", "tap MasterModeButton", "tap HumanButton", "wait 5");
		// A master score of 1300 unlocks Agility02 and is sent as the agility score.
		G.Score = 1300;
		Do("call GameManager mastermodepopup");
		Assert.Contains("Agility02", Play.unlocked);
		Assert.Equal(1300, Play.scores["agility"]);
	}
}
