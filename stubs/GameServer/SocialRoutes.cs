// Stand-in for the game server's gift and Facebook routes: /Gift/ClaimOne, /FB/Connect and /FB/Invite.
//
// Rules of the stand-in (the plainest working form; the game's code fixes none of the numbers):
//  - A gift is put in the inbox under a new instance id, with the server time as its date, and expires after
//    giftDays days.
//  - ClaimOne takes the gift out of the inbox and grants it: its quantity of the item goes to the wallet (the data
//    model's gifts are all currencies and boosts; gifts of gear or characters are not made here). A gift that is
//    not in the inbox, or is past its expiry date, is refused.
//  - Connect links the account to Facebook: there is no Facebook to ask whose token it is, so the user is the part
//    of the token after its last '-' (the Facebook stand-in's tokens are "local-token-<id>"). The first link puts
//    the gifts of the "fbLogin" campaigns in the inbox; linking again gives nothing more. A new player whose
//    authorize carries a Facebook token is linked the same way.
//  - Invite counts the different friends the player has invited. Each gift of an "fbInvite" campaign whose
//    inviteNum that count now reaches for the first time goes to the inbox.
using System.Collections.Generic;
using TDM = ThriftDataModel;

namespace ServerStandIn
{
	using ThriftProtocol;

	public partial class Server
	{
		const int giftDays = 30;
		readonly Dictionary<long, HashSet<string>> invitedFriends = new Dictionary<long, HashSet<string>>();

		// Puts a gift in the player's inbox.
		public Gift GiveGift(string title, string message, ItemType itemType, int itemId, int quantity)
		{
			long now = NowMs();
			var gift = new Gift(title, message, itemType, itemId, quantity) {
				InstanceId = NewInstanceId("gift"), CreatedAt = now, ExpireAt = now + giftDays * 24L * 3600 * 1000 };
			Profile.GiftInbox[gift.InstanceId] = gift;
			return gift;
		}

		ClaimGiftResponse ClaimGift(ClaimGiftRequest request)
		{
			Gift gift;
			if (!Profile.GiftInbox.TryGetValue(request.GiftInstanceId, out gift))
				throw Fail(ErrorCode.InvalidRequest, "no gift " + request.GiftInstanceId + " in the inbox");
			if (gift.__isset.expireAt && gift.ExpireAt < NowMs())
				throw Fail(ErrorCode.InvalidRequest, "gift " + gift.InstanceId + " has expired");
			TDM.Item item;
			if ((gift.ItemType != ItemType.Currency && gift.ItemType != ItemType.Boost) || !DataModel.Items.TryGetValue(gift.ItemId, out item))
				throw Fail(ErrorCode.InvalidRequest, "gift " + gift.InstanceId + " holds no item of the wallet");
			Profile.GiftInbox.Remove(gift.InstanceId);
			WalletOf(item.Name).Amount += gift.Quantity;
			return new ClaimGiftResponse(Profile);
		}

		FacebookConnectResponse FacebookConnect(FacebookConnectRequest request)
		{
			if (string.IsNullOrEmpty(request.AccessToken))
				throw Fail(ErrorCode.InvalidRequest, "no Facebook token");
			if (Profile.UserStats.FacebookId == null)
				LinkFacebook(request.AccessToken);
			return new FacebookConnectResponse(Profile);
		}

		// Links the profile to the Facebook user of the token, with the gifts of the "fbLogin" campaigns.
		void LinkFacebook(string accessToken)
		{
			Profile.UserStats.FacebookId = accessToken.Substring(accessToken.LastIndexOf('-') + 1);
			foreach (TDM.CampaignGift reward in CampaignRewards("fbLogin"))
				GiveGift("Facebook reward", "Thanks for connecting to Facebook!", reward.ProductType, reward.ProductId, reward.Quantity);
		}

		UserProfileResponse FacebookInvite(FacebookInviteRequest request)
		{
			if (string.IsNullOrEmpty(request.AccessToken) || request.TargetUsers == null || request.TargetUsers.Count == 0)
				throw Fail(ErrorCode.InvalidRequest, "an invite needs a Facebook token and friends");
			HashSet<string> invited;
			if (!invitedFriends.TryGetValue(Profile.UserStats.UserId, out invited))
				invitedFriends[Profile.UserStats.UserId] = invited = new HashSet<string>();
			int before = invited.Count;
			invited.UnionWith(request.TargetUsers);
			foreach (TDM.CampaignGift reward in CampaignRewards("fbInvite"))
				if (reward.InviteNum > before && reward.InviteNum <= invited.Count)
					GiveGift("Referral reward", "You invited " + reward.InviteNum + (reward.InviteNum == 1 ? " friend!" : " friends!"),
						reward.ProductType, reward.ProductId, reward.Quantity);
			return new UserProfileResponse(Profile);
		}

		// The gifts of every campaign of that type.
		List<TDM.CampaignGift> CampaignRewards(string campaignType)
		{
			var rewards = new List<TDM.CampaignGift>();
			List<TDM.CampaignGift> gifts;
			foreach (TDM.GiftingCampaign campaign in DataModel.GiftingCampaigns.Values)
				if (campaign.CampaignType == campaignType && DataModel.CampaignGifts.TryGetValue(campaign.CampaignId, out gifts))
					rewards.AddRange(gifts);
			return rewards;
		}
	}
}
