// Stands in for the Android play-service plug-in object (achievements and leaderboards): it records what
// arrives so a test can see it; there is no server to load from and no store screen to open.
using System.Collections.Generic;
using UnityEngine;

public class GooglePlayManager : MonoBehaviour
{
	static GooglePlayManager _instance;
	public List<string> unlocked = new List<string>();
	public List<string> revealed = new List<string>();
	public Dictionary<string, int> steps = new Dictionary<string, int>();
	public Dictionary<string, long> scores = new Dictionary<string, long>();
	public string shownUI;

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

	public void IncrementAchievement(string id, int numSteps)
	{
		int n;
		steps.TryGetValue(id, out n);
		steps[id] = n + numSteps;
	}

	public void RevealAchievement(string id)
	{
		revealed.Add(id);
	}

	public void ResetAllAchievements()
	{
		unlocked.Clear();
		revealed.Clear();
		steps.Clear();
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

	public void ShowUI(string name)
	{
		shownUI = name;
	}
}
