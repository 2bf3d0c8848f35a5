// The game's definitions: the data-model file the server serves, read with the compact
// protocol. WeaponRanged (cs.generate = "false") is already in src/ThriftDataModel.
// Times in milliseconds unless a comment says otherwise; "startAt"/"endAt" are date strings.

include "ThriftProtocol.thrift"

namespace csharp ThriftDataModel

struct Item {
  1: required i32 id,
  2: required string name,
  3: required string displayName,
  4: required string description,
  5: required string assetName,
  6: required ThriftProtocol.ItemType productType,
  7: required i32 categoryID,
  8: required i32 categoryDisplayOrder,
  9: optional i32 maxValue,
  10: optional i32 rechargeRate,
  11: optional i32 bundleId
}

// pickupRadius, forwardSpeed and lateralSpeed are whole game units.
struct Character {
  1: required i32 characterId,
  2: required string characterName,
  3: required string asset,
  4: required string turntableAsset,
  5: required string portrait,
  6: required string edgeDescription,
  7: required i32 characterReqId,
  8: required i32 defaultArmorId,
  9: required i32 defaultMeleeId,
  10: required i32 defaultRangedId,
  11: required i32 costItemId,
  12: required i32 costCount,
  13: required bool hiddenWhileLocked,
  14: required i32 pickupRadius,
  15: required i32 forwardSpeed,
  16: required i32 lateralSpeed,
  17: required double carSpeed,
  18: required double carAcceleration,
  19: required double meleeCrit,
  20: required double rangedCrit,
  21: required double luck,
  22: optional i32 bundleId,
  23: optional i32 portraitBundleId
}

// src/ThriftDataModel/WeaponRanged.cs
struct WeaponRanged {
  1: required i32 weaponId,
  2: required string weapon,
  3: required string asset,
  4: required string type,
  5: required string name,
  7: required i32 rarity,
  11: required i32 dpMin,
  12: required i32 dpMax,
  13: required i32 rateOfFire,
  15: required i32 maxLevel,
  17: optional string energonAffinity,
  18: optional i32 bundleId,
  19: optional i32 gearMod1,
  20: optional i32 gearMod2,
  21: optional i32 gearMod3,
  22: optional i32 gearMod4,
  23: optional i32 gearMod5,
  24: optional i32 gearMod6,
  25: required string thumbnailAsset,
  26: optional bool isDefault,
  27: optional i32 minSellPrice,
  28: optional i32 maxSellPrice,
  29: optional string audioType,
  30: optional i32 characterReqId
} (cs.generate = "false")

struct WeaponMelee {
  1: required i32 weaponId,
  2: required string name,
  3: required string asset,
  4: required string thumbnailAsset,
  5: required i32 rarity,
  6: required i32 maxLevel,
  7: required i32 dpMax,
  8: optional i32 bundleId,
  9: optional i32 gearMod1,
  10: optional i32 gearMod2,
  11: optional i32 gearMod3,
  12: optional i32 gearMod4,
  13: optional i32 gearMod5,
  14: optional i32 gearMod6,
  15: optional i32 minSellPrice,
  16: optional i32 maxSellPrice,
  17: optional i32 characterReqId
}

struct Armor {
  1: required i32 armorId,
  2: required string name,
  3: required string asset,
  4: required string thumbnailAsset,
  5: required i32 rarity,
  6: required i32 maxLevel,
  7: required i32 hpMax,
  8: optional i32 bundleId,
  9: optional i32 gearMod1,
  10: optional i32 gearMod2,
  11: optional i32 gearMod3,
  12: optional i32 gearMod4,
  13: optional i32 gearMod5,
  14: optional i32 gearMod6,
  15: optional i32 minSellPrice,
  16: optional i32 maxSellPrice,
  17: optional i32 characterReqId
}

// unit: "%" (amount is a fraction), "sec", or another suffix.
struct GearMod {
  1: required string name,
  2: required string unit,
  3: required double amount
}

// Coins to reach a level (the key of DataModel.gearLevelUp), by gear rarity.
struct GearLevelUp {
  1: required i32 rarity1TotalCoinCost,
  2: required i32 rarity2TotalCoinCost,
  3: required i32 rarity3TotalCoinCost,
  4: required i32 rarity4TotalCoinCost,
  5: required i32 rarity5TotalCoinCost
}

// DataModel.characterXP[level - 1]
struct CharacterXP {
  1: required i32 cumulativeXP
}

// Ways up from a level cap; an item id of -1 means no item.
struct CharacterLevelEvolution {
  1: required i32 requiredLevel,
  2: required i32 evolutionCount,
  3: required i32 evolutionItem1Id,
  4: required i32 evolutionItem1Cost,
  5: required i32 evolutionItem2Id,
  6: required i32 evolutionItem2Cost,
  7: required i32 evolutionItem3Id,
  8: required i32 evolutionItem3Cost
}

struct CharacterSets {
  1: required i32 setId,
  2: required string setName,
  3: required string asset,
  4: optional i32 bundleId
}

// unlockedBy: the mission that unlocks this one, -1 for the first; posX/posY: place on the map.
struct Mission {
  1: required i32 missionId,
  2: required string missionName,
  3: required i32 mapId,
  4: required i32 unlockedBy,
  5: required bool isTutorial,
  6: required i32 posX,
  7: required i32 posY,
  8: required i32 characterReqId,
  9: required i32 energonReq,
  10: required i32 rewardId,
  11: required i32 rewardCount,
  12: required string environmentName,
  13: required list<i32> objectiveIds
}

struct Map {
  1: required i32 mapId,
  2: required string mapName,
  3: required string mapAsset,
  4: required i32 rewardId,
  5: required i32 rewardCount,
  6: optional i32 bundleId
}

// useCharacter: the character definition id the objective asks for, or -1.
struct Objective {
  1: required i32 objectiveId,
  2: required ThriftProtocol.ObjectiveType type,
  3: required i32 count,
  4: required string description,
  5: required i32 firstTimeRewardId,
  6: required i32 firstTimeRewardCount,
  7: required i32 useCharacter
}

// initialMode, appearType, moveType and weaponType name values of the game's enemy enums;
// times in seconds.
struct Enemy {
  1: required i32 enemyId,
  2: required string enemyClass,
  3: required string initialMode,
  4: required string appearType,
  5: required string moveType,
  6: required string weaponType,
  7: required double targetDistance,
  8: required i32 flyerDuration,
  9: required i32 ltv,
  10: required double rateOfFire,
  11: required double lengthOfAttack,
  12: required double frequencyOfAttack,
  13: required double warningDuration,
  14: required i32 dpRanged,
  15: required i32 dpMelee,
  16: required i32 hp,
  17: required double lateralSpeed,
  18: required bool fireMovement,
  19: required bool isBoss,
  20: required bool keepDistance,
  21: required bool reenter,
  22: required bool dartAhead,
  23: required i32 enemyLevelScorePoints
}

// The second attack of a boss (DataModel.bosses is keyed by enemy id).
struct Boss {
  1: required double rateOfFire2,
  2: required double lengthOfAttack2,
  3: required double frequencyOfAttack2,
  4: required double warningDuration2,
  5: required i32 dpRanged2,
  6: required bool fireMovement2
}

struct Gacha {
  1: required i32 gachaId,
  2: required string name,
  3: required string description,
  4: required string asset,
  5: required string detailsURL,
  6: optional string startAt,
  7: optional string endAt,
  8: required i32 countDown,
  9: required i32 displayOrder,
  10: optional i32 bundleId
}

// paymentType: GachaOfferPaymentType; currencyId: an item id, 0 for the platform's coin;
// offerClaimLimit: 0 for no limit.
struct GachaOffer {
  1: required i32 gachaOfferId,
  2: required i32 gachaId,
  3: required string name,
  4: required string description,
  5: required i32 price,
  6: required i32 spinCount,
  7: required i32 currencyId,
  8: required i32 paymentType,
  9: optional string SKU,
  10: required i32 nextOfferId,
  11: required i32 offerClaimLimit,
  12: optional string startAt,
  13: optional string endAt,
  14: required i32 displayOrder
}

// probability: percent; 100 or more always.
struct GachaExtra {
  1: required i32 productId,
  2: required i32 quantity,
  3: required i32 probability
}

struct CampaignGift {
  1: required i32 productId,
  2: required ThriftProtocol.ItemType productType,
  3: required i32 quantity,
  4: required i32 inviteNum
}

struct GiftingCampaign {
  1: required string campaignId,
  2: required string campaignType
}

struct StoreItem {
  1: required i32 id,
  2: required i32 price,
  3: required string SKU
}

struct InventoryCategory {
  1: required i32 categoryID,
  2: required string displayName,
  3: required i32 displayOrder,
  4: required bool isEnabled
}

struct TutorialLink {
  1: required string linkUrl
}

struct TutorialText {
  1: required string title,
  2: required string text
}

struct News {
  1: required i32 version,
  2: required string linkUrl
}

// enable: greater than 0 to show.
struct Promo {
  1: required string name,
  2: required string displayName,
  3: required string linkUrl,
  4: required i32 enable
}

struct PlayerRelation {
  1: required string name,
  2: required string linkUrl
}

// timeAfterLastPlay: minutes.
struct LocalNotification {
  1: required string description,
  2: required i32 timeAfterLastPlay
}

struct EnvironmentAssetDataModel {
  1: required string environmentName,
  2: optional i32 bundleId
}

// Times in seconds; crit and luck values are fractions.
struct Config {
  1: required i32 lastMissionId,
  2: required i32 continueSynergonCost,
  3: required i32 continueAscCost,
  4: required double dashShootDelay,
  5: required double dashAttackShootDelay,
  6: required double critRangedMultiplier,
  7: required double rangedTargetTime,
  8: required double maxRangedCrit,
  9: required double maxMeleeCrit,
  10: required double maxLuck
}

// Maps keyed by int are keyed by the definition's id; characterLevelEvolution and
// gachaExtra by character and offer id, campaignGifts by GiftingCampaign.campaignId.
struct DataModel {
  1: required map<i32, Item> items,
  2: required map<i32, Character> characters,
  3: required map<i32, WeaponRanged> weaponsRanged,
  4: required map<i32, WeaponMelee> weaponsMelee,
  5: required map<i32, Armor> armor,
  6: required map<i32, GearMod> gearMods,
  7: required map<i32, GearLevelUp> gearLevelUp,
  8: required list<CharacterXP> characterXP,
  9: required map<i32, list<CharacterLevelEvolution>> characterLevelEvolution,
  10: required map<i32, CharacterSets> characterSets,
  11: required map<i32, Mission> missions,
  12: required map<i32, Map> maps,
  13: required map<i32, Objective> objectives,
  14: required map<i32, Enemy> enemies,
  15: required map<i32, Boss> bosses,
  16: optional map<i32, Gacha> gachas,
  17: optional map<i32, GachaOffer> gachaOffers,
  18: required map<i32, list<GachaExtra>> gachaExtra,
  19: required map<string, list<CampaignGift>> campaignGifts,
  20: required map<string, GiftingCampaign> giftingCampaigns,
  21: optional map<i32, StoreItem> store,
  22: required map<i32, InventoryCategory> inventory,
  23: required map<string, TutorialLink> tutorialLinks,
  24: required map<i32, TutorialText> tutorialText,
  25: optional list<News> news,
  26: required list<Promo> promos,
  27: required list<PlayerRelation> playerRelations,
  28: optional list<LocalNotification> localNotifications,
  29: required list<EnvironmentAssetDataModel> environmentAssetDMs,
  30: required Config config
}
