using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays the game as the example does: fresh saves, fresh shared state, the scenes the
/// example builds, and typed lines. A line that makes the game throw fails the test.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly StringWriter Out = new StringWriter();
	protected readonly Player P;
	readonly string prefs = Path.GetTempFileName();

	protected GameTest()
	{
		PlayerPrefs.FilePath = prefs;
		PlayerPrefs.DeleteAll();
		typeof(GameInstanse).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		typeof(ToolInstance).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		IntroManager.flag = false;
		AndroidInAppPurchaseManager.TestPays = false;
		AndroidInAppPurchaseManager.Owned.Clear();
		AndroidShare.Posts.Clear();
		UnityEngine.Advertisements.Advertisement.refuse = false;
		Vungle.refuse = false;
		Application.systemLanguage = SystemLanguage.English;
		P = new Player(Out);
	}

	protected static GameInstanse G => GameInstanse.Instance;

	/// <summary>Starts from scene "Login" with the saves as they are (a new game when none).</summary>
	protected void Start() => P.Start();

	/// <summary>A player who has already done the tutorial: the start opens the game scene.</summary>
	protected void StartInGame(int gold = 0)
	{
		PlayerPrefs.SetString(GameDefine.GET_TUTORIAL_STR, "true");
		PlayerPrefs.SetInt(GameDefine.GET_GOLD_STR, gold);
		P.Start();
		Assert.Equal("InGameScene", Application.loadedLevelName);
	}

	/// <summary>Runs typed lines; the game must not throw on any of them.</summary>
	protected void Do(params string[] lines)
	{
		foreach (string line in lines) P.Do(line);
		Assert.DoesNotContain("error:", Out.ToString());
	}

	protected static bool Active(string name) => Host.Find(name) != null && Host.Find(name).activeInHierarchy;

	protected static int Gold => PlayerPrefs.GetInt(GameDefine.GET_GOLD_STR);

	public void Dispose()
	{
		Host.Reset();
		File.Delete(prefs);
	}
}
