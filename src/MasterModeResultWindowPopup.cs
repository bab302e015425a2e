/*
 * Runs the master-mode failure popup that offers a revive. On enable it records the score and
 * destroyed-brick count and prices a coin revive from the mode and the shared maxrelivecount.
 * Depending on mode and revive count, it then wires the single revive button to a paid coin revive
 * or a rewarded video revive, or closes at once. Both revive paths set the relive speed state and
 * call statecount 1.5 s later, which raises the relive counters and puts the game into GAME_COUNT.
 * A separate video action grants videocoin gold under a cooldown RankServer tracks, and Update
 * shows that cooldown. Ad results arrive through Vungle's end event or HandleShowResult, where
 * videogift tells a revive from a coin bonus.
 */
using UnityEngine;

public class MasterModeResultWindowPopup : MonoBehaviour {

	public UILabel anotherscorelabel;

	/// <summary>
	/// failCount counts popups since the last interstitial; only Awake zeroes it, so it carries
	/// across showings.
	/// </summary>
	int failCount, ballNo;
	public GameObject videogo, MasterVideo, Mvideogo;
	public TweenAlpha videoTa, ReliveTa;
	public UILabel time, stageno, videolabel,ReliveCountLabel, Destorybricklabel;
	public UIButton CoinReliveButton;
	/// <summary>
	/// isfree is set when the revive costs nothing, so statecount leaves masterrelivecount
	/// unchanged.
	/// </summary>
	bool flag = false, isfree = false;
	float hr, min, sec, ADPongbox, ftime;
	/// <summary>
	/// videogift tells HandleShowResult what a finished Unity ad pays: 0 nothing, 1 a revive, 3
	/// videocoin gold.
	/// </summary>
	int reliveCost, videocoin, videogift;
	bool ismadtime = false, ismadprev = false;
	public UILabel goldlabel;
	public Transform goldTF;

	/// <summary>
	/// Held as fields so the same delegate instances can be found in onClick and removed on each
	/// enable.
	/// </summary>
	EventDelegate MasterCoinRelive = new EventDelegate();
	EventDelegate MasterVideoRelive = new EventDelegate();

	void Awake()
	{
		
		GameInstanse.Instance.SwapADNo = 0;
        failCount = 0;
		MasterCoinRelive.Set(this, "relivebutton");
		MasterVideoRelive.Set(this, "MasterVideorelive");


	}

	void OnEnable()
	{
		videoTa.enabled = true;
		videoTa.ResetToBeginning ();
		ReliveTa.enabled = true;
		ReliveTa.ResetToBeginning ();
		GameInstanse.Instance.backList.Add (gameObject);

		UIManager.manager.topmenuback ();
		UIManager.manager.topMenuWindow.destorybrickgo.SetActive(true);
		SoundManager.manager.SetGameSound (false);
		int score;
		score = GameInstanse.Instance.Score;
		GameInstanse.Instance.backscore = score;
		flag = false;
		stageno.text = "stage " + GameInstanse.Instance.mastermodecount;
		ADPongbox = 0;

		anotherscorelabel.text = score.ToString ();
		Destorybricklabel.text = GameInstanse.Instance.destoryblockcount.ToString ();
		// The count is shown, then zeroed so the next stage counts from zero.
		GameInstanse.Instance.destoryblockcount = 0;
		videogift = 0;
		
		// Price with n = maxrelivecount: HUMAN 100·(n+1), ALIEN 200·n+1000, GOD 1000·n+1000; e.g.
		// a GOD revive at n = 2 costs 3000. A zero mastermodecount makes it free.
		if(GameInstanse.Instance.mastermodecount == 0)
		{
			reliveCost = 0;
		}
		else
		{
			
			int basemoney = 0;
			int lastmoney = 0;
			switch(GameInstanse.Instance.master_mode)
			{
			case MASTER_MODE.HUMAN:
				basemoney = 100;
				reliveCost = basemoney * (GameInstanse.Instance.maxrelivecount + 1);
				videocoin = 5000;
				break;
			case MASTER_MODE.ALIEN:
				basemoney = 200;
				lastmoney = 1000;
				reliveCost = basemoney * GameInstanse.Instance.maxrelivecount + lastmoney;
				videocoin = 7000;
				
				break;
			case MASTER_MODE.GOD:
				basemoney = 1000;
				lastmoney = 1000;
				reliveCost = basemoney * GameInstanse.Instance.maxrelivecount + lastmoney;	
				videocoin = 10000;
				
				break;
			}
		}
		videolabel.text = videocoin.ToString ();
		// Only a zero price is labelled FREE; HUMAN at n = 0 still costs 100.
		if(reliveCost == 0)
		{
			goldlabel.text = "FREE";
			isfree = true;
		}
		else
		{
			goldlabel.text = reliveCost.ToString();
			isfree = false;
		}
		
		flag = false;
		
		int mastercount = GameInstanse.Instance.mastermodecount;
		// A clear at stage 50 reports its achievement and closes the popup without offering a
		// revive; GameManager marks and saves the mode clear as the popup closes.
		if(mastercount == 50 && GameInstanse.Instance.ismasterclear)
		{ 
			switch(GameInstanse.Instance.master_mode)
			{
			case MASTER_MODE.HUMAN:
				Partytrack.sendEvent ("firstclear");
				GameCtrlManager.manager.SaveHumanClear();
				Singleton<Plugins>.Inst.PlayService.ReportAchievement (PluginPlayService.Achievements.ChickLVC);
				break;
			case MASTER_MODE.ALIEN:
				Partytrack.sendEvent ("secondclear");
				GameCtrlManager.manager.SaveAlienClear();
				Singleton<Plugins>.Inst.PlayService.ReportAchievement (PluginPlayService.Achievements.HumanLVC);
				break;
			case MASTER_MODE.GOD:
				Partytrack.sendEvent ("thirdclear");
				GameCtrlManager.manager.SaveGodClear();
				Singleton<Plugins>.Inst.PlayService.ReportAchievement (PluginPlayService.Achievements.SuperLVC);
				break;
			}
			UIManager.Manager.topMenuWindow.EndGame ();
			GameInstanse.Instance.isPause = false;
			GameInstanse.Instance.state = GAME_STATE.GAME_WAITING;
			UIManager.manager.OnBack ();
		}
		else if(mastercount == 1)
		{
			UIManager.manager.OnBack ();
		}
		else
		{
			// From stage 2 on, every fifth failure shows an interstitial unless isADS is set;
			// isapplicationpause is raised before the ad takes focus.
			SoundManager.manager.SetSound (SOUND.Fail);
			failCount = failCount + 1;
			if(failCount > 4 && GameInstanse.Instance.isADS == false)
			{
				failCount = 0;
				GameInstanse.Instance.isapplicationpause = true;
                Singleton<Plugins>.Inst.AdMob.ShowInterstitial ();
            }
		}
		// Both delegates are removed before one is added, so repeated enables never leave two
		// handlers on the button.
		if(CoinReliveButton.onClick.Contains (MasterCoinRelive))
		{
			CoinReliveButton.onClick.Remove (MasterCoinRelive);
		}
		if(CoinReliveButton.onClick.Contains (MasterVideoRelive))
		{
			CoinReliveButton.onClick.Remove (MasterVideoRelive);
		}
		// HUMAN always offers the coin revive with no counter. ALIEN switches to video once
		// maxrelivecount passes 19 and closes at MAX_RELIVE_ALIEN; GOD switches after 4 and closes
		// at MAX_RELIVE_SUPER.
		switch(GameInstanse.Instance.master_mode)
		{
		case MASTER_MODE.HUMAN:
			CoinReliveButton.onClick.Add (MasterCoinRelive);
			videogo.SetActive(false);
			ReliveCountLabel.text = string.Empty;
			break;
		case MASTER_MODE.ALIEN:
			if(GameInstanse.Instance.maxrelivecount >= GameDefine.MAX_RELIVE_ALIEN)
			{
				UIManager.manager.OnBack ();
			}
			else
			{
				ReliveCountLabel.text = string.Format("{0} / {1}", GameInstanse.Instance.maxrelivecount, GameDefine.MAX_RELIVE_ALIEN);
				
			if(GameInstanse.Instance.maxrelivecount > 19)
			{
				videogo.SetActive(true);
				CoinReliveButton.onClick.Add (MasterVideoRelive);
			}
			else
			{
				videogo.SetActive(false);
				CoinReliveButton.onClick.Add (MasterCoinRelive);
			}
			}
			break;
		case MASTER_MODE.GOD:
			if(GameInstanse.Instance.maxrelivecount >= GameDefine.MAX_RELIVE_SUPER)
			{
				UIManager.manager.OnBack ();
			}
			else
			{
				// The GOD label counts masterrelivecount, which free revives don't raise, while
				// the limit checks maxrelivecount.
				ReliveCountLabel.text = string.Format("{0} / {1}", GameInstanse.Instance.masterrelivecount, GameDefine.MAX_RELIVE_SUPER);
				
			if(GameInstanse.Instance.maxrelivecount > 4)
			{
				videogo.SetActive(true);
				// The gold label sits at x -130 when the video icon shows and at -110 when it
				// doesn't.
				goldTF.localPosition = new Vector3(-130f, -5f, 0f);
				CoinReliveButton.onClick.Add (MasterVideoRelive);
			}
			else
			{
				videogo.SetActive(false);
					goldTF.localPosition = new Vector3(-110f, -5f, 0f);
				CoinReliveButton.onClick.Add (MasterCoinRelive);
			}
			}
			break;
		}
	}
	
	/// <summary>
	/// Vungle end handler for a video revive; it unsubscribes itself first so one ad grants one
	/// revive, then applies the same state as relivebutton.
	/// </summary>
	public void VungleVideorelive()
	{
		UIManager.manager.buttonxWindow.gameObject.SetActive (true);
		Vungle.onAdEndedEvent -= VungleVideorelive;
		GameInstanse.Instance.isrelive =  true;
		// relivespeedcount is capped at 3; relivespeed is 0.72 for ALIEN and 0.82 for the other
		// modes.
		if(GameInstanse.Instance.relivespeedcount < 3)
			GameInstanse.Instance.relivespeedcount++;
		switch(GameInstanse.Instance.master_mode)
			{
			case MASTER_MODE.ALIEN:
				Debug.Log("1");
				GameInstanse.Instance.relivespeed = 0.72f;
				break;
			case MASTER_MODE.HUMAN:
			case MASTER_MODE.GOD:
				GameInstanse.Instance.relivespeed = 0.82f;
				break;
			}
		GameInstanse.Instance.isrelivescore = true;
		Invoke("statecount", 1.5f);
	}
	/// <summary>
	/// Tries Vungle first, then the Unity Ads rewardedVideoZone with videogift = 1 so
	/// HandleShowResult grants the revive; with neither ready it shows a system popup and changes
	/// nothing.
	/// </summary>
	public void MasterVideorelive()
	{
		switch(GameInstanse.Instance.master_mode)
		{
		case MASTER_MODE.HUMAN:
			Partytrack.sendEvent ("ChickModerelive");
			break;
		case MASTER_MODE.ALIEN:
			Partytrack.sendEvent ("HumanModerelive");
			break;
		case MASTER_MODE.GOD:
			Partytrack.sendEvent ("GodModerelive");
			break;
		}
		Partytrack.sendEvent ("Videorelive");
		
		if (Vungle.isAdvertAvailable()) {
			
			Vungle.onAdEndedEvent += VungleVideorelive;
			GameInstanse.Instance.isapplicationpause = true;
			Vungle.playAd( false, string.Empty, 6 );
		}else if(UnityEngine.Advertisements.Advertisement.isReady ("rewardedVideoZone"))
		{
			videogift = 1;
			string zoneID = "rewardedVideoZone";
			
			
			
			UnityEngine.Advertisements.ShowOptions options = new UnityEngine.Advertisements.ShowOptions {
				resultCallback = HandleShowResult
			};
			GameInstanse.Instance.isapplicationpause = true;
			
			UnityEngine.Advertisements.Advertisement.Show (zoneID, options);
		}
		else
		{
			UIManager.manager.ShowSytemPopupString(StringDataManager.Manager.menuStringData[83]);
		}
	}

	/// <summary>
	/// Cancels a pending statecount, so closing within 1.5 s of a revive doesn't start the count
	/// afterwards, and hides the buttonx window the revive opened.
	/// </summary>
	void OnDisable()
	{
		CancelInvoke ("statecount");
		UIManager.manager.buttonxWindow.gameObject.SetActive (false);

	}
	public void relivebutton()
	{
		// Speed state changes only when the player can afford the revive.
		if(GameInstanse.Instance.currentGold >= reliveCost)
		{
		GameInstanse.Instance.isrelive =  true;
		if(GameInstanse.Instance.relivespeedcount < 3)
			GameInstanse.Instance.relivespeedcount++;
			switch(GameInstanse.Instance.master_mode)
			{
				case MASTER_MODE.ALIEN:
					GameInstanse.Instance.relivespeed = 0.72f;
					break;
				case MASTER_MODE.HUMAN:
				case MASTER_MODE.GOD:
					GameInstanse.Instance.relivespeed = 0.82f;
					break;
			}
			UIManager.manager.buttonxWindow.gameObject.SetActive (true);
			// SaveAddGold takes a negative amount to deduct the cost; the tween then shows the
			// cost at the top menu.
			GameCtrlManager.manager.SaveAddGold (reliveCost * -1);
			UIManager.manager.topMenuWindow.CenterSetTweenGold (reliveCost, false, new Vector3( -125f, 20f, 0f), new Vector3(-125f, 60f, 0f) );
			EventManager.Manager.Refresh ();
			GameInstanse.Instance.isrelivescore = true;
			Invoke("statecount", 1.5f);
			switch(GameInstanse.Instance.master_mode)
			{
			case MASTER_MODE.HUMAN:
				Partytrack.sendEvent ("ChickModerelive");
				break;
			case MASTER_MODE.ALIEN:
				Partytrack.sendEvent ("HumanModerelive");
				break;
			case MASTER_MODE.GOD:
				Partytrack.sendEvent ("GodModerelive");
				break;
			}
			
			
		} 
		else
		{
			UIManager.manager.Onnomoney ();
		}
	}
	/// <summary>
	/// Finishes a revive: a free one only clears isfree, a paid one raises masterrelivecount, and
	/// maxrelivecount, which prices the next revive, always rises by one before GAME_COUNT.
	/// </summary>
	void statecount()
	{
		
		UIManager.manager.buttonxWindow.gameObject.SetActive (false);
		UIManager.manager.topMenuWindow.destorybrickgo.SetActive(false);
		if(isfree)
		{
			isfree = false;
		}
		else
		{
			GameInstanse.Instance.masterrelivecount = GameInstanse.Instance.masterrelivecount + 1;
		}
		UIManager.manager.ADWindow.gameObject.SetActive(false);
		GameInstanse.Instance.maxrelivecount =  GameInstanse.Instance.maxrelivecount + 1;
		GameInstanse.Instance.state = GAME_STATE.GAME_COUNT;
	}
	/// <summary>
	/// Coin bonus by video, allowed only while RankServer's IsAdshow allows it; setadtime starts
	/// the cooldown Update shows, and videogift = 3 marks a Unity ad as a coin reward.
	/// </summary>
	public void video()
	{
		
        if (Singleton<RankServer>.Inst.IsAdshow())
        {
        switch(GameInstanse.Instance.master_mode)
        {
        case MASTER_MODE.HUMAN:
            Partytrack.sendEvent ("ChickModerelive");
            break;
        case MASTER_MODE.ALIEN:
            Partytrack.sendEvent ("HumanModerelive");
            break;
        case MASTER_MODE.GOD:
            Partytrack.sendEvent ("GodModerelive");
            break;
        }
        Partytrack.sendEvent ("Videorelive");
		if (Vungle.isAdvertAvailable()) {
			Singleton<RankServer>.Inst.setadtime();
            Vungle.onAdEndedEvent += Vunglebonus;
			GameInstanse.Instance.isapplicationpause = true;
			Vungle.playAd( false, string.Empty, 6 );
		}
		else if(UnityEngine.Advertisements.Advertisement.isReady ("rewardedVideoZone"))
		{
			Singleton<RankServer>.Inst.setadtime();
			videogift = 3;
			string zoneID = "rewardedVideoZone";
			UnityEngine.Advertisements.ShowOptions options = new UnityEngine.Advertisements.ShowOptions {
				resultCallback = HandleShowResult
			};
			GameInstanse.Instance.isapplicationpause = true;
			
			UnityEngine.Advertisements.Advertisement.Show (zoneID, options);
		}
		else
		{
			UIManager.manager.ShowSytemPopupString(StringDataManager.Manager.menuStringData[83]);
		}
        }

	}

	/// <summary>
	/// Unsubscribes itself and pays videocoin, the amount set for the mode on enable.
	/// </summary>
	public void Vunglebonus()
	{

		Vungle.onAdEndedEvent -= Vunglebonus;
		GameCtrlManager.manager.SaveAddGold (videocoin);
		UIManager.manager.Ontimegift (Onitemgift.coin, videocoin);
		
	}

	/// <summary>
	/// Declining the revive clears all revive state before closing.
	/// </summary>
	public void PopupOnRetry()
	{
		GameInstanse.Instance.isrelive = false;
		GameInstanse.Instance.relivespeedcount = 0;
		GameInstanse.Instance.masterrelivecount = 0;
		UIManager.manager.OnBack ();
	}
	
	/// <summary>
	/// With time left, getAdtime's seconds render as h:mm:ss; e.g. 3725 gives min 62.08 and sec 5,
	/// then hr 1.03 and min 2.08, shown as 01:02:05. A negative value empties the label and toggles
	/// Mvideogo every 0.5 s.
	/// </summary>
	void Update () {
		ftime = ftime + Time.deltaTime;
		sec = Singleton<RankServer>.Inst.getAdtime();
		if(sec >= 0)
		{

			if(Mvideogo.activeSelf)
			{
				Mvideogo.SetActive(false);
			}
			
			min = sec / 60f;
			sec = sec % 60f;
			hr = min / 60f;
			min = min % 60f;
			System.TimeSpan ts = new System.TimeSpan((int)hr, (int)min, (int)sec);
			time.text = ts.ToString();
		}
		else
		{
			time.text = string.Empty;
			if(ftime > 0.5f)
			{
				ftime = 0;
				if(Mvideogo.activeSelf)
				{
					Mvideogo.SetActive(false);
				}
				else
				{
					Mvideogo.SetActive(true);
				}
			}
		}
	}

	/// <summary>
	/// Unity Ads callback for both video paths. Only Finished pays, chosen by videogift, which is
	/// then reset to 0 so a later callback pays nothing; Failed shows the same popup as an
	/// unavailable ad.
	/// </summary>
	private void HandleShowResult (UnityEngine.Advertisements.ShowResult result) {
		switch (result)
		{
		case UnityEngine.Advertisements.ShowResult.Finished:

			switch(videogift)
			{
			case 0:
				break;
			case 1:
				UIManager.manager.buttonxWindow.gameObject.SetActive (true);
				GameInstanse.Instance.isrelive =  true;
				if(GameInstanse.Instance.relivespeedcount < 3)
					GameInstanse.Instance.relivespeedcount++;
				switch(GameInstanse.Instance.master_mode)
				{
				case MASTER_MODE.ALIEN:
					GameInstanse.Instance.relivespeed = 0.72f;
					break;
				case MASTER_MODE.HUMAN:
				case MASTER_MODE.GOD:
					GameInstanse.Instance.relivespeed = 0.82f;
					break;
				}
				
				GameInstanse.Instance.isrelivescore = true;
				Invoke("statecount", 1.5f);
				break;
			case 3:
				GameCtrlManager.manager.SaveAddGold (videocoin);
				UIManager.manager.Ontimegift (Onitemgift.coin, videocoin);
				break;
			}
			videogift = 0;
			break;
		case UnityEngine.Advertisements.ShowResult.Skipped:
			// Do not reward the user for skipping the ad.
			break;
		case UnityEngine.Advertisements.ShowResult.Failed:
			UIManager.manager.ShowSytemPopupString(StringDataManager.Manager.menuStringData[83]);
			break;
		}
	}
}
