using UnityEngine;

/// <summary>
/// The reward popup (UIManager.Ontimegift): a ball or coins. Closing it hands on to what waits
/// behind a coin popup: a coupon's ball (RankServer.GiftDouble, isCoderegister), a chapter gift's
/// ball (StageModeResultWindow.MissionDouble, isMissionGift), else the result window's next clear
/// popup (StageModeResultWindow.clearshow).
/// </summary>
public class TimeGiftWindow : MonoBehaviour
{
	public GameObject ballgo;
	public UISprite uiball;
	public GameObject coingo;
	public UILabel label;

	void OnEnable()
	{
		GameInstanse.Instance.backList.Add(gameObject);
	}

	// A ball number above 0 shows that ball (sprites are 0-based), else the coins.
	public void SetGift(int ballno, int coin)
	{
		ballgo.SetActive(ballno > 0);
		coingo.SetActive(ballno == 0);
		if (ballno > 0)
		{
			uiball.spriteName = "c_" + (ballno - 1);
			label.text = StringDataManager.Manager.ballname[ballno];
		}
		else
		{
			label.text = coin.ToString();
		}
		// The coins are already saved by the caller; the top bar shows them.
		EventManager.Manager.Refresh();
		gameObject.SetActive(true);
	}

	public void close()
	{
		GameInstanse.Instance.backList.Remove(gameObject);
		gameObject.SetActive(false);
	}

	// Also reached when the back key hides it.
	void OnDisable()
	{
		if (GameInstanse.Instance.isCoderegister)
		{
			Singleton<RankServer>.Inst.GiftDouble();
		}
		else if (GameInstanse.Instance.isMissionGift)
		{
			UIManager.manager.stageModeResultWindow.MissionDouble();
		}
		else if (UIManager.manager.stageModeResultWindow.gameObject.activeSelf)
		{
			UIManager.manager.stageModeResultWindow.clearshow();
		}
	}
}
