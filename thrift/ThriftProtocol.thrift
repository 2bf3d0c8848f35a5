// Messages between the game and its server. The structs annotated (cs.generate = "false")
// have their classes in src/ThriftProtocol already; they are declared here so the schema
// can name them, and ThriftGen does not generate them again.

namespace csharp ThriftProtocol

enum ErrorCode {
  UpdateDataModel = 1,
  BinaryUpdate = 2,
  InvalidRequest = 3,
  InvalidSession = 4,
  NetworkError = 5,
  Maintenance = 6,
  OutOfSync = 7
}

enum ItemType {
  Currency,
  Boost,
  Armor,
  MeleeWeapon,
  RangedWeapon,
  Character
}

enum ObjectiveType {
  MeleeKills,
  RangedKills,
  TotalKills,
  LevelScore,
  SparksCollected,
  Survive,
  SurviveLimit
}

struct Error {
  1: required ErrorCode errorCode,
  2: optional string errorString,
  3: optional BinaryUpdateParams binaryUpdateParams
}

// src/ThriftProtocol/BinaryUpdateParams.cs
struct BinaryUpdateParams {
  1: required string updateUrl
} (cs.generate = "false")

// src/ThriftProtocol/UserStats.cs
struct UserStats {
  1: required string userName,
  2: required i64 userId,
  3: required i64 lastLogin,
  4: optional string mobageThumbnailUrl,
  6: optional i64 createdAt,
  7: optional string facebookId,
  8: optional bool completedTutorial
} (cs.generate = "false")

// src/ThriftProtocol/Armor.cs
struct Armor {
  1: required string instanceId,
  2: required i32 definitionId,
  3: required i32 level,
  4: required i32 hp,
  5: required i32 sellPrice
} (cs.generate = "false")

struct MeleeWeapon {
  1: required string instanceId,
  2: required i32 definitionId,
  3: required i32 level,
  4: required i32 sellPrice,
  5: optional i32 dpMelee
}

struct RangedWeapon {
  1: required string instanceId,
  2: required i32 definitionId,
  3: required i32 level,
  4: required i32 sellPrice,
  5: optional i32 dpRanged
}

struct Character {
  1: required string instanceId,
  2: required i32 definitionId,
  3: required i32 level,
  4: required i32 maxLevel,
  5: required i32 xp,
  6: required i32 hp,
  7: required i32 dpRanged,
  8: required i32 dpMelee,
  9: required i32 evoCount
}

struct UserInventory {
  1: required map<string, Character> characterMap,
  2: required map<string, RangedWeapon> rangedWeaponMap,
  3: required map<string, MeleeWeapon> meleeWeaponMap,
  4: required map<string, Armor> armorMap
}

// Instance ids of the gear a character wears; SharedConstants.DefaultGearId for its default gear.
struct EquippedGear {
  1: required string equippedArmor,
  2: required string equippedMeleeWeapon,
  3: required string equippedRangedWeapon
}

struct MissionState {
  1: required i32 missionId,
  2: required i32 stars
}

// Times are server milliseconds. The server sets instanceId, createdAt and expireAt.
struct Gift {
  1: optional string instanceId,
  2: required string descriptionText,
  3: required string messageText,
  4: required ItemType itemType,
  5: required i32 itemId,
  6: required i32 quantity,
  7: optional i64 createdAt,
  8: optional i64 expireAt
}

// lastRechargeAt: server milliseconds of the last recharge step, for currencies that recharge.
struct CurrencyBalance {
  1: required string currencyName,
  2: required i32 amount,
  3: optional i64 lastRechargeAt
}

struct GachaOfferState {
  1: required i32 count
}

struct FbInviteStats {
  1: required i64 senderMobageId,
  2: required string senderFacebookId
}

struct UserProfile {
  1: required UserStats userStats,
  2: required UserInventory inventory,
  3: required map<string, EquippedGear> equipmentByCharacterId,
  4: required map<i32, MissionState> missionProgress,
  5: required map<string, Gift> giftInbox,
  6: optional map<i32, GachaOfferState> gachaOffers,
  7: required list<CurrencyBalance> wallet,
  8: optional FbInviteStats fbInviteStats
}

// The answer to every POST: exactly one of error and payload (the route's response struct,
// compact-encoded) is set. serverTimeMs: the server's clock, ms since the Unix epoch.
struct GameResponse {
  1: optional Error error,
  2: optional binary payload,
  3: required i64 serverTimeMs
}

struct LoginRequest {
  1: optional string clientVersion
}

struct LoginResponse {
  1: required string oauthToken,
  2: required string sessionId,
  3: required string dataModelUrl
}

struct LoginAuthorizeRequest {
  1: required string verifier,
  2: optional string fbToken
}

struct LoginAuthorizeResponse {
  1: required UserProfile userProfile
}

struct GetRequest {
}

struct UserProfileResponse {
  1: required UserProfile userProfile
}

struct GachaExtraItem {
  1: required i32 itemId,
  2: required i32 amount
}

struct GachaSpinRequest {
  1: required i32 gachaOfferId
}

struct GachaSpinResponse {
  1: required list<string> meleeWeaponList,
  2: required list<string> rangedWeaponList,
  3: required list<string> armorList,
  4: optional list<GachaExtraItem> gachaExtraItems,
  5: required UserProfile userProfile
}

struct ConsumeCurrencyRequest {
  1: required string currencyName,
  2: required i32 amount
}

struct ConsumeCurrencyResponse {
  1: required UserProfile userProfile
}

struct TransactionMessage {
  1: required string transactionId
}

struct ClaimGiftRequest {
  1: required string giftInstanceId
}

struct ClaimGiftResponse {
  1: required UserProfile userProfile
}

struct FacebookConnectRequest {
  1: required string accessToken
}

struct FacebookConnectResponse {
  1: required UserProfile userProfile
}

struct FacebookInviteRequest {
  1: required string accessToken,
  2: required list<string> targetUsers
}

// One field of each kind; the server echoes the request back.
struct ThriftTestRequest {
  1: required bool boolValue,
  2: required i16 i16Value,
  3: required i32 i32Value,
  4: required i64 i64Value,
  5: required double doubleValue,
  6: required string stringValue,
  7: required binary binaryValue,
  8: required ItemType enumValue,
  9: required list<i32> listValue,
  10: required set<string> setValue,
  11: required map<string, list<i64>> mapValue,
  12: required GachaExtraItem structValue,
  13: optional string optionalValue
}

struct ThriftTestResponse {
  1: required ThriftTestRequest echo
}
