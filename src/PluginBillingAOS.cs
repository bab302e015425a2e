using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Billing over the Android purchase plug-in: a paid purchase grants what it bought; an unpaid one
/// grants nothing. Bought items the store still reports at start raise the flags GameManager.Restore reads.
/// </summary>
public class PluginBillingAOS : PluginBilling
{
	public override void Init()
	{
		AndroidInAppPurchaseManager.instance.Connect(Connected);
	}

	void Connected(List<string> owned)
	{
		GameInstanse.Instance.iscash01 = owned.Contains(GameDefine.CASH_BALL_01);
		GameInstanse.Instance.iscash02 = owned.Contains(GameDefine.CASH_BALL_02);
		if (owned.Contains(GameDefine.NO_ADS_BUY))
		{
			GameInstanse.Instance.isADS = true;
			GameCtrlManager.Manager.Saveads();
		}
		Singleton<Plugins>.Inst.BillingEnd();
	}

	public override void Purchase(string productId)
	{
		bool paid = AndroidInAppPurchaseManager.instance.Purchase(productId);

		UIManager.manager.loadingwindow(false);
		UIManager.manager.Buttonxwindow(false);
		if (!paid)
		{
			GameInstanse.Instance.StageGetCashClick = false;
			return;
		}

		switch (productId)
		{
		case GameDefine.SKUGOLD1: AddGold(10000); break;
		case GameDefine.SKUGOLD2: AddGold(30000); break;
		case GameDefine.SKUGOLD3: AddGold(70000); break;
		case GameDefine.SKUGOLD4: AddGold(150000); break;
		case GameDefine.SKUGOLD5: AddGold(400000); break;
		case GameDefine.NO_ADS_BUY:
			GameInstanse.Instance.isADS = true;
			GameCtrlManager.manager.Saveads();
			Singleton<Plugins>.Inst.AdMob.closebanner();
			break;
		case GameDefine.CASH_BALL_01: CashBall(83, GameDefine.GET_IS_CASH01); break;
		case GameDefine.CASH_BALL_02: CashBall(84, GameDefine.GET_IS_CASH02); break;
		case GameDefine.CASH_BALL_03: CashBall(85, GameDefine.GET_IS_CASH03); break;
		}
	}

	void AddGold(int gold)
	{
		GameCtrlManager.manager.SaveAddGold(gold);
		EventManager.Manager.Refresh();
	}

	// The ball is owned and equipped; its key stops the pack being sold again. Bought from the stage
	// result's offer, the offer moves on to the next ball.
	void CashBall(int ballNo, string key)
	{
		PongShopDataManager.Manager.pay(ballNo, true);
		PlayerPrefs.SetString(key, "true");
		if (GameInstanse.Instance.StageGetCashClick)
		{
			GameInstanse.Instance.StageGetCashClick = false;
			UIManager.manager.stageModeResultWindow.OnAdBall();
		}
	}
}
