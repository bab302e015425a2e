/*
 * Declares shared named integer codes for game modes, bricks, sounds and messages, and for
 * Android, Google Play, Facebook, ad and push plugin results, plus one constant class, one struct
 * and one interface. No method bodies exist here; the enums only give names to integers, which
 * other code can compare, switch on or cast. Every type except Direction sits in the global
 * namespace. Where values are set explicitly, those numbers, not declaration order, decide what a
 * cast from an integer yields.
 */
using UnityEngine;
using System.Collections;



#region ITEMGIFT
/// <summary>
/// None is declared last, so it takes value 6 rather than 0, and default(Onitemgift) is getball.
/// </summary>
public enum Onitemgift { getball, coin, buff10, buff20, buff30, lottery, None }
#endregion

#region FacebookPosition WindowName
public enum facebookposition { StageModeResultWindow, MasterModeResultWindow, LotteryItempopupWindow, None }
#endregion




public enum PORTING_TYPE
{
    FREE,
    PAY
};

public enum BRICK_TYPE
{
    WHITE = 0,
    BLACK,
    RANDOM_W_B,
};

public enum BRICK_SIZE_TYPE
{
    SMALL,
    MEDIUM,
    LARGE,
};

public enum GAME_MODE
{
    NONE,
    PRACTICE,
    STAGE,
    MASTER,
};

public enum MASTER_MODE
{
    HUMAN,
    ALIEN,
    GOD,
    /// <summary>
    /// NONE is given 0, the same underlying value as HUMAN, so the two compare equal and
    /// default(MASTER_MODE) matches both names.
    /// </summary>
    NONE = 0
};

public enum GAME_VER
{
	GLOBAL,
    KOREA,
    United_States_of_America,
	Chinese
};

public enum GAME_STATE
{
	NONE,
	GAME_WAIT,
	GAME_WAITING,
	GAME_COUNT,
	GMAE_START,
	GAME_PLAYING,
	GAME_DIE,
	GAME_OVER,
	GAME_CLEAR,
	GAME_AGAIN
};

public enum MODE_STATE
{
	TOOL_MODE,
	GAME_MODE,
	/// <summary>
	/// GAME_PLAYER_MODE is an alias holding TOOL_MODE's value 0, so only two distinct values exist.
	/// </summary>
	GAME_PLAYER_MODE = TOOL_MODE
};

public enum BRICK_COLOR { BRICK_WHITE = 2 };
public enum DATATYPE { DT_SYSTEM = 1 };
public enum STAGE_STAT { OPEN = 1, CLEAR };
/// <summary>
/// Only the first value is fixed; the rest count up from it, so SPB_SUPER is 86 and
/// SPB_UPGRADE_HYPER is 91.
/// </summary>
public enum SPECIAL_BALL_ID { SPB_GOLD = 85, SPB_SUPER, SPB_UPGRADE_BASIC, SPB_UPGRADE_BRICK_GUARD, SPB_UPGRADE_STABLE, SPB_UPGRADE_DESTROYER, SPB_UPGRADE_HYPER };
/// <summary>
/// The codes are plain int constants rather than an enum, so they can be passed where an int is
/// expected without a cast.
/// </summary>
public static class FILE_TYPE { public const int MASTER = 0, DATA = 1; }
public enum HIT_COLOR
{
	WHITE,
	BLACK,
	GRAY,
};

public enum SOUND
{
	BackGround,
	BallShop,
	CountDown,
	CountStart,
	Fail,
	/// <summary>
	/// MAX takes value 5, the number of entries declared before it.
	/// </summary>
	MAX
};

public enum SYSTEM_MSG_TYPE
{
	NOT_GOLD,
	NOT_AGAIN,
	PONG_BUY,
	NOT_GIFT,
	NO_AGAIN,
	HELL_UNLOCK,
	HELL_STR_UNLOCK,
    NOT_STAGE
};


public struct BRICK_SETTING
{
	int MoveDir;
	float MoveSpeed;
	int RotateDir;
	float RotateSpeed;
};

public enum ServiceCode
{
	G		// GLOBAL
	,K		// KOREA
	,C		// CHINA
};

#region  Android & iOS plugins enum types

public enum AndroidDialogResult {  YES, NO, RATED, REMIND, DECLINED, CLOSED };


/// <summary>
/// The codes are explicit so a raw int can be cast to the enum by value: -1 maps to RESULT_OK and 0
/// to RESULT_CANCELED.
/// </summary>
public enum AdroidActivityResultCodes {RESULT_OK = -1 , RESULT_CANCELED = 0, RESULT_FIRST_USER = 1};


public enum AN_CameraCaptureType
{
	Thumbnail,
	FullSizePhoto
};


public enum AndroidCameraImageFormat
{
	JPG,
	PNG
}


public enum AN_LicenseRequestResult 
{
	RESULT_LICENSED = 0x0,
	RESULT_RETRY =  0x1,
	RESULT_NOT_LICENSED =  0x2,
	ERROR_CHECK_IN_PROGRESS =  0x3,
	ERROR_INVALID_PACKAGE_NAME =  0x4,
	ERROR_INVALID_PUBLIC_KEY =  0x5,
	ERROR_MISSING_PERMISSION =  0x6,
	ERROR_NON_MATCHING_UID =  0x7,
	ERROR_NOT_MARKET_MANAGED =  0x8, 
	ERROR_UNKNOWN = 0x9

}




public enum ADCVideoZoneType {

    None,
    Interstitial,
    V4VC        
};


public enum GADInAppResolution {

    RESOLUTION_SUCCESS,
    RESOLUTION_FAILURE,
    RESOLUTION_INVALID_PRODUCT,
    RESOLUTION_CANCELLED
}

public enum FacebookProfileImageSize {

    large,
    normal,
    small,
    square
}

public enum FBAppRequestState {

	Pending,
	Deleted
}

public enum FBAppRequestActionType {
    Send,
    AskFor,
    Turn, 
    Undefined
}


public enum GooglePurchaseState {
	PURCHASED, 
	CANCELED, 
	REFUNDED
}

public enum GPAchievementState {

    STATE_UNLOCKED,
    STATE_REVEALED,
    STATE_HIDDEN
}


public enum GPAchievementType {

    TYPE_STANDARD,
    TYPE_INCREMENTAL
}


public enum GPBoardTimeSpan {

    /// <summary>
    /// The members are listed in reverse but numbered explicitly, so casting 0 gives TODAY and 2
    /// gives ALL_TIME.
    /// </summary>
    ALL_TIME = 2,
    WEEK = 1,
    TODAY = 0
}


public enum GPCollectionType {

    GLOBAL,
    FRIENDS,
}


public enum GPConnectionState {

    STATE_UNCONFIGURED,
    STATE_DISCONNECTED,
    STATE_CONNECTING,
    STATE_CONNECTED
}


public enum GPGameRequestType {

    /// <summary>
    /// Numbering starts at 1, so TYPE_WISH is 2 and 0 has no name.
    /// </summary>
    TYPE_GIFT = 1,
    TYPE_WISH
}

public enum GPLogLevel {

    VERBOSE,
    INFO,
    WARNING,
    ERROR
}


public enum GP_GamesActivityResultCodes {

    RESULT_OK = -1,
    RESULT_CANCELED = 0,
    RESULT_FIRST_USER = 1,
    /// <summary>
    /// Numbering jumps from 1 to 10001, and the following codes count up by one to
    /// RESULT_INVALID_ROOM at 10008.
    /// </summary>
    RESULT_RECONNECT_REQUIRED = 10001,
    RESULT_SIGN_IN_FAILED = 10002,
    RESULT_LICENSE_FAILED = 10003,
    RESULT_APP_MISCONFIGURED = 10004,
    RESULT_LEFT_ROOM = 10005,
    RESULT_NETWORK_FAILURE = 10006,
    RESULT_SEND_REQUEST_FAILED = 10007,
    RESULT_INVALID_ROOM = 10008
}


public enum GP_AppStateStatusCodes {

    STATUS_OK = 0,
    STATUS_INTERNAL_ERROR = 1,
    STATUS_CLIENT_RECONNECT_REQUIRED = 2,
    STATUS_NETWORK_ERROR_STALE_DATA = 3,
    STATUS_NETWORK_ERROR_NO_DATA = 4,
    STATUS_NETWORK_ERROR_OPERATION_DEFERRED = 5,
    STATUS_NETWORK_ERROR_OPERATION_FAILED = 6,
    STATUS_DEVELOPER_ERROR = 7,
    /// <summary>
    /// The values have gaps (7 to 14, then 15 to 2000), so a cast from an int between them yields
    /// an unnamed value.
    /// </summary>
    STATUS_INTERRUPTED = 14,
    STATUS_TIMEOUT = 15,
    STATUS_WRITE_OUT_OF_DATE_VERSION = 2000,
    STATUS_WRITE_SIZE_EXCEEDED = 2001,
    STATUS_STATE_KEY_NOT_FOUND = 2002,
    STATUS_STATE_KEY_LIMIT_EXCEEDED = 2003
}


public enum GP_InvitationType {

    INVITATION_TYPE_REAL_TIME,
    INVITATION_TYPE_TURN_BASED
}


public enum GP_QuestSortOrder {

    SORT_ORDER_RECENTLY_UPDATED_FIRST,
    SORT_ORDER_ENDING_SOON_FIRST
}


public enum GP_QuestState {

    /// <summary>
    /// Numbering starts at 1, so STATE_FAILED is 6 and default(GP_QuestState) has no name.
    /// </summary>
    STATE_UPCOMING = 1,
    STATE_OPEN,
    STATE_ACCEPTED,
    STATE_COMPLETED,
    STATE_EXPIRED,
    STATE_FAILED
}


public enum GP_RTM_MessageType {

    Reliable,
    Unreliable
}


public enum GP_RTM_PackageType {

    RELIABLE,
    UNRELIABLE
}


public enum GP_RTM_ParticipantStatus {

    STATUS_NOT_INVITED_YET,
    STATUS_INVITED,
    STATUS_JOINED,
    STATUS_DECLINED,
    STATUS_LEFT,
    STATUS_FINISHED,
    STATUS_UNRESPONSIVE
}



public enum GP_RTM_RoomStatus {
    /// <summary>
    /// Only the first value is set to -1, so the statuses that follow count from 0: INVITING is 0
    /// and ACTIVE is 3.
    /// </summary>
    ROOM_VARIANT_DEFAULT = -1,
    ROOM_STATUS_INVITING,
    ROOM_STATUS_AUTO_MATCHING,
    ROOM_STATUS_CONNECTING,
    ROOM_STATUS_ACTIVE
}


public enum GP_TBM_MatchStatus {

    MATCH_STATUS_AUTO_MATCHING,
    MATCH_STATUS_ACTIVE,
    MATCH_STATUS_COMPLETE,
    MATCH_STATUS_EXPIRED,
    MATCH_STATUS_CANCELED
}


public enum GP_TBM_MatchTurnStatus {

    MATCH_TURN_STATUS_INVITED,
    MATCH_TURN_STATUS_MY_TURN,
    MATCH_TURN_STATUS_THEIR_TURN,
    MATCH_TURN_STATUS_COMPLETE
}

public enum GP_TBM_MatchesSortOrder {

    SORT_ORDER_MOST_RECENT_FIRST,
    SORT_ORDER_SOCIAL_AGGREGATION
}

public enum GoogleGender {
	Unknown, Male, Female
}

public enum  InstagramPostResult 
{
	RESULT_OK,
    NO_APPLICATION_INSTALLED,
    USER_CANCELLED,
    SYSTEM_VERSION_ERROR,
    INTERNAL_EXCEPTION
}


public enum AN_PlusBtnAnnotation {
	ANNOTATION_NONE, 
	ANNOTATION_BUBBLE ,
	ANNOTATION_INLINE
}

public enum AN_PlusBtnSize {
	SIZE_SMALL,
	SIZE_MEDIUM,
	SIZE_TALL,
	SIZE_STANDARD
}


public enum GADBannerSize {
	/// <summary>
	/// Starting at 1 makes MEDIUM_RECTANGLE 5 and leaves 0, the default, without a name.
	/// </summary>
	BANNER = 1,
	SMART_BANNER,
	FULL_BANNER,
	LEADERBOARD,
	MEDIUM_RECTANGLE
}





/// <summary>
/// Each member returns void, so any tags or ids that GetTags or IdsAvailable obtain are not handed
/// back by the call itself; an implementation must deliver them some other way.
/// </summary>
public interface OneSignalPlatform {
	void SetLogLevel(OneSignal.LOG_LEVEL logLevel, OneSignal.LOG_LEVEL visualLevel);
	void RegisterForPushNotifications();
	
	void SendTag(string tagName, string tagValue);
	void SendTags(System.Collections.Generic.IDictionary<string, string> tags);
	
	void GetTags();

	void DeleteTag(string key);
	void DeleteTags(System.Collections.Generic.IList<string> keys);
	
	void OnApplicationPause(bool paused);
	
	void IdsAvailable();
	void FireNotificationReceivedEvent(string jsonString, OneSignal.NotificationReceived notificationReceived);
}

#endregion

namespace AnimationOrTween {
	/// <summary>
	/// Direction is the only type inside the AnimationOrTween namespace, so code that uses it needs
	/// that prefix or a using directive.
	/// </summary>
	public enum Direction {
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}
}

/// <summary>
/// Members are laid out as a 3 by 3 grid read row by row, so a value equals row times 3 plus
/// column: LowerRight is 2*3+2 = 8.
/// </summary>
public enum ScreenPosition {
	UpperLeft, UpperMiddle, UpperRight,
	Left,      Middle,      Right,
	LowerLeft, LowerMiddle, LowerRight
}
