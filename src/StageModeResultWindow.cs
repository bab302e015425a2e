/*
 * Builds and runs the stage-mode result screen that opens when a chapter attempt ends. OnEnable
 * picks the clear or fail layout from GameInstanse counters and FileManager.stageinfo. The
 * stageinfo row columns are read as: [0] stage count, [1] relive limit, [2] gift type, [3] ball
 * id, [4] coin amount and [5] map number. The buttons then start the next chapter or retry the
 * current one (Next and OnRetry share the same reset sequence), show an optional rewarded video
 * first, pay a share reward on return to the app, or offer a rotating ball for a video or a
 * purchase. Most state lives in the GameInstanse singleton, so values such as laststageid,
 * SwapADNo and StagePopup carry over between calls.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.Advertisements;

public class StageModeResultWindow : MonoBehaviour
{

	[NonSerialized]
	public bool isClear;
	
	public AudioClip clearClip3;
	public AudioClip failClip;
	public AudioClip screenshotsound;
	public UITexture texture;
	public GameObject[] star;
	public GameObject screenshot;
	public GameObject Screenshotwhite;
	public GameObject StageGAMEADD;
	public GameObject StageGetVideoButton;
	public GameObject StageGetCashButton;
	public GameObject ballgo;
	public GameObject boxgo;
	public GameObject nboxgo;
	public GameObject reward;
	public GameObject store;
	public GameObject firecracker;
	public GameObject FillSphere;
	public GameObject objFill;
	public GameObject percent;
	public GameObject objcompleteness;
	public GameObject MissionGiftgo;
	public GameObject sharerebone;
	public UIButton StageGAMEADDButton;
	public UISprite StageGAMEADDSprite;
	public Camera Screencamera;
	public Transform screenx;
	public Transform screeny;
	public TweenPosition screenshotTp;

	public TweenScale nextTS;
	public TweenScale TSfirecracker;
	public UISprite againbtn;
	public UIButton nextButton;
	public UILabel completeness;
	public UILabel bestcompleteness;
	public UILabel resultLabel;
	public UILabel masterclearstageno;
	public UILabel destorylabel;
	public UILabel[] ballability;
	public UILabel StageGAMEADDText;
	public UISprite Fill;

	/// <summary>
	/// Time accumulator for Update; reset to zero on every enable and after each fill step.
	/// </summary>
	private float time;

	private float hr;
	private float min;
	private float sec;
	
	/// <summary>
	/// Cleared stage count and chapter stage count, kept as floats so that Update and OnEnable get
	/// a fractional fill ratio rather than an integer division result.
	/// </summary>
	private float clearedStages;
	private float chapterStages;
	
	private float timetwo;
	private int stvideogift;
	
	/// <summary>
	/// Ball number of the offer currently shown, set by OnAdBall and read by the video and purchase
	/// handlers to know what to grant or buy.
	/// </summary>
	private int StageBallNo;

	private bool fadgift = false;
	private bool fadlottery = false;
	private bool bballgift = false;
	/// <summary>
	/// Each row is {ball number, offer type}. Type 1 is offered for a rewarded video, type 2 for a
	/// purchase. SwapADNo indexes the rows, and there are 16, so m_ADBALL.Length / 2 equals 16.
	/// </summary>
	private int[,] m_ADBALL = new int[,]{ {20,1},{22,1},{25,1},{35,1},{44,1},{48,1},{83,2}, {84, 2}, {55, 1}, {57, 1}, {63,1}, {65, 1}, {74,1}, {78, 1}, {83, 2}, {84, 2} };
	
	/// <summary>
	/// The delegates are created once and reused, so OnAdBall can find and remove these same
	/// instances with Contains and Remove before adding one back.
	/// </summary>
	EventDelegate StageGetVideoEvent = new EventDelegate();
	EventDelegate StageGetCashEvent = new EventDelegate();
	
	/// <summary>
	/// Binds both delegates by method name, so the offer button can be switched between the video
	/// and cash handlers without making new delegate objects.
	/// </summary>
	void Awake()
	{
		StageGetVideoEvent.Set(this, "StageGetVideoClick");
		StageGetCashEvent.Set(this, "StageGetCashClick");
	}
	
	public void stagemodeclearpopup()
	{
		UIManager.manager.stagemodeclearWindowpopup();
	}
	
	/// <summary>
	/// Runs every time the window is shown. It registers the window for back handling, schedules
	/// the ad window, then lays out either the clear branch or the fail branch, and ends by
	/// refreshing the ball offer.
	/// </summary>
	void OnEnable()
	{
		GameInstanse.Instance.backList.Add(this.gameObject);
		// ADWINDOW checks again whether the window is active and whether a share is in progress,
		// because either can change during these 2.5 seconds.
		Invoke("ADWINDOW", 2.5f);
		
		screenshot.SetActive(false);
		Screenshotwhite.SetActive(false);
		MissionGiftgo.SetActive(false);
		
		time = 0;
		stvideogift = 0;

		// laststageid is zero-based, so adding one gives the chapter number used to index
		// stageinfo.
		int chapter = GameInstanse.Instance.laststageid + 1;

		UIManager.manager.topmenuback();

		// The share reward button stays visible until three share rewards have been paid.
		if (GameInstanse.Instance.sharecount < 3) {
			sharerebone.SetActive(true);
		} else {
			sharerebone.SetActive(false);
		}
		
		// stagemodeclearcount starts at 1 in Next and OnRetry, so subtracting one gives the number
		// of stages cleared. For example, with 10 stages and a count of 7, the result shows 6 / 10
		// and the bar sits at 0.6. stageinfo[chapter][0] must be non-zero for the ratio to be a
		// number.
		chapterStages = FileManager.Manager.stageinfo[chapter][0];
		clearedStages = GameInstanse.Instance.stagemodeclearcount - 1;
		
		completeness.text = string.Format("{0} / {1}", (int)clearedStages, (int)chapterStages);
		// This sets the bar at once. Update only raises it in steps of 0.01 while it is below
		// clearedStages / chapterStages.
		Fill.fillAmount = clearedStages / chapterStages;
		store.SetActive(false);
		
		destorylabel.text = GameInstanse.Instance.destoryblockcount.ToString();
		Singleton<Plugins>.Inst.PlayService.DestorySubmitScore();

		int clearedCount = GameInstanse.Instance.stagemodeclearcount - 1;
		
		// The chapter counts as cleared only when every stage is done. For example, a count of 11
		// in a 10-stage chapter gives 10 cleared, which matches.
		if (clearedCount == (FileManager.Manager.stageinfo[chapter][0])) {
			GameInstanse.Instance.stagerelivecount = 0;
			GameInstanse.Instance.giftrelive = 0;
			Partytrack.sendEvent("stagemodeclear" + chapter);

			// StagePopup[0] queues the mission gift for clearshow, but only while this chapter's
			// one-time PlayerPrefs flag is still unset.
			if (PlayerPrefs.GetInt("Chapter" + chapter, 0) == 0) {
				GameInstanse.Instance.StagePopup[0] = true;
			}

			// Only star scores 1 to 3 set the star objects; any other score leaves them as they
			// were.
			StageSaveData stageSaveData = Singleton<StageSaveDataManager>.Inst.GetData(chapter);

			//별 갯수 세팅
			switch (stageSaveData.starScore) {
			case 1:
				star[0].SetActive(true);
				star[1].SetActive(false);
				star[2].SetActive(false);
				break;
			case 2:
				star[0].SetActive(true);
				star[1].SetActive(true);
				star[2].SetActive(false);
				break;
			case 3:
				star[0].SetActive(true);
				star[1].SetActive(true);
				star[2].SetActive(true);
				break;
			}
			
			// The retry button is dimmed (alpha 180) on a clear and shown fully opaque on a fail.
			againbtn.color = new Color32(255, 255, 255, 180);
			
			nextTS.enabled = true;
			nextTS.ResetToBeginning();
			SoundManager.manager.PlayOneShot(clearClip3);
			
			// When stagemodecount equals 185 the current chapter stays selected and a clear popup
			// follows 1.5 s later. CancelInvoke stops a second pending popup from stacking up.
			if (GameInstanse.Instance.stagemodecount == 185) {
				UIManager.Manager.selectWindow.Select(chapter);
				CancelInvoke("stagemodeclearpopup");
				Invoke("stagemodeclearpopup", 1.5f);
			}
			else {
				UIManager.Manager.selectWindow.Select(chapter + 1);
			}
			
			// The firecracker plays in two phases. It first grows from 0.1 to 1.5 over 0.4 s, then
			// firesrackerdelay restarts it 0.2 s later from 2 down to 1.
			TSfirecracker.duration = 0.4f;
			TSfirecracker.enabled = true;
			TSfirecracker.ResetToBeginning();
			TSfirecracker.from = new Vector2(0.1f, 0.1f);
			TSfirecracker.to = new Vector2(1.5f, 1.5f);
			firecracker.SetActive(true);
			Invoke("firesrackerdelay", 0.2f);
			
			FillSphere.SetActive(false);
			objFill.SetActive(false);
			percent.SetActive(false);
			
			resultLabel.text = string.Empty;
			bestcompleteness.text = string.Empty;
			objcompleteness.SetActive(false);
			
			// There is no next chapter once the last one is reached, so Next is disabled there.
			if (chapter >= GameDefine.STAGE_LENGTH) {
				nextButton.isEnabled = false;
			}
			else {
				nextButton.isEnabled = true;
			}
			
			// StagePopup[1] and StagePopup[2] are only set here for the listed chapters. clearshow
			// reads and clears them later.
			if (!GameInstanse.Instance.isclearcount) {
				if (chapter == 18 || chapter == 32 || chapter == 47) {
					GameInstanse.Instance.clearcount = 0;
					GameInstanse.Instance.StagePopup[1] = true;
				}
			}
			if (chapter == 15 || chapter == 25 || chapter == 35) {
				GameInstanse.Instance.StagePopup[2] = true;
			}
			
			masterclearstageno.text = string.Format("CHAPTER {0}", chapter);

		} else {
			// Fail layout: the same chapter stays selected and the completeness bar is shown.
			UIManager.Manager.selectWindow.Select(chapter);
			masterclearstageno.text = string.Empty;
			againbtn.color = new Color32(255, 255, 255, 255);
			nextTS.enabled = false;
			SoundManager.manager.PlayOneShot(failClip);
			objcompleteness.SetActive(true);
			firecracker.SetActive(false);
			
			FillSphere.SetActive(true);
			objFill.SetActive(true);
			percent.SetActive(true);

			// The relive counters are read and then reset together, so the next attempt starts
			// with none used.
			int usedRelives = GameInstanse.Instance.stagerelivecount;
			GameInstanse.Instance.stagerelivecount = 0;
			GameInstanse.Instance.giftrelive = 0;

			// When the used relives reach the chapter's limit in stageinfo[...][1], extra menu
			// text is appended to the chapter label.
			int reliveLimit = FileManager.Manager.stageinfo[GameInstanse.Instance.laststageid + 1][1];

			if (usedRelives >= reliveLimit) {
				resultLabel.text = string.Format("CHAPTER {0}{1}", chapter, StringDataManager.Manager.menuStringData[28]);
			}
			else {
				resultLabel.text = string.Format("CHAPTER {0}", chapter);
			}

			// After a fail, Next is only allowed when the following chapter has save data whose
			// stat is OPEN or CLEAR.
			StageSaveData nextstageCheck = Singleton<StageSaveDataManager>.Inst.GetData(chapter + 1);

			if (nextstageCheck == null) {
				nextButton.isEnabled = false;
			}
			else {
				if (nextstageCheck != null && (nextstageCheck.stat == (int)STAGE_STAT.OPEN || nextstageCheck.stat == (int)STAGE_STAT.CLEAR)) {
					nextButton.isEnabled = true;
				}
				else {
					nextButton.isEnabled = false;
				}
			}
		}

		OnAdBall();
	}

	void OnDisable()
	{
		GameInstanse.Instance.isscreenshot = false;
	}

	public void ADWINDOW()
	{
		// The ad window opens only while the game is waiting, this window is still active, and no
		// share is in progress.
		if (GameInstanse.Instance.state == GAME_STATE.GAME_WAITING && gameObject.activeSelf && !GameInstanse.Instance.isscreenshot) {
			UIManager.manager.ADWindow.gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Second phase of the firecracker tween. It is started by the Invoke in OnEnable after the
	/// first phase has begun.
	/// </summary>
	void firesrackerdelay()
	{
		TSfirecracker.from = new Vector2(2f, 2f);
		TSfirecracker.to = new Vector2(1f, 1f);
		TSfirecracker.ResetToBeginning();
		TSfirecracker.duration = 0.2f;
		TSfirecracker.enabled = true;
	}
	
	public void stadbutton()
	{ }

	/// <summary>
	/// Clears the relive state before handing over to the UI manager's home action.
	/// </summary>
	public void OnHome()
	{
		GameInstanse.Instance.relivespeedcount = 0;
		GameInstanse.Instance.isrelive = false;
		UIManager.Manager.OnHome();
	}
	
	/// <summary>
	/// Restarts the current chapter. It uses the same reset sequence as Next, except that
	/// laststageid is not advanced.
	/// </summary>
	public void OnRetry()
	{
		Partytrack.sendEvent("stagemoderetry" + (GameInstanse.Instance.laststageid + 1));
		
		UIManager.manager.topMenuWindow.destorybrickgo.SetActive(false);
		
		GameInstanse.Instance.relivespeedcount = 0;
		GameInstanse.Instance.isrelive = false;

		UIManager.manager.ADWindow.gameObject.SetActive(false);

		int chapter = GameInstanse.Instance.laststageid + 1;
		// Column 5 of the stageinfo row is the map number. Its MASTER data file is loaded into
		// brickString below.
		int mapno = FileManager.Manager.stageinfo[chapter][5];
		GameInstanse.Instance.stageNumber = mapno;
		
		// stagemodecount becomes one more than the total stages of all earlier chapters. For
		// example, if chapters 1 and 2 have 10 and 12 stages, chapter 3 starts at 23.
		int tempcount = 0;
		for (int i = 1; i < chapter; i++) {
			tempcount += FileManager.Manager.stageinfo[i][0];
		}
		
		GameInstanse.Instance.stagemodecount = (tempcount + 1);
		
		GameInstanse.Instance.clearcount = 0;
		GameInstanse.Instance.stagemodeclearcount = 1;
		GameInstanse.Instance.destoryblockcount = 0;
		GameInstanse.Instance.Score = 0;
		GameInstanse.Instance.resultScore = 0;

		UIManager.manager.Setprogress();
		
		EventManager.Manager.Refresh();
		
		GameInstanse.Instance.brickString
			= FileManager.Manager.LoadFileToString(FileManager.Manager.GetDataPath(FILE_TYPE.MASTER, mapno.ToString()));

		GameInstanse.Instance.state = GAME_STATE.GAME_COUNT;
	}

	/// <summary>
	/// Certain chapters show a video before moving on, unless isADS is set.
	/// </summary>
	public void OnNext()
	{
		int chapter = GameInstanse.Instance.laststageid + 1;
		// && binds tighter than ||, so this reads as (multiple of 10 and not 80) or 55, 65, 75 or
		// 79. For example, 40 and 79 match, while 80 and 41 do not.
		if (chapter % 10 == 0 && chapter != 80 || chapter == 55 || chapter == 65 || chapter == 75 || chapter == 79) {
			if (!GameInstanse.Instance.isADS) {
				UIManager.manager.OnNextvideo();
			}
			else {
				Next();
			}
		}
		else {
			Next();
		}
	}

	/// <summary>
	/// Tries the Vungle ad first, then the Unity Ads rewarded zone. If neither is ready it advances
	/// straight away, so the player is never stuck.
	/// </summary>
	public void NextVideo() {


		Partytrack.sendEvent("Videonext");

		// The handler is subscribed just before playing, and Vunglest removes it, so each ad end
		// triggers at most one Next.
		if (Vungle.isAdvertAvailable ()) {
			Partytrack.sendEvent(45727);
			Vungle.onAdEndedEvent += Vunglest;
			GameInstanse.Instance.isapplicationpause = true;
			Vungle.playAd(false, string.Empty, 6);
		}
		else if (Advertisement.isReady("rewardedVideoZone"))
		{
			Partytrack.sendEvent(45727);
			var options = new ShowOptions { resultCallback = stHandleShowResult };
			GameInstanse.Instance.isapplicationpause = true;
			Advertisement.Show("rewardedVideoZone", options);
		}   
		else {
			UIManager.manager.stageModeResultWindow.Next();
		}
	}

	/// <summary>
	/// Unsubscribes before advancing, so a later ad shown elsewhere does not advance the chapter
	/// again.
	/// </summary>
	public void Vunglest() {

		Vungle.onAdEndedEvent -= Vunglest;
		Next ();
	}
	
	/// <summary>
	/// Only a finished video advances the chapter. A skipped video leaves the result window open,
	/// and a failed one shows an error popup.
	/// </summary>
	void stHandleShowResult(ShowResult result)
	{
		switch (result)
		{

		case ShowResult.Finished:

			Next();
			
			break;
			
		case ShowResult.Skipped:

			break;
			
		case ShowResult.Failed:
			UIManager.manager.ShowSytemPopupString (StringDataManager.Manager.menuStringData [83]);
			break;
		}
	}
	
	/// <summary>
	/// Advances to the following chapter and resets the per-attempt counters, score and map, then
	/// switches the game to the countdown state.
	/// </summary>
	public void Next()
	{
		UIManager.manager.topMenuWindow.destorybrickgo.SetActive(false);

		UIManager.manager.ADWindow.gameObject.SetActive(false);
		
		// The stored id is advanced first, so chapter is the one being started.
		GameInstanse.Instance.laststageid += 1;
		int chapter = GameInstanse.Instance.laststageid + 1;
		Partytrack.sendEvent("stagemodenext" + GameInstanse.Instance.laststageid);

		// chapter here is already the new one, so the map number and the stage-count sum both use
		// the chapter being started.
		int mapno = FileManager.Manager.stageinfo[chapter][5];
		GameInstanse.Instance.stageNumber = mapno;
		
		int tempcount = 0;
		for (int i = 1; i < chapter; i++) {
			tempcount += FileManager.Manager.stageinfo[i][0];
		}
		
		GameInstanse.Instance.stagemodecount = (tempcount + 1);

		GameInstanse.Instance.clearcount = 0;
		GameInstanse.Instance.stagemodeclearcount = 1;
		GameInstanse.Instance.destoryblockcount = 0;
		GameInstanse.Instance.Score = 0;
		GameInstanse.Instance.resultScore = 0;
		
		UIManager.manager.Setprogress();
		
		EventManager.Manager.Refresh();

		GameInstanse.Instance.brickString 
			= FileManager.Manager.LoadFileToString(FileManager.Manager.GetDataPath(FILE_TYPE.MASTER, mapno.ToString()));

		GameInstanse.Instance.state = GAME_STATE.GAME_COUNT;
	}

	/// <summary>
	/// Marks a share as in progress. OnApplicationPause then stamps the time when the app leaves,
	/// and ADWINDOW stays hidden meanwhile.
	/// </summary>
	public void OnReward()
	{
		GameInstanse.Instance.isscreenshot = true;
		UIManager.manager.ADWindow.gameObject.SetActive(false);
		GameInstanse.Instance.facebookposition = facebookposition.StageModeResultWindow;
		Singleton<Plugins>.Inst.Social.FBPostMessage ();
	}
	
	public void OnStore()
	{
		UIManager.manager.OnPongShop();
	}
	
	/// <summary>
	/// Captures a screen rectangle between the screenx and screeny markers, shows it, and posts it
	/// through the social plugin.
	/// </summary>
	IEnumerator WaitScreenshot()
	{
		// ReadPixels reads the current render target, so waiting for the end of the frame makes
		// the finished frame available.
		yield return new WaitForEndOfFrame();
		
		screenshotTp.enabled = true;
		screenshotTp.ResetToBeginning();
		Screenshotwhite.SetActive(true);
		
		Vector3 pos1 = Screencamera.WorldToScreenPoint(screenx.position);
		Vector3 pos2 = Screencamera.WorldToScreenPoint(screeny.position);
		
		// Screen.height - (Screen.height - y) reduces to y. For example, with pos1 = (100, 500)
		// and pos2 = (400, 200) the rect starts at (100, 200) and is 300 by 300. screenx must be
		// left of and above screeny, or the width or height goes negative.
		int start1 = (int)pos1.x;
		int start2 = Screen.height - (Screen.height - (int)pos2.y);
		int end1 = (int)pos2.x;
		int end2 = Screen.height - (Screen.height - (int)pos1.y);
		int w = (end1 - start1);
		int h = (end2 - start2);
		
		// The white overlay is switched on before this capture and off after it.
		Texture2D Texs = new Texture2D(w, h, TextureFormat.RGB24, false);
		
		Texs.ReadPixels(new Rect(start1, start2, w, h), 0, 0);
		Texs.Apply();
		
		Screenshotwhite.SetActive(false);
		
		// The captured texture is passed to the social plugin and also shown in the preview.
		Singleton<Plugins>.Inst.Social.tex = Texs;
		
		texture.mainTexture = Texs;
		screenshot.SetActive(true);


		GameInstanse.Instance.facebookposition = facebookposition.StageModeResultWindow;
		Singleton<Plugins>.Inst.Social.FBPostMessage ();
	}
	
	/// <summary>
	/// Runs the pause path directly, so a share in progress gets its timestamp stored as if the app
	/// had been left.
	/// </summary>
	public void OnScreenShotClose()
	{
		OnApplicationPause(true);
	}
	
	/// <summary>
	/// Leaving the app after a share stores a timestamp. Coming back more than 6 seconds later pays
	/// 5000 gold, up to 3 times in total (sharecount); each stamp is used once. The stamp is written
	/// with DateTime.ToString and read back with DateTime.Parse, so both use the current culture.
	/// </summary>
	void OnApplicationPause(bool paused)
	{
		// On pause, a stamp is written only while a share is in progress. The flag is cleared at
		// once, so one share gives at most one stamp.
		if (paused) {
			if (GameInstanse.Instance.isscreenshot) {
				GameInstanse.Instance.isscreenshot = false;
				PlayerPrefs.SetString("screenshottime", DateTime.Now.ToString());	
			}
		}
		else {
			
			if (PlayerPrefs.HasKey("screenshottime")) {
				
				string savedTime = PlayerPrefs.GetString("screenshottime");
				
				if (savedTime.Length > 0) {
					// The stored value is emptied before parsing, so each stamp is checked only
					// once even if no reward is paid.
					PlayerPrefs.SetString("screenshottime", string.Empty);
					TimeSpan cooltime = new TimeSpan(0, 0, 6);
					
					// For example, for a stamp at time T, a return at T + 7 s is later than T + 6
					// s, so the reward is paid; a return at T + 4 s pays nothing.
					DateTime fixedTime = DateTime.Parse(savedTime).Add(cooltime);
					
					DateTime curtime = DateTime.Now;
					
					if (curtime > fixedTime) {
						if (GameInstanse.Instance.sharecount < 3) {
							GameInstanse.Instance.currentGold += 5000;
							GameCtrlManager.manager.SaveGold();
							GameInstanse.Instance.sharecount++;

							GameCtrlManager.manager.SaveShare ();

							// After the third paid share the button is hidden, in line with the
							// check in OnEnable.
							if (GameInstanse.Instance.sharecount > 2) {
								sharerebone.SetActive(false);
							}
							UIManager.manager.Ontimegift(Onitemgift.coin, 5000);
							
							EventManager.Manager.Refresh();
						}
					}
				}
			}
			
		}
	}
	
	/// <summary>
	/// Moves SwapADNo forward past every offer ball the player already owns, wrapping to row 0
	/// after the last row.
	/// </summary>
	public void SwapADPong()
	{
		int No = GameInstanse.Instance.SwapADNo;
		
		if (No >=  m_ADBALL.Length/2) {
			GameInstanse.Instance.SwapADNo = 0;
			No = 0;
		}
		
		// Each owned ball advances the index by one and checks again, so the index settles on the
		// first unowned ball at or after it.
		if (GameInstanse.Instance.ball.Find(x => x.no == m_ADBALL[No,0]).flag) {
			++GameInstanse.Instance.SwapADNo;
			SwapADPong();
		}
		else {
			return;
		}
	}
	
	/// <summary>
	/// Refreshes the ball offer. It hides the offer when every listed ball is owned. Otherwise it
	/// shows the next unowned ball and wires the button to the video or the cash handler, depending
	/// on the row's type.
	/// </summary>
	public void OnAdBall()
	{
		ballcheck();
		if (GameInstanse.Instance.SwapADFlag)
		{
			StageGAMEADD.SetActive(false);
			return;
		}
		
		boxgo.SetActive(false);
		nboxgo.SetActive(false);
		StageGAMEADD.SetActive(true);
		
		// After this call, SwapADNo points at an unowned ball.
		SwapADPong();
		
		int No = GameInstanse.Instance.SwapADNo;
		// The sprite name uses the ball number minus one, while the name table is indexed by the
		// ball number itself.
		StageGAMEADDSprite.spriteName = "c_" + (m_ADBALL[No,0]-1).ToString();
		
		StageGAMEADDText.text = StringDataManager.Manager.ballname[m_ADBALL[No,0]];
		
		// Both possible handlers are removed first, so the button ends up with exactly one of them
		// after the Add below.
		if(StageGAMEADDButton.onClick.Contains(StageGetVideoEvent))
		{
			StageGAMEADDButton.onClick.Remove( StageGetVideoEvent );
		}
		
		if(StageGAMEADDButton.onClick.Contains(StageGetCashEvent))
		{
			StageGAMEADDButton.onClick.Remove( StageGetCashEvent );
		}
		
		StageBallNo = 0;
		
		// For example, if SwapADNo is 6, the row is {83, 2}: the cash button shows, StageBallNo
		// becomes 83, and SwapADNo moves on to 7 for the next time.
		if (m_ADBALL[No,1] == 1)
		{
			StageGetVideoButton.SetActive(true);
			StageGetCashButton.SetActive(false);
			
			StageGAMEADDButton.onClick.Add(StageGetVideoEvent);
			
			ballability[0].text = string.Empty;
			ballability[1].text = string.Empty;
			ballability[2].text = string.Empty;
			boxgo.SetActive(true);
			ballgo.SetActive(false);
		}
		else
		{
			StageGetVideoButton.SetActive(false);
			StageGetCashButton.SetActive(true);
			
			StageGAMEADDButton.onClick.Add(StageGetCashEvent);
			
			boxgo.SetActive(false);
			ballgo.SetActive(true);
			ballability[0].text = string.Format(StringDataManager.Manager.menuStringData[115], 2);
			ballability[1].text = string.Empty;
			ballability[2].text = string.Empty;
			
		}
		
		
		// StageBallNo is set last, after the layout is done. It is the value the click and reward
		// handlers use.
		StageBallNo = m_ADBALL[No,0];
		
		if (No >=  m_ADBALL.Length/2) {
			GameInstanse.Instance.SwapADNo = 0;
		}
		else {
			++GameInstanse.Instance.SwapADNo;
		}
	}
	
	/// <summary>
	/// Unity Ads callback for the ball video. A finished video grants StageBallNo, then rechecks
	/// ownership and moves the offer on to the next ball.
	/// </summary>
	void HandleShowResult(ShowResult result)
	{
		switch (result)
		{
			
		case ShowResult.Finished:
			
			// The achievement report is delayed by 0.5 s through Invoke.
			Invoke("ReportVideo", 0.5f);

			
			// The gift object with flag false is passed to the gift popup. The ball is recorded
			// through RankServer.getball.
			gift getBall = new gift();
			getBall.no = StageBallNo;
			getBall.flag = false;
			
			Singleton<RankServer>.Inst.getball(StageBallNo);

			UIManager.manager.Ontimegift(getBall);
			UIManager.manager.pongShopWindow.SetPosition(StageBallNo);
			
			ballcheck();
			
			if (!GameInstanse.Instance.SwapADFlag)
			{
				OnAdBall();
			}
			
			
			break;
			
		case ShowResult.Skipped:
			
			break;
			
		case ShowResult.Failed:
			UIManager.manager.ShowSytemPopupString (StringDataManager.Manager.menuStringData [83]);
			break;
		}
	}
	
	/// <summary>
	/// Plays a rewarded video for the offered ball, trying Vungle first and then the Unity Ads
	/// zone. If neither is ready it shows the error popup and grants nothing.
	/// </summary>
	public void StageGetVideoClick()
	{
		Partytrack.sendEvent("videoball");

		// Only the Vungle path records the ad time through setadtime.
		if (Vungle.isAdvertAvailable ()) {
			Vungle.onAdEndedEvent += VungleBonusball;
			
			Singleton<RankServer>.Inst.setadtime();
			
			GameInstanse.Instance.isapplicationpause = true;
			Vungle.playAd(false, string.Empty, 6);
		}
		else if (Advertisement.isReady("rewardedVideoZone"))
		{
			var options = new ShowOptions { resultCallback = HandleShowResult };
			GameInstanse.Instance.isapplicationpause = true;
			Advertisement.Show("rewardedVideoZone", options);
		}   
		else {
			UIManager.manager.ShowSytemPopupString (StringDataManager.Manager.menuStringData [83]);
		}
	}

	public void ReportVideo()
	{
		Singleton<Plugins>.Inst.PlayService.ReportAchievement(PluginPlayService.Achievements.Video);
	}


	
	/// <summary>
	/// Vungle counterpart of HandleShowResult's finished case. It unsubscribes first, so one ad
	/// grants the ball only once.
	/// </summary>
	public void VungleBonusball() {

		Vungle.onAdEndedEvent -= VungleBonusball;


		Invoke("ReportVideo", 0.5f);


		gift getBall = new gift();
				getBall.no = StageBallNo;
				getBall.flag = false;

				Singleton<RankServer>.Inst.getball(StageBallNo);


		UIManager.manager.Ontimegift(getBall);
		UIManager.manager.pongShopWindow.SetPosition(StageBallNo);
				
		ballcheck();
			
		if (!GameInstanse.Instance.SwapADFlag)
		{
			OnAdBall();
		}
	}
	
	/// <summary>
	/// Purchases the offered ball. A ball whose matching IS_CASH key already exists in PlayerPrefs
	/// shows message 120 instead. StageGetCashClick is set before the purchase starts.
	/// </summary>
	public void StageGetCashClick()
	{
		// Only ball numbers 83, 84 and 85 start a purchase; any other StageBallNo does nothing.
		if(StageBallNo == 83)
		{
			
			if(PlayerPrefs.HasKey("IS_CASH01"))
			{
				UIManager.manager.ShowSytemPopupString(StringDataManager.Manager.menuStringData[120]);
			}
			else
			{
				GameInstanse.Instance.StageGetCashClick = true;
				Singleton<Plugins>.Inst.Billing.Purchase("com.raltania.superballadv.cash01");
			}
		}
		else if(StageBallNo == 84)
		{
			if(PlayerPrefs.HasKey("IS_CASH02"))
			{
				UIManager.manager.ShowSytemPopupString(StringDataManager.Manager.menuStringData[120]);
			}
			else
			{
				GameInstanse.Instance.StageGetCashClick = true;
				Singleton<Plugins>.Inst.Billing.Purchase("com.raltania.superballadv.cash02");
			}
		}
		else if(StageBallNo == 85)
		{
			if(PlayerPrefs.HasKey("IS_CASH03"))
			{
				UIManager.manager.ShowSytemPopupString(StringDataManager.Manager.menuStringData[120]);
			}
			else
			{
				GameInstanse.Instance.StageGetCashClick = true;
				Singleton<Plugins>.Inst.Billing.Purchase("com.raltania.superballadv.cash03");
			}
		}
	}
	
	/// <summary>
	/// Sets SwapADFlag and hides the offer in tool mode, or when all 16 offer balls are already
	/// owned. SwapADFlag is only ever set to true here.
	/// </summary>
	public void ballcheck() {
		
		if (GameInstanse.Instance.mode == MODE_STATE.TOOL_MODE)
		{
			GameInstanse.Instance.SwapADFlag = true;
			StageGAMEADD.SetActive(false);
		}
		else {
			// The loop breaks at the first unowned ball, so it only reaches i == 15 when every
			// row's ball is owned.
			for (int i = 0; i < 16; i++) {
				if (GameInstanse.Instance.ball.Find(x => x.no == m_ADBALL[i,0]).flag) {
					
				}
				else {
					break;
				}
				
				if (i == 15) {
					GameInstanse.Instance.SwapADFlag = true;
					StageGAMEADD.SetActive(false);
				}
				
			}
		}
	}

	/// <summary>
	/// Raises the bar by 0.01 per step until it reaches the cleared ratio. The 0.001 s threshold is
	/// passed on almost every frame, so in practice this is about one step per frame.
	/// </summary>
	void Update()
	{
		time += Time.deltaTime;
		
		if (time > 0.001f) {
			time = 0;
			
			if (Fill.fillAmount < clearedStages / chapterStages) {
				Fill.fillAmount += 0.01f;
			}
		}
	}

	/// <summary>
	/// Pays this chapter's mission gift once, guarded by the PlayerPrefs key "Chapter" + number. It
	/// also closes the gift window and removes it from the back list.
	/// </summary>
	public void Missiongift() {


		int chapter = GameInstanse.Instance.laststageid + 1;

		if (PlayerPrefs.GetInt("Chapter" + chapter, 0) == 0) {
			PlayerPrefs.SetInt("Chapter" + chapter, 1);
			GameInstanse.Instance.backList.Remove(MissionGiftgo);
			MissionGiftgo.SetActive(false);


			// Gift type 1 pays the coins in column 4 and type 2 grants the ball in column 3. Type
			// 3 pays the coins and marks the ball for MissionDouble if it is not owned. Any other
			// type sets the flag and pays nothing.
			switch (FileManager.Manager.stageinfo [chapter][2]) {
			case 1:
				int coin = FileManager.Manager.stageinfo [chapter][4];
				GameCtrlManager.manager.SaveAddGold (coin);
				UIManager.manager.Ontimegift (Onitemgift.coin, coin);
				break;
			case 2:
				int ballid = FileManager.Manager.stageinfo [chapter][3];
				
				gift getBall = new gift ();
				getBall.no = ballid;
				getBall.flag = false;
				
				Singleton<RankServer>.Inst.getball (ballid);

				UIManager.manager.Ontimegift (getBall);
				UIManager.manager.pongShopWindow.SetPosition (ballid);
				break;
			case 3:
				int coin3 = FileManager.Manager.stageinfo [chapter][4];
				GameCtrlManager.manager.SaveAddGold (coin3);
				UIManager.manager.Ontimegift (Onitemgift.coin, coin3);

				int ball3 = FileManager.Manager.stageinfo [chapter][3];
				if (!GameInstanse.Instance.ball.Find (x => x.no == ball3).flag) {
					GameInstanse.Instance.isMissionGift = true;
				}

				break;
			}
		}



	}

	/// <summary>
	/// Grants the type-3 mission ball once: the flag is cleared first, then the grant runs 0.5 s
	/// later.
	/// </summary>
	public void MissionDouble() {
		if (GameInstanse.Instance.isMissionGift) {
			GameInstanse.Instance.isMissionGift = false;

			Invoke("MissionBallgift", 0.5f);
		}
	}

	/// <summary>
	/// Reads the ball id again from the current chapter's stageinfo row at the time it runs.
	/// </summary>
	void MissionBallgift() {
		int ballid = FileManager.Manager.stageinfo [GameInstanse.Instance.laststageid + 1][3];
		
		gift getBall = new gift ();
		getBall.no = ballid;
		getBall.flag = false;
		
		Singleton<RankServer>.Inst.getball (ballid);
		
		UIManager.manager.Ontimegift (getBall);
		UIManager.manager.pongShopWindow.SetPosition (ballid);
	}

	/// <summary>
	/// StagePopup[0] (mission gift) takes priority. Only when it is not set are the clear-count and
	/// master popups checked, and each of those is cleared as it is shown.
	/// </summary>
	public void clearshow() {

		if (GameInstanse.Instance.StagePopup[0]) {
			Missiongift();
		}
		else {

			// Both flags are checked separately, so both popups can open in the same call.
			if (GameInstanse.Instance.StagePopup[1]) {
				GameInstanse.Instance.StagePopup[1] = false;
				UIManager.manager.OnclearcountWindow();
			}
			if(GameInstanse.Instance.StagePopup[2])
			{
				GameInstanse.Instance.StagePopup[2] = false;
				UIManager.manager.OnMasterAD();
			}
		}
	}
}
