/*
 * Drives the game's flow each frame through the shared GameInstanse singleton. Start sets the
 * first state, restores purchases, does first-run setup and subscribes handlers for game-over,
 * clear, brick-hit and gold-refresh events. Update runs a state machine over
 * GameInstanse.Instance.state in which each handled state does its work once (show windows, load a
 * stage string, spawn bricks, set Time.timeScale from the ball speed) and moves on to GAME_WAITING
 * or GAME_PLAYING. The event handlers choose the next state: GameClearState loads the next stage
 * or marks a chapter cleared, and GameOverState moves to GAME_DIE or GAME_OVER. Back presses close
 * the newest window on the backList stack, with cleanup for each window, or open the game menu
 * when the stack is empty. Gold and a timestamp go to PlayerPrefs on pause and quit, and gold is
 * rolled back on resume if the stored time is later than the clock.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GameManager : MonoBehaviour
{
    [SerializeField]
    public GameObject ball;

    /// <summary>
    /// Brick spawner. GMAE_START and GAME_AGAIN build bricks with SetSpawn, Initialization hides
    /// them with VisibleBrick(false), and OnDestroy clears them.
    /// </summary>
    public Spawn spawn;
    /// <summary>
    /// Wall and background helper. GAME_COUNT and GMAE_START choose a random background, and the
    /// count and replay states recolor or hide the walls.
    /// </summary>
    public AttachWall attachWall;


    public int SmallBlockCount;
    public int MiddleBlockCount;
    public int LargeBlockCount;
    public int hitBlockCount;
    
    /// <summary>
    /// Seconds added up by BackKeyUpdate from Time.deltaTime and reset to 0 after passing 1.
    /// Because deltaTime is scaled, the timer stops while Time.timeScale is 0.
    /// </summary>
    float time = 0;
    
    /// <summary>
    /// Set by GAME_COUNT after it has already chosen a background, so that the next GMAE_START uses
    /// that background instead of choosing another. GMAE_START clears it again.
    /// </summary>
    bool bCount = false;
    
    void Start()
    {
        time = 0;
		// Sets the state that the first Update acts on: GAME_AGAIN in player mode, which starts
		// play at once, and GAME_WAIT otherwise, which shows the start window.
		LoadGameObject();
		init();
        // Runs after init, so the backList is already cleared and the event handlers are already
        // subscribed when purchases are restored.
        Restore();
        
        // Player mode stops here, so it skips ads, the first-run grant, the sound setup and the
        // popup below.
        if (GameInstanse.Instance.mode == MODE_STATE.GAME_PLAYER_MODE) {
            GameInstanse.Instance.initStageNumber = 1;
            return;
        }

        // islottery is false only before the first run has been completed. On later runs the code
        // goes straight to ads and background music.
        if (GameInstanse.Instance.islottery)
        {
            ADStart();
            SoundManager.manager.SetSoundPlay(SOUND.BackGround, true);
        }
        else
        {
            // First run: marks ball no 1 as owned, selects pong ID "1" and sets islottery, saving
            // each change at once so the grant is not repeated on the next launch.
            GameInstanse.Instance.ball.Find(x => x.no == 1).flag = true;
            GameCtrlManager.manager.SaveBall();

            GameInstanse.Instance.selectPongID = "1";
            GameCtrlManager.manager.SaveSelectPongID();

            GameInstanse.Instance.islottery = true;
            GameCtrlManager.manager.Saveislottery();

            StartCoroutine(startstage());
        }
		
		
        UIManager.manager.topMenuWindow.setdestory(GameInstanse.Instance.alldestorybrick);
        SoundManager.manager.SetSoundMute(GameInstanse.Instance.isSound);
        UIManager.manager.SetSoundButton();
        GameInstanse.Instance.initStageNumber = 1;

        // Compares the enum's name as a string, so the popup opens only when the system language
        // is Korean.
        if (Application.systemLanguage.ToString() == "Korean") {
            UIManager.manager.popupadwindow.gameObject.SetActive(true);
        }
		
    }

    IEnumerator lottery() {
        yield return new WaitForEndOfFrame();
        UIManager.manager.OnLottery();
    }

    /// <summary>
    /// Calls Onfirst after the current frame has finished rendering, not inside Start itself.
    /// </summary>
    IEnumerator startstage() {
        yield return new WaitForEndOfFrame();
        UIManager.manager.Onfirst();
    }
    
    /// <summary>
    /// Creates the AdMob instance only when isADS is false. When isADS is true, no ad object is
    /// created here.
    /// </summary>
    void ADStart() {
        if (!GameInstanse.Instance.isADS) {
            Singleton<Plugins>.Inst.AdMob.Create();
        }
    }

    /// <summary>
    /// Re-applies paid items. If iscash01 is set but ball 83 is still not owned, the flag is
    /// cleared, pay(83, false) is called and "IS_CASH01" is written to PlayerPrefs. Ball 84 with
    /// iscash02 and "IS_CASH02" is handled the same way.
    /// </summary>
    void Restore() {
        if (GameInstanse.Instance.mode == MODE_STATE.GAME_PLAYER_MODE) return;

        if (GameInstanse.Instance.iscash01) {
            if (GameInstanse.Instance.ball.Find(x => x.no == 83).flag == false) {
                GameInstanse.Instance.iscash01 = false;
                PongShopDataManager.Manager.pay(83, false);
                PlayerPrefs.SetString("IS_CASH01", "true");
            }
        }

        if (GameInstanse.Instance.iscash02) {
            if (GameInstanse.Instance.ball.Find(x => x.no == 84).flag == false) {
                GameInstanse.Instance.iscash02 = false;
                PongShopDataManager.Manager.pay(84, false);
                PlayerPrefs.SetString("IS_CASH02", "true");
            }
        }
    }

    /// <summary>
    /// Called each frame from Update after GameStateUpate. It reopens the ad window about once a
    /// second on the start screen and on the result screens, then handles Escape or the backkey
    /// flag by acting on the top window of backList.
    /// </summary>
    public void BackKeyUpdate()
    {
        //1초에 한번씩 광고 체크
        time = time + Time.deltaTime;
        // Checks about once per second of scaled time. Any overshoot is dropped when the timer
        // resets: with 0.3 s frames it reads 0.3, 0.6, 0.9, then 1.2, fires and restarts from 0.
        // At a timeScale of 0.82 this works out to roughly every 1.22 real seconds.
        if (time > 1)
        {
            time = 0;
            //시작화면에서는 계속 광고 보여짐.
            if (GameInstanse.Instance.backList.Count == 0)
            {
                // The ad window is shown on the start screen only when no window is stacked, the
                // game is waiting, no screenshot is in progress and the game menu is closed.
                if (GameInstanse.Instance.state == GAME_STATE.GAME_WAITING)
                {
                    if (UIManager.manager.startWindow.activeSelf)
                    {
                        if (GameInstanse.Instance.state != GAME_STATE.GAME_PLAYING && !GameInstanse.Instance.isscreenshot && !UIManager.manager.gameMenuWindow.gameObject.activeSelf)
                        {
                            UIManager.manager.ADWindow.gameObject.SetActive(true);
                        }
                    }
                }
            }

            //점수보여주는 창에서는 계속 광고 보여지고
            if ((UIManager.manager.stageModeResultWindow.gameObject.activeSelf || UIManager.manager.masterModeResultWindow.gameObject.activeSelf) || (UIManager.manager.stageModeResultWindowPopup.gameObject.activeSelf || UIManager.manager.masterModeResultWindowPopup.gameObject.activeSelf))
            {
                //복권이나 상점이 보여지는 동안은 제외..
                if (!UIManager.manager.lotteryWindow.gameObject.activeSelf 
                    && !UIManager.manager.lotteryitemWindow.gameObject.activeSelf
                    && !UIManager.manager.storeWindow.gameObject.activeSelf
                    && !GameInstanse.Instance.isscreenshot)
                {
                    UIManager.manager.ADWindow.gameObject.SetActive(true);
                }
            }
        }

        // The backkey flag lets other code trigger the same handling as the hardware Escape key.
        if (Input.GetKeyDown(KeyCode.Escape) || GameInstanse.Instance.backkey)
        {
            // While buttonxWindow is open, back presses are ignored completely. Because this
            // return comes before the flag is cleared, a set backkey flag stays set until that
            // window closes.
            if (UIManager.manager.buttonxWindow.gameObject.activeSelf)
            {
                return;
            }

            int count = GameInstanse.Instance.backList.Count;
            GameInstanse.Instance.backkey = false;
            // Closing the last stacked window over the start screen also raises the ball-change
            // event, hides the ad window and restarts background music. After that the window is
            // popped as usual below.
            if (count == 1 && UIManager.manager.startWindow.activeSelf) {
                EventManager.Manager.OnBallChange(); UIManager.manager.ADWindow.gameObject.SetActive(false);
                SoundManager.manager.SetSoundPlay ( SOUND.BackGround, true ); 
            }

            if (count > 0)
            {
                // backList works as a stack: the window opened most recently is the last element.
                GameObject topWindow = GameInstanse.Instance.backList[count - 1];

                // The first-ball window cannot be closed with back. It stays open and on the
                // stack.
                if (topWindow.name == "firstball")
                {
                    return;
                }

                // Closing the lottery popup clears ballgift and brings the ad window back if a
                // stage result or master ad window is still showing under it.
                if (topWindow.name == "LotterypopupWindow") {
                    GameInstanse.Instance.ballgift = false;

                    if (UIManager.manager.stageModeResultWindow.gameObject.activeSelf || UIManager.manager.mastermodeadWindow.gameObject.activeSelf)
                        UIManager.manager.ADWindow.gameObject.SetActive(true);
                }

                if (topWindow.name == "SelectWindow")
                {
                    GameInstanse.Instance.isPause = true;
                }
                else if (topWindow.name == "StageModeResultWindow")
                {
                    // Leaving the stage result goes back to the start and select windows with the
                    // game paused and the ad window hidden.
                    UIManager.manager.ADWindow.gameObject.SetActive(false);
                    GameInstanse.Instance.isPause = true;
                    UIManager.Manager.startWindow.SetActive(true);
                    UIManager.manager.selectWindow.gameObject.SetActive(true);
                }
                else if (topWindow.name == "StageModeResultWindowPopup")
                {

					// On a failed stage the relive state is reset: the popup flag, giftrelive,
					// relivespeedcount and isrelive. A cleared stage keeps these values. In both
					// cases the stage label is emptied and the stage result window opens.
					if (UIManager.Manager.stageModeResultWindow.isClear) {
					}else {
						UIManager.manager.stageModeResultWindowPopup.flag = false;
                        GameInstanse.Instance.giftrelive = 0;
						GameInstanse.Instance.relivespeedcount = 0;
						GameInstanse.Instance.isrelive = false;
					}
					
					UIManager.manager.gameTopMenuWindow.setStage(string.Empty);

                    UIManager.manager.stageModeResult();
					
					UIManager.manager.ADWindow.gameObject.SetActive(false);
                }
                else if (topWindow.name == "MasterModeResultWindow")
                {
					// Leaving the master result resets that window, restarts background music and
					// returns to the start window with the game paused.
					UIManager.manager.masterModeResultWindow.reset();
					SoundManager.manager.SetSoundPlay ( SOUND.BackGround, true );
					UIManager.manager.ADWindow.gameObject.SetActive(false);
                    GameInstanse.Instance.isPause = true;
                    UIManager.Manager.startWindow.SetActive(true);
                }
                else if (topWindow.name == "MasterModeResultWindowPopup")
                {
                    // Master relive counters are always reset on this popup. The speed and relive
                    // flags are reset only when stageModeResultWindow.isClear is false.
                    GameInstanse.Instance.masterrelivecount = 0;
                    GameInstanse.Instance.maxrelivecount = 0;
					if (UIManager.Manager.stageModeResultWindow.isClear) {
					}else {
						GameInstanse.Instance.relivespeedcount = 0;
						GameInstanse.Instance.isrelive = false;
					}
					UIManager.manager.gameTopMenuWindow.setMaster(string.Empty);

                    // After all 50 master stages are cleared, the first clear of each tier (HUMAN,
                    // ALIEN or GOD) saves its flag and shows the clear result. Repeat clears, and
                    // any run that did not finish, show the normal master result.
                    if (GameInstanse.Instance.mastermodecount == 50 && GameInstanse.Instance.ismasterclear)
                    {
                        switch (GameInstanse.Instance.master_mode)
                        {
                        case MASTER_MODE.HUMAN:
                            if (GameInstanse.Instance.ishumanclear)
                            {
                                UIManager.manager.masterModeResult();                               
                            }
                            else
                            {
                                GameInstanse.Instance.ishumanclear = true;
                                GameCtrlManager.manager.SaveHumanClear();
                                UIManager.manager.masterModeClearResult();
                            }
                            break;
                        case MASTER_MODE.ALIEN:
                            if (GameInstanse.Instance.isalienclear)
                            {
                                UIManager.manager.masterModeResult();
                            }
                            else
                            {
                                GameInstanse.Instance.isalienclear = true;
                                GameCtrlManager.manager.SaveAlienClear();
                                UIManager.manager.masterModeClearResult();
                            }
                            break;
                        case MASTER_MODE.GOD:

                            if (GameInstanse.Instance.isgodclear)
                            {
                                UIManager.manager.masterModeResult();                               
                            }
                            else
                            {
                                GameInstanse.Instance.isgodclear = true;
                                GameCtrlManager.manager.SaveGodClear();
                                UIManager.manager.masterModeClearResult();                              
                            }
                            break;
                        }

                    }else
                        UIManager.manager.masterModeResult();

                    UIManager.manager.ADWindow.gameObject.SetActive(false);
                }
                else if (topWindow.name == "LotteryItempopupWindow")
                {
                    // Closing the lottery item popup resets the lottery boxes before the popup is
                    // popped below.
                    UIManager.manager.lotteryWindow.resetbox();
                }
                else if (topWindow.name == "MissionGift")
                {
                    // These two windows close themselves through their own methods and return
                    // early. They are not popped from backList here.
                    UIManager.manager.stageModeResultWindow.Missiongift();
                    return;
                }
                else if (topWindow.name == "IngameTutorial")
                {
                    UIManager.manager.ingametutorialWindow.CloseBtn();
                    return;
                }
                else if (topWindow.name == "PongShopWindow")
                {
                    // Closing the pong shop restarts background music.
                    SoundManager.Manager.SetSoundPlay ( SOUND.BackGround, true );
                }

                // Hides the top window and pops it, in that order. Both steps use the count taken
                // before any branch ran.
                topWindow.SetActive(false);
                GameInstanse.Instance.backList.RemoveAt(count - 1);
            }
            else
            {
                // With nothing stacked, back toggles the game menu. During play or the countdown
                // it opens the menu. If the menu is already paused it resumes. Otherwise it opens
                // the quit prompt.
                if (GameInstanse.Instance.isPause)
                {
                    if (!UIManager.Manager.gameMenuWindow.ispause)
                    {
                        GAME_STATE state = GameInstanse.Instance.state;

                        if (state == GAME_STATE.GAME_PLAYING || UIManager.Manager.countPanel.gameObject.activeSelf)
                        {
                            UIManager.Manager.OnGameMenuWindow();
                        }
                        else
                        {
                            UIManager.Manager.OnQuit();
                        }
                    }
                    else
                    {
                        UIManager.Manager.gameMenuWindow.OnResume();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Startup setup run once from Start: it primes the shop window, clears the window stack,
    /// initialises stage save data, subscribes the event handlers and zeroes the block counters.
    /// </summary>
    void init()
    {

		if (GameInstanse.Instance.mode == MODE_STATE.GAME_MODE) {

			// Turning the shop window on and then off at once makes Unity run its components'
			// first activation callbacks while it stays hidden.
			UIManager.manager.pongShopWindow.gameObject.SetActive(true);
			UIManager.manager.pongShopWindow.gameObject.SetActive(false);
		}
        
        // The stack is emptied before play, so BackKeyUpdate's count starts at 0 on this scene.
        GameInstanse.Instance.backList.Clear();
        Singleton<StageSaveDataManager>.Inst.Init();

        // These subscriptions connect the EventManager events to GameOverState, GameClearState,
        // OnBrickHit and OnGoldRefresh. This class has no other way into those handlers.
        EventManager.Manager.OnGameOverEvent += GameOverState;
        EventManager.Manager.OnGameClearEvent += GameClearState;
        EventManager.Manager.OnBrickHitEvent += OnBrickHit;
		EventManager.Manager.RefreshEvent += OnGoldRefresh;

        if (SoundManager.Manager != null)
        {
            SoundManager.Manager.SetSoundMute();
        }

        SmallBlockCount = MiddleBlockCount = LargeBlockCount = hitBlockCount = 0;

    }

    void SetBlockCount(int type)
    {
        switch (type)
        {
            case GameDefine.SMALL_BLOCK:
                SmallBlockCount++;
                break;

            case GameDefine.MIDDLE_BLOCK:
                MiddleBlockCount++;
                break;
            case GameDefine.LARGE_BLOCK:
                LargeBlockCount++;
                break;
        }
    }

    int getSmallBlockCount()
    {
        return SmallBlockCount;
    }

    int getMiddleBlockCount()
    {
        return MiddleBlockCount;
    }

    int getLargeBlockCount()
    {
        return LargeBlockCount;
    }

    int CalcBlockScore()
    {
        return getSmallBlockCount() * GameDefine.GetScoreSize(GameDefine.SMALL_BLOCK) +
                    getMiddleBlockCount() * GameDefine.GetScoreSize(GameDefine.MIDDLE_BLOCK) +
                    getLargeBlockCount() * GameDefine.GetScoreSize(GameDefine.LARGE_BLOCK);
    }



    /// <summary>
    /// State transitions are processed before back-key handling in the same frame.
    /// </summary>
    void Update()
    {
        GameStateUpate();
        BackKeyUpdate();
    }

    /// <summary>
    /// Clears all spawned bricks when this manager is destroyed.
    /// </summary>
    void OnDestroy()
    {
        spawn.BricksClear();
    }

    /// <summary>
    /// Prepares a round. It sets pongspeed, which later becomes Time.timeScale, reads the selected
    /// ball's gold per brick, hides the ball and bricks, zeroes the score and refreshes gold. A
    /// relive keeps relivespeed. Otherwise the speed depends on the mode and the chapter.
    /// </summary>
    public void Initialization()
    {        
        if (GameInstanse.Instance.isrelive) {
            GameInstanse.Instance.pongspeed = GameInstanse.Instance.relivespeed;
        }else {

            // laststageid is zero-based. For example, laststageid 39 gives chapter 40, which reads
            // speed[relivecount], and laststageid 40 gives chapter 41, which reads
            // speed1[relivecount]. Chapters from 71 up use a fixed 0.82.
            int chapter = GameInstanse.Instance.laststageid + 1;

            int count = GameInstanse.Instance.relivecount;

            // In master mode HUMAN and ALIEN start at 0.67 and GOD at 0.82. In NONE mode pongspeed
            // is left unchanged.
            switch (GameInstanse.Instance.gameMode) {
                case GAME_MODE.STAGE:
                    if (chapter < 41) {
                        GameInstanse.Instance.pongspeed = GameInstanse.Instance.speed[count];
                    }else if (chapter < 71) {
                        GameInstanse.Instance.pongspeed = GameInstanse.Instance.speed1[count];
                    }else {
                        GameInstanse.Instance.pongspeed = 0.82f;
                    }
                    break;
                case GAME_MODE.MASTER:
                    switch (GameInstanse.Instance.master_mode) {
                        case MASTER_MODE.HUMAN:
                        case MASTER_MODE.ALIEN:
                            GameInstanse.Instance.pongspeed = 0.67f;
                            break;
                        case MASTER_MODE.GOD:
                            GameInstanse.Instance.pongspeed = 0.82f;
                            break;
                    }
                    break;
                case GAME_MODE.NONE:
                    break;
            }
        }

		// Gold earned per brick hit comes from the table entry at the numeric value of
		// selectPongID. For example, "1" reads ballgold[1], which is itself parsed as an int.
		GameInstanse.Instance.bgold = int.Parse(FileManager.Manager.ballgold[int.Parse(GameInstanse.Instance.selectPongID)]);

        BallManager.Manager.onhide();
        GameInstanse.Instance.Score = 0;  
        EventManager.Manager.Refresh();
        spawn.VisibleBrick(false);

        if (GameInstanse.Instance.gameMode == GAME_MODE.STAGE)
        {
			
        }
        else if (GameInstanse.Instance.gameMode == GAME_MODE.MASTER)
        {
			// Master mode restarts its clear count and shows the stored agility high score at the
			// start of each round.
			GameInstanse.Instance.clearcount = 0;
            UIManager.Manager.gameTopMenuWindow.SetBestSocre(GameInstanse.Instance.AgilityHighScore);
        }
    }

    /// <summary>
    /// Sets the first state for Start: GAME_AGAIN in player mode and GAME_WAIT otherwise.
    /// </summary>
    private void LoadGameObject()
    {
        if(GameInstanse.Instance.mode == MODE_STATE.GAME_PLAYER_MODE)
        {
            GameInstanse.Instance.state = GAME_STATE.GAME_AGAIN;
        }
        else
        {
            GameInstanse.Instance.state = GAME_STATE.GAME_WAIT;
        }
    
	}

	/// <summary>
	/// Handler for EventManager's refresh event. It shows the gold stored in PlayerPrefs under
	/// "Current_Gold".
	/// </summary>
	private void OnGoldRefresh() {
		UIManager.Manager.topMenuWindow.SetGold(PlayerPrefs.GetInt("Current_Gold"));
	}

    /// <summary>
    /// Game-over handler. It restores normal time and stops the ball. In GAME_MODE it saves the
    /// destroy counters, loads ads, mutes game sound and, only if play was running, moves to
    /// GAME_DIE (non-practice, with the ball's gameover) or to GAME_OVER (practice). Other modes
    /// show a system popup and go straight to GAME_OVER.
    /// </summary>
    void GameOverState(GameObject ballObject)
    {
		Time.timeScale = 1.0f;
		BallManager.Manager.stopball ();
        if (GameInstanse.Instance.mode == MODE_STATE.GAME_MODE)
        {
            GameCtrlManager.manager.Savealldestorybrick();
            GameCtrlManager.manager.SaveDestorycount();
        }else {
            UIManager.manager.ShowSytemPopupString("GameOver");
            GameInstanse.Instance.state = GAME_STATE.GAME_OVER;
            return;
        }

        //배너,전면 광고 로드
        if (!GameInstanse.Instance.isADS)
        Singleton<Plugins>.Inst.AdMob.showbanner();
        Singleton<Plugins>.Inst.AdMob.LoadInterstitial();

        SoundManager.Manager.SetGameSound(false);

        // Nothing changes state when the game is not GAME_PLAYING, so a second game-over event in
        // the same round does not switch state again.
        if (GameInstanse.Instance.state == GAME_STATE.GAME_PLAYING)
        {
            if (GameInstanse.Instance.mode == MODE_STATE.GAME_MODE) {
                if (GameInstanse.Instance.gameMode != GAME_MODE.PRACTICE) {
                    GameInstanse.Instance.state = GAME_STATE.GAME_DIE;
                    ballObject.GetComponent<Ball>().gameover();
                }else 
                    GameInstanse.Instance.state = GAME_STATE.GAME_OVER;
            }
        }
    }

    /// <summary>
    /// Brick-hit handler for stage, master and practice play in GAME_MODE. Only bricks with color 0
    /// or 1 count. Each one adds to the stacked brick total, pays bgold gold and, in master mode,
    /// adds score by tier. For example, three ALIEN hits add 30 score and 3 × bgold gold.
    /// </summary>
    void OnBrickHit(GameObject brickObject)
    {
        if (GameInstanse.Instance.mode == MODE_STATE.GAME_MODE) {
            if (GameInstanse.Instance.gameMode == GAME_MODE.STAGE 
                || GameInstanse.Instance.gameMode == GAME_MODE.MASTER
                || GameInstanse.Instance.gameMode == GAME_MODE.PRACTICE) {
                    int gold = GameInstanse.Instance.bgold;
                Brick brick = brickObject.GetComponent<Brick>();
				// Bricks of any other color give no gold, score or stack count.
				if (brick.color == 0 || brick.color == 1) {
                    GameCtrlManager.Manager.SaveStackAddBrick(1);
                    switch (GameInstanse.Instance.gameMode) {
                        case GAME_MODE.PRACTICE:
                        case GAME_MODE.STAGE:
                            break;
                        case GAME_MODE.MASTER:
                            switch (GameInstanse.Instance.master_mode) {
                                case MASTER_MODE.HUMAN:
                                    GameInstanse.Instance.Score += 5;
                                    break;
                                case MASTER_MODE.ALIEN:
                                    GameInstanse.Instance.Score += 10;
                                    break;
                                case MASTER_MODE.GOD:
                                    GameInstanse.Instance.Score += 20;
                                    break;
                            }
                            UIManager.Manager.gameTopMenuWindow.SetMasterScore(GameInstanse.Instance.Score);
                            UIManager.Manager.gameTopMenuWindow.SetMasterTweenAddScore();
                            break;
                    }

                    // The gold is saved first, then the tween and the refresh show the new total.
                    GameCtrlManager.Manager.SaveAddGold(gold);
                    UIManager.Manager.gameTopMenuWindow.SetTweenGold(gold);
                    UIManager.Manager.topMenuWindow.SetTweenAddGold();
                    EventManager.Manager.Refresh();
				}
            }
        }
    }
    /// <summary>
    /// Stage-clear handler. It stops the ball and destroy effects, steps down any relive speed
    /// boost and then, by mode, marks a result, loads the next stage or finishes the chapter or
    /// master run.
    /// </summary>
    void GameClearState()
    {
		Time.timeScale = 1.0f;
		BallManager.Manager.stopball ();

		// Null entries are skipped. The list is emptied after the loop whatever it held.
		for (int i = 0; i < GameInstanse.Instance.brickdestory.Count; i ++) {
			if (GameInstanse.Instance.brickdestory[i] != null) {
				GameInstanse.Instance.brickdestory[i].Pause();
				GameInstanse.Instance.brickdestory[i].Clear();
			}
		}
		
		GameInstanse.Instance.brickdestory.Clear ();

		// Each clear uses up one relive speed step. For example, relivespeedcount 2 becomes 1, and
		// a stage below chapter 41 then runs at speed[1]. At 0, isrelive is turned off. Master
		// mode sets HUMAN to 0.72 and ALIEN or GOD to 0.82.
		if (GameInstanse.Instance.relivespeedcount > 0) {
			GameInstanse.Instance.relivespeedcount --;

            int chapter = GameInstanse.Instance.laststageid + 1;
            
            int count = GameInstanse.Instance.relivespeedcount;

            switch (GameInstanse.Instance.gameMode) {
                case GAME_MODE.STAGE:
                    if (chapter < 41) {
                        GameInstanse.Instance.pongspeed = GameInstanse.Instance.speed[count];
                    }
                    else if (chapter < 71) {
                        GameInstanse.Instance.pongspeed = GameInstanse.Instance.speed1[count];
                    } else {
                        GameInstanse.Instance.pongspeed = 0.82f;
                    }
                    break;
                case GAME_MODE.MASTER:
                    switch (GameInstanse.Instance.master_mode)
                    {
                        case MASTER_MODE.HUMAN:
                            GameInstanse.Instance.pongspeed = 0.72f;
                            break;
                        case MASTER_MODE.ALIEN:
                        case MASTER_MODE.GOD:
                            GameInstanse.Instance.pongspeed = 0.82f;
                            break;
                    }
                    break;
            }
		} else {
			GameInstanse.Instance.isrelive = false;
		}
		
        // Outside GAME_MODE a clear only shows the clear result. No progress is saved.
        if (GameInstanse.Instance.mode != MODE_STATE.GAME_MODE) {
            GameInstanse.Instance.state = GAME_STATE.GAME_CLEAR;
            return;
        }


        switch(GameInstanse.Instance.gameMode)
        {
            case GAME_MODE.PRACTICE:

                GameInstanse.Instance.state = GAME_STATE.GAME_CLEAR;

                break;
            case GAME_MODE.STAGE:

                // stagemodeclearcount counts the stages cleared in this chapter.
                // stageinfo[chapter][0] holds the chapter's stage total.
                int chapter = GameInstanse.Instance.laststageid + 1;
                GameInstanse.Instance.stagemodeclearcount++;
                GameInstanse.Instance.stagemodecount++;
                
                // The progress label is written only while the count is within the total. For
                // example, with a total of 5 it shows 1 / 5 through 5 / 5.
                int maxstage = FileManager.Manager.stageinfo[chapter][0];
                int currentstage = GameInstanse.Instance.stagemodeclearcount;
                if (currentstage <= maxstage) {
                    UIManager.manager.gameTopMenuWindow.setStage(string.Format("{0} / {1}", currentstage, maxstage));
                }
                
                UIManager.manager.gameTopMenuWindow.setChapter(chapter.ToString());

                // The chapter is finished when the count reaches total + 1. It is then saved as
                // CLEAR and the following chapter, at id laststageid + 2, is opened unless
                // stagemodecount is 185.
                if (GameInstanse.Instance.stagemodeclearcount == FileManager.Manager.stageinfo[chapter][0] + 1) {
                    //현재스테이지 저장
                    StageSaveData savestage = Singleton<StageSaveDataManager>.Inst.GetData(chapter);
                    savestage.id = chapter;
                    savestage.stat = (int)STAGE_STAT.CLEAR;
                    Singleton<StageSaveDataManager>.Inst.SaveData(chapter, savestage);

                    if (GameInstanse.Instance.stagemodecount == 185) {
                    }else {
                        //다음 스테이지열기
                        StageSaveData opennextstage = Singleton<StageSaveDataManager>.Inst.GetData(GameInstanse.Instance.laststageid + 2);
                        opennextstage.id = GameInstanse.Instance.laststageid + 2;
                        opennextstage.stat = (int)STAGE_STAT.OPEN;
                        Singleton<StageSaveDataManager>.Inst.SaveData(GameInstanse.Instance.laststageid + 2, opennextstage);
                    }

                    // Clears the select window after the chapter's save data has been changed.
                    UIManager.manager.selectWindow.Clear();

					//play 업적
                    if (GameInstanse.Instance.isplayservice) {
                        // Achievements are reported only for chapters 1, 5, 20, 30, 40, 50, 60 and
                        // 70, and only when the play service is enabled.
                        switch (chapter) {
                            case 1:
                                Singleton<Plugins>.Inst.PlayService.ReportAchievement(PluginPlayService.Achievements.Mission01); break;
                            case 5:
                                Singleton<Plugins>.Inst.PlayService.ReportAchievement(PluginPlayService.Achievements.Mission05);
                                break;
                            case 20:
                                Singleton<Plugins>.Inst.PlayService.ReportAchievement(PluginPlayService.Achievements.Mission20);
                                break;
                            case 30:
                                Singleton<Plugins>.Inst.PlayService.ReportAchievement(PluginPlayService.Achievements.Mission30);
                                break;
                            case 40:
                                Singleton<Plugins>.Inst.PlayService.ReportAchievement(PluginPlayService.Achievements.Mission40);
                                break;
                            case 50:
                                Singleton<Plugins>.Inst.PlayService.ReportAchievement(PluginPlayService.Achievements.Mission50);
                                break;
                            case 60:
                                Singleton<Plugins>.Inst.PlayService.ReportAchievement(PluginPlayService.Achievements.Mission60);
                                break;
                            case 70:
                                Singleton<Plugins>.Inst.PlayService.ReportAchievement(PluginPlayService.Achievements.Mission70);
                                break;
                        }
                    }
                    GameInstanse.Instance.state = GAME_STATE.GAME_CLEAR;


				} else {

                    // Otherwise the next stage number comes from column 4 + count of the chapter's
                    // row. For example, after the second clear it reads stageinfo[chapter][6]. The
                    // stage string is loaded and GMAE_START runs next, with isnochangesound set.
                    GameInstanse.Instance.stageNumber = FileManager.Manager.stageinfo[GameInstanse.Instance.laststageid + 1][4 + GameInstanse.Instance.stagemodeclearcount];
                    SetStage ();
                    GameInstanse.Instance.isnochangesound = true;
                    GameInstanse.Instance.state = GAME_STATE.GMAE_START;
				}

				break;
			    case GAME_MODE.MASTER:

                // A relive run goes back to relivespeed here, replacing the speed set by the
                // step-down above.
                if (GameInstanse.Instance.isrelive) {
                    GameInstanse.Instance.pongspeed = GameInstanse.Instance.relivespeed;
                }

				// The master run ends after stage 50: ismasterclear is set, windows are hidden and
				// the result popup opens straight away.
				if (GameInstanse.Instance.mastermodecount == 50)
				{
                    GameInstanse.Instance.ismasterclear = true;
					UIManager.Manager.WindowVisible(false);
                    mastermodepopup();
                    
				}
				else
				{
					// Otherwise the count advances and the stage comes from stageList at count −
					// 1. For example, count 3 becomes 4 and reads stageList[3]. GAME_AGAIN then
					// respawns without a countdown.
					GameInstanse.Instance.mastermodecount++;
					UIManager.manager.gameTopMenuWindow.setMaster(GameInstanse.Instance.mastermodecount.ToString());

                    GameInstanse.Instance.stageNumber = GameInstanse.Instance.stageList[GameInstanse.Instance.mastermodecount - 1];
                    SetStage();

					GameInstanse.Instance.state = GAME_STATE.GAME_AGAIN;
				}
			break;
        }
    }

    /// <summary>
    /// Loads the level text for stageNumber into brickString. GMAE_START and the clear handler call
    /// it before spawn.SetSpawn runs.
    /// </summary>
    void SetStage()
    {
        GameInstanse.Instance.brickString = FileManager.Manager.LoadFileToString(FileManager.Manager.GetDataPath(FILE_TYPE.MASTER, GameInstanse.Instance.stageNumber.ToString()));
    }

    /// <summary>
    /// Per-frame state machine. Each handled state does its setup once and then sets the next
    /// state, so it does not repeat. GAME_PLAYING and states not listed do nothing here.
    /// </summary>
    void GameStateUpate()
    {

        switch (GameInstanse.Instance.state)
        {
		// Back to the menu: clears the mode, hides windows, resets the round, hides the ball and
		// shows the start window.
		case GAME_STATE.GAME_WAIT:
			GameInstanse.Instance.gameMode = GAME_MODE.NONE;
			UIManager.Manager.WindowVisible(false);
			Initialization();
			BallManager.Manager.visibleactive(false);
			UIManager.Manager.startWindow.SetActive(true);
			GameInstanse.Instance.isPause = true;
			GameInstanse.Instance.state = GAME_STATE.GAME_WAITING;
			break;
        case GAME_STATE.GAME_COUNT:
            // Random.Range with ints excludes the upper bound, so the background index is 0 to 10.
            attachWall.setbg(UnityEngine.Random.Range(0, 11));
            bCount = true;
            switch (GameInstanse.Instance.gameMode)
            {
                case GAME_MODE.STAGE:
                    UIManager.manager.gameTopMenuWindow.setChapter((GameInstanse.Instance.laststageid + 1).ToString());
                    UIManager.manager.gameTopMenuWindow.SetStageScore(GameInstanse.Instance.Score);
                    break;
                case GAME_MODE.MASTER:
                    UIManager.manager.gameTopMenuWindow.SetMasterScore(GameInstanse.Instance.Score);
                    break;
            }

            UIManager.Manager.WindowVisible(false);
            UIManager.Manager.gameTopMenuWindow.gameObject.SetActive(true);
            UIManager.Manager.topMenuWindow.StartGame();
            UIManager.Manager.countPanel.gameObject.SetActive(true);
            GAME_MODE mode = GameInstanse.Instance.gameMode;
            if (GameInstanse.Instance.mode == MODE_STATE.GAME_MODE)
            {
                if (mode != GAME_MODE.PRACTICE)
                {
                    // The countdown starts at 4 for stage and master play and at 1 for practice.
                    // It is set only in GAME_MODE.
                    UIManager.Manager.countPanel.SetCount(4);
                }
                else
                {
                    UIManager.Manager.countPanel.SetCount(1);
                }
            }

            attachWall.SetWallColor();
            // Initialization runs after the wall color is set and before the walls are hidden. The
            // state then rests at GAME_WAITING while the countdown panel is shown.
            Initialization();
            attachWall.HideWalls();
            BallManager.Manager.visibleactive(false);
            GameInstanse.Instance.isPause = true;
            GameInstanse.Instance.state = GAME_STATE.GAME_WAITING;

            break;
        case GAME_STATE.GMAE_START:
                // Starts a stage: game sound on, background, stage label, stage string load, round
                // reset, ball reset and spawn, then play at pongspeed.
                SoundManager.Manager.SetGameSound(true);
                // A countdown has already chosen the background, so a new one is chosen only when
                // GMAE_START was not preceded by GAME_COUNT.
                if (bCount)
                {
                    bCount = false;
                }
                else
                {
                    attachWall.setbg(UnityEngine.Random.Range(0, 11));
                }
                // Only the banner close depends on isADS. The lines after it always run.
                if (!GameInstanse.Instance.isADS)
                Singleton<Plugins>.Inst.AdMob.closebanner();
                    UIManager.manager.gameTopMenuWindow.setChapter((GameInstanse.Instance.laststageid + 1).ToString());
                    UIManager.Manager.WindowVisible(false);
                    UIManager.Manager.gameTopMenuWindow.gameObject.SetActive(true);
                    // SetStage must come before spawn.SetSpawn so that the bricks are built from
                    // this stage's string.
                    SetStage();
                    Initialization();
                    BallManager.Manager.resetball();		
                    BallManager.Manager.novisible ();
                    spawn.SetSpawn();
                    BallManager.Manager.initball();
                    EventManager.Manager.OnBallChange();

					// After a relive the saved score is brought back and the backup is cleared.
					// Initialization just above had set the score to 0.
					if (GameInstanse.Instance.isrelivescore) {
						GameInstanse.Instance.isrelivescore = false;
						GameInstanse.Instance.Score = GameInstanse.Instance.backscore;
						GameInstanse.Instance.backscore = 0;
					}
					
                    GameInstanse.Instance.isPause = true;
                    GameInstanse.Instance.state = GAME_STATE.GAME_PLAYING;
                    
                    // pongspeed becomes the game's time scale, so 0.82 runs the whole game at 82%
                    // speed.
                    Time.timeScale = GameInstanse.Instance.pongspeed;

                    if (GameInstanse.Instance.gameMode == GAME_MODE.STAGE) {
                        //튜토리얼
                        int number = GameInstanse.Instance.stageNumber;
                    
                        // Tutorial stages show their tutorial once each, while its flag in
                        // Ingametutorial is unset, and freeze time with timeScale 0. The mapping
                        // is 12→1, 31→2, 39→3, 102→4 and 7→5, where tutono is the flag index + 1.
                        switch (number) {
                            case 102:
                                if (!GameInstanse.Instance.Ingametutorial[3]) {
                                    UIManager.manager.ingametutorialWindow.tutono = 4;
                                    UIManager.manager.Ingametutorial();
                                    Time.timeScale = 0.0f;
                                }
                                break;
                            case 7:
                                if (!GameInstanse.Instance.Ingametutorial[4]) {
                                    UIManager.manager.ingametutorialWindow.tutono = 5;
                                    UIManager.manager.Ingametutorial();
                                    Time.timeScale = 0.0f;
                                }
                                break;
                            case 12:
                                if (!GameInstanse.Instance.Ingametutorial[0]) {
                                    UIManager.manager.ingametutorialWindow.tutono = 1;
                                    UIManager.manager.Ingametutorial();
                                    Time.timeScale = 0.0f;
                                }
                                break;
                            case 31:
                                if (!GameInstanse.Instance.Ingametutorial[1]) {
                                    UIManager.manager.ingametutorialWindow.tutono = 2;
                                    UIManager.manager.Ingametutorial();
                                    Time.timeScale = 0.0f;
                                }
                                break;
                            case 39:
                                if (!GameInstanse.Instance.Ingametutorial[2]) {
                                    UIManager.manager.ingametutorialWindow.tutono = 3;
                                    UIManager.manager.Ingametutorial();
                                    Time.timeScale = 0.0f;
                                }
                                break;
                        }
                    }

                break;
            case GAME_STATE.GAME_PLAYING:
                break;
            case GAME_STATE.GAME_AGAIN:

                // Replays without a countdown. Player mode always runs at 0.72 whatever pongspeed
                // is.
                Time.timeScale = GameInstanse.Instance.pongspeed;
			         if (GameInstanse.Instance.mode == MODE_STATE.GAME_PLAYER_MODE) Time.timeScale = 0.72f;
                attachWall.SetWallColor();
                // Practice does not set isPause here. Other modes set it.
                if (GameInstanse.Instance.gameMode != GAME_MODE.PRACTICE)
                GameInstanse.Instance.isPause = true;               

                UIManager.Manager.WindowVisible(false);
                UIManager.Manager.topMenuWindow.StartGame();

                // Uses the brickString already loaded by the caller. This state does not call
                // SetStage.
                spawn.SetSpawn();
                BallManager.Manager.initball();
                
                GameInstanse.Instance.state = GAME_STATE.GAME_PLAYING;

                break;

            case GAME_STATE.GAME_CLEAR:
                UIManager.Manager.WindowVisible(false);
                // Player mode shows only a system popup and stops here, without result windows or
                // EndGame.
                if (GameInstanse.Instance.mode == MODE_STATE.GAME_PLAYER_MODE) {
                    UIManager.manager.ShowSytemPopupString("GameClear");
                    GameInstanse.Instance.state = GAME_STATE.GAME_WAITING;
                    return;
                }

                // Stage and practice mark the shared result window as cleared before its popup
                // opens. Master opens its own popup.
                switch (GameInstanse.Instance.gameMode)
                {
                    case GAME_MODE.PRACTICE:
                        UIManager.Manager.stageModeResultWindow.isClear = true;
                        UIManager.Manager.stageModeResultWindowPopup.gameObject.SetActive(true);
                        break;
                    case GAME_MODE.STAGE:
                        UIManager.manager.gameTopMenuWindow.setStage(string.Empty);
                        UIManager.Manager.stageModeResultWindow.isClear = true;
                        UIManager.Manager.stageModeResultWindowPopup.gameObject.SetActive(true);
                        break;
                    case GAME_MODE.MASTER:
                        UIManager.manager.gameTopMenuWindow.setMaster(string.Empty);
                        UIManager.Manager.masterModeResultWindowPopup.gameObject.SetActive(true);
                        break;
                }
                UIManager.Manager.topMenuWindow.EndGame();
                GameInstanse.Instance.isPause = false;
                GameInstanse.Instance.state = GAME_STATE.GAME_WAITING;


                break;
            case GAME_STATE.GAME_OVER:
                UIManager.Manager.WindowVisible(false);
                 
                switch (GameInstanse.Instance.gameMode)
                {
                    case GAME_MODE.STAGE:
                        UIManager.Manager.stageModeResultWindow.isClear = false;
                        // Invoke finds the method by its string name and waits 1 second of scaled
                        // time. GameOverState has already set the time scale to 1, so the delay is
                        // one real second.
                        Invoke("stagemodepopup", 1.0f);

                        // The event name carries the one-based chapter. For example, laststageid 4
                        // sends "stagemodeover5". Master events use the tier prefix and the master
                        // stage count.
                        Partytrack.sendEvent("stagemodeover" + (GameInstanse.Instance.laststageid + 1));
                        break;
                    case GAME_MODE.MASTER:
                    {
                        Invoke("mastermodepopup", 1.0f);
                        switch (GameInstanse.Instance.master_mode) {
                            case MASTER_MODE.ALIEN:
                                Partytrack.sendEvent("firstover" + GameInstanse.Instance.mastermodecount);
                                break;
                            case MASTER_MODE.HUMAN:
                                Partytrack.sendEvent("secondover" + GameInstanse.Instance.mastermodecount);
                                break;
                            case MASTER_MODE.GOD:
                                Partytrack.sendEvent("thirdover" + GameInstanse.Instance.mastermodecount);
                                break;
                        }
                    }
                        break;
                }
                UIManager.Manager.topMenuWindow.EndGame();
                GameInstanse.Instance.isPause = false;
                GameInstanse.Instance.state = GAME_STATE.GAME_WAITING;

                break;
        }
    }

    /// <summary>
    /// Opened by name through Invoke from GAME_OVER. Renaming it stops that call from finding it.
    /// </summary>
    public void stagemodepopup() {

        UIManager.Manager.stageModeResultWindowPopup.gameObject.SetActive(true);
    }

    /// <summary>
    /// Called by name through Invoke from GAME_OVER and called directly when the 50th master stage
    /// is cleared.
    /// </summary>
    public void mastermodepopup() {
        UIManager.Manager.masterModeResultWindowPopup.gameObject.SetActive(true);

    }

    /// <summary>
    /// On pause, saves the time, the gold and the destroy count. On resume, if the saved time is
    /// later than the current clock, gold goes back to the saved value.
    /// </summary>
    void OnApplicationPause(bool paused) {
        if (paused) {

            //게임상태 휴대폰에 저장 백키가 실행되었다고 봄
            PlayerPrefs.SetString("savetime", DateTime.Now.ToString());
            PlayerPrefs.SetInt("savemoney", PlayerPrefs.GetInt("Current_Gold"));
            
            GameCtrlManager.manager.Savealldestorybrick();
            
            //게임이 루프에 들어있으면 메뉴창이 띄우고 시간을 일시 정지 시킴
            if (GameInstanse.Instance.state == GAME_STATE.GAME_PLAYING || !GameInstanse.Instance.isapplicationpause) {
                UIManager.manager.gameMenuWindow.gameObject.SetActive(true);
                Time.timeScale = 0;
            }else {              
                GameInstanse.Instance.isapplicationpause = false;
            }
        }else {
            if (PlayerPrefs.HasKey("savetime")) {
                string loadtime = PlayerPrefs.GetString("savetime");
                // DateTime.Parse reads the string that DateTime.Now.ToString wrote on pause. An
                // empty value is skipped.
                if (loadtime.Length > 0) {
                    DateTime lasttime = DateTime.Parse(loadtime);
                    if (lasttime > DateTime.Now) {
                        PlayerPrefs.SetInt("Current_Gold", PlayerPrefs.GetInt("savemoney"));
                    }
                }
            }
        }
    }
    /// <summary>
    /// Saves the same time, gold and destroy-count values as a pause, so the next resume check has
    /// data to compare.
    /// </summary>
    void OnApplicationQuit() {
        //게임상태 휴대폰에 저장 백키가 실행되었다고 봄
        PlayerPrefs.SetString("savetime", DateTime.Now.ToString());
        PlayerPrefs.SetInt("savemoney", PlayerPrefs.GetInt("Current_Gold"));
        GameCtrlManager.Manager.Savealldestorybrick();
    }
    
}
