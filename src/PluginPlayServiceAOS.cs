/*
 * Passes the game's play-service requests to the connection and manager instances, reading and
 * writing GameInstanse. Init connects, stores the connection flag, then reports to Plugins; the
 * score methods name one of the two boards, and the achievement methods name the enum value.
 */
using UnityEngine;

/// <summary>
/// Achievements (ids are the enum names) and the two leaderboards over the play-service plug-in.
/// </summary>
public class PluginPlayServiceAOS : PluginPlayService
{
	const string DESTROY_BOARD = "destroy";
	const string AGILITY_BOARD = "agility";

	public override void Init()
	{
		GooglePlayConnection.instance.Connect();
		// Read straight after Connect, so the flag holds whatever isConnected reports at that
		// moment.
		GameInstanse.Instance.isplayservice = GooglePlayConnection.instance.isConnected;
		Singleton<Plugins>.Inst.PlayServiceEnd();
	}

	public override void LoadScore()
	{
		// Only raises the local agility best; a board value no higher than the saved one leaves it
		// unchanged.
		long best = GooglePlayManager.instance.LoadScore(AGILITY_BOARD);
		if (best > GameInstanse.Instance.AgilityHighScore)
			GameInstanse.Instance.AgilityHighScore = (int)best;
	}

	public override void OpenLeaderBoardUI()
	{
		GooglePlayManager.instance.ShowUI("leaderboards");
	}

	public override void DestorySubmitScore()
	{
		// The destroy board gets the running destroyed-brick total.
		GooglePlayManager.instance.SubmitScore(DESTROY_BOARD, GameInstanse.Instance.alldestorybrick);
	}

	public override void AgilitySubmitScore()
	{
		// Submits the current run's Score, not AgilityHighScore.
		GooglePlayManager.instance.SubmitScore(AGILITY_BOARD, GameInstanse.Instance.Score);
	}

	public override void OpenAchievmentUI()
	{
		GooglePlayManager.instance.ShowUI("achievements");
	}

	public override void LoadAchievments()
	{
		// The play service keeps the achievements; nothing is cached here.
	}

	public override void IncrementAchievement(Achievements achievement, int numStep)
	{
		GooglePlayManager.instance.IncrementAchievement(achievement.ToString(), numStep);
	}

	public override void ReportAchievement(Achievements achievement)
	{
		GooglePlayManager.instance.UnlockAchievement(achievement.ToString());
	}

	public override void RevealAchievement(Achievements achievement)
	{
		GooglePlayManager.instance.RevealAchievement(achievement.ToString());
	}

	public override void ResetAllAchievements()
	{
		GooglePlayManager.instance.ResetAllAchievements();
	}
}
