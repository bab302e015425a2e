using UnityEngine;

/// <summary>
/// Game-over popup for stage mode, twin of MasterModeResultWindowPopup: a coin or video revive
/// within the chapter's revive limit (Training table column 1), the ball slowed one step of the
/// speed tables a revive. A cleared chapter, a used-up limit or closing goes on to the result
/// window (GameManager.BackKeyUpdate, "StageModeResultWindowPopup").
/// </summary>
public class StageModeResultWindowPopup : MonoBehaviour {

	public UILabel stageno, ReliveCountLabel, Destorybricklabel, goldlabel;

	// Set once a revive is under way, so a second tap buys nothing more.
	[System.NonSerialized]
	public bool flag = false;
	int failCount, reliveCost;

	void OnEnable()
	{
		GameInstanse.Instance.backList.Add (gameObject);

		UIManager.manager.topmenuback ();
		UIManager.manager.topMenuWindow.destorybrickgo.SetActive(true);
		SoundManager.manager.SetGameSound (false);
		GameInstanse.Instance.backscore = GameInstanse.Instance.Score;
		flag = false;

		int chapter = GameInstanse.Instance.laststageid + 1;
		int limit = FileManager.Manager.stageinfo[chapter][1];
		stageno.text = string.Format("CHAPTER {0}", chapter);
		Destorybricklabel.text = GameInstanse.Instance.destoryblockcount.ToString ();

		if(UIManager.manager.stageModeResultWindow.isClear || GameInstanse.Instance.stagerelivecount >= limit)
		{
			UIManager.manager.OnBack ();
			return;
		}

		SoundManager.manager.SetSound (SOUND.Fail);
		failCount = failCount + 1;
		// As in master mode, every fifth failure shows an interstitial unless no-ads is bought.
		if(failCount > 4 && GameInstanse.Instance.isADS == false)
		{
			failCount = 0;
			GameInstanse.Instance.isapplicationpause = true;
			Singleton<Plugins>.Inst.AdMob.ShowInterstitial ();
		}

		// Paid revives cost 100 more each; video revives (giftrelive) don't raise the cost.
		reliveCost = 100 * (GameInstanse.Instance.stagerelivecount - GameInstanse.Instance.giftrelive + 1);
		goldlabel.text = reliveCost.ToString();
		ReliveCountLabel.text = string.Format("{0} / {1}", GameInstanse.Instance.stagerelivecount, limit);
	}

	void OnDisable()
	{
		CancelInvoke ("statecount");
		UIManager.manager.buttonxWindow.gameObject.SetActive (false);
	}

	public void relivebutton()
	{
		if(flag) return;
		if(GameInstanse.Instance.currentGold >= reliveCost)
		{
			GameCtrlManager.manager.SaveAddGold (reliveCost * -1);
			UIManager.manager.topMenuWindow.CenterSetTweenGold (reliveCost, false, new Vector3( -125f, 20f, 0f), new Vector3(-125f, 60f, 0f) );
			EventManager.Manager.Refresh ();
			Partytrack.sendEvent ("stagemoderelive" + (GameInstanse.Instance.laststageid + 1));
			relive ();
		}
		else
		{
			UIManager.manager.Onnomoney ();
		}
	}

	public void Videorelive()
	{
		if(flag) return;
		Partytrack.sendEvent ("Videorelive");
		if (Vungle.isAdvertAvailable()) {
			Vungle.onAdEndedEvent += VungleVideorelive;
			GameInstanse.Instance.isapplicationpause = true;
			Vungle.playAd( false, string.Empty, 6 );
		}
		else if(UnityEngine.Advertisements.Advertisement.isReady ("rewardedVideoZone"))
		{
			UnityEngine.Advertisements.ShowOptions options = new UnityEngine.Advertisements.ShowOptions {
				resultCallback = HandleShowResult
			};
			GameInstanse.Instance.isapplicationpause = true;
			UnityEngine.Advertisements.Advertisement.Show ("rewardedVideoZone", options);
		}
		else
		{
			UIManager.manager.ShowSytemPopupString(StringDataManager.Manager.menuStringData[83]);
		}
	}

	public void VungleVideorelive()
	{
		// Unsubscribed on the first end event so one ad grants one revive.
		Vungle.onAdEndedEvent -= VungleVideorelive;
		GameInstanse.Instance.giftrelive++;
		relive ();
	}

	private void HandleShowResult (UnityEngine.Advertisements.ShowResult result) {
		switch (result)
		{
		case UnityEngine.Advertisements.ShowResult.Finished:
			GameInstanse.Instance.giftrelive++;
			relive ();
			break;
		case UnityEngine.Advertisements.ShowResult.Skipped:
			break;
		case UnityEngine.Advertisements.ShowResult.Failed:
			UIManager.manager.ShowSytemPopupString(StringDataManager.Manager.menuStringData[83]);
			break;
		}
	}

	/// <summary>
	/// One step slower from the chapter's speed table (GameManager.GameClearState steps it back a
	/// clear at a time); the score before dying comes back at the start (isrelivescore).
	/// </summary>
	void relive()
	{
		flag = true;
		UIManager.manager.buttonxWindow.gameObject.SetActive (true);
		GameInstanse.Instance.isrelive = true;
		if(GameInstanse.Instance.relivespeedcount < 3)
			GameInstanse.Instance.relivespeedcount++;
		int chapter = GameInstanse.Instance.laststageid + 1;
		int count = GameInstanse.Instance.relivespeedcount;
		if (chapter < 41) {
			GameInstanse.Instance.relivespeed = GameInstanse.Instance.speed[count];
		} else if (chapter < 71) {
			GameInstanse.Instance.relivespeed = GameInstanse.Instance.speed1[count];
		} else {
			GameInstanse.Instance.relivespeed = 0.82f;
		}
		GameInstanse.Instance.isrelivescore = true;
		Invoke("statecount", 1.5f);
	}

	/// <summary>
	/// Runs 1.5s after a revive: it counts the revive and replays the stage through the countdown.
	/// </summary>
	void statecount()
	{
		UIManager.manager.buttonxWindow.gameObject.SetActive (false);
		UIManager.manager.topMenuWindow.destorybrickgo.SetActive(false);
		GameInstanse.Instance.stagerelivecount++;
		UIManager.manager.ADWindow.gameObject.SetActive(false);
		GameInstanse.Instance.state = GAME_STATE.GAME_COUNT;
	}

	public void PopupOnRetry()
	{
		GameInstanse.Instance.isrelive = false;
		GameInstanse.Instance.relivespeedcount = 0;
		UIManager.manager.OnBack ();
	}
}
