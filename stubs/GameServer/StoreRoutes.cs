// Stand-in for the game server's store routes: /Gacha/Spin, /Equipment/ConsumeCurrency, /Equipment/PurchaseCurrency
// and /Bank/CloseIAP.
//
// Rules of the stand-in (the plainest working form; the game's code fixes none of the numbers):
//  - CloseIAP: the platform has no link to this server, so a transaction id is taken as paid once, the first time
//    the game closes it; each one closed pays for one hard-currency spin or store purchase, whichever comes next.
//  - Spin: the offer and its gacha must be within their start/end window (server time, empty = open) and the offer
//    under its claim limit (0 = none). A soft offer spends its price of its currency from the wallet; a hard one
//    (the platform's coin) takes one closed transaction. Each of its spinCount spins makes a new piece of gear at
//    level 1, of a definition drawn from all melee weapons, ranged weapons and armour; each extra of the offer is
//    won with its probability (percent) and goes to the wallet (gachaExtraItems is left unset when none is won).
//    The claim count of an offer with a limit goes up by one; an offer without one records no claim.
//  - ConsumeCurrency spends the amount from the wallet; spending an energon refill (energonFull) fills energon.
//  - PurchaseCurrency takes one closed transaction and gives one of the item whose id is the store item's id.
using System;
using System.Collections.Generic;
using TDM = ThriftDataModel;

namespace ServerStandIn
{
	using ThriftProtocol;
	using ThriftProtocol.Equipment;

	public partial class Server
	{
		readonly HashSet<string> closedTransactions = new HashSet<string>();
		int paidPurchases;
		readonly Random random = new Random();

		TransactionMessage CloseIAP(TransactionMessage request)
		{
			if (string.IsNullOrEmpty(request.TransactionId) || !closedTransactions.Add(request.TransactionId))
				throw Fail(ErrorCode.InvalidRequest, "transaction " + request.TransactionId + " can't be closed");
			paidPurchases++;
			return new TransactionMessage(request.TransactionId);
		}

		GachaSpinResponse Spin(GachaSpinRequest request)
		{
			TDM.GachaOffer offer;
			if (!DataModel.GachaOffers.TryGetValue(request.GachaOfferId, out offer))
				throw Fail(ErrorCode.InvalidRequest, "no gacha offer " + request.GachaOfferId);
			TDM.Gacha gacha = DataModel.Gachas[offer.GachaId];
			if (!InWindow(gacha.StartAt, gacha.EndAt) || !InWindow(offer.StartAt, offer.EndAt))
				throw Fail(ErrorCode.InvalidRequest, "gacha offer " + offer.GachaOfferId + " is not on offer now");
			GachaOfferState state;
			if (!Profile.GachaOffers.TryGetValue(offer.GachaOfferId, out state))
				state = new GachaOfferState(0);
			if (offer.OfferClaimLimit != 0 && state.Count >= offer.OfferClaimLimit)
				throw Fail(ErrorCode.InvalidRequest, "gacha offer " + offer.GachaOfferId + " is used up");

			if (offer.PaymentType == TDM.GachaOfferPaymentType.Hard)
				TakePaidPurchase();
			else {
				CurrencyBalance wallet = WalletOf(DataModel.Items[offer.CurrencyId].Name);
				if (wallet.Amount < offer.Price)
					throw Fail(ErrorCode.InvalidRequest, "not enough " + wallet.CurrencyName);
				wallet.Amount -= offer.Price;
			}
			if (offer.OfferClaimLimit != 0)
				Profile.GachaOffers[offer.GachaOfferId] = state;
			state.Count++;

			var response = new GachaSpinResponse(new List<string>(), new List<string>(), new List<string>(), Profile);
			int kinds = DataModel.WeaponsMelee.Count + DataModel.WeaponsRanged.Count + DataModel.Armor.Count;
			for (int spin = 0; spin < offer.SpinCount; spin++) {
				int pick = random.Next(kinds);
				if (pick < DataModel.WeaponsMelee.Count)
					response.MeleeWeaponList.Add(GiveMeleeWeapon(new List<TDM.WeaponMelee>(DataModel.WeaponsMelee.Values)[pick]));
				else if ((pick -= DataModel.WeaponsMelee.Count) < DataModel.WeaponsRanged.Count)
					response.RangedWeaponList.Add(GiveRangedWeapon(new List<TDM.WeaponRanged>(DataModel.WeaponsRanged.Values)[pick]));
				else
					response.ArmorList.Add(GiveArmor(new List<TDM.Armor>(DataModel.Armor.Values)[pick - DataModel.WeaponsRanged.Count]));
			}

			List<TDM.GachaExtra> extras;
			if (DataModel.GachaExtra.TryGetValue(offer.GachaOfferId, out extras))
				foreach (TDM.GachaExtra extra in extras)
					if (random.Next(100) < extra.Probability) {
						WalletOf(DataModel.Items[extra.ProductId].Name).Amount += extra.Quantity;
						if (response.GachaExtraItems == null)
							response.GachaExtraItems = new List<GachaExtraItem>();
						response.GachaExtraItems.Add(new GachaExtraItem(extra.ProductId, extra.Quantity));
					}
			return response;
		}

		ConsumeCurrencyResponse ConsumeCurrency(ConsumeCurrencyRequest request)
		{
			TDM.Item item = ItemOfName(request.CurrencyName);
			CurrencyBalance wallet = WalletOf(item.Name);
			if (request.Amount <= 0 || wallet.Amount < request.Amount)
				throw Fail(ErrorCode.InvalidRequest, "not enough " + item.Name);
			wallet.Amount -= request.Amount;
			if (item.Name == "energonFull") {
				CurrencyBalance energon = WalletOf("energon");
				energon.Amount = Math.Max(energon.Amount, ItemOfName("energon").MaxValue);
				energon.LastRechargeAt = NowMs();
			}
			return new ConsumeCurrencyResponse(Profile);
		}

		PurchaseCurrencyResponse PurchaseCurrency(PurchaseCurrencyRequest request)
		{
			TDM.StoreItem storeItem = null;
			foreach (TDM.StoreItem candidate in DataModel.Store.Values)
				if (candidate.Id == request.OfferId)
					storeItem = candidate;
			if (storeItem == null || !DataModel.Items.ContainsKey(storeItem.Id))
				throw Fail(ErrorCode.InvalidRequest, "no store item " + request.OfferId);
			TakePaidPurchase();
			WalletOf(DataModel.Items[storeItem.Id].Name).Amount++;
			return new PurchaseCurrencyResponse(Profile);
		}

		void TakePaidPurchase()
		{
			if (paidPurchases == 0)
				throw Fail(ErrorCode.InvalidRequest, "no paid purchase to spend");
			paidPurchases--;
		}

		// Dates as the data model writes them (quotes allowed); an empty or missing bound is open.
		static bool InWindow(string startAt, string endAt)
		{
			DateTime now = DateTime.UtcNow, date;
			if (!string.IsNullOrEmpty(startAt) && (!DateTime.TryParse(startAt.Replace("\"", " "), out date) || date > now))
				return false;
			return string.IsNullOrEmpty(endAt) || (DateTime.TryParse(endAt.Replace("\"", " "), out date) && date > now);
		}
	}
}
