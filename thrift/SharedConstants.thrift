// The constants of a file make a class named after the file.

namespace csharp ThriftProtocol

// Key of the default gear in EquippedGear, never a real instance id.
const string DefaultGearId = "default"

// CharacterReqId of gear and missions that any character may use.
const i32 NoCharacterSpecificRequirement = -1
