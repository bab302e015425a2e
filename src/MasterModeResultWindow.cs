/*
 * Shows the master-mode result when its object is enabled. It adds the mode bonus to the shared
 * score, moves the score, stage count and relive counters out of GameInstanse.Instance and resets
 * them, saves a new agility high score, maps the score to an agility rank and reports matching
 * achievements. Timed Invoke calls then stage the animations: the textbox fades in at once, the
 * agility sprite slides in at 0.5 s and out 3 s later, the textbox fades out at 1.5 s, the level
 * badge appears at 2 s, and the ad window may open at 2.5 s. OnRetry either returns to master
 * selection after a stage-50 clear or rebuilds stage 1 and sets the game to counting.
 * OnApplicationPause pays a 5000-gold share reward when the app returns more than six seconds
 * after a share, while the saved share count is below three.
 */
using UnityEngine;
using System.Collections;
public class MasterModeResultWindow : MonoBehaviour {

	public AudioClip masterclear;
	public AudioClip masterclearbest;
	public AudioClip screenshotsound;
	public GameObject newrank;
	public GameObject agilitysprite;
	public GameObject LevelGO;
	public GameObject textboxGO;
	
	/// <summary>
	/// agility 성적 표시 애니메이션
	/// </summary>
	public TweenPosition agilityspriteTP;
	public TweenPosition LevelTP;
	
	public TweenAlpha agilityspriteTA;
	public TweenAlpha LevelTA;
	public TweenAlpha TextBoxTA;

	public TweenScale LevelTS;

	public UILabel scoreLabel;
	public UILabel bestScoreLabel;
	public UILabel stage;
	public UILabel title;
	public UILabel agilityLabel;
	public UILabel LevelLabel;
	public TweenScale TweenScaleNew;
	bool isclose = false;
	bool isvideo = false;
	/// <summary>
	/// Taken from ismasterclear on enable, and that shared flag is then cleared, so each clear is
	/// seen by one result window only.
	/// </summary>
	public bool isclear;
	/// <summary>
	/// Copied from mastermodecount on enable, before that is reset to 1; OnRetry compares it with
	/// 50 to detect a full clear.
	/// </summary>
	public int MasterClearCount;
	 public UITexture texture;
     public GameObject screenshot, Screenshotwhite;
	 public GameObject sharerebone;
	 public Camera Screencamera;
	 public Transform screenx, screeny;
     public TweenPosition screenshotTp;
	 float time = 0;
	bool fadgift = false, fadlottery = false;
	bool flag = false;
	/// <summary>
	/// Set by twitter; cleared by the next pause or by OnScreenShotClose, whichever comes first.
	/// </summary>
	bool isscreenshot = false;

		/// <summary>
		/// Agility rank thresholds in ascending order; the rank index is the highest threshold the
		/// score reaches.
		/// </summary>
		private int[] m_mentno = new int[]{0, 50, 100, 150, 300, 450, 600, 750, 900, 1050, 1200, 1500, 1600, 1800, 2100, 2500, 3000, 3600, 4000, 4500, 5000, 5700, 6400, 7100, 7800, 8500, 9200, 10000, 11000, 11500, 12000};

	private void Awake()
	{
		reset();
	}
	/// <summary>
	/// init 값 reset
	/// </summary>
	public void reset()
	{
		isclear = false;
		MasterClearCount = 0;
	}

	void OnEnable()
	{
        Invoke("ADWINDOW", 2.5f);
		Invoke("Onagilitysprite", 0.5f);
		Invoke ("OnAgilityLevel", 1.5f);
		// Every piece animated later starts hidden, so each enable replays the sequence from the
		// start.
		screenshot.SetActive(false);
        Screenshotwhite.SetActive(false);

		agilitysprite.SetActive(false);
		agilityspriteTA.enabled = false;
		agilityspriteTP.enabled = false;
		LevelTS.enabled = false;
		newrank.SetActive (false);
		LevelGO.SetActive(false);
		TweenScaleNew.enabled = true;
		TweenScaleNew.ResetToBeginning ();
		setTextbox ();
		// reset runs before isclear is read from GameInstanse, so the value from a previous
		// showing never lingers.
		reset ();
		UIManager.manager.topmenuback ();
		// Both relive counters start from zero for the next run; the popup prices revives from
		// maxrelivecount.
		GameInstanse.Instance.masterrelivecount = 0;
		GameInstanse.Instance.maxrelivecount = 0;

		isclear =	GameInstanse.Instance.ismasterclear;
			GameInstanse.Instance.ismasterclear = false;

		title.text = StringDataManager.Manager.menuStringData[148];
		GameInstanse.Instance.backList.Add (gameObject);
		// The bonus is added before the score is submitted and read, so the shown score, the
		// high-score check and the rank all include it; HUMAN gets none.
		switch(GameInstanse.Instance.master_mode)
		{
		case MASTER_MODE.HUMAN:
			break;
		case MASTER_MODE.ALIEN:
			GameInstanse.Instance.Score += GameDefine.ALIENMODE_BONUS;
			break;
		case MASTER_MODE.GOD:
			GameInstanse.Instance.Score += GameDefine.GODMODE_BONUS;
			break;
		}
		// Called while Score still holds the bonus total, before the next lines zero it.
		Singleton<Plugins>.Inst.PlayService.AgilitySubmitScore();
		int score;
		score = GameInstanse.Instance.Score;
		GameInstanse.Instance.Score = 0;
		// The stage label shows the stage reached, then mastermodecount goes back to 1, the stage
		// a new run starts on.
		MasterClearCount = GameInstanse.Instance.mastermodecount;
		GameInstanse.Instance.mastermodecount = 1;
		stage.text = string.Format("{0}: {1}",StringDataManager.Manager.menuStringData[32], MasterClearCount);
		scoreLabel.text = string.Format("{0}", score);

		// Strictly greater, so tying the best score plays the normal sound and shows no new-rank
		// badge; the badge appears 1.5 s later through delaynewrank.
		if(score > GameInstanse.Instance.AgilityHighScore)
		{
			Invoke("delaynewrank", 1.5f);
			GameInstanse.Instance.AgilityHighScore = score;
			GameCtrlManager.manager.SaveAgilityHighScore ();
			SoundManager.manager.PlayOneShot(masterclearbest);
		}
		else
		{
			SoundManager.manager.PlayOneShot(masterclear);
		}

		bestScoreLabel.text = string.Format("{0}", GameInstanse.Instance.AgilityHighScore);

		int agilityRank = 0;
		// Stops at the first threshold above the score. For example a score of 1300 passes 1200,
		// fails 1500 and gives the rank 1200.
		for(int i = 0; i < m_mentno.Length; ++i)
		{
			if(score >= m_mentno[i])
				agilityRank = m_mentno[i];
			else
				break;
		}
		// Only these seven ranks report an achievement, and only on an exact match; e.g. a score
		// of 1300 ranks 1200 and reports Agility02, but 1600 ranks 1600 and reports nothing.
		switch(agilityRank)
		{
		case 150:			
			Singleton<Plugins>.Inst.PlayService.ReportAchievement (PluginPlayService.Achievements.Agility01);
			break;
		case 1200:
			Singleton<Plugins>.Inst.PlayService.ReportAchievement (PluginPlayService.Achievements.Agility02);
			break;
		case 3000:
            Singleton<Plugins>.Inst.PlayService.ReportAchievement (PluginPlayService.Achievements.Agility03);
			break;
		case 5000:
            Singleton<Plugins>.Inst.PlayService.ReportAchievement (PluginPlayService.Achievements.Agility04);
			break;
		case 8500:
            Singleton<Plugins>.Inst.PlayService.ReportAchievement (PluginPlayService.Achievements.Agility05);
			break;
		case 10000:
			Singleton<Plugins>.Inst.PlayService.ReportAchievement (PluginPlayService.Achievements.Agility06);
			break;
		case 12000:
			Singleton<Plugins>.Inst.PlayService.ReportAchievement (PluginPlayService.Achievements.Agility07);
			break;
        }

		// Agility holds the threshold value itself, not its position, so agilityment and
		// agilitylevel must be indexable by values up to 12000.
		GameInstanse.Instance.Agility = agilityRank;

		agilityLabel.text = StringDataManager.Manager.agilityment [GameInstanse.Instance.Agility];
		LevelLabel.text = StringDataManager.Manager.agilitylevel [GameInstanse.Instance.Agility] + StringDataManager.Manager.menuStringData [155];

        //sharecount 
        if (GameInstanse.Instance.sharecount < 3)
        {
			sharerebone.SetActive(true);
        }
		else
		{
			sharerebone.SetActive(false);
		}
	}

	/// <summary>
	/// Fades the textbox out over 0.2 s and brings in the level badge 0.5 s later, so the two don't
	/// overlap.
	/// </summary>
	public void OnAgilityLevel()
	{
		setTextboxhide ();
		Invoke ("OnLevel", 0.5f);

	}

	public void OnLevel()
	{
		setLevel ();
	}

	public void Onagilitysprite()
	{
		setAgility ();
	}

    /// <summary>
    /// Checks state again because the window may have closed or the game moved on during the 2.5 s
    /// delay.
    /// </summary>
    public void ADWINDOW()
    {
       
            if (GameInstanse.Instance.state == GAME_STATE.GAME_WAITING && gameObject.activeSelf)
            {
                UIManager.manager.ADWindow.gameObject.SetActive(true);
            }
       

    }

    /// <summary>
    /// Restores the top menu that OnEnable switched with topmenuback.
    /// </summary>
    void OnDisable()
	{
		UIManager.manager.topmenumenu ();
	}
	public void delaynewrank()
	{
		// Guards against the window closing during the 1.5 s delay.
		if(gameObject.activeSelf)
			newrank.SetActive (true);
	}

	public void OnHome()
	{
		// Revive state is cleared before going home so the next run starts without relive speed.
		GameInstanse.Instance.isrelive = false;
		GameInstanse.Instance.relivespeedcount = 0;
		UIManager.Manager.OnHome ();
	}

	public void OnRetry()
	{
		UIManager.manager.topMenuWindow.destorybrickgo.SetActive(false);
		GameInstanse.Instance.maxrelivecount = 0;
		UIManager.manager.gameTopMenuWindow.SetMasterScore (0);

		// After a stage-50 clear the player goes back to master selection instead of replaying;
		// the clear state is reset first, so a later retry takes the normal path.
		if(isclear && MasterClearCount == 50)
		{
			
			isclear = false;
			MasterClearCount = 0;

			UIManager.Manager.WindowVisible (false);
		  	gameObject.SetActive (false);
			UIManager.Manager.startWindow.SetActive (true);
			GameInstanse.Instance.state = GAME_STATE.GAME_WAITING;
			GameInstanse.Instance.gameMode = GAME_MODE.MASTER;	
			UIManager.manager.ADWindow.gameObject.SetActive(false);
			UIManager.manager.OnSelectMaster ();
			
		}
		else
		{
			Partytrack.sendEvent("videoball");
			GameInstanse.Instance.isrelive =false;
			GameInstanse.Instance.relivespeedcount = 0;
			UIManager.manager.ADWindow.gameObject.SetActive(false);
			GlobalFunction.setRandomstage();
			
			// Reads ball_table and skips the first line and the last split piece, matching column
			// 1 against selectPongID; int.Parse throws on a non-numeric field.
			string ballTable = FileManager.Manager.LoadFileToString(FileManager.Manager.GetDataPath(FILE_TYPE.DATA, "ball_table" ));
			string[] lines = ballTable.Split ('\n');
			string[] fields = null;
			string[] selectedRow = null; 
			for(int j = 1; j< lines.Length-1; j++)
			{
				fields = lines[j].Split (',');
				if(int.Parse (fields[1]) == int.Parse(GameInstanse.Instance.selectPongID))
				{
					selectedRow = lines[j].Split (',');
					break;
				}
			}

			// Retry always restarts at stage 1: stageList index 0 names the stage file whose
			// bricks fill brickString.
			GameInstanse.Instance.mastermodecount = 1;
			UIManager.manager.gameTopMenuWindow.setMaster("1");
			
	        GameInstanse.Instance.stageNumber = GameInstanse.Instance.stageList[GameInstanse.Instance.mastermodecount-1];
	        

			
			GameInstanse.Instance.brickString = FileManager.Manager.LoadFileToString(FileManager.Manager.GetDataPath(FILE_TYPE.MASTER, GameInstanse.Instance.stageNumber.ToString()));
			// GAME_COUNT is set last, after brickString is ready, to start the countdown for the
			// new stage.
			GameInstanse.Instance.state = GAME_STATE.GAME_COUNT;

		}

	}

	/// <summary>
	/// Marks that a share was started, so the next pause stamps the time OnApplicationPause later
	/// checks for the reward.
	/// </summary>
	public void twitter()
	{
		isscreenshot = true;
        GameInstanse.Instance.facebookposition = facebookposition.MasterModeResultWindow;
        Singleton<Plugins>.Inst.Social.FBPostMessage ();
    }
    /// <summary>
    /// Waits for the end of the frame so it is fully rendered before ReadPixels copies the region
    /// between the markers. The y terms reduce to y1 = pos2.y and y2 = pos1.y, so screenx is the
    /// upper-left corner and screeny the lower-right; e.g. pos1 (100, 600) and pos2 (500, 200) give
    /// a 400×400 rect at (100, 200).
    /// </summary>
    IEnumerator WaitScreenshot()
    {
		yield return new WaitForEndOfFrame();
        screenshotTp.enabled = true;
        screenshotTp.ResetToBeginning();
        Vector3 pos1 = Screencamera.WorldToScreenPoint(screenx.position);
        Vector3 pos2 = Screencamera.WorldToScreenPoint(screeny.position);
        int x1 = (int)pos1.x;
        int y1 = Screen.height - (Screen.height - (int)pos2.y);
        int x2 = (int)pos2.x;
        int y2 = Screen.height - (Screen.height - (int)pos1.y);
        int w = x2 - x1;
        int h = y2 - y1;
        Texture2D Texs = new Texture2D(w, h, TextureFormat.RGB24, false);
        Texs.ReadPixels(new Rect(x1, y1, w, h), 0, 0);
        Texs.Apply();
       
		Screenshotwhite.SetActive (false);




		// The same texture goes to the social plugin for posting and to the preview shown here.
		Singleton<Plugins>.Inst.Social.tex = Texs;
		
		texture.mainTexture = Texs;
        screenshot.SetActive(true);
        GameInstanse.Instance.facebookposition = facebookposition.MasterModeResultWindow;
        Singleton<Plugins>.Inst.Social.FBPostMessage();
    }

	/// <summary>
	/// Treats closing the preview like leaving the app, so a started share gets its time stamped.
	/// </summary>
	public void OnScreenShotClose()
	{
		OnApplicationPause(true);
	}

	/// <summary>
	/// Unity calls this with true when the app goes to the background and with false when it
	/// returns; the return is what pays the share reward.
	/// </summary>
	void OnApplicationPause(bool paused){
		
		if(paused){
			// Only a leave that follows a share stamps the time.
			if(isscreenshot)
			{
				isscreenshot = false;
				PlayerPrefs.SetString("screenshottime", System.DateTime.Now.ToString());
			}
			
		}
		else{
			
			if(PlayerPrefs.HasKey("screenshottime"))
			{
				string savedTime = 	PlayerPrefs.GetString("screenshottime");
				if(savedTime.Length > 0)
				{
					// The stored time is cleared before the check, so one share pays at most once,
					// even when less than six seconds passed.
					PlayerPrefs.SetString("screenshottime", string.Empty);
					
					// The app must be away more than six seconds after the stamp: stamped at t, a
					// return at t+7 s pays, while t+5 s doesn't.
					System.TimeSpan timespan = new System.TimeSpan(0, 0, 6);
					System.DateTime rewardTime = System.DateTime.Parse(savedTime);
					rewardTime = rewardTime.Add(timespan);
					System.DateTime now = System.DateTime.Now;
					
					if(now > rewardTime)
					{
						// The share count is reloaded before the limit check, so the check uses
						// the saved value.
						GameCtrlManager.Manager.LoadShare();
						if(GameInstanse.Instance.sharecount < 3)
						{
							GameInstanse.Instance.currentGold += 5000;
							GameCtrlManager.manager.SaveGold();
							GameInstanse.Instance.sharecount++;
							GameCtrlManager.manager.SaveShare ();
							if(GameInstanse.Instance.sharecount > 2)
							{
								sharerebone.SetActive(false);
							}
							UIManager.manager.Ontimegift(Onitemgift.coin, 5000);
							EventManager.Manager.Refresh ();
						}
						
						
					}
				}
				
			}
			
		}
	}










	/// <summary>
	/// Fades the textbox from 0 to 1 over 0.8 s; setTextboxhide drives the same tween back over 0.2
	/// s.
	/// </summary>
	public void setTextbox()
	{
		
		textboxGO.SetActive (true);
		TextBoxTA.ResetToBeginning ();
		TextBoxTA.duration = 0.8f;
		TextBoxTA.enabled = true;
		TextBoxTA.from =0f;
		TextBoxTA.to = 1f;
	}
	
	public void setTextboxhide()
	{
		
		textboxGO.SetActive (true);
		TextBoxTA.ResetToBeginning ();
		TextBoxTA.duration = 0.2f;
		TextBoxTA.enabled = true;
		TextBoxTA.from =1f;
		TextBoxTA.to = 0f;
	}

	/// <summary>
	/// Replays the level badge's alpha, scale and position tweens with their configured values.
	/// </summary>
	public void setLevel()
	{
		LevelGO.SetActive (true);
		LevelTA.ResetToBeginning ();
		LevelTA.enabled = true;
		LevelTS.ResetToBeginning ();
		LevelTS.enabled = true;
		LevelTP.ResetToBeginning ();
		LevelTP.enabled = true;
	}
	
	/// <summary>
	/// Slides the sprite from y -700 to -200 over 0.6 s while fading it in, then schedules the hide
	/// 3 s later; CancelInvoke stops repeated calls from stacking hides.
	/// </summary>
	public void setAgility()
	{	
		agilitysprite.SetActive (true);
		agilityspriteTP.from = new Vector3(0f, -700f, 0f);
		agilityspriteTP.to = new Vector3(0f, -200f, 0f);
		agilityspriteTA.from = 0f;
		agilityspriteTA.to = 1f;
		agilityspriteTP.duration =0.6f;
		agilityspriteTP.ResetToBeginning ();
		agilityspriteTP.enabled = true;
		agilityspriteTA.ResetToBeginning ();
		agilityspriteTA.enabled = true;
		CancelInvoke ("setAgilityhide");
		Invoke ("setAgilityhide", 3.0f);
	}
	/// <summary>
	/// Reverses the slide over 0.3 s back to -700 at alpha 0; the sprite stays active but
	/// transparent.
	/// </summary>
	public void setAgilityhide()
	{	
		agilitysprite.SetActive (true);
		agilityspriteTP.from = new Vector3(0f, -200f, 0f);
		agilityspriteTP.to = new Vector3(0f, -700f, 0f);
		agilityspriteTA.from = 1f;
		agilityspriteTA.to = 0f;
		agilityspriteTP.duration =0.3f;
		agilityspriteTP.ResetToBeginning ();
		agilityspriteTP.enabled = true;
		agilityspriteTA.ResetToBeginning ();
		agilityspriteTA.enabled = true;
	}
}
