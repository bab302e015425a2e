/*
 * Holds the game's shared state in one lazily created object: scene object lists, server and shop
 * data lists, ad options, tuning arrays, counters and on/off flags. Callers reach it through
 * Instance, which builds the object on first access and returns that same object afterward, so
 * every field is shared by all code that reads or writes it. The class does not derive from
 * MonoBehaviour, so it needs no GameObject or scene to exist. Fields are public and unchecked, so
 * callers set values and list contents directly.
 */
using UnityEngine;
using System.Collections.Generic;


public class GameInstanse
{
	/// <summary>
	/// Backing store for Instance; it stays null until the first read of Instance.
	/// </summary>
	static GameInstanse	_instance;
	/// <summary>
	/// Every list is created here at construction, so each starts empty rather than null.
	/// </summary>
	public List<GameObject>			backList	=	new List<GameObject>();
	public List<GameObject>			brickList 	=	new List<GameObject>();	
	public List<GameObject>			shadowList 	=	new List<GameObject>();	
	public List<GameObject>			brickGrayList 	=	new List<GameObject>();	
	public List<GameObject>			blackHoleList 	=	new List<GameObject>();	
	public List<GameObject>			ballList 	=	new List<GameObject>();	
	public List<PongShopData>			ServerPongList 	=	new List<PongShopData>();	
	public List<Pongsave>			PongsaveList 	=	new List<Pongsave>();	
	public List<UserRank>			ServerRank 	=	new List<UserRank>();	
	public List<string>			ServerInfoList 	=	new List<string>();	
	public List<string>			Servergetid 	=	new List<string>();	
	public List<gift>			ball 	=	new List<gift>();	
	public List<bool>			Ingametutorial	=	new List<bool>();	
	public string					ServerLastcon;
	/// <summary>
	/// Starts with three keys, all set to true; other code may add or change entries because the
	/// dictionary is public.
	/// </summary>
	public Dictionary<string,object>			VungleOption	=	new Dictionary<string, object>{
		{"incentivized" , true },
		{"orientation" , true},
		{"immersive" , true},
		};
	
	public	GameObject[]				bricks;
	public	GAME_STATE					state;
	public	List<string>				pongData	=	new List<string>();
	public List<int>			TrainingList	=	new List<int>();
	public List<int>			stageList		=	new List<int>();
	public AudioSource[] audioSources;
	/// <summary>
	/// Four button colors; with Color32, each channel runs from 0 to 255 and the last channel is
	/// alpha, so all four are fully opaque.
	/// </summary>
	public Color		[] colorbtn	=	new Color[]{new Color32(162,18,246,255),new Color32(246,162,18,255),new Color32(246,18,120,255),new Color32(18,158,246,255)};
	/// <summary>
	/// Four values, each 0.05 below the one before, from 0.72 down to 0.57.
	/// </summary>
	public float		[] speed	=	new []{0.72f,0.67f,0.62f,0.57f};
	/// <summary>
	/// Matches speed index for index but 0.10 higher at each slot, so speed1[0] is 0.82 against
	/// speed[0] at 0.72.
	/// </summary>
	public float		[] speed1	=	new []{0.82f,0.77f,0.72f,0.67f};
	public List<ParticleSystem> brickdestory = new List<ParticleSystem>();
	
	public PORTING_TYPE portingType;
	public MODE_STATE			mode	=	MODE_STATE.GAME_MODE;
	public GAME_MODE gameMode;
	public GAME_VER  gameVer = GAME_VER.Chinese;
	public ServiceCode gameServiceCode;
	public facebookposition facebookposition;
	public MASTER_MODE	master_mode;
	public float			pongspeed;
	public string			brickString;
	public string			UserKey;
	public string			DeviceKey;
	/// <summary>
	/// Starts as "1" rather than null, so a read before any selection gets that value.
	/// </summary>
	public string			selectPongID = "1";
	public string			backselectPongID;
	public string 			trackEventdate;

	public string			crossshockUserkey 					= "aura";

	public float			relivespeed;
	public int	stageNumber;
	public int	initStageNumber;
	public int	stageModeRetryCount;
	public int	ballspawncount;
	public int	brickCount;
	public int	grayBrickCount;
	public int	blackHoleCount;
	public int	shadowBrickCount;
	public int 	Score;
	public int	resultScore;
	public int 	currentUpgrage;
	public int 	currentGold;
	public int	stackBrickCount;
	public int stagemodecount;
	public int mastermodecount;
	public int relivecount;
	public int trainingStageNumber;
	public int rankcount;
	public int getnickcount;
	public int destoryblockcount;
	public int clearcount;
	public int serverscore;
	public int lot;
	public int newlottery;
	public int backscore;
	public int trackEventdatecount;
	public int balllotterycount;
	public int laststageid;
	public int stagemodeclearcount;
	public int getgifttime;
	public int stagedead;
	public int againmax;
	public int stagerelivecount;
	public int masterrelivecount;
	public int relivespeedcount;
	public int nballgift;
	public int bgold;
	public int gameovercolor;
	public int SwapADNo;
	public int Agility;
	public int mastergameadd;
	public int maxrelivecount;
	public int alldestorybrick;
	public int AgilityHighScore;
	public int 	TrainingCount;
	public int testcount;
	public int nCoderegister;
	/// <summary>
	/// Starts at -1, unlike the other int fields here, which start at 0.
	/// </summary>
	public int	DestoryGiftLv= -1 ;
	public int	DestoryGiftCont;
	public int	giftrelive ;
	public int	backgiftrelive ;
	public int	sharecount ;
	
	/// <summary>
	/// Three entries, all false until set.
	/// </summary>
	public bool[]	StagePopup	=	new bool[3];
	public bool			SwapADFlag;
	public bool StageGetCashClick;
	public bool MasterGetCashClick;
	public bool autoPlay;
	/// <summary>
	/// Starts true, so the object begins in the paused state until something clears it.
	/// </summary>
	public bool isPause	=	true;
	public bool isNoAD;
	public bool isSound;
	public bool isMusic;
	public bool isTutorial;
	public bool istwitter;
	public bool islottery;
	public bool isserversave ;
	public bool isrankdownload ;
	public bool isgetnick ;
	public bool isidcheck ;
	public bool isbasegoldx ;
	public bool isrest ;
	public bool isclearcount ;
	public bool isbuff ;
	public bool isbuffoff ;
	public bool backkey ;
	public bool ad ;
	public bool adlottery ;
	public bool isrelivescore ;
	public bool isADS ;
	public bool iscash01 ;
	public bool iscash02 ;
	public bool iscash03 ;
	public bool iscash04 ;
	public  bool socialtwitter ;
	public  bool ismasterclear ;
	/// <summary>
	/// Five entries, all false at first.
	/// </summary>
	public  bool[] isgift = {false,false,false,false,false} ;
	public  bool islotteryonefree ;
	public  bool slowballuse = false ;
	
	public  bool isgetgift = false ;

	public  bool Applicationflag ;

	public  bool isIOSRESTOREBUTTON ;

	public bool isrelive = false ;
	public bool isLotteryback ;

	public bool isscreenshot ;
	public  bool ballgift = false ;

	public bool crossshock ;
	public bool ishumanclear ;
	public bool isalienclear ;
	public bool isgodclear ;
	public bool ishumanclearshow ;
	public bool isalienclearshow ;


	public bool isMissonQuest ;
	public bool isMissionGift ;
	public bool isMissionJump ;
	/// <summary>
	/// Starts true, unlike most bool fields here, which start false.
	/// </summary>
	public bool islogin = true ;
	
	public bool isCoderegister = false ;
	public bool isplayservice ;
	public bool isbrickgift ;
	public bool issocial ;

	public bool isapplicationpause;
	public bool isupdate ;
	public bool isnochangesound ;
	public static GameInstanse Instance
	{
		get
		{
			// The first read creates the object, and every later read returns that same object, so
			// state carries over between callers.
			if(_instance == null)
			{
				_instance	=	new GameInstanse();
			}
			return _instance;
		}
	}
	
}
