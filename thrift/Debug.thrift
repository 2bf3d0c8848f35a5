// Requests and responses of the /Debug routes.

include "ThriftProtocol.thrift"

namespace csharp ThriftProtocol.Debug

struct ChangeCurrencyRequest {
  1: required string currencyName,
  2: required i32 amount
}

// characterId is a character instance id.
struct SetCharacterLevelRequest {
  1: required string characterId,
  2: required i32 targetLevel
}

struct UnlockAllCharactersRequest {
}

struct AddAllEquipmentRequest {
}

struct DebugResponse {
  1: required ThriftProtocol.UserProfile userProfile
}
