/*
 * Shows "Upgrade Please" with a touch hint until currentUpgrage reaches GameDefine.UPGRADE_MAX,
 * and opens the game shop when touched below that maximum.
 */
using UnityEngine;

public class BallonBox : MonoBehaviour
{
	public UILabel TouchMeLabel;
	public UILabel valueLabel;
	
	/// <summary>
	///  风船更新
	/// </summary>
	public void SetBallon()
	{
		if(GameInstanse.Instance.currentUpgrage == GameDefine.UPGRADE_MAX)
		{
			valueLabel.text = string.Empty;
			TouchMeLabel.gameObject.SetActive(false);
		}
		else
		{
			valueLabel.text = "Upgrade Please";
			TouchMeLabel.gameObject.SetActive(true);
		}
	}

	/// <summary>
	///  点击时更新
	/// </summary>
	void OnTouchMe()
	{
		if(GameInstanse.Instance.currentUpgrage < GameDefine.UPGRADE_MAX)
		{
			UIManager.Manager.OnGameShop();	
		}
	}
	
}
