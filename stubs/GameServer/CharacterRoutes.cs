// Stand-in for the game server's character routes: /Equipment/UnlockCharacter spends the character's unlock cost
// and gives the player that character in its default gear; /Equipment/EvolveCharacter spends the materials of the
// character's next evolution and raises its level cap and stats.
//
// Rules of the stand-in (the plainest working form; the game's code fixes none of the numbers):
//  - Unlock: the definition must exist and the player must not have it yet; the wallet must hold costCount of the
//    definition's costItemId item. The new character starts at level 1 (NewCharacter).
//  - Evolve: the character must be the player's, at its level cap, and the step asked for must be the evolution of
//    its definition whose requiredLevel is that cap (the one the client offers); the wallet must hold every
//    material of it (an item id of -1 is no material). An evolution adds FirstMaxLevel to the level cap and
//    hpPerEvolution hit points and dpPerEvolution melee and ranged damage.
using TDM = ThriftDataModel;

namespace ServerStandIn
{
	using ThriftProtocol;
	using ThriftProtocol.Equipment;

	public partial class Server
	{
		const int hpPerEvolution = 50, dpPerEvolution = 5;

		UnlockCharacterResponse UnlockCharacter(UnlockCharacterRequest request)
		{
			TDM.Character definition;
			if (!DataModel.Characters.TryGetValue(request.CharacterId, out definition))
				throw Fail(ErrorCode.InvalidRequest, "no character definition " + request.CharacterId);
			if (Profile.CharacterInstanceIdForCharacterDefinitionId(request.CharacterId) != null)
				throw Fail(ErrorCode.InvalidRequest, "character " + request.CharacterId + " is unlocked already");
			Spend(definition.CostItemId, definition.CostCount);

			GiveCharacter(request.CharacterId);
			return new UnlockCharacterResponse(Profile);
		}

		EvolveCharacterResponse EvolveCharacter(EvolveCharacterRequest request)
		{
			Character character = CharacterOf(request.CharacterId);
			if (character.Level < character.MaxLevel)
				throw Fail(ErrorCode.InvalidRequest, "character " + character.InstanceId + " is below its level cap");
			TDM.CharacterLevelEvolution evolution = DataModel.CharacterLevelEvolution[character.DefinitionId]
				.Find(e => e.RequiredLevel == character.MaxLevel);
			if (evolution == null || evolution.EvolutionCount != request.EvolutionCount)
				throw Fail(ErrorCode.InvalidRequest, "no evolution " + request.EvolutionCount + " at level " + character.MaxLevel);
			int[] ids = { evolution.EvolutionItem1Id, evolution.EvolutionItem2Id, evolution.EvolutionItem3Id };
			int[] costs = { evolution.EvolutionItem1Cost, evolution.EvolutionItem2Cost, evolution.EvolutionItem3Cost };
			for (int i = 0; i < ids.Length; i++)
				if (ids[i] != -1 && Owned(ids[i]) < costs[i])
					throw Fail(ErrorCode.InvalidRequest, "not enough " + DataModel.Items[ids[i]].Name + " to evolve");
			for (int i = 0; i < ids.Length; i++)
				if (ids[i] != -1)
					Spend(ids[i], costs[i]);

			character.EvoCount++;
			character.MaxLevel += DataModelContent.FirstMaxLevel;
			character.Hp += hpPerEvolution;
			character.DpMelee += dpPerEvolution;
			character.DpRanged += dpPerEvolution;
			return new EvolveCharacterResponse(Profile);
		}

		int Owned(int itemId)
		{
			return Profile.GetCurrencyCount(DataModel.Items[itemId].Name);
		}

		// Takes count of the item from the wallet, or answers an Error when it holds fewer.
		void Spend(int itemId, int count)
		{
			TDM.Item item = DataModel.Items[itemId];
			if (Owned(itemId) < count)
				throw Fail(ErrorCode.InvalidRequest, "not enough " + item.Name + ": " + count + " needed");
			WalletOf(item.Name).Amount -= count;
		}
	}
}
