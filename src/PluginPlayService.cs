/*
 * Declares the abstract game-services interface that platform subclasses implement: starting up,
 * loading and submitting scores, opening leaderboard and achievement screens, and changing
 * achievement progress. Callers reach the instance through Plugins.PlayService and pass
 * Achievements values, so a subclass receives enum members rather than service identifiers.
 */
using UnityEngine;

public abstract class PluginPlayService : MonoBehaviour 
{
    /// <summary>
    /// Member order sets the integer values, so inserting a member before Tutorial shifts every
    /// later value and AchievmentCount.
    /// </summary>
    public enum Achievements
    {
        Mission01,
        Mission05,
        Mission20,
        Mission30,
        Mission40,
        Mission50,
        Mission60,
        Mission70,
        ChickLVC,
        HumanLVC,
        SuperLVC,
        D100,
        D500,
        D1000,
        D1500,
        D3000,
        D5000,
        D10000,
        D100000,
        BH3,
        BH10,
        BH20,
        BH30,
        BH40,
        BH50,
        BH80,
        Video,
        Cash01,
        Cash02,
        Agility01,
        Agility02,
        Agility03,
        Agility04,
        Agility05,
        Agility06,
        Agility07,
        Tutorial
    }

    /// <summary>
    /// Adds one to the last member's value: Tutorial is 36, so the count is 37. This holds only
    /// while Tutorial stays last and members keep their default sequential values.
    /// </summary>
    public const int AchievmentCount = (int)Achievements.Tutorial + 1;

    public abstract void Init();

    public abstract void LoadScore();

    public abstract void OpenLeaderBoardUI();

    public abstract void DestorySubmitScore();

    public abstract void AgilitySubmitScore();

    public abstract void OpenAchievmentUI();

    // 업적정보 Google업적정보 최신 업데이트
    public abstract void LoadAchievments();

    //업적 치적 증가
    public abstract void IncrementAchievement(Achievements achievement, int numStep);

    // 업적달성
    public abstract void ReportAchievement(Achievements achievement);

    // 달성되지 않은 업적 표시
    public abstract void RevealAchievement(Achievements achievement);

    // 전업적 Reset (테스트용)
    public abstract void ResetAllAchievements();
}
