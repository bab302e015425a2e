/*
 * Builds each scene in code. Register binds each scene name to its builder wrapped in Build, and
 * Host runs that when the scene loads. Build notes which objects already exist, runs the builder,
 * then calls Fill on every new object, and finally hands the templates collected during the build
 * to Host.Prefab. Fill gives each empty serialized reference a blank child of the field's type, or
 * a template for the fields named in prefabFields, filling those recursively in turn. The scene
 * builders share the helpers below; the two cached templates are reset at the start of each build.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// What each scene the game loads holds (there are no scene files): its root objects and their
/// components, buttons wired as a scene wires them, and prefab templates. Every serialized
/// reference still empty at the end is filled with a blank child of its type.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Must stay in the same order as the builds array in Register, since the two are paired by
	/// index.
	/// </summary>
	public static readonly string[] Names = { "Login", "InGameScene", "TutorialScene", "MenuScene", "GameToolScene", "CreditScene" };

	public static void Register()
	{
		// Earlier registrations are dropped, so Register can run again on each Player start.
		Host.ClearScenes();
		Action[] builds = { Login, InGame, Tutorial, Menu, Tool, Credit };
		for (int i = 0; i < Names.Length; i++)
		{
			// Copied into a loop-local so each lambda captures its own builder.
			Action build = builds[i];
			Host.RegisterScene(Names[i], () => Build(build));
		}
	}

	// ---------------------------------------------------------------- scenes

	static void Login()
	{
		MainCamera();
		Obj("IntroManager", null, true, typeof(IntroManager));
		LoginUIManager ui = Obj("LoginUIManager", null, true, typeof(LoginUIManager)).GetComponent<LoginUIManager>();
		ui.loadingObject = Obj("Loading", ui.gameObject, false);
	}

	static void InGame()
	{
		MainCamera();
		GameObject em = Obj("EventManager", null, true, typeof(EventManager));
		Obj("SoundManager", null, true, typeof(SoundManager));
		Obj("TouchController", null, true, typeof(TouchController));
		// The field and the balls are built before Spawn and GameManager, because both are wired
		// to them.
		AttachWall wall = Field();
		BallManager balls = Balls();
		Spawn spawn = Obj("Spawn", null, true, typeof(Spawn)).GetComponent<Spawn>();
		spawn.attachWall = wall;
		GameManager gm = Obj("GameManager", null, true, typeof(GameManager)).GetComponent<GameManager>();
		gm.spawn = spawn;
		gm.attachWall = wall;
		// The manager gets the first of the three balls that Balls makes.
		gm.ball = balls.balls[0];

		// The interface: every window a child of UIManager, inactive as saved in a scene, but the top bar.
		UIManager ui = Obj("UIManager", null, true, typeof(UIManager)).GetComponent<UIManager>();
		GameObject u = ui.gameObject;
		ui.startWindow = Obj("StartWindow", u, false);
		ui.selectWindow = Win<SelectWindow>(u, "SelectWindow");
		// The only window that starts active.
		ui.topMenuWindow = Win<TopMenuWindow>(u, "TopMenuWindow", true);
		ui.gameTopMenuWindow = Win<GameTopMenuWindow>(u, "GameTopMenuWindow");
		ui.gameMenuWindow = Win<GameMenuWindow>(u, "GameMenuWindow");
		ui.countPanel = Win<CountPanel>(u, "CountPanel");
		ui.ADWindow = Win<ADWindow>(u, "ADWindow");
		ui.stageModeResultWindow = Win<StageModeResultWindow>(u, "StageModeResultWindow");
		ui.stageModeResultWindowPopup = Win<StageModeResultWindowPopup>(u, "StageModeResultWindowPopup");
		ui.masterModeResultWindow = Win<MasterModeResultWindow>(u, "MasterModeResultWindow");
		ui.masterModeResultWindowPopup = Win<MasterModeResultWindowPopup>(u, "MasterModeResultWindowPopup");
		ui.lotteryWindow = Win<LotterypopupWindow>(u, "LotterypopupWindow");
		ui.lotteryitemWindow = Win<LotteryItempopupWindow>(u, "LotteryItempopupWindow");
		ui.storeWindow = Win<StoreWindow>(u, "StoreWindow");
		ui.pongShopWindow = Win<PongShopWindow>(u, "PongShopWindow");
		ui.buttonxWindow = Win<ButtonXWindow>(u, "ButtonXWindow");
		ui.popupadwindow = Win<PopupAdWindow>(u, "PopupAdWindow");
		ui.mastermodeadWindow = Win<MasterModeADWindow>(u, "MasterModeADWindow");
		ui.ingametutorialWindow = Win<IngameTutorialWindow>(u, "IngameTutorial");
		ui.CodeRegisterwindow = Win<CodeRegisterWindow>(u, "CodeRegisterWindow");
		ui.timegiftWindow = Win<TimeGiftWindow>(u, "TimeGiftWindow");
		// Active inside a window that is itself inactive, so it appears when the window is shown.
		ui.timegiftWindow.ballgo = Obj("ballgo", ui.timegiftWindow.gameObject, true);
		ui.timegiftWindow.uiball = Obj("uiball", ui.timegiftWindow.ballgo, true, typeof(UISprite)).GetComponent<UISprite>();
		ui.firstballWindow = Obj("firstball", u, false);
		ui.quitWindow = Obj("QuitWindow", u, false, typeof(QuitWindow));
		ui.masterSelectWindow = Obj("MasterSelectWindow", u, false, typeof(MasterSelectWindow));
		ui.masterClearResultWindow = Obj("MasterModeClearResultWindow", u, false, typeof(MasterModeClearResultWindow));
		ui.nextvideoWindow = Obj("NextVideoWindow", u, false, typeof(NextVideoWindow));
		ui.clearcountWindow = Obj("ClearCountWindow", u, false);
		ui.stageclearWindow = Obj("StageClearWindow", u, false);
		ui.nomoneyWindow = Obj("NoMoneyWindow", u, false);
		ui.systemPopup = Obj("SystemPopup", u, false);
		ui.systemPopupLabel = Obj("Label", ui.systemPopup, true, typeof(UILabel)).GetComponent<UILabel>();
		ui.loading = Obj("Loading", u, false);
		GameObject noad = Obj("NoADWindow", u, false, typeof(NoADWindow));
		GameObject pages = Obj("SelectStageWindow", u, false, typeof(SelectStageWindow));
		GameObject training = Obj("TrainingWindow", u, false);
		// The training window holds stage items numbered 1, 2 and 78, plus a close button.
		foreach (int n in new[] { 1, 2, 78 })
			Obj("Training" + n, training, true, typeof(StageItem)).GetComponent<StageItem>().StageNumber = n;
		Close("CloseButton", training);

		// The start window's buttons.
		GameObject s = ui.startWindow;
		// Mode buttons get no delegate; they carry only their mode.
		Obj("StageModeButton", s, true, typeof(ModeButton)).GetComponent<ModeButton>().gameMode = GAME_MODE.STAGE;
		Obj("MasterModeButton", s, true, typeof(ModeButton)).GetComponent<ModeButton>().gameMode = GAME_MODE.MASTER;
		Button("BallShopButton", s, ui, "OnPongShop");
		Button("StoreButton", s, ui, "OnGameShop");
		Button("LotteryButton", s, ui, "OnLottery");
		ui.soundSprite = Button("SoundButton", s, ui, "OnSound").AddComponent<UISprite>();
		// Opener buttons are used for windows that have no handler to open them.
		Show("CouponButton", s, ui.CodeRegisterwindow.gameObject);
		Show("StagePagesButton", s, pages);
		Show("TrainingButton", s, training);
		Show("NoADButton", s, noad);
		// The tool button calls EventManager.LOADTOOL.
		Button("ToolButton", s, em.GetComponent<EventManager>(), "LOADTOOL");
		Obj("PongBox", s, true, typeof(PongBox));
		Obj("BallonBox", s, true, typeof(BallonBox));
		Obj("ADPongBox", ui.ADWindow.gameObject, true, typeof(ADPongBox));

		// Other windows' buttons (any other handler is reached by "call").
		TopMenuWindow top = ui.topMenuWindow;
		top.buttons = Obj("buttons", top.gameObject, true);
		top.backbutton = Button("BackButton", top.buttons, ui, "OnBack");
		top.homebutton = Button("HomeButton", top.buttons, ui, "OnHome");
		top.menubutton = Obj("MenuButton", top.buttons, true);
		Close("OkButton", ui.firstballWindow);
		Button("RightButton", ui.quitWindow, ui.quitWindow.GetComponent<QuitWindow>(), "RightButton");
		Close("LeftButton", ui.quitWindow);
		Close("CloseButton", ui.systemPopup);
		Close("CloseButton", ui.nomoneyWindow);
		Close("CloseButton", ui.clearcountWindow);
		Close("CloseButton", ui.stageclearWindow);
		// Closes as the back key does; the window's OnDisable then shows the master result.
		Button("OkButton", ui.masterClearResultWindow, ui, "OnBack");
		Close("CloseButton", noad);
		Close("CloseButton", ui.storeWindow.gameObject);
		string[] products = { "Gold1", "Gold2", "Gold3", "Gold4", "Gold5", "NoAds" };
		for (int i = 0; i < products.Length; i++)
			Obj(products[i], ui.storeWindow.gameObject, true, typeof(ShopButton)).GetComponent<ShopButton>().shopItemType = (ShopButton.SHOP_ITEM_TYPE)(i + 1);
		Button("ResumeButton", ui.gameMenuWindow.gameObject, ui.gameMenuWindow, "OnResume");
		Button("HomeButton", ui.gameMenuWindow.gameObject, ui, "OnHome");
		StageModeResultWindowPopup popup = ui.stageModeResultWindowPopup;
		Button("ReliveButton", popup.gameObject, popup, "relivebutton");
		Button("VideoReliveButton", popup.gameObject, popup, "Videorelive");
		Button("CloseButton", popup.gameObject, popup, "PopupOnRetry");
		StageModeResultWindow result = ui.stageModeResultWindow;
		result.MissionGiftgo = Obj("MissionGift", result.gameObject, false, typeof(MissionGiftWindow));
		Button("MissionGiftButton", result.MissionGiftgo, result, "Missiongift");
		ADWindow ad = ui.ADWindow;
		ad.belllotteryad = Button("BrickGiftButton", ad.gameObject, ad, "lotteryadclose");
		result.nextButton = Button("NextButton", result.gameObject, result, "OnNext").GetComponent<UIButton>();
		Button("RetryButton", result.gameObject, result, "OnRetry");
		Button("HomeButton", result.gameObject, result, "OnHome");
		Button("ShopButton", result.gameObject, result, "OnStore");
		Button("ShareButton", result.gameObject, result, "OnReward");
		MasterModeResultWindowPopup mpopup = ui.masterModeResultWindowPopup;
		// The revive button: the popup binds its coin or video revive to it by mode and count.
		mpopup.CoinReliveButton = Obj("ReliveButton", mpopup.gameObject, true, typeof(UIButton), typeof(ButtonSound)).GetComponent<UIButton>();
		mpopup.MasterVideo = Button("MasterVideo", mpopup.gameObject, mpopup, "video");
		Button("CloseButton", mpopup.gameObject, mpopup, "PopupOnRetry");
		Button("RetryButton", ui.masterModeResultWindow.gameObject, ui.masterModeResultWindow, "OnRetry");
		Button("HomeButton", ui.masterModeResultWindow.gameObject, ui.masterModeResultWindow, "OnHome");
		Button("ShareButton", ui.masterModeResultWindow.gameObject, ui.masterModeResultWindow, "twitter");
		MasterSelectWindow master = ui.masterSelectWindow.GetComponent<MasterSelectWindow>();
		Button("HumanButton", master.gameObject, master, "Humanmode");
		Button("AlienButton", master.gameObject, master, "Alienmode");
		Button("GodButton", master.gameObject, master, "Godmode");
		Button("CloseButton", ui.pongShopWindow.gameObject, ui.pongShopWindow, "OnClose");
		Button("OpenButton", ui.lotteryWindow.gameObject, ui.lotteryWindow, "Lotteryboxopen");
		Button("CloseButton", ui.lotteryWindow.gameObject, ui.lotteryWindow, "LotteryClose");
		Button("CloseButton", ui.lotteryitemWindow.gameObject, ui.lotteryitemWindow, "LotteryItemClose");
		Button("ShareButton", ui.lotteryitemWindow.gameObject, ui.lotteryitemWindow, "twitter");
		Button("SendButton", ui.CodeRegisterwindow.gameObject, ui.CodeRegisterwindow, "send");
		Button("CloseButton", ui.CodeRegisterwindow.gameObject, ui.CodeRegisterwindow, "close");
		Button("CloseButton", ui.timegiftWindow.gameObject, ui.timegiftWindow, "close");
		Button("CloseButton", ui.ingametutorialWindow.gameObject, ui.ingametutorialWindow, "CloseBtn");
		Button("LeftButton", ui.mastermodeadWindow.gameObject, ui.mastermodeadWindow, "LeftButton");
		Button("RightButton", ui.mastermodeadWindow.gameObject, ui.mastermodeadWindow, "RightButton");
		Button("StoreButton", ui.popupadwindow.gameObject, ui.popupadwindow, "Button");
		Close("CloseButton", ui.popupadwindow.gameObject);

		// Scroll views: the panel is the scroll view's own object, the grid its child.
		SelectWindow select = ui.selectWindow;
		select.scrollView = ScrollView("StageScrollView", select.gameObject);
		select.ScrollViewpanel = select.scrollView.panel;
		// Finds the Grid child that ScrollView created, even while it is inactive.
		select.grid = select.scrollView.GetComponentInChildren<UIGrid>(true);
		SelectStageWindow stagePages = pages.GetComponent<SelectStageWindow>();
		stagePages.scrollView = ScrollView("PageScrollView", pages);
		stagePages.grid = stagePages.scrollView.GetComponentInChildren<UIGrid>(true);
		// A drag settles on the nearest page: the spring target SelectStageWindow reads its page from.
		stagePages.grid.gameObject.AddComponent<UICenterOnChild>();
		PongShopWindow shop = ui.pongShopWindow;
		shop.uiscrollview = ScrollView("ShopScrollView", shop.gameObject);
		shop.scrollView = shop.uiscrollview.transform;
		shop.grid = shop.uiscrollview.GetComponentInChildren<UIGrid>(true);
		// Ball pages are laid out 144 apart, and the shop scrolls by the grid's cell width.
		shop.grid.cellWidth = 144;
		// The grid centres a drag on the nearest ball page (PongBG: its grid centre's callback).
		shop.grid.gameObject.AddComponent<UICenterOnChild>();
		shop.grid.gameObject.AddComponent<PongBG>();
	}

	static void Tutorial()
	{
		MainCamera();
		Obj("EventManager", null, true, typeof(EventManager));
		Obj("SoundManager", null, true, typeof(SoundManager));
		Obj("TouchController", null, true, typeof(TouchController));
		AttachWall wall = Field();
		BallManager balls = Balls();
		Spawn spawn = Obj("Spawn", null, true, typeof(Spawn)).GetComponent<Spawn>();
		spawn.attachWall = wall;
		TutorialManager tm = Obj("TutorialManager", null, true, typeof(TutorialManager)).GetComponent<TutorialManager>();
		tm.spawn = spawn;
		tm.attachWall = wall;
		tm.ball = balls.balls[0];

		// Windows here sit under "UI Root", which is a name Player's window list looks for.
		GameObject u = Obj("UI Root", null, true);
		tm.startWindow = Obj("StartWindow", u, false);
		tm.startPlayWindow = Obj("StartPlayWindow", u, false);
		tm.nextWindow = Obj("NextWindow", u, false);
		tm.overWindow = Obj("OverWindow", u, false);
		tm.clearWindow = Obj("ClearWindow", u, false);
		tm.giftWindow = Obj("GiftWindow", u, false);
		tm.exWindow = Obj("ExWindow", u, false);
		tm.ExitWindow = Obj("ExitWindow", u, false);
		GameObject hud = Obj("Hud", u, true);
		tm.tutorialImageWindow = Obj("TutorialImageWindow", hud, true, typeof(TutorialImageWindow)).GetComponent<TutorialImageWindow>();
		Button("PlayButton", tm.startWindow, tm, "OnPlay");
		Button("StartButton", tm.startPlayWindow, tm, "OnStart");
		Button("NextButton", tm.nextWindow, tm, "OnNext");
		Button("AgainButton", tm.overWindow, tm, "OnAgain");
		Button("GiftButton", tm.clearWindow, tm, "Ongift");
		Button("OkButton", tm.giftWindow, tm, "Onex");
		Button("ExitButton", tm.exWindow, tm, "OnExit");
		Button("HomeButton", tm.ExitWindow, tm, "OnHome");
		Close("CloseButton", tm.ExitWindow);
		tm.exitButton = Button("ExitPopupButton", hud, tm, "OnExitpopup").GetComponent<UIButton>();
	}

	static void Menu()
	{
		MainCamera();
		GameObject u = Obj("UI Root", null, true);
		// The menu scene holds only a mode window with two buttons.
		ModeWindow mode = Obj("ModeWindow", u, true, typeof(ModeWindow)).GetComponent<ModeWindow>();
		Button("ClassicButton", mode.gameObject, mode, "OnClassic");
		Button("SurvivalButton", mode.gameObject, mode, "OnSurvival");
	}

	static void Tool()
	{
		MainCamera();
		Obj("EventManager", null, true, typeof(EventManager));
		Obj("SoundManager", null, true, typeof(SoundManager));
		// The tool's walls use the "fourwall" tag and layer 11 instead of the defaults.
		AttachWall wall = Field("fourwall", 11);
		// The board: where tools place objects (layer 8).
		GameObject board = Obj("Board", null, true, typeof(BoxCollider));
		board.layer = 8;
		// Placed at z 1, behind the field. Its 8 by 12 size spans the walls, which sit at x ±4 and
		// y ±6.
		board.transform.position = new Vector3(0, 0, 1);
		board.GetComponent<BoxCollider>().size = new Vector3(8, 12, 1);
		// Found by name, as Show does for "LineRenderer".
		foreach (string n in new[] { "LineRenderer", "LineRenderer1", "LineRenderer2" })
			Obj(n, null, true, typeof(LineRenderer));

		GameToolManager gtm = Obj("GameToolManager", null, true, typeof(GameToolManager)).GetComponent<GameToolManager>();
		gtm.attachWall = wall;
		// Unlike the play balls, the tool's ball starts active, at (0, -3).
		gtm.ball = BallObject("Ball", null, true);
		gtm.ball.transform.position = new Vector3(0, -3, 0);
		GameObject u = Obj("UI Root", null, true);
		gtm.savePopupWindow = Obj("SavePopupWindow", u, false, typeof(SavePopupWindow)).GetComponent<SavePopupWindow>();
		gtm.savePopupWindow.toolManager = gtm.gameObject;
		Button("OkButton", gtm.savePopupWindow.gameObject, gtm.savePopupWindow, "OnOK");
		Button("NoButton", gtm.savePopupWindow.gameObject, gtm.savePopupWindow, "OnNO");
		gtm.messagePopupWindow = Obj("MessagePopupWindow", u, true, typeof(MessagePopupWindow)).GetComponent<MessagePopupWindow>();
		GameObject inputs = Obj("Inputs", u, true);
		gtm.ballSpeedInput = Inputs(inputs, "BallSpeed");
		gtm.ballAngleInput = Inputs(inputs, "BallAngle");
		// As the scene holds them: a saved ball line needs a speed and an angle.
		for (int i = 0; i < 3; i++) { gtm.ballSpeedInput[i].value = "250"; gtm.ballAngleInput[i].value = "0"; }
		gtm.ballPosInputX = Inputs(inputs, "BallX");
		gtm.ballPosInputY = Inputs(inputs, "BallY");
		gtm.brokenbrick = InputField(inputs, "BrickType");
		gtm.rayselect = InputField(inputs, "RaySelect");
		gtm.stageLabel = InputField(inputs, "StageName");
		gtm.BallCount = InputField(inputs, "BallCount");
		gtm.copybrickx = InputField(inputs, "CopyX");
		gtm.copybricky = InputField(inputs, "CopyY");
		GameObject bar = Obj("Toolbar", u, true);
		foreach (string[] b in new[] { new[] { "PlayButton", "OnStart" }, new[] { "SaveButton", "OnSave" }, new[] { "LoadButton", "OnLoadData" },
			new[] { "ClearButton", "OnBricksClear" }, new[] { "ApplyButton", "onChangeInput" } })
			Button(b[0], bar, gtm, b[1]);

		DragManager drag = Obj("DragManager", null, true, typeof(DragManager)).GetComponent<DragManager>();
		drag.ballPosInputX = gtm.ballPosInputX;
		drag.ballPosInputY = gtm.ballPosInputY;

		// The cursor's preview: one object a tool (3 the black hole), hidden until a tool is picked.
		TargetObject target = Obj("TargetObject", null, true, typeof(TargetObject)).GetComponent<TargetObject>();
		target.BrickTarget = BrickTemplate();
		target.BlackHoleTarget = BlackHoleTemplate();
		// Ten preview slots, one per tool number. Slot 3 gets a BlackHole and each of the others
		// is tagged Brick.
		target.targetList = new GameObject[10];
		for (int i = 0; i < 10; i++)
		{
			GameObject t = Obj("Target" + i, target.gameObject, false, typeof(Brick));
			if (i == 3) t.AddComponent<BlackHole>();
			else t.tag = "Brick";
			target.targetList[i] = t;
		}
		target.brokenbrick = gtm.brokenbrick;
		target.brickMoveDirInput = InputField(inputs, "MoveDir");
		target.brickMoveSpeedInput = InputField(inputs, "MoveSpeed");
		target.brickRotateDirInput = InputField(inputs, "RotateDir");
		target.brickRotateSpeedInput = InputField(inputs, "RotateSpeed");
		target.angleInput = InputField(inputs, "Angle");
		target.hpInput = InputField(inputs, "Hp");
		Button("BrickApplyButton", bar, target, "BrickSettingChangeText");

		// The palette: colours 0-9 (3 the black hole), each in three sizes (black holes: ids), then trace and clear.
		GameObject palette = Obj("Palette", u, true);
		for (int i = 0; i < 10; i++)
			for (int size = 0; size < 3; size++)
				ToolButton(palette, "Tool" + i + (size == 0 ? "" : "-" + size), i, size, target);
		ToolButton(palette, "Trace", 100, 0, target);
		ToolButton(palette, "ClearTrace", 200, 0, target);
	}

	static void Credit()
	{
		MainCamera();
		Obj("EventManager", null, true, typeof(EventManager));
		Obj("TouchController", null, true, typeof(TouchController));
		Field();
		// The credit scene does not use Balls; its manager's list is set below to the single
		// credit ball.
		BallManager balls = Obj("BallManager", null, true, typeof(BallManager)).GetComponent<BallManager>();
		CreditManager cm = Obj("CreditManager", null, true, typeof(CreditManager)).GetComponent<CreditManager>();
		cm.ball = BallObject("Ball", null, true);
		cm.ball.transform.position = new Vector3(0, -3, 0);
		cm.ball.GetComponent<BallMoveA>().speed = 5;
		balls.balls = new[] { cm.ball };
		cm.bricks = new GameObject[6];
		for (int i = 0; i < cm.bricks.Length; i++)
		{
			GameObject b = Obj("CreditBrick" + i, null, true, typeof(CreditBrick), typeof(BoxCollider));
			// Colours alternate 0, 1, 0, and so on, and x runs from -2.5 to 2.5 in steps of 1, at
			// y 3.
			b.GetComponent<CreditBrick>().color = i % 2;
			b.transform.position = new Vector3(-2.5f + i, 3, 0);
			cm.bricks[i] = b;
		}
		GameObject u = Obj("UI Root", null, true);
		cm.Logo = Obj("Logo", u, false, typeof(UISprite));
		Button("ExitButton", u, cm, "OnExit");
	}

	// ---------------------------------------------------------------- shared pieces

	static void MainCamera()
	{
		GameObject cam = Obj("Main Camera", null, true, typeof(Camera), typeof(Cam));
		// Tagged so that Camera.main finds it; it sits at z -10, in front of the field.
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0, 0, -10);
	}

	// Background and the four border walls (tag: what bricks and the tool's trace test), and the
	// attached wall sets a stage's wall value picks.
	static AttachWall Field(string wallTag = "Wall", int layer = 0)
	{
		AttachWall wall = Obj("AttachWall", null, true, typeof(AttachWall)).GetComponent<AttachWall>();
		// Each row is x, y, width, height. The left and right walls stand at x ±4 and are 12 tall;
		// the top and bottom walls lie at y ±6 and are 8 wide.
		float[][] sides = { new[] { -4f, 0, 0.2f, 12 }, new[] { 4f, 0, 0.2f, 12 }, new[] { 0, 6f, 8, 0.2f }, new[] { 0, -6f, 8, 0.2f } };
		string[] names = { "WallLeft", "WallRight", "WallTop", "WallBottom" };
		wall.wallSprites = new UISprite[4];
		for (int i = 0; i < 4; i++)
		{
			GameObject w = Obj(names[i], wall.gameObject, true, typeof(BoxCollider), typeof(UISprite));
			w.tag = wallTag;
			w.layer = layer;
			w.transform.position = new Vector3(sides[i][0], sides[i][1], 0);
			w.GetComponent<BoxCollider>().size = new Vector3(sides[i][2], sides[i][3], 1);
			wall.wallSprites[i] = w.GetComponent<UISprite>();
		}
		wall.walls = new GameObject[11];
		for (int i = 0; i < wall.walls.Length; i++)
			wall.walls[i] = Obj("walls" + i, wall.gameObject, i == 0);
		return wall;
	}

	// Three play balls (a stage has at most three ball lines), hidden until a stage shows them.
	static BallManager Balls()
	{
		BallManager bm = Obj("BallManager", null, true, typeof(BallManager)).GetComponent<BallManager>();
		bm.balls = new GameObject[3];
		// The balls are inactive children of the manager.
		for (int i = 0; i < 3; i++) bm.balls[i] = BallObject("Ball" + i, bm.gameObject, false);
		return bm;
	}

	static GameObject BallObject(string name, GameObject parent, bool active)
	{
		GameObject ball = Obj(name, parent, active, typeof(Ball), typeof(BallMoveA), typeof(SphereCollider));
		ball.tag = "Ball";
		// Layer 10, separate from the bricks' layer 9.
		ball.layer = 10;
		ball.GetComponent<SphereCollider>().radius = 0.175f;
		return ball;
	}

	// A brick: settings and motion on the root, the collider and hit handling on a child.
	static GameObject BrickTemplate()
	{
		// Cached within one build, so Spawn.brick and GameToolManager.brick share one template;
		// Build clears the cache.
		if (brickTemplate != null) return brickTemplate;
		brickTemplate = Template("Brick", typeof(Brick), typeof(BrickMove), typeof(BrickRotate));
		GameObject hit = Obj("BrickHit", brickTemplate, true, typeof(BrickHit), typeof(BoxCollider));
		hit.tag = "Brick";
		hit.layer = 9;
		// The hit child points back at the Brick on the root.
		hit.GetComponent<BrickHit>().brick = brickTemplate.GetComponent<Brick>();
		hit.GetComponent<BoxCollider>().size = new Vector3(1, 0.3f, 1);
		// Still until a stage line or the tool sets its motion.
		brickTemplate.GetComponent<BrickMove>().MoveDir = 0;
		return brickTemplate;
	}

	static GameObject BlackHoleTemplate()
	{
		if (blackHoleTemplate != null) return blackHoleTemplate;
		blackHoleTemplate = Template("BlackHole", typeof(BlackHole), typeof(Brick), typeof(SphereCollider));
		blackHoleTemplate.tag = "BlackHole";
		blackHoleTemplate.layer = 9;
		// Colour 3 is the black hole's, matching tool number 3.
		blackHoleTemplate.GetComponent<Brick>().color = 3;
		return blackHoleTemplate;
	}

	// Fields that hold a prefab: a template kept out of the scene, carrying what the code takes from its copies.
	static readonly Dictionary<string, Func<GameObject>> prefabFields = new Dictionary<string, Func<GameObject>>
	{
		["Spawn.brick"] = BrickTemplate,
		["Spawn.blackHole"] = BlackHoleTemplate,
		["Spawn.shadow"] = () => Template("Shadow", typeof(Shadow), typeof(BrickMove), typeof(BrickRotate)),
		["GameToolManager.brick"] = BrickTemplate,
		["GameToolManager.blackHole"] = BlackHoleTemplate,
		["Brick.particle"] = () => Template("BrickParticle", typeof(ParticleSystem)),
		["SelectWindow.box"] = () => Template("Box"),
		["SelectWindow.item"] = () => Template("StageItem", typeof(NewStageItem)),
		["SelectWindow.lIne"] = () => Template("Line"),
		["SelectStageWindow.box"] = () => Template("Box"),
		["SelectStageWindow.item"] = () => Template("StageItem", typeof(NewStageItem)),
		["SelectStageWindow.spot"] = () => Template("Spot", typeof(UISprite)),
		["PongShopWindow.item"] = () => Template("PongItem", typeof(PongItem)),
		["PongShopWindow.pongBG"] = () => Template("PongBG"),
		["MasterModeClearResultWindow.prefabfirework"] = () => Template("Firework", typeof(ParticleSystem)),
	};

	// Blank objects the code takes more than the field's type from.
	static readonly Dictionary<string, Type[]> extras = new Dictionary<string, Type[]>
	{
		["PongItem.ballbasego"] = new[] { typeof(TweenScale) },
		["PongItem.bgbutton"] = new[] { typeof(UISprite) },
		["MessagePopupWindow.messageLabel"] = new[] { typeof(TweenAlpha) },
	};

	// Array lengths other than the default.
	static readonly Dictionary<string, int> lengths = new Dictionary<string, int> { ["SoundManager.ballClips"] = 201, ["SoundManager.sounds"] = 5 };
	const int DefaultLength = 12;

	// ---------------------------------------------------------------- building helpers

	static List<GameObject> templates = new List<GameObject>();
	static GameObject brickTemplate, blackHoleTemplate;

	static void Build(Action build)
	{
		// Only objects created by this build are filled; anything that existed before is left
		// alone.
		var before = new HashSet<GameObject>(Host.Objects);
		templates.Clear();
		brickTemplate = blackHoleTemplate = null;
		build();
		foreach (GameObject go in Host.Objects) if (!before.Contains(go)) Fill(go);
		// Templates go to Host.Prefab after filling, including any that Fill made through
		// prefabFields.
		foreach (GameObject t in templates) Host.Prefab(t);
	}

	public static GameObject Obj(string name, GameObject parent, bool active, params Type[] comps)
	{
		var go = new GameObject(name);
		// The parent is set before the active flag, and the components are added after it.
		if (parent != null) go.transform.parent = parent.transform;
		go.SetActive(active);
		foreach (Type t in comps) go.AddComponent(t);
		return go;
	}

	static T Win<T>(GameObject parent, string name, bool active = false) where T : Component => Obj(name, parent, active, typeof(T)).GetComponent<T>();

	static GameObject Template(string name, params Type[] comps)
	{
		GameObject go = Obj(name, null, true, comps);
		templates.Add(go);
		return go;
	}

	// An NGUI button that runs target.method when tapped.
	static GameObject Button(string name, GameObject parent, MonoBehaviour target, string method)
	{
		// Every button also gets ButtonSound; the delegate calls the named method on target.
		GameObject go = Obj(name, parent, true, typeof(UIButton), typeof(ButtonSound));
		var del = new EventDelegate();
		del.Set(target, method);
		go.GetComponent<UIButton>().onClick.Add(del);
		return go;
	}

	// A button that shows a window.
	static void Show(string name, GameObject parent, GameObject window)
	{
		Obj(name, parent, true, typeof(Opener)).GetComponent<Opener>().window = window;
	}

	static void Close(string name, GameObject window)
	{
		// The close button sits inside the window it closes, which is set on CloseButton's taeget
		// field.
		Obj(name, window, true, typeof(CloseButton), typeof(ButtonSound)).GetComponent<CloseButton>().taeget = window;
	}

	static UIScrollView ScrollView(string name, GameObject parent)
	{
		// The panel and the scroll view share one object, with the grid as its child.
		GameObject sv = Obj(name, parent, true, typeof(UIPanel), typeof(UIScrollView));
		Obj("Grid", sv, true, typeof(UIGrid));
		return sv.GetComponent<UIScrollView>();
	}

	static UIInput InputField(GameObject parent, string name)
	{
		UIInput input = Obj(name, parent, true, typeof(UIInput)).GetComponent<UIInput>();
		// Each input field gets a label child, assigned to its label field.
		input.label = Obj("Label", input.gameObject, true, typeof(UILabel)).GetComponent<UILabel>();
		return input;
	}

	/// <summary>
	/// Three fields named name0 to name2.
	/// </summary>
	static UIInput[] Inputs(GameObject parent, string name) => Enumerable.Range(0, 3).Select(i => InputField(parent, name + i)).ToArray();

	static void ToolButton(GameObject parent, string name, int number, int value, TargetObject target)
	{
		ObjectButton ob = Obj(name, parent, true, typeof(ObjectButton)).GetComponent<ObjectButton>();
		ob.targetNumber = number;
		ob.targetValue = value;
		ob.targetObject = target;
		var del = new EventDelegate();
		del.Set(ob, "OnTarget");
		// The UIButton is added once ObjectButton is set up; its click calls OnTarget.
		ob.gameObject.AddComponent<UIButton>().onClick.Add(del);
	}

	// ---------------------------------------------------------------- the generic fill

	/// <summary>
	/// Every public or [SerializeField] reference of the game's and NGUI's behaviours on go and its
	/// children that is still empty gets a blank child named after the field, holding its type;
	/// arrays get DefaultLength such children. Windows (names with "window"/"popup") start inactive.
	/// </summary>
	public static void Fill(GameObject go)
	{
		// Inactive children are included.
		foreach (Component c in go.GetComponentsInChildren<Component>(true))
		{
			// Types in a namespace, such as Unity's own, are skipped; the game's and NGUI's types
			// have none.
			if (c.GetType().Namespace != null) continue;
			// Walks from the component's type up to, but not including, MonoBehaviour.
			// DeclaredOnly reads each field once, at the type that declares it.
			for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Skips readonly, NonSerialized and HideInInspector fields, non-public fields
					// without SerializeField, and any field already set.
					if (f.IsInitOnly || f.GetCustomAttribute<NonSerializedAttribute>() != null || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)
						|| f.GetCustomAttribute<HideInInspector>() != null || f.GetValue(c) != null) continue;
					string key = t.Name + "." + f.Name;
					Type ft = f.FieldType;
					if (ft.IsArray && Fillable(ft.GetElementType()))
					{
						// Elements are named after the field plus their index:
						// SoundManager.ballClips gets 201 entries, ballClips0 to ballClips200.
						Array a = Array.CreateInstance(ft.GetElementType(), lengths.TryGetValue(key, out int n) ? n : DefaultLength);
						for (int i = 0; i < a.Length; i++) a.SetValue(Blank(c.gameObject, ft.GetElementType(), f.Name + i, key), i);
						f.SetValue(c, a);
					}
					else if (Fillable(ft))
						f.SetValue(c, Blank(c.gameObject, ft, f.Name, key));
				}
		}
	}

	/// <summary>
	/// Abstract component types stay null, apart from Collider, which Blank turns into a
	/// BoxCollider.
	/// </summary>
	static bool Fillable(Type t) => t == typeof(GameObject) || t == typeof(AudioClip) || (typeof(Component).IsAssignableFrom(t) && (!t.IsAbstract || t == typeof(Collider)));

	static object Blank(GameObject owner, Type type, string name, string key)
	{
		// Clips are created directly rather than as objects, named after the field.
		if (type == typeof(AudioClip)) return new AudioClip { name = name };
		if (prefabFields.TryGetValue(key, out Func<GameObject> prefab))
		{
			GameObject p = prefab();
			Fill(p);
			// The filled template is returned as a GameObject, or as its component of the field's
			// type.
			return type == typeof(GameObject) ? p : p.GetComponent(type);
		}
		string lower = name.ToLowerInvariant();
		// Names containing "window" or "popup" in any case start inactive: a field named
		// resultWindow gets an inactive blank.
		GameObject go = Obj(name, owner, !lower.Contains("window") && !lower.Contains("popup"));
		if (type == typeof(Collider)) type = typeof(BoxCollider);
		// GameObject and Transform fields get no added component, since a Transform is already
		// there.
		if (type != typeof(GameObject) && type != typeof(Transform)) go.AddComponent(type);
		if (type == typeof(UIScrollView)) go.AddComponent<UIPanel>();
		if (type == typeof(AudioSource)) go.GetComponent<AudioSource>().clip = new AudioClip { name = name };
		if (extras.TryGetValue(key, out Type[] more)) foreach (Type m in more) go.AddComponent(m);
		// The blank's own empty references are filled in turn.
		Fill(go);
		if (type == typeof(GameObject)) return go;
		return go.GetComponent(type);
	}
}
