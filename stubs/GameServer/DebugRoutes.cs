// Stand-in for the game server's debug routes, the cheats of the game's debug panel: /Debug/ChangeCurrency,
// /Debug/UnlockAllCharacters, /Debug/AddAllEquipment, /Debug/SetCharacterLevel, /Debug/AddGift, /Debug/SimulateError,
// /Debug/UnlockAllMissions and /Debug/ResetAccount. Each answers with the changed profile.
//
// Rules of the stand-in (the plainest working form; the game's code fixes none of the numbers):
//  - ChangeCurrency adds the amount (which may be negative) to the wallet's balance of a currency of the data model;
//    a balance can't go below zero.
//  - UnlockAllCharacters gives every character the player lacks, as /Equipment/UnlockCharacter would, free.
//  - AddAllEquipment gives one new piece, at level 1, of every melee weapon, ranged weapon and armour definition.
//  - SetCharacterLevel puts the character at that level, from 1 to its level cap, with the xp the data model's
//    cumulative xp table asks for it; hit points and damage move by the same steps per level as a mission's level-up.
//  - AddGift puts the gift in the inbox (as the server's own gifts: new instance id, server time, expiry).
//  - SimulateError answers with the Error it was sent.
//  - UnlockAllMissions opens every mission: each one without progress gets its progress entry, at 0 stars; stars
//    already earned stay.
//  - ResetAccount makes the player's profile anew, as for a new player of the same user id.
using TDM = ThriftDataModel;

namespace ServerStandIn
{
	using ThriftProtocol;
	using ThriftProtocol.Debug;

	public partial class Server
	{
		DebugResponse ChangeCurrency(ChangeCurrencyRequest request)
		{
			CurrencyBalance balance = WalletOf(ItemOfName(request.CurrencyName).Name);
			if (balance.Amount + request.Amount < 0)
				throw Fail(ErrorCode.InvalidRequest, "the balance of " + balance.CurrencyName + " can't go below zero");
			balance.Amount += request.Amount;
			return new DebugResponse(Profile);
		}

		DebugResponse UnlockAllCharacters(UnlockAllCharactersRequest request)
		{
			foreach (int definitionId in DataModel.Characters.Keys)
				if (Profile.CharacterInstanceIdForCharacterDefinitionId(definitionId) == null)
					GiveCharacter(definitionId);
			return new DebugResponse(Profile);
		}

		DebugResponse AddAllEquipment(AddAllEquipmentRequest request)
		{
			foreach (TDM.WeaponMelee melee in DataModel.WeaponsMelee.Values)
				GiveMeleeWeapon(melee);
			foreach (TDM.WeaponRanged ranged in DataModel.WeaponsRanged.Values)
				GiveRangedWeapon(ranged);
			foreach (TDM.Armor armor in DataModel.Armor.Values)
				GiveArmor(armor);
			return new DebugResponse(Profile);
		}

		DebugResponse SetCharacterLevel(SetCharacterLevelRequest request)
		{
			Character character = CharacterOf(request.CharacterId);
			int level = request.TargetLevel;
			if (level < 1 || level > character.MaxLevel || level > DataModel.CharacterXP.Count)
				throw Fail(ErrorCode.InvalidRequest, "level " + level + " is outside 1 to " + character.MaxLevel);
			int steps = level - character.Level;
			character.Level = level;
			character.Xp = DataModel.CharacterXP[level - 1].CumulativeXP;
			character.Hp += steps * hpPerLevel;
			character.DpMelee += steps * dpPerLevel;
			character.DpRanged += steps * dpPerLevel;
			return new DebugResponse(Profile);
		}

		DebugResponse AddGift(Gift request)
		{
			GiveGift(request.DescriptionText, request.MessageText, request.ItemType, request.ItemId, request.Quantity);
			return new DebugResponse(Profile);
		}

		DebugResponse SimulateError(Error request)
		{
			throw Fail(request.ErrorCode, request.ErrorString);
		}

		DebugResponse UnlockAllMissions(GetRequest request)
		{
			foreach (int missionId in DataModel.Missions.Keys)
				if (!Profile.MissionProgress.ContainsKey(missionId))
					Profile.MissionProgress[missionId] = new MissionState(missionId, 0);
			return new DebugResponse(Profile);
		}

		DebugResponse ResetAccount(GetRequest request)
		{
			long userId = Profile.UserStats.UserId;
			invitedFriends.Remove(userId);
			Profile = NewPlayerProfile(userId);
			return new DebugResponse(Profile);
		}
	}
}
