/// <summary>
/// Enumerations for Android, iOS, Google Play and Game Center features such as licensing, ads,
/// purchases, achievements, quests and real-time rooms; members with explicit numbers convert to
/// and from exactly those integers, the rest count up from zero by position, so reordering or
/// renumbering changes every such conversion.
/// </summary>
public enum AN_CameraCaptureType
{
	Thumbnail,
	FullSizePhoto
}

public enum AN_LicenseRequestResult
{
	RESULT_LICENSED,
	RESULT_RETRY,
	RESULT_NOT_LICENSED,
	ERROR_CHECK_IN_PROGRESS,
	ERROR_INVALID_PACKAGE_NAME,
	ERROR_INVALID_PUBLIC_KEY,
	ERROR_MISSING_PERMISSION,
	ERROR_NON_MATCHING_UID,
	ERROR_NOT_MARKET_MANAGED,
	ERROR_UNKNOWN
}

public enum AN_PlusBtnAnnotation
{
	ANNOTATION_NONE,
	ANNOTATION_BUBBLE,
	ANNOTATION_INLINE
}

public enum AN_PlusBtnSize
{
	SIZE_SMALL,
	SIZE_MEDIUM,
	SIZE_TALL,
	SIZE_STANDARD
}

/// <summary>
/// RESULT_OK is -1 and RESULT_CANCELED is 0, so an integer 0 means cancelled, not success.
/// </summary>
public enum AdroidActivityResultCodes
{
	RESULT_OK = -1,
	RESULT_CANCELED = 0,
	RESULT_FIRST_USER = 1
}

public enum AndroidDialogResult
{
	YES,
	NO,
	RATED,
	REMIND,
	DECLINED,
	CLOSED
}

/// <summary>
/// Numbering starts at 1, so default(GADBannerSize) is 0 and matches no member.
/// </summary>
public enum GADBannerSize
{
	BANNER = 1,
	SMART_BANNER = 2,
	FULL_BANNER = 3,
	LEADERBOARD = 4,
	MEDIUM_RECTANGLE = 5
}

public enum GADInAppResolution
{
	RESOLUTION_SUCCESS,
	RESOLUTION_FAILURE,
	RESOLUTION_INVALID_PRODUCT,
	RESOLUTION_CANCELLED
}

/// <summary>
/// Members are listed high to low, but TODAY is 0, so the default value is TODAY.
/// </summary>
public enum GCBoardTimeSpan
{
	ALL_TIME = 2,
	WEEK = 1,
	TODAY = 0
}

/// <summary>
/// GLOBAL is 1 and FRIENDS 0 here, the reverse of GPCollectionType, so an integer cast between the
/// two enums swaps them.
/// </summary>
public enum GCCollectionType
{
	GLOBAL = 1,
	FRIENDS = 0
}

public enum GPAchievementState
{
	STATE_UNLOCKED,
	STATE_REVEALED,
	STATE_HIDDEN
}

public enum GPAchievementType
{
	TYPE_STANDARD,
	TYPE_INCREMENTAL
}

public enum GPBoardTimeSpan
{
	ALL_TIME = 2,
	WEEK = 1,
	TODAY = 0
}

public enum GPCollectionType
{
	GLOBAL,
	FRIENDS
}

public enum GPConnectionState
{
	STATE_UNCONFIGURED,
	STATE_DISCONNECTED,
	STATE_CONNECTING,
	STATE_CONNECTED
}

public enum GPGameRequestType
{
	TYPE_GIFT = 1,
	TYPE_WISH = 2
}

public enum GPLogLevel
{
	VERBOSE,
	INFO,
	WARNING,
	ERROR
}

/// <summary>
/// Values 8 to 13 are skipped and write or key errors start at 2000, so these codes are not
/// contiguous.
/// </summary>
public enum GP_AppStateStatusCodes
{
	STATUS_OK = 0,
	STATUS_INTERNAL_ERROR = 1,
	STATUS_CLIENT_RECONNECT_REQUIRED = 2,
	STATUS_NETWORK_ERROR_STALE_DATA = 3,
	STATUS_NETWORK_ERROR_NO_DATA = 4,
	STATUS_NETWORK_ERROR_OPERATION_DEFERRED = 5,
	STATUS_NETWORK_ERROR_OPERATION_FAILED = 6,
	STATUS_DEVELOPER_ERROR = 7,
	STATUS_INTERRUPTED = 14,
	STATUS_TIMEOUT = 15,
	STATUS_WRITE_OUT_OF_DATE_VERSION = 2000,
	STATUS_WRITE_SIZE_EXCEEDED = 2001,
	STATUS_STATE_KEY_NOT_FOUND = 2002,
	STATUS_STATE_KEY_LIMIT_EXCEEDED = 2003
}

/// <summary>
/// The first three values equal AdroidActivityResultCodes; the rest start at 10001.
/// </summary>
public enum GP_GamesActivityResultCodes
{
	RESULT_OK = -1,
	RESULT_CANCELED = 0,
	RESULT_FIRST_USER = 1,
	RESULT_RECONNECT_REQUIRED = 10001,
	RESULT_SIGN_IN_FAILED = 10002,
	RESULT_LICENSE_FAILED = 10003,
	RESULT_APP_MISCONFIGURED = 10004,
	RESULT_LEFT_ROOM = 10005,
	RESULT_NETWORK_FAILURE = 10006,
	RESULT_SEND_REQUEST_FAILED = 10007,
	RESULT_INVALID_ROOM = 10008
}

public enum GP_QuestSortOrder
{
	SORT_ORDER_RECENTLY_UPDATED_FIRST,
	SORT_ORDER_ENDING_SOON_FIRST
}

/// <summary>
/// Starts at 1, so 0 is not a named state.
/// </summary>
public enum GP_QuestState
{
	STATE_UPCOMING = 1,
	STATE_OPEN = 2,
	STATE_ACCEPTED = 3,
	STATE_COMPLETED = 4,
	STATE_EXPIRED = 5,
	STATE_FAILED = 6
}

public enum GP_RTM_MessageType
{
	Reliable,
	Unreliable
}

public enum GP_RTM_PackageType
{
	RELIABLE,
	UNRELIABLE
}

public enum GP_RTM_ParticipantStatus
{
	STATUS_NOT_INVITED_YET,
	STATUS_INVITED,
	STATUS_JOINED,
	STATUS_DECLINED,
	STATUS_LEFT,
	STATUS_FINISHED,
	STATUS_UNRESPONSIVE
}

/// <summary>
/// ROOM_VARIANT_DEFAULT is -1, leaving the room statuses at 0 through 3.
/// </summary>
public enum GP_RTM_RoomStatus
{
	ROOM_VARIANT_DEFAULT = -1,
	ROOM_STATUS_INVITING = 0,
	ROOM_STATUS_AUTO_MATCHING = 1,
	ROOM_STATUS_CONNECTING = 2,
	ROOM_STATUS_ACTIVE = 3
}

public enum GameCenterDataSendType
{
	RELIABLE,
	UNRELIABLE
}

public enum GoogleGender
{
	Unknown,
	Male,
	Female
}

public enum GooglePurchaseState
{
	PURCHASED,
	CANCELED,
	REFUNDED
}

public enum IOSDateTimePickerMode
{
	Time = 1,
	Date = 2,
	DateAndTime = 3,
	CountDownTimer = 4
}

/// <summary>
/// Its five names and values match the first five of AndroidDialogResult, which adds CLOSED as 5.
/// </summary>
public enum IOSDialogResult
{
	YES,
	NO,
	RATED,
	REMIND,
	DECLINED
}

public enum IOSGallaeryLoadImageFormat
{
	PNG,
	JPEG
}

/// <summary>
/// Values come from position, 0 for SKErrorUnknown up to 5 for SKErrorStoreProductNotAvailable.
/// </summary>
public enum IOSTransactionErrorCode
{
	SKErrorUnknown,
	SKErrorClientInvalid,
	SKErrorPaymentCancelled,
	SKErrorPaymentInvalid,
	SKErrorPaymentNotAllowed,
	SKErrorStoreProductNotAvailable
}

public enum InAppPurchaseState
{
	Purchased,
	Failed,
	Deferred,
	Restored
}

public enum InstagramPostResult
{
	RESULT_OK,
	NO_APPLICATION_INSTALLED,
	USER_CANCELLED,
	SYSTEM_VERSION_ERROR,
	INTERNAL_EXCEPTION
}

public enum iAdGravity
{
	TOP,
	BOTTOM
}
