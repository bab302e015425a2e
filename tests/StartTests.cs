/*
 * Tests what the game's start does with saved PlayerPrefs data, driven through the GameTest
 * helpers. A first start opens the tutorial. Once the tutorial flag and gold are saved, a start
 * opens the game. The first in-game run selects ball 1 and shows its firstball window only once.
 * Other tests cover the Korean-only popup ad, chapter 71 opening at start, the encrypted ball list
 * and the bool-string helpers.
 */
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

	[Fact]
	public void FirstRunInTheGameSelectsBallOneOnceAndLaterStartsKeepTheSaves()
	{
		Start();
		// The tutorial done and paid: the next start opens the game on its start window.
		PlayerPrefs.SetString(GameDefine.GET_TUTORIAL_STR, "true");
		PlayerPrefs.SetInt(GameDefine.GET_GOLD_STR, 1500);
		Start();
		Assert.Equal("InGameScene", Application.loadedLevelName);
		Assert.True(Active("StartWindow") && Active("firstball"));
		// The selection is stored as the string "1", and the gold label shows the saved 1500.
		Assert.Equal("1", PlayerPrefs.GetString("SelectPong_ID"));
		Assert.Equal("1500", Host.Find("goldLabel").GetComponent<UILabel>().text);
		Do("tap OkButton");

		Start();
		Assert.Equal("InGameScene", Application.loadedLevelName);
		// After OkButton on the first run, a later start no longer shows firstball but keeps the
		// gold, the selection and all 200 ball entries.
		Assert.False(Active("firstball"));
		Assert.Equal(1500, G.currentGold);
		Assert.Equal("1", G.selectPongID);
		Assert.Equal(200, G.ball.Count);
	}

	[Theory]
	[InlineData(SystemLanguage.Korean, true)]
	[InlineData(SystemLanguage.English, false)]
	public void KoreanSystemLanguageShowsThePopupAd(SystemLanguage language, bool shown)
	{
		Application.systemLanguage = language;
		StartInGame();
		// Only the Korean row expects the ad window to be active.
		Assert.Equal(shown, Active("PopupAdWindow"));
	}

	// LoadData opens chapter 71 whenever chapter 70 is cleared, on every start; a cleared 71 stays so.
	[Theory]
	[InlineData(2, 0, 1)]
	[InlineData(1, 0, 0)]
	[InlineData(2, 2, 2)]
	public void ClearedChapterSeventyOpensSeventyOneAtStart(int stat70, int saved71, int stat71)
	{
		StartInGame();
		StageSaveData data = Singleton<StageSaveDataManager>.Inst.GetData(70);
		data.stat = stat70;
		Singleton<StageSaveDataManager>.Inst.SaveData(70, data);
		Singleton<StageSaveDataManager>.Inst.GetData(71).stat = saved71;
		Singleton<StageSaveDataManager>.Inst.SaveData(71, Singleton<StageSaveDataManager>.Inst.GetData(71));
		// Start reloads the saves. With stat70 = 2 and saved71 = 0, chapter 71 becomes 1. With
		// stat70 = 1 it stays 0.
		Start();
		Assert.Equal(stat71, Singleton<StageSaveDataManager>.Inst.GetData(71).stat);
	}

	[Fact]
	public void BallListIsSavedEncryptedAndReadBackAtStart()
	{
		StartInGame();
		G.ball.Find(x => x.no == 57).flag = true;
		GameCtrlManager.Manager.SaveBall();
		string saved = PlayerPrefs.GetString(GameDefine.GET_IS_BALL);
		// The raw save lacks the plain field name, yet decrypts to a JSON array of objects.
		Assert.DoesNotContain("flag", saved);
		Assert.StartsWith("[{", GlobalFunction.Decrypt(saved));

		Start();
		Assert.Equal(200, G.ball.Count);
		Assert.True(G.ball.Find(x => x.no == 57).flag);
		// Ball 58 stays unowned, so only the changed entry was flagged.
		Assert.False(G.ball.Find(x => x.no == 58).flag);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void SavedFlagsReadBackAndAnUnsetOneIsFalse(bool value)
	{
		Assert.Equal(value, GlobalFunction.GetStringToBool(GlobalFunction.GetBoolToString(value)));
		// A key that was never saved reads back as false.
		Assert.False(GlobalFunction.GetStringToBool(PlayerPrefs.GetString("never saved")));
	}
}
