/*
 * Static helpers that decide which gacha data to show: whether a start and end pair encloses the
 * server time, which step of each step-up chain is current for the user, and whether an offer's
 * claim limit is reached. Chains are formed by NextOfferId links, and claim counts come from the
 * user profile's GachaOffers map. GetNextStepOfferIdList fills the static gachaOffers cache that
 * the other two offer methods index, so it has to run first.
 */
using System;
using System.Collections.Generic;
using ThriftDataModel;

public class GachaHelper
{
    private static Dictionary<int, GachaOffer> gachaOffers;

    /// <summary>
    /// Start is inclusive and end exclusive, so with 10:00 to 12:00 a server time of 12:00 fails.
    /// An empty string leaves that side open, and two empty strings always pass. Null is not
    /// treated as empty, so callers turn null into string.Empty first.
    /// </summary>
    public static bool IsTimeRangeValid(string startAt, string endAt)
    {
        bool valid = false;

        UnityEngine.Debug.Log("Checking gacha display time...current server time: " + TimeUtility.ServerDateTime);
        DateTime startDate;
        DateTime endDate = default(DateTime);
        if (DateTime.TryParse(startAt, out startDate) && DateTime.TryParse(endAt, out endDate))
        {
            if (startDate.CompareTo(TimeUtility.ServerDateTime) <= 0 && endDate.CompareTo(TimeUtility.ServerDateTime) > 0)
            {
                valid = true;
            }
        }
        else if (startAt == string.Empty && endAt != string.Empty)
        {
            if (DateTime.TryParse(endAt, out endDate) && endDate.CompareTo(TimeUtility.ServerDateTime) > 0)
            {
                valid = true;
            }
        }
        else if (startAt != string.Empty && endAt == string.Empty)
        {
            if (DateTime.TryParse(startAt, out startDate) && startDate.CompareTo(TimeUtility.ServerDateTime) <= 0)
            {
                valid = true;
            }
        }
        else if (startAt == string.Empty && endAt == string.Empty)
        {
            valid = true;
        }
        else
        {
            // Reached when at least one date fails to parse and neither is empty; a parsed pair
            // outside the window returns false without this warning.
            Log.Warning("Gacha dates are not in right formats");
        }

        return valid;
    }

    public static List<int> GetNextStepOfferIdList()
    {
        // The first pass collects each offer that links onward, and the second removes every id
        // that some offer links to, leaving chain heads. With A→B, B→C and C→0, the passes give
        // [A, B] and then [A].
        List<int> nextIdList = new List<int>();
        gachaOffers = DataModelManager.Instance.DataModel.GachaOffers;

        foreach (var offer in gachaOffers.Values)
        {
            if (offer.NextOfferId != 0)
            {
                nextIdList.Add(offer.GachaOfferId);
            }
        }

        foreach (var offer in gachaOffers.Values)
        {
            if (offer.NextOfferId != 0)
            {
                var index = nextIdList.FindIndex(x => x == offer.NextOfferId);
                if (index > -1)
                {
                    nextIdList.RemoveAt(index);
                }
            }
        }

        // With a claim map, each head becomes the first step the user has not exhausted, and heads
        // resolving to -1 are dropped; without a map the heads are returned unchanged.
        if (UserProfileManager.Instance.UserProfile.GachaOffers != null)
        {
            List<int> nextId = new List<int>();
            for (int i = 0; i < nextIdList.Count; i++)
            {
                var id = nextIdList[i];
                var availableId = GetNextAvailableOfferId(id);
                if (availableId > -1)
                {
                    nextId.Add(availableId);
                }
            }

            nextIdList.Clear();
            nextIdList = nextId;
        }

        foreach(int id in nextIdList)
        {
            UnityEngine.Debug.LogWarning("Next offer ID#### " + id);
        }
        return nextIdList;
    }

    /// <summary>
    /// An offer missing from the claim map, or with limit 0, is returned as is. An offer claimed up
    /// to its limit passes on to its NextOfferId. A self-linked offer that is exhausted yields -1,
    /// while a chain ending in 0 yields 0. For example, A (limit 1, claimed once) followed by B
    /// (unclaimed) gives B.
    /// </summary>
    private static int GetNextAvailableOfferId(int offerId)
    {
        int id = offerId;
        if (id == 0)
        {
            return id;
        }

        var offerMap = UserProfileManager.Instance.UserProfile.GachaOffers;
        foreach(var kp in offerMap)
        {
            var key = kp.Key;
            var state = kp.Value;

            if (key == offerId && key != gachaOffers[offerId].NextOfferId)
            {
                if (state.Count >= gachaOffers[offerId].OfferClaimLimit && gachaOffers[offerId].OfferClaimLimit != 0)
                {
                    id = GetNextAvailableOfferId(gachaOffers[offerId].NextOfferId);
                }
                break;
            }
            else if (key == offerId && key == gachaOffers[offerId].NextOfferId)
            {
                if (state.Count >= gachaOffers[offerId].OfferClaimLimit && gachaOffers[offerId].OfferClaimLimit != 0)
                {
                    // this is the last offer but the user is already claimed it
                    // just hide the offer.
                    return -1;
                }
                break;
            }
        }

        return id;
    }

    /// <summary>
    /// Visible when the offer has no next link or is in nextStepOfferList, so with an empty list
    /// every chained offer is hidden.
    /// </summary>
    public static bool IsStepUpHiddenOffer(GachaOffer offer, List<int> nextStepOfferList)
    {
        bool hidden = true;
        if (nextStepOfferList.Count > 0)
        {
            foreach (var nextId in nextStepOfferList)
            {
                if (offer.GachaOfferId == nextId || offer.NextOfferId == 0)
                {
                    hidden = false;
                    break;
                }
            }
        }
        else if (offer.NextOfferId == 0)
        {
            hidden = false;
        }

        return hidden;
    }

    /// <summary>
    /// No recorded claims, or a null claim map, counts as available. Otherwise the count must stay
    /// below OfferClaimLimit, so a limit of 0 gives false once any entry exists.
    /// </summary>
    public static bool AvailableLimitOffer(int offerId)
    {
        bool available = true;

        var offerMap = UserProfileManager.Instance.UserProfile.GachaOffers;
        if (offerMap != null && offerMap.ContainsKey(offerId))
        {
            available = offerMap[offerId].Count < gachaOffers[offerId].OfferClaimLimit;
        }

        return available;
    }
}
