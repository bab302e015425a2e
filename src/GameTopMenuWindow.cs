using UnityEngine;

/// <summary>
/// The bar over the play field: chapter, stage of the chapter, master round, score, best score and
/// the gold of each hit.
/// </summary>
public class GameTopMenuWindow : MonoBehaviour
{
	public GameObject Chapter;
	public GameObject best;
	public UILabel chapterLabel;
	public UILabel stageLabel;
	public UILabel masterLabel;
	public UILabel scoreLabel;
	public TweenScale scoreTS;
	public UILabel bestLabel;
	public UILabel goldLabel;
	public TweenAlpha goldTA;

	public void setChapter(string chapter)
	{
		chapterLabel.text = chapter;
	}

	public void setStage(string stage)
	{
		stageLabel.text = stage;
	}

	public void setMaster(string master)
	{
		masterLabel.text = master;
	}

	public void SetStageScore(int score)
	{
		scoreLabel.text = score.ToString();
	}

	public void SetMasterScore(int score)
	{
		scoreLabel.text = score.ToString();
	}

	public void SetMasterTweenAddScore()
	{
		scoreTS.ResetToBeginning();
		scoreTS.enabled = true;
	}

	public void SetBestSocre(int score)
	{
		bestLabel.text = score.ToString();
	}

	public void SetTweenGold(int gold)
	{
		goldLabel.text = "+" + gold;
		goldTA.ResetToBeginning();
		goldTA.enabled = true;
	}
}
