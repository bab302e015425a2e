using UnityEngine;

/// <summary>
/// The game scene's windows. Window objects carry the names GameManager.BackKeyUpdate compares;
/// windows with a class add themselves to the back list, plain ones are added by Show.
/// </summary>
public class UIManager : MonoBehaviour
{
	public static UIManager manager = null;
	public static UIManager Manager { get { return manager; } }

	public GameObject startWindow;
	public SelectWindow selectWindow;
	public TopMenuWindow topMenuWindow;
	public GameTopMenuWindow gameTopMenuWindow;
	public GameMenuWindow gameMenuWindow;
	public CountPanel countPanel;
	public ADWindow ADWindow;
	public StageModeResultWindow stageModeResultWindow;
	public StageModeResultWindowPopup stageModeResultWindowPopup;
	public MasterModeResultWindow masterModeResultWindow;
	public MasterModeResultWindowPopup masterModeResultWindowPopup;
	public LotterypopupWindow lotteryWindow;
	public LotteryItempopupWindow lotteryitemWindow;
	public StoreWindow storeWindow;
	public PongShopWindow pongShopWindow;
	public ButtonXWindow buttonxWindow;
	public PopupAdWindow popupadwindow;
	public MasterModeADWindow mastermodeadWindow;
	public IngameTutorialWindow ingametutorialWindow;
	public CodeRegisterWindow CodeRegisterwindow;
	public TimeGiftWindow timegiftWindow;

	public GameObject firstballWindow;
	public GameObject quitWindow;
	public GameObject masterSelectWindow;
	public GameObject masterClearResultWindow;
	public GameObject nextvideoWindow;
	public GameObject clearcountWindow;
	public GameObject stageclearWindow;
	public GameObject nomoneyWindow;
	public GameObject systemPopup;
	public UILabel systemPopupLabel;
	public GameObject loading;
	public UISprite soundSprite;

	void Awake()
	{
		manager = this;
	}

	// A window without a class of its own goes on the back list when shown.
	void Show(GameObject go)
	{
		if (!go.activeSelf)
		{
			go.SetActive(true);
			GameInstanse.Instance.backList.Add(go);
		}
	}

	/// <summary>
	/// Hides (or shows) every window over the play field and drops hidden ones from the back list;
	/// the menu top bar and windows not listed (the start's popup ad) stay.
	/// </summary>
	public void WindowVisible(bool visible)
	{
		GameObject[] windows = {
			startWindow, selectWindow.gameObject, gameMenuWindow.gameObject, countPanel.gameObject,
			ADWindow.gameObject, stageModeResultWindowPopup.gameObject, stageModeResultWindow.gameObject,
			masterModeResultWindowPopup.gameObject, masterModeResultWindow.gameObject, lotteryitemWindow.gameObject,
			lotteryWindow.gameObject, storeWindow.gameObject, pongShopWindow.gameObject, mastermodeadWindow.gameObject,
			masterSelectWindow, nextvideoWindow, clearcountWindow, stageclearWindow, quitWindow, nomoneyWindow,
			CodeRegisterwindow.gameObject, ingametutorialWindow.gameObject, gameTopMenuWindow.gameObject
		};
		for (int i = 0; i < windows.Length; i++)
		{
			windows[i].SetActive(visible);
		}
		GameInstanse.Instance.backList.RemoveAll(w => !w.activeInHierarchy);
	}

	public void ShowSytemPopupString(string msg)
	{
		systemPopupLabel.text = msg;
		Show(systemPopup);
	}

	public void Buttonxwindow(bool visible)
	{
		buttonxWindow.gameObject.SetActive(visible);
	}

	public void loadingwindow(bool visible)
	{
		loading.SetActive(visible);
	}

	public void topmenuback()
	{
		topMenuWindow.SetButton(true, false, false);
	}

	public void topmenuhome()
	{
		topMenuWindow.SetButton(false, true, false);
	}

	public void topmenumenu()
	{
		topMenuWindow.SetButton(false, false, true);
	}

	public void OnLottery()
	{
		lotteryWindow.gameObject.SetActive(true);
	}

	public void Onfirst()
	{
		Show(firstballWindow);
	}

	public void OnLotteryItem()
	{
		lotteryitemWindow.gameObject.SetActive(true);
	}

	public void Ontimegift(gift g)
	{
		timegiftWindow.SetGift(g.no, 0);
	}

	public void Ontimegift(Onitemgift item, int value)
	{
		timegiftWindow.SetGift(0, value);
	}

	public void Onnomoney()
	{
		Show(nomoneyWindow);
	}

	/// <summary>
	/// After the stage popup: the result window; on a cleared chapter its pending gift box comes
	/// first, else the other clear popups (StageModeResultWindow.clearshow).
	/// </summary>
	public void stageModeResult()
	{
		stageModeResultWindow.gameObject.SetActive(true);
		if (!stageModeResultWindow.isClear) return;
		if (GameInstanse.Instance.StagePopup[0])
		{
			GameInstanse.Instance.StagePopup[0] = false;
			stageModeResultWindow.MissionGiftgo.SetActive(true);
		}
		else
		{
			stageModeResultWindow.clearshow();
		}
	}

	public void masterModeResult()
	{
		masterModeResultWindow.gameObject.SetActive(true);
	}

	public void masterModeClearResult()
	{
		masterClearResultWindow.SetActive(true);
	}

	public void stagemodeclearWindowpopup()
	{
		Show(stageclearWindow);
	}

	public void OnGameMenuWindow()
	{
		gameMenuWindow.gameObject.SetActive(true);
	}

	public void OnQuit()
	{
		quitWindow.SetActive(true);
	}

	/// <summary>
	/// Back to the start window through the wait state (GameManager: windows hidden, run reset).
	/// </summary>
	public void OnHome()
	{
		Time.timeScale = 1f;
		topmenumenu();
		SoundManager.manager.SetSoundPlay(SOUND.BackGround, true);
		// A run left from the game menu leaves its revive count and revive speed behind.
		GameInstanse.Instance.stagerelivecount = GameInstanse.Instance.giftrelive = GameInstanse.Instance.relivespeedcount = 0;
		GameInstanse.Instance.isrelive = false;
		GameInstanse.Instance.state = GAME_STATE.GAME_WAIT;
	}

	// What the back key does, handled by GameManager.BackKeyUpdate on its next update.
	public void OnBack()
	{
		GameInstanse.Instance.backkey = true;
	}

	public void OnSelectStage()
	{
		selectWindow.gameObject.SetActive(true);
	}

	public void OnSelectMaster()
	{
		masterSelectWindow.SetActive(true);
	}

	public void OnPongShop()
	{
		pongShopWindow.gameObject.SetActive(true);
	}

	public void OnGameShop()
	{
		storeWindow.gameObject.SetActive(true);
	}

	// Not on the back list: NextVideoWindow closes itself.
	public void OnNextvideo()
	{
		nextvideoWindow.SetActive(true);
	}

	// The chapter's stage count on the game top bar: the stage being played of the chapter's total.
	public void Setprogress()
	{
		int chapter = GameInstanse.Instance.laststageid + 1;
		gameTopMenuWindow.setStage(string.Format("{0} / {1}", GameInstanse.Instance.stagemodeclearcount, FileManager.Manager.stageinfo[chapter][0]));
	}

	public void OnclearcountWindow()
	{
		Show(clearcountWindow);
	}

	public void OnMasterAD()
	{
		mastermodeadWindow.gameObject.SetActive(true);
	}

	public void Ingametutorial()
	{
		ingametutorialWindow.gameObject.SetActive(true);
	}

	// The sound button shows the saved mute (isSound set = muted).
	public void SetSoundButton()
	{
		soundSprite.spriteName = GameInstanse.Instance.isSound ? "sound_off" : "sound_on";
	}

	// The sound button: mute toggled and kept.
	public void OnSound()
	{
		SoundManager.manager.SetSoundMute(!GameInstanse.Instance.isSound);
		SetSoundButton();
	}
}
