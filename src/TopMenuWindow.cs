using UnityEngine;

/// <summary>
/// The top bar: gold, the destroyed-brick count, and one of the back / home / menu buttons
/// (UIManager.topmenuback/home/menu); the buttons hide while a game runs.
/// </summary>
public class TopMenuWindow : MonoBehaviour
{
	public UILabel goldLabel;
	public TweenScale goldTS;
	// "+n" / "-n" beside the gold, and the same in the middle of the screen.
	public UILabel tweenGoldLabel;
	public TweenAlpha tweenGoldTA;
	public UILabel centerGoldLabel;
	public TweenAlpha centerGoldTA;
	public TweenPosition centerGoldTP;
	public GameObject destorybrickgo;
	public UILabel destoryLabel;
	public GameObject buttons;
	public GameObject backbutton;
	public GameObject homebutton;
	public GameObject menubutton;

	public void SetGold(int gold)
	{
		goldLabel.text = gold.ToString();
	}

	public void SetTweenGold(int gold, bool add)
	{
		tweenGoldLabel.text = (add ? "+" : "-") + gold;
		tweenGoldTA.ResetToBeginning();
		tweenGoldTA.enabled = true;
	}

	// The gold label's pulse after a hit's gold.
	public void SetTweenAddGold()
	{
		goldTS.ResetToBeginning();
		goldTS.enabled = true;
	}

	public void CenterSetTweenGold(int gold, bool add, Vector3 from, Vector3 to)
	{
		centerGoldLabel.text = (add ? "+" : "-") + gold;
		centerGoldTP.from = from;
		centerGoldTP.to = to;
		centerGoldTP.ResetToBeginning();
		centerGoldTP.enabled = true;
		centerGoldTA.ResetToBeginning();
		centerGoldTA.enabled = true;
	}

	// Play (a countdown's start or the next round) brings the game bar back over the field.
	public void StartGame()
	{
		buttons.SetActive(false);
		UIManager.Manager.gameTopMenuWindow.gameObject.SetActive(true);
	}

	public void EndGame()
	{
		buttons.SetActive(true);
	}

	public void setdestory(int count)
	{
		destoryLabel.text = count.ToString();
	}

	public void SetButton(bool back, bool home, bool menu)
	{
		backbutton.SetActive(back);
		homebutton.SetActive(home);
		menubutton.SetActive(menu);
	}
}
