/*
 * Tests the ball shop, the capsule lottery and the store through the GameTest host. TapBall
 * scrolls the shop to a ball's page and taps it by name. LotBall reads the Lot data file to learn
 * which ball a lottery row gives. Billing is steered through AndroidInAppPurchaseManager: TestPays
 * makes purchases go through, and Owned lists products already bought before the game starts.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

/// <summary>The ball shop, the capsule lottery and the store.</summary>
public class ShopTests : GameTest
{
	/// <summary>
	/// Reads the ownership flag of the ball-list entry whose number equals id.
	/// </summary>
	static bool Owned(int id) => G.ball.Find(x => x.no == id).flag;

	// The selected ball as the start window shows it.
	static string BoxSprite => Host.Find("PongBox").GetComponent<PongBox>().pongSprite.spriteName;

	// Drags the ball shop to a ball's page and taps the ball there (by its name on screen).
	void TapBall(int id)
	{
		int page = PongShopDataManager.Manager.shopData.FindIndex(x => x.pongID == id);
		// Pages are 144 units wide, so the drag is the page's target x less the scroll's current
		// x. For example, page 2 from x = -144 gives -288 + 144 = -144.
		float dx = -page * 144 - Host.Find("ShopScrollView").transform.localPosition.x;
		// Formats with the invariant culture so the command always has a dot as its decimal mark.
		Do("drag ShopScrollView " + dx.ToString(CultureInfo.InvariantCulture) + " 0", "tap " + StringDataManager.Manager.ballname[id]);
	}

	// The ball of a row of the Lot table.
	static int LotBall(int row) =>
		int.Parse(FileManager.Manager.LoadFileToString(FileManager.Manager.GetDataPath(1, "Lot")).Split('\n')[row].Split(',')[1]);

	[Fact]
	public void BallShopSellsGoldBallsAndEquipsOwnedOnes()
	{
		// 1500 gold covers ball 3, whose price takes it to 500, but not ball 21.
		StartInGame(1500);
		Do("tap OkButton", "tap BallShopButton");
		int total = PongShopDataManager.Manager.shopData.Count;
		Assert.Equal("1/" + total, Host.Find("ballcount").GetComponent<UILabel>().text);

		TapBall(3);
		Assert.True(Owned(3));
		Assert.Equal("3", G.selectPongID);
		Assert.Equal(500, Gold);
		Assert.Equal("2/" + total, Host.Find("ballcount").GetComponent<UILabel>().text);
		Assert.Equal("c_2", BoxSprite);

		TapBall(21);
		Assert.True(Active("NoMoneyWindow"));
		Assert.False(Owned(21));
		Assert.Equal(500, Gold);

		Do("back");
		// Tapping an owned ball equips it, saves SelectPong_ID and closes the shop without
		// charging.
		TapBall(1);
		Assert.False(Active("PongShopWindow"));
		Assert.Equal("1", PlayerPrefs.GetString("SelectPong_ID"));
		Assert.Equal("c_0", BoxSprite);
		Assert.Equal(500, Gold);

		// Reopened, the page under the scroll is selected again: its ball can be equipped.
		Do("tap BallShopButton", "tap " + StringDataManager.Manager.ballname[1]);
		Assert.False(Active("PongShopWindow"));
	}

	[Fact]
	public void VideoBallsComeThroughTheAdAndCashBallsThroughBilling()
	{
		StartInGame();
		Do("tap OkButton", "tap BallShopButton");
		TapBall(20);
		Assert.True(Owned(20));
		Assert.Equal("20", G.selectPongID);
		Assert.Equal("c_19", UIManager.manager.timegiftWindow.uiball.spriteName);

		Do("back");
		UnityEngine.Advertisements.Advertisement.refuse = true;
		Vungle.refuse = true;
		TapBall(22);
		Assert.False(Owned(22));
		Assert.Equal(StringDataManager.Manager.menuStringData[83], UIManager.manager.systemPopupLabel.text);

		Do("back");
		// Without TestPays, cash ball 83 stays unowned, sets no cash pref, and leaves no loading
		// or X window open.
		TapBall(83);
		Assert.False(Owned(83));
		Assert.False(PlayerPrefs.HasKey(GameDefine.GET_IS_CASH01));
		Assert.False(Active("Loading"));
		Assert.False(Active("ButtonXWindow"));

		AndroidInAppPurchaseManager.TestPays = true;
		TapBall(84);
		Assert.True(Owned(84));
		Assert.Equal("84", G.selectPongID);
		Assert.True(PlayerPrefs.HasKey(GameDefine.GET_IS_CASH02));
	}

	[Fact]
	public void BuypongTakesTheTablePriceOnlyForAnUnownedBallThatGoldCovers()
	{
		StartInGame(999);
		PongShopDataManager shop = PongShopDataManager.Manager;
		// Return codes as this test sees them: 4 for an owned ball, 3 when 999 gold is short of
		// ball 3's price, and 1 when 1000 buys it and leaves 0.
		Assert.Equal(4, shop.buypong(1));
		Assert.Equal(3, shop.buypong(3));
		Assert.Equal(999, Gold);
		Assert.False(Owned(3));

		GameCtrlManager.manager.SaveAddGold(1);
		Assert.Equal(1, shop.buypong(3));
		Assert.Equal(0, Gold);
		// Buying a ball also raises the ball lottery count to 1.
		Assert.Equal(1, G.balllotterycount);
		Assert.Equal(4, shop.buypong(3));

		// After a restart the bought ball is still owned and the gold still 0.
		P.Start();
		Assert.True(Owned(3));
		Assert.Equal(0, Gold);
	}

	[Fact]
	public void LotteryDrawsTheLotRowOfTheCounterWhichWrapsAfter1000()
	{
		PlayerPrefs.SetInt(GameDefine.GET_LOT, 1000);
		StartInGame(4500);
		int prize = LotBall(1000);
		Do("tap OkButton", "tap LotteryButton", "tap OpenButton", "wait 2.5");
		// A draw costs 2000 (4500 to 2500). Row 1000 is drawn and the counter wraps back to 1.
		Assert.Equal(2500, Gold);
		Assert.True(Owned(prize));
		Assert.Equal("c_" + (prize - 1), UIManager.manager.lotteryitemWindow.uiball.spriteName);
		Assert.Equal(1, PlayerPrefs.GetInt(GameDefine.GET_LOT));
		Assert.False(Active("ButtonXWindow"));
	}

	[Fact]
	public void LotteryTakesGoldOrTheTicketAndPays1000ForAnOwnedPrize()
	{
		PlayerPrefs.SetInt(GameDefine.GET_LOT, 500);
		StartInGame(1999);
		Do("tap OkButton", "tap LotteryButton", "tap OpenButton", "wait 2.5");
		Assert.True(Active("NoMoneyWindow"));
		// 1999 is short of 2000, so the counter stays at 500.
		Assert.Equal(500, G.lot);

		Do("back");
		G.islotteryonefree = true;
		Do("tap OpenButton", "wait 2.5");
		// The free ticket draws row 500 without taking gold and advances the counter to 501.
		Assert.Equal(1999, Gold);
		Assert.True(Owned(LotBall(500)));
		Assert.Equal(501, G.lot);

		// The same row again: its ball is owned now.
		Do("back");
		G.lot = 500;
		GameCtrlManager.manager.SaveAddGold(1);
		Do("tap OpenButton", "wait 2.5");
		// Drawing row 500 again costs 2000 and refunds 1000 for the owned ball, leaving 1000. The
		// counter is saved as 501.
		Assert.Equal(1000, Gold);
		Assert.Equal(501, PlayerPrefs.GetInt(GameDefine.GET_LOT));
	}

	[Fact]
	public void StoreReachesBillingWhichAnswersUnpaidAndOwnedNoAdsIsNotSoldAgain()
	{
		AndroidInAppPurchaseManager.Owned.Add(GameDefine.NO_ADS_BUY);
		StartInGame(100);
		Do("tap OkButton", "tap StoreButton", "tap Gold1");
		// Without TestPays the Gold1 purchase adds nothing and leaves no loading or X window open.
		Assert.Equal(100, Gold);
		Assert.False(Active("Loading"));
		Assert.False(Active("ButtonXWindow"));

		Do("tap NoAds");
		// No-ads is already owned, so the store shows menu string 120 instead of selling it.
		Assert.Equal(StringDataManager.Manager.menuStringData[120], UIManager.manager.systemPopupLabel.text);

		Do("back");
		AndroidInAppPurchaseManager.TestPays = true;
		Do("tap Gold2");
		// With TestPays, Gold2 adds 30000 to the 100.
		Assert.Equal(30100, Gold);
		Assert.False(Active("Loading"));
	}

	[Fact]
	public void RestoreGrantsAPaidCashBallWhoseBallIsMissing()
	{
		AndroidInAppPurchaseManager.Owned.Add(GameDefine.CASH_BALL_01);
		StartInGame();
		// Start-up finds CASH_BALL_01 bought and grants ball 83 and its cash pref, but not ball
		// 84. The selected ball stays 1.
		Assert.True(Owned(83));
		Assert.False(Owned(84));
		Assert.True(PlayerPrefs.HasKey(GameDefine.GET_IS_CASH01));
		Assert.False(PlayerPrefs.HasKey(GameDefine.GET_IS_CASH02));
		Assert.Equal("1", G.selectPongID);
	}
}
