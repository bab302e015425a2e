using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 튜토리얼 만들기 Ver 1.0
/// </summary>
public class TutorialManager : MonoBehaviour
{
	// 돈 사운드
	public AudioClip moneysound;

	// 튜토리얼의 공
	public GameObject ball;

	// 클리어시 받은 골드량
	public UILabel clearGoldLabel;
	
	// 스폰기
	public Spawn spawn;
	public AttachWall attachWall;
	 
	// 튜토리얼 이미지 창
	public TutorialImageWindow tutorialImageWindow;

	// check창
	public GameObject exWindow;

	// 클리어 창
	public GameObject clearWindow;

	// 보상 창
	public GameObject giftWindow;

	// 게임 오버 창
	public GameObject overWindow;

	// 다음 팝업 창
	public GameObject nextWindow;
	
	// 스타트 창
	public GameObject startWindow;

	// 스타트 플레이 창
	public GameObject startPlayWindow;

	// 뒤로가기시 창
	public GameObject ExitWindow;

	// 타이틀 레이블
	public UILabel titleLabel;
	
	// 레이블
	public UILabel label;

	// 뒤로가기 버튼
	public UIButton exitButton;

	// 고스트 레이블
	public UILabel ghostlabel;

	// 손가락
	public GameObject[] sprite;

	// 서서히 나타나게
	public TweenAlpha ghostTA;

	// 약간 커지게
	public TweenScale ghostTS;

	// 다음 페이지인지
	private bool repeatStage;
	
	// 광고 창을 댓는지
	private bool giftOpened;
	
	/// <summary>
	///  초기화
	/// </summary>
	void Start()
	{
		TutorialImageUpdate();
		// 공을 비시각화
		// 시간을 멈추기 보험
		BallManager.Manager.visibleactive(false);
		
		GameInstanse.Instance.gameMode = GAME_MODE.NONE;

		WindowVisible();

		if(GameInstanse.Instance.isSound)
		{
			SoundManager.manager.SetSoundMute();
		}
		

		startWindow.SetActive(true);

		// 초기 게임 상태
		Time.timeScale = 1.0f;
		GameInstanse.Instance.state = GAME_STATE.GAME_WAITING;

		// Tutorial stages are numbered from 1000, so the stage title shows stageNumber - 999.
		GameInstanse.Instance.initStageNumber = 1000;
		GameInstanse.Instance.stageNumber = 0;

		// Handlers are added here and never removed in OnDestroy; this matters if EventManager
		// outlives the scene.
		EventManager.Manager.OnGameOverEvent += new System.Action<GameObject>(GameOverState);
		EventManager.Manager.OnGameClearEvent += new System.Action(GameClearState);
		EventManager.Manager.OnBrickHitEvent += new System.Action<GameObject>(OnBrickHit);
	}

	public void OnPlay()
	{
		Partytrack.sendEvent("TutorialStart");
		sprite[0].SetActive (true);
		tutorialImageWindow.setImage (false, true);
		sprite[5].SetActive(true);
		GameInstanse.Instance.state = GAME_STATE.GAME_WAIT;
	}

	/// <summary>
	/// 창 셋팅
	/// </summary>
	private void WindowVisible()
	{
		overWindow.SetActive(false);
		nextWindow.SetActive(false);
		startWindow.SetActive(false);
		startPlayWindow.SetActive(false);
	}

	/// <summary>
	/// 업데이트
	/// </summary>
	void Update()
	{
		GameStateUpate();
		BackKeyUpdate();
	}

	/// <summary>
	/// 뒤로가기 버튼
	/// </summary>
	private void BackKeyUpdate()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if(ExitWindow.activeSelf)
			{
				ExitWindow.SetActive(false);
			}
			else
			{
				ExitWindow.SetActive(true);
			}
		}
	}

	private void TutorialImageUpdate()
	{
		if(GameInstanse.Instance.state == GAME_STATE.GAME_PLAYING)
		{
			// For example, stage 1001 is shown as title number 2.
			titleLabel.text = string.Format(StringDataManager.Manager.menuStringData[2] + "{0}", GameInstanse.Instance.stageNumber - 1000 + 1);
		}
		else
		{
			titleLabel.text = string.Empty;
		}
	}

	void OnDestroy()
	{
		spawn.BricksClear();
	}

	/// <summary>
	/// ゲームをスタートする前の初期化
	/// </summary>
    private void Initialization()
	{
		spawn.VisibleBrick(false);
	}

	/// <summary>
	// ゲームオーバーボールいない
	/// </summary>
	private void GameOverState(GameObject obj)
	{
		BallManager.Manager.stopball();
		// Assumes ballList has at least one ball; its trailing particle is destroyed so it does
		// not linger after game over.
		Ball tmpBall = GameInstanse.Instance.ballList[0].GetComponent<Ball>();
		if(tmpBall.particle != null)
		{
			Destroy(tmpBall.particle.gameObject);
		}
		GameInstanse.Instance.state = GAME_STATE.GAME_OVER;
	}

	/// <summary>
	/// ブロックにあった。
	/// </summary>
	private void OnBrickHit(GameObject obj)
	{
	}

	/// <summary>
	/// ゲームのスタートボタンを押したにゲーム開始
	/// </summary>
	public void OnStart()
	{
		for(int i=0;i<7;i++){
			sprite[i].SetActive(false);
		}
		tutorialImageWindow.setImagedel ();
		tutorialImageWindow.setImage(false,false);
		sprite[5].SetActive (false);
		ghostreset ();
		sprite[6].SetActive (true);
		ghostlabel.text = StringDataManager.Manager.menuStringData [121];
		GameInstanse.Instance.state = GAME_STATE.GMAE_START;
	}
	public void ghostreset(){
		ghostTA.enabled = true;
		ghostTA.ResetToBeginning ();
		ghostTS.enabled = true;
		ghostTS.ResetToBeginning ();
	}

	/// <summary>
	/// インゲームスクネに移動する
	/// </summary>
	public void OnHome()
	{
		Time.timeScale = 1.0f;
		Application.LoadLevel("InGameScene");
	}

	public void Ongift()
	{
		giftOpened = true;
		clearWindow.SetActive(false);
		giftWindow.SetActive(true);
	}

	/// <summary>
	/// The 1500 gold is given only once per device, guarded by the firstmoney preference.
	/// </summary>
	public void Onex()
	{
		// 느낌표 
		if(PlayerPrefs.GetInt("firstmoney" , 0 ) == 0 )
		{
			SoundManager.manager.PlayOneShot(moneysound);
			GameCtrlManager.manager.SaveAddGold(1500);	
			PlayerPrefs.SetInt("firstmoney" , 1 );
		}
		// Setting giftOpened stops the GAME_CLEAR state from reopening the clear window behind the
		// popup.
		giftOpened = true;
		giftWindow.SetActive(false);
		exWindow.SetActive(true);
	}

	/// <summary>
	/// ステージをやり直し
	/// </summary>
	public void OnAgain()
	{
		GameInstanse.Instance.state = GAME_STATE.GAME_AGAIN;
	}

	/// <summary>
	/// 次のステージ
	/// </summary>
	public void OnNext()
	{
		for(int i=0;i<7;i++){
			sprite[i].SetActive(false);
		}
		ghostreset ();
		sprite[6].SetActive (true);
		ghostlabel.text = StringDataManager.Manager.menuStringData [128];
		tutorialImageWindow.setImagedel ();
		tutorialImageWindow.setImage(true,false);
		// After a game over on a later stage, repeatStage is set and the same stage is replayed instead
		// of advancing.
		if (repeatStage) {

		} else {
			GameInstanse.Instance.stageNumber++;
		}
		SetStage();
		GameInstanse.Instance.state = GAME_STATE.GAME_AGAIN;
	}

	/// <summary>
	/// クリア状態
	/// </summary>
    private void GameClearState()
	{
		// 还有破坏效果，全部杀死吧
		for(int i = 0; i < GameInstanse.Instance.brickdestory.Count; i++)
		{
			if(GameInstanse.Instance.brickdestory[i] != null)
			{
				// Each effect is paused before Clear so no further particles are emitted once the
				// list is emptied.
				GameInstanse.Instance.brickdestory[i].Pause();
				
				GameInstanse.Instance.brickdestory[i].Clear();
			}
		}
		GameInstanse.Instance.brickdestory.Clear();

		// ボール攻撃いない
		BallManager.Manager.stopball();

		for(int i=0;i<7;i++){
			sprite[i].SetActive(false);
		}
		if (GameInstanse.Instance.stageNumber == 1000) {
			tutorialImageWindow.setImagedel ();
			tutorialImageWindow.setImage(true,true);
			sprite[1].SetActive (true);
			sprite[4].SetActive (true);
		}
		GameInstanse.Instance.state = GAME_STATE.GAME_CLEAR;
	}

	/// <summary>
	/// ステージブロック情報を再度入力。
	/// </summary>
	private void SetStage()
	{
		GameInstanse.Instance.brickString = 
			FileManager.Manager.LoadFileToString(FileManager.Manager.GetDataPath(FILE_TYPE.MASTER, GameInstanse.Instance.stageNumber.ToString()));
		
	}
	
	
	/// <summary>
	/// リザルトシーンに移動
	/// </summary>
	public void OnExit()
	{
		GameInstanse.Instance.isTutorial = true;
		GameCtrlManager.Manager.SaveTutorial();
		tutorialImageWindow.setImagedel ();
		Time.timeScale = 1.0f;
		Application.LoadLevel("InGameScene");
	}
	public void OnExitpopup()
	{
		Time.timeScale = 0.0f;
		ExitWindow.SetActive(true);
	}
	/// <summary>
	/// One second passes before the balls are set up, so the bricks spawned this frame are in place
	/// first.
	/// </summary>
	IEnumerator intitballs()
	{
		yield return new WaitForSeconds(1.0f);
		BallManager.Manager.initball ();
	}
	/// <summary>
	/// ゲームステート
	/// </summary>
	private void GameStateUpate()
	{
		switch(GameInstanse.Instance.state)
		{
		case GAME_STATE.GAME_WAIT:
			WindowVisible();
			startPlayWindow.SetActive(true);
			GameInstanse.Instance.state = GAME_STATE.GAME_WAITING;
			// スタッドウインドウ
			break;
			
		case GAME_STATE.GAME_COUNT:
			// カウントスタート
			
			break;
			
		case GAME_STATE.GMAE_START:
			WindowVisible();
			// Starting always goes back to the first tutorial stage, whatever stage was active.
			GameInstanse.Instance.stageNumber = GameInstanse.Instance.initStageNumber;
			// ブロック情報をgameinstanceに保存する。。
			SetStage();

			// リセットボール
			BallManager.Manager.resetball();
			// 가시화 X;
			BallManager.Manager.novisible();
			// ブロックまれ。
			spawn.SetSpawn();
			// プレイ状態に変更
			StartCoroutine(intitballs());
			GameInstanse.Instance.state = GAME_STATE.GAME_PLAYING;
			break;
			
		case GAME_STATE.GAME_PLAYING:
			break;
			
		case GAME_STATE.GAME_AGAIN:
			WindowVisible();
			// ブロック情報を変更
			SetStage();
			
			// リセットボール
			BallManager.Manager.resetball();
			BallManager.Manager.novisible();
			
			// ブロックまれ。
			spawn.SetSpawn();
			
			// ゲームプレイ状態に変更
			StartCoroutine(intitballs());
			GameInstanse.Instance.state = GAME_STATE.GAME_PLAYING;
			break;
			
		case GAME_STATE.GAME_OVER:
			WindowVisible();
			// gameover window visible
			for(int i=0;i<7;i++){
				sprite[i].SetActive(false);
			}
			// Losing the first stage returns to the play prompt; losing a later stage offers the
			// next window and sets repeatStage to repeat that stage.
			if (GameInstanse.Instance.stageNumber == 1000) {
				BallManager.manager.novisible();
				spawn.VisibleBrick(false);
				tutorialImageWindow.setImagedel ();
				tutorialImageWindow.setImage(false,true);
				sprite[0].SetActive (true);
				sprite[5].SetActive (true);
				ghostlabel.text = StringDataManager.Manager.menuStringData [121];
				startPlayWindow.SetActive (true);
			} else {
				nextWindow.SetActive(true);
				BallManager.manager.novisible();
				spawn.VisibleBrick(false);
				tutorialImageWindow.setImagedel ();
				tutorialImageWindow.setImage(true,true);
				ghostlabel.text = StringDataManager.Manager.menuStringData [128];
				sprite[1].SetActive (true);
				sprite[4].SetActive (true);

				nextWindow.SetActive (true);
				repeatStage = true;
			}
			break;
			
		case GAME_STATE.GAME_CLEAR:
			// 광고 굼에 광고표시때 클리어창띄우기
			if(giftOpened)
			{
				
			}else{
				BallManager.manager.visibleactive(false);
				// game window visible
				WindowVisible();
				// 次ブロック入力する。
				if(GameInstanse.Instance.stageNumber==1001){
					if(GameInstanse.Instance.isTutorial){
						Application.LoadLevel("InGameScene");
					}else{
					// 클리어보상을 팝업해주는곳
					tutorialImageWindow.setImagedel ();
					clearWindow.SetActive(true);
					GameCtrlManager.manager.SaveTutorial(true);
					Singleton<Plugins>.Inst.PlayService.ReportAchievement(PluginPlayService.Achievements.Tutorial);
					}
				}else{
					nextWindow.SetActive(true);
				}
				GameInstanse.Instance.state = GAME_STATE.GAME_WAITING;
			}
			break;
		}
	}

}
