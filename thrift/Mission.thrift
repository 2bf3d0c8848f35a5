// Requests and responses of the /Mission routes.

include "ThriftProtocol.thrift"

namespace csharp ThriftProtocol.Mission

// timeDelay: seconds after the wave starts.
struct Enemy {
  1: required i32 enemyId,
  2: required i32 timeDelay,
  3: required i32 blueSparks,
  4: required i32 greenSparks,
  5: required i32 redSparks
}

// spawnTime: seconds the wave runs before the next one.
struct EnemyWave {
  1: required double spawnTime,
  2: required list<Enemy> enemies
}

struct ObjectiveReward {
  1: required i32 itemId,
  2: required i32 amount
}

struct PlayerMissionStats {
  1: required bool playerDied,
  2: required i32 meleeAttacks,
  3: required i32 rangedAttacks,
  4: required i32 totalKills,
  5: required i32 meleeKills,
  6: required i32 sparksCollected,
  7: required bool objectiveComplete,
  8: required double timeLived,
  9: required list<i32> enemiesKilled,
  10: required i32 blueSparks,
  11: required i32 greenSparks,
  12: required i32 redSparks
}

struct MissionStartRequest {
  1: required i32 missionId,
  2: required string characterInstanceId
}

struct MissionStartResponse {
  1: required list<EnemyWave> enemyWaves,
  2: required ThriftProtocol.UserProfile userProfile
}

struct MissionFinishRequest {
  1: required i32 missionId,
  2: required string characterInstanceId,
  3: required PlayerMissionStats missionStats
}

struct MissionFinishResponse {
  1: required bool missionSuccess,
  2: required bool levelUp,
  3: required i32 xpGained,
  4: required i32 softCurrencyGained,
  5: optional ObjectiveReward missionReward,
  6: optional ObjectiveReward objectiveReward,
  7: optional ObjectiveReward mapReward,
  8: required ThriftProtocol.UserProfile userProfile
}
