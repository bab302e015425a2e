/*
 * Collects the game's constants: PlayerPrefs key names, gameplay and reward tuning numbers, store
 * product ids, and two lookup functions. GetScoreSize maps a block size code to points, and
 * GetUpgragePrice maps an upgrade level to a gold price. GameCtrlManager writes its keys as
 * literal strings rather than through these constants. Editing a key here therefore does not
 * change what is saved; the literals must be kept in step by hand.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameDefine {

	public const string GAME_VERSION = "1.0.10";
	public const int GAME_VERSION_CODE = 13;

	/// <summary>
	/// PlayerPrefs key names. Several are repeated as literals in GameCtrlManager, for example
	/// GET_GOLD_STR matches "Current_Gold" and GET_IS_BALL matches "IS_GET_BALL".
	/// </summary>
	public const string GET_REVIEW_STR				= "Review_bool";
	public const string GET_SELECT_PONG_ID_STR		= "SelectPong_ID";
	public const string GET_PONG_DATA_STR			= "Pong_Data";
	public const string GET_GOLD_STR				= "Current_Gold";
	public const string GET_GOLD_TIMES_STR			= "Gold_Times";
	public const string GET_MUSIC_MUTE_STR			= "MUSIC_MUTE";
	public const string GET_SOUND_MUTE_STR			= "Sound_Mute";
	public const string GET_TUTORIAL_STR			= "Tutorial_Bool";
	public const string GET_INGAMETUTORIAL			= "INGAMETutorial_Bool";
	public const string GET_NO_AD_STR				= "No_AD";
	public const string GET_STACK_BRICK_STR			= "Stack_Brick";
	public const string GET_IS_LOTTERY				= "Is_Lottery";

	public const string GET_USER_KEY				= "User_Key_aura";
	public const string GET_DEVICE_KEY				= "Device_Key_aura";
	public const string GET_APPRAISAL				= "Appraisal_Bool";
	public const string GET_LOT						= "LOT_key_aura";
	public const string GET_NEW_LOTTERY				= "NEW_LOTTERY";
    public const string SecurityKey = "YOUR_SECURITY_KEY_PLACEHOLDER_32";

	public const string GET_BEST_SCORE_DEL			= "Best_score_deleteday";

	public const string GET_IS_ADS					= "IS_BUY_ADS";
	public const string GET_BALLLOTTERYCOUNT		= "Ball_Lottery_Count";
	public const string GET_1HOUR_GIFT				= "Hour_Gift_One";
	public const string GET_IS_CASH01				= "IS_CASH01";
	public const string GET_IS_CASH02				= "IS_CASH02";
	public const string GET_IS_CASH03				= "IS_CASH03";
	public const string GET_IS_CASH04				= "IS_CASH04";
	public const string GET_ALL_DESTORYBRICK		= "ALL_DESTORY_BRICK";
	public const string GET_AGILITYHIGH_SCORE		= "AGILITY_HIGH_SCORE";
	public const string GET_IS_HUMANCLEAR			= "IS_HUMAN_CLEAR";
	public const string GET_IS_ALIENCLEAR			= "IS_ALIEN_CLEAR";
	public const string GET_IS_GODCLEAR				= "IS_GOD_CLEAR";
	public const string GET_IS_BALL					= "IS_GET_BALL";
	public const string GET_IS_DESTORYLV			= "IS_DESTORY_LV";
	public const string GET_IS_DESTORYCOUNT			= "IS_DESTORY_COUNT";
	public const string GET_ADRESET_TIME			= "IS_ONEDAY";
	public const string GET_SHARECOUNT				= "SHARE_COUNT";

	public const int HEART_BUY_GOLD         = 1000;

	public const int STAGE_CLEAR_HELL_UNLOCK = 99;
	public const int AGAIN_MEDAL = 5;

	public const int INIT_GOLD 		        = 0;
	public const int ADD_SCORE 		        = 1;

	/// <summary>
	/// All three gold values are 10.
	/// </summary>
	public const int GOLD_0 		= 10;
	public const int GOLD_1 		= 10;
	public const int GOLD_2 		= 10;

	public const int AD_VIEW_COUNT 	        = 5;

	public const int STAGE_LENGTH 	        = 78;
	public const int STAGE_BACK 	        = 100;
	public const int PONG_LENGTH 	        = 20;

	public const int ADD_AGAIN_GOLD			= 200;
	public const int ADD_AGAIN_GOLD_LIMIT	= 6500;
	public const int AGAIN_INIT_COUNT		= 30;

	public const int START_NUMBER 	        = 1;

	/// <summary>
	/// Block size codes. GetScoreSize switches on these exact values, so they must stay distinct.
	/// </summary>
	public const int SMALL_BLOCK = 0, MIDDLE_BLOCK = 1, LARGE_BLOCK = 2;

	public const int GET_SMALL_SCORE        = 5;
	public const int GET_MEDIUM_SCORE       = 10;
	public const int GET_LAGE_SCORE         = 20;
	public const int GET_STAGE_SCORE        = 100;

	public const int GET_REVIEW_REWARD      = 20000;
	public const int GET_TUTORIAL_REWARD    = 10000;

	public const int GET_GAMEBLE_POINT      = 100;
	/// <summary>
	/// Matches the highest level that GetUpgragePrice prices; any level above it returns 0.
	/// </summary>
	public const int UPGRADE_MAX            = 30;
	public const int UPGRADE_ADD_GOLD_GAP   = 1;
	public const int UPGRADE_AGAIN_GAP      = 1;

	public const int SPRING_SPEEDUP			= 20;
	public const int SPRING_SPEEDDOWN		= -5;

	public const int MASTERMODEMAX			= 100;

	public const int MAX_CLEARCOUNT			= 10;
	public const int MAX_RELIVE_ALIEN			= 22;
	public const int MAX_RELIVE_SUPER		= 7;

	public const int MAX_RELIVE_Chapter16_25 = 20;
	public const int MAX_RELIVE_Chapter25_30 = 10;

	public const int ALIENMODE_BONUS		= 2000;
	public const int GODMODE_BONUS			= 7000;
	private const string NO_AD_BUY          = "no_ad";
	/// <summary>
	/// Store product id strings: five gold packs, one ad-removal item and four cash ball items.
	/// </summary>
	public const string SKUGOLD1			= "com.raltania.superballadv.gold1";
	public const string SKUGOLD2			= "com.raltania.superballadv.gold2";
	public const string SKUGOLD3			= "com.raltania.superballadv.gold3";
	public const string SKUGOLD4			= "com.raltania.superballadv.gold4";
	public const string SKUGOLD5			= "com.raltania.superballadv.gold5";

	public const string NO_ADS_BUY		    = "com.raltania.superballadv.noads";
	public const string CASH_BALL_01        = "com.raltania.superballadv.cash01";
	public const string CASH_BALL_02        = "com.raltania.superballadv.cash02";
	public const string CASH_BALL_03        = "com.raltania.superballadv.cash03";
	public const string CASH_BALL_04        = "com.raltania.superballadv.cash04";

	/// <summary>
	/// Returns points for a block code: small 5, middle 10, large 20. For example,
	/// GetScoreSize(MIDDLE_BLOCK) gives 10, and any other code falls through to 0.
	/// </summary>
	public static int GetScoreSize( int type ) {

		switch( type ) {
		case SMALL_BLOCK: return GET_SMALL_SCORE;
		case MIDDLE_BLOCK: return GET_MEDIUM_SCORE;
		case LARGE_BLOCK: return GET_LAGE_SCORE;
		}
	return 0;
	}

	/// <summary>
	/// Price table by upgrade level. Levels 1–15 rise by 500 from 3000 to 10000, and levels 16–20
	/// rise by 1000 to 15000. Level 21 jumps to 20000, and levels 22–30 rise by 10000 to 110000.
	/// Level 0, negative levels and levels above 30 all return 0.
	/// </summary>
	public static int GetUpgragePrice( int value ) {

		switch( value ) {
		case 1	: return 3000;
		case 2	: return 3500;
		case 3	: return 4000;
		case 4	: return 4500;
		case 5	: return 5000;			
		case 6	: return 5500;
		case 7	: return 6000;
		case 8	: return 6500;		
		case 9	: return 7000;
		case 10	: return 7500;
		case 11	: return 8000;
		case 12	: return 8500;
		case 13	: return 9000;
		case 14	: return 9500;
		case 15	: return 10000;		
		case 16	: return 11000;
		case 17	: return 12000;
		case 18	: return 13000;
		case 19	: return 14000;
		case 20	: return 15000;			
		case 21	: return 20000;
		case 22	: return 30000;
		case 23 : return 40000;
		case 24 : return 50000;
		case 25 : return 60000;
		case 26 : return 70000;
		case 27 : return 80000;
		case 28 : return 90000;		
		case 29 : return 100000;
		case 30 : return 110000;
		}	

		return 0;
	}

}
