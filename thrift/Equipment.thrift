// Requests and responses of the /Equipment routes.

include "ThriftProtocol.thrift"

namespace csharp ThriftProtocol.Equipment

struct SetEquipmentRequest {
  1: required string characterInstanceId,
  2: required string itemInstanceId
}

struct SetEquipmentResponse {
  1: required map<string, ThriftProtocol.EquippedGear> equipmentByCharacterId
}

struct UpgradeGearRequest {
  1: required string itemId,
  2: required ThriftProtocol.ItemType itemType
}

struct UpgradeGearResponse {
  1: required ThriftProtocol.UserProfile userProfile
}

struct EvolveCharacterRequest {
  1: required string characterId,
  2: required i32 evolutionCount
}

struct EvolveCharacterResponse {
  1: required ThriftProtocol.UserProfile userProfile
}

// characterId is a character definition id.
struct UnlockCharacterRequest {
  1: required i32 characterId
}

struct UnlockCharacterResponse {
  1: required ThriftProtocol.UserProfile userProfile
}

struct SellGearRequest {
  1: required list<string> gearIds
}

// offerId is a StoreItem id.
struct PurchaseCurrencyRequest {
  1: required i32 offerId
}

struct PurchaseCurrencyResponse {
  1: required ThriftProtocol.UserProfile userProfile
}
