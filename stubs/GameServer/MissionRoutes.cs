// Stand-in for the game server's mission routes: /Mission/Start spends the mission's energon and hands out its
// enemy waves; /Mission/Finish scores the run from the player's stats and applies the rewards to the profile.
//
// Rules of the stand-in (the plainest working form; the game's code fixes none of the numbers):
//  - Start: the mission must exist and be unlocked, the character must be the player's, and the energon (with its
//    recharge, one unit per the energon item's rechargeRate ms up to its maxValue) must cover energonReq.
//  - Finish: the objective played is the mission's next one (one star per objective, in order). It is met when
//    the player lived and the stats reach its count (kills, melee kills, ranged kills, sparks) or, for the
//    objectives the stats carry no count for (score, survival), when the client reports it complete. The run
//    succeeds when the player lived and the objective (if one is left) was met.
//  - Each killed enemy is worth its enemyLevelScorePoints: as xp for the character, and a tenth of it in credits.
//    Collected sparks go to the wallet. A met objective gives a star and its first-time reward; the first success
//    of a mission gives the mission's reward; the star that completes a map gives the map's reward.
//  - Xp raises the level by the data model's cumulative xp table, up to the character's maxLevel; each level adds
//    hpPerLevel hit points and dpPerLevel melee and ranged damage.
using System.Collections.Generic;
using TDM = ThriftDataModel;

namespace ServerStandIn
{
	// Inside the namespace, so these win over the game's own global Enemy and EnemyWave.
	using ThriftProtocol;
	using ThriftProtocol.Mission;

	public partial class Server
	{
		const int hpPerLevel = 10, dpPerLevel = 1;

		void AddMissionRoutes()
		{
			Add<MissionStartRequest, MissionStartResponse>("/Mission/Start", StartMission);
			Add<MissionFinishRequest, MissionFinishResponse>("/Mission/Finish", FinishMission);
		}

		MissionStartResponse StartMission(MissionStartRequest request)
		{
			TDM.Mission mission = MissionOf(request.MissionId);
			CharacterOf(request.CharacterInstanceId);
			if (!Profile.MissionUnlocked(mission))
				throw Fail(ErrorCode.InvalidRequest, "mission " + mission.MissionId + " is locked");
			List<EnemyWave> waves;
			if (!EnemyWaves.TryGetValue(mission.MissionId, out waves))
				throw Fail(ErrorCode.InvalidRequest, "mission " + mission.MissionId + " has no waves");

			TDM.Item energonItem = ItemOfName("energon");
			CurrencyBalance energon = WalletOf("energon");
			long now = NowMs();
			int amount = energon.Amount;
			long lastRecharge = energon.LastRechargeAt;
			if (amount < energonItem.MaxValue) {
				long units = (now - lastRecharge) / energonItem.RechargeRate;
				if (amount + units >= energonItem.MaxValue) {
					amount = energonItem.MaxValue;
					lastRecharge = now;
				} else {
					amount += (int)units;
					lastRecharge += units * energonItem.RechargeRate;
				}
			} else {
				lastRecharge = now;
			}
			if (amount < mission.EnergonReq)
				throw Fail(ErrorCode.InvalidRequest, "not enough energon for mission " + mission.MissionId);
			energon.Amount = amount - mission.EnergonReq;
			energon.LastRechargeAt = lastRecharge;

			return new MissionStartResponse(waves, Profile);
		}

		MissionFinishResponse FinishMission(MissionFinishRequest request)
		{
			TDM.Mission mission = MissionOf(request.MissionId);
			Character character = CharacterOf(request.CharacterInstanceId);
			PlayerMissionStats stats = request.MissionStats;

			int starsBefore = Profile.StarsEarnedForMission(mission.MissionId);
			int objectiveId = Profile.CurrentObjectiveForMission(mission);
			TDM.Objective objective = objectiveId != -1 ? DataModel.Objectives[objectiveId] : null;
			bool objectiveMet = objective != null && !stats.PlayerDied && ObjectiveMet(objective, stats);
			bool success = !stats.PlayerDied && (objective == null || objectiveMet);

			int score = 0;
			foreach (int enemyId in stats.EnemiesKilled) {
				TDM.Enemy enemy;
				if (DataModel.Enemies.TryGetValue(enemyId, out enemy))
					score += enemy.EnemyLevelScorePoints;
			}
			int credits = score / 10;
			WalletOf("credits").Amount += credits;
			WalletOf("blueSpark").Amount += stats.BlueSparks;
			WalletOf("greenSpark").Amount += stats.GreenSparks;
			WalletOf("redSpark").Amount += stats.RedSparks;

			var response = new MissionFinishResponse(success, GainXp(character, score), score, credits, Profile);
			if (success && starsBefore == 0)
				response.MissionReward = GrantReward(mission.RewardId, mission.RewardCount);
			if (objectiveMet) {
				Profile.MissionProgress[mission.MissionId] = new MissionState(mission.MissionId, starsBefore + 1);
				response.ObjectiveReward = GrantReward(objective.FirstTimeRewardId, objective.FirstTimeRewardCount);
				int mapStars = 0;
				foreach (TDM.Mission other in DataModel.Missions.Values)
					if (other.MapId == mission.MapId)
						mapStars += Profile.StarsEarnedForMission(other.MissionId);
				if (mapStars == DataModel.GetTotalStarsForMap(mission.MapId)) {
					TDM.Map map = DataModel.Maps[mission.MapId];
					response.MapReward = GrantReward(map.RewardId, map.RewardCount);
				}
			}
			return response;
		}

		static bool ObjectiveMet(TDM.Objective objective, PlayerMissionStats stats)
		{
			switch (objective.Type) {
			case ObjectiveType.TotalKills:
				return stats.TotalKills >= objective.Count;
			case ObjectiveType.MeleeKills:
				return stats.MeleeKills >= objective.Count;
			case ObjectiveType.RangedKills:
				return stats.TotalKills - stats.MeleeKills >= objective.Count;
			case ObjectiveType.SparksCollected:
				return stats.SparksCollected >= objective.Count;
			default:
				return stats.ObjectiveComplete;
			}
		}

		// Adds the xp and raises the level as far as the cumulative xp table allows; true when the level rose.
		bool GainXp(Character character, int xp)
		{
			character.Xp += xp;
			int level = character.Level;
			while (level < character.MaxLevel && level < DataModel.CharacterXP.Count
				&& character.Xp >= DataModel.CharacterXP[level].CumulativeXP) {
				level++;
				character.Hp += hpPerLevel;
				character.DpMelee += dpPerLevel;
				character.DpRanged += dpPerLevel;
			}
			bool levelUp = level > character.Level;
			character.Level = level;
			return levelUp;
		}

		// Puts the item into the wallet (every reward of the data model is a currency) and answers it as a reward.
		ObjectiveReward GrantReward(int itemId, int amount)
		{
			WalletOf(DataModel.Items[itemId].Name).Amount += amount;
			return new ObjectiveReward(itemId, amount);
		}

		TDM.Mission MissionOf(int missionId)
		{
			TDM.Mission mission;
			if (!DataModel.Missions.TryGetValue(missionId, out mission))
				throw Fail(ErrorCode.InvalidRequest, "no mission " + missionId);
			return mission;
		}

		Character CharacterOf(string instanceId)
		{
			Character character;
			if (instanceId == null || !Profile.Inventory.CharacterMap.TryGetValue(instanceId, out character))
				throw Fail(ErrorCode.InvalidRequest, "no character " + instanceId);
			return character;
		}

		TDM.Item ItemOfName(string name)
		{
			foreach (TDM.Item item in DataModel.Items.Values)
				if (item.Name == name)
					return item;
			throw Fail(ErrorCode.InvalidRequest, "no item " + name);
		}

		// The wallet's balance of that currency, opened at zero when the player has none yet.
		CurrencyBalance WalletOf(string currencyName)
		{
			CurrencyBalance balance = Profile.Wallet.Find(b => b.CurrencyName == currencyName);
			if (balance == null) {
				balance = new CurrencyBalance(currencyName, 0);
				Profile.Wallet.Add(balance);
			}
			return balance;
		}
	}
}
