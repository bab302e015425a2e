// Stands in for the Android play-service plug-in object (achievements and leaderboards): it keeps the
// unlocked achievements and the scores so a test can see them; there is no screen to open.
using System.Collections.Generic;
using UnityEngine;

public class GooglePlayManager : MonoBehaviour
{
	static GooglePlayManager _instance;
	public List<string> unlocked = new List<string>();
	public Dictionary<string, long> scores = new Dictionary<string, long>();

	public static GooglePlayManager instance
	{
		get
		{
			if (_instance == null) _instance = new GameObject("GooglePlayManager").AddComponent<GooglePlayManager>();
			return _instance;
		}
	}

	public void UnlockAchievement(string id)
	{
		if (!unlocked.Contains(id)) unlocked.Add(id);
	}

	public void IncrementAchievement(string id, int numSteps) { }

	public void RevealAchievement(string id) { }

	public void ResetAllAchievements()
	{
		unlocked.Clear();
	}

	public void SubmitScore(string leaderboard, long score)
	{
		scores[leaderboard] = score;
	}

	public long LoadScore(string leaderboard)
	{
		long score;
		scores.TryGetValue(leaderboard, out score);
		return score;
	}

	public void ShowUI(string name) { }
}
