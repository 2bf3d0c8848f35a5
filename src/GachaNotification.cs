/*
 * Keeps a buy indicator and the static canBuyGacha flag in step with whether the user can afford
 * at least one offer now on show. Once startup completes, it seeds the Mobage balance and
 * subscribes to profile and balance updates, and each update reruns UpdateUI. UpdateUI filters
 * gachas and offers through GachaHelper's time, step-up and claim-limit checks, and stops at the
 * first affordable offer.
 */
using System.Collections.Generic;
using UnityEngine;
using ThriftDataModel;
using ThriftProtocol;

public class GachaNotification : MonoBehaviour
{
    public GameObject gachaOfferBuyUI;
    public static bool canBuyGacha = false;

    private UserProfileManager.UpdatedCallback userProfileUpdate;
    private MobagePurchaseManager.MobageBalanceUpdatedCallback mobageBalanceUpdate;

    private int mobageBalance;

    // Use this for initialization
    void Start()
    {
        Singleton<StartupManager>.Instance.Callback(() =>
        {
            // The handlers are kept in fields so that OnDestroy removes the same delegates it
            // added.
            userProfileUpdate = delegate(UserProfile newUserProfile)
            {
                Debug.LogWarning("Updating Gacha Notification due to User Profile Update");
                UpdateUI();
            };
            Singleton<UserProfileManager>.Instance.Updated += userProfileUpdate;

            mobageBalanceUpdate = delegate(int newBalance)
            {
                Debug.LogWarning("Updating Gacha Notification due to Mobage Balance Update");
                mobageBalance = newBalance;
                UpdateUI();
            };
            Singleton<MobagePurchaseManager>.Instance.MobageBalanceUpdated += mobageBalanceUpdate;
            mobageBalance = MobagePurchaseManager.Balance;

            UpdateUI();
        });
    }

    private void UpdateUI()
    {
        Debug.LogWarning("Checking if can buy any Gacha Offer with mobage balance: " + mobageBalance);
        List<Item> currencyList = Singleton<DataModelManager>.Instance.DataModel.Items.Values.ToList();
        // Computed once per pass; this call also fills GachaHelper's offer cache, which
        // AvailableLimitOffer reads later in the loop.
        List<int> nextIdList = GachaHelper.GetNextStepOfferIdList();
        foreach (var gacha in Singleton<DataModelManager>.Instance.DataModel.Gachas.Values)
        {
            // IsTimeRangeValid reads empty strings as open ends, so null dates are rewritten as
            // empty; this changes the shared model objects themselves.
            gacha.StartAt = gacha.StartAt == null ? string.Empty : gacha.StartAt;
            gacha.EndAt = gacha.EndAt == null ? string.Empty : gacha.EndAt;

            if (!GachaHelper.IsTimeRangeValid(gacha.StartAt, gacha.EndAt))
            {
                continue;
            }

            List<GachaOffer> offerList = Singleton<DataModelManager>.Instance.DataModel.GachaOffers.Values.ToList().FindAll(x => x.GachaId == gacha.GachaId);
            foreach (GachaOffer offer in offerList)
            {
                // Currency id 0 is paid from the Mobage balance, as the count below shows, so such
                // offers are skipped outright while that balance is 0.
                if (offer.CurrencyId == 0 && mobageBalance == 0)
                {
                    continue;
                }

                offer.StartAt = offer.StartAt == null ? string.Empty : offer.StartAt;
                offer.EndAt = offer.EndAt == null ? string.Empty : offer.EndAt;

                if (!GachaHelper.IsTimeRangeValid(offer.StartAt, offer.EndAt))
                {
                    continue;
                }

                if (GachaHelper.IsStepUpHiddenOffer(offer, nextIdList))
                {
                    continue;
                }

                if (!GachaHelper.AvailableLimitOffer(offer.GachaOfferId))
                {
                    continue;
                }

                Item currency = currencyList.Find(x => x.Id == offer.CurrencyId);
                if (currency == null)
                {
                    Debug.LogError("CurrencyID: " + offer.CurrencyId + " defined on GachaOffer does not exists in the Items sheet.");
                    continue;
                }

                // For example, a price of 300 against 250 of that currency fails, and the loop
                // moves to the next offer.
                int count = currency.Id == 0 ? mobageBalance : Singleton<UserProfileManager>.Instance.UserProfile.GetCurrencyCount(currency.Name);
                // The first affordable offer ends the pass; the flag is cleared below only when no
                // offer qualifies.
                if (count >= offer.Price)
                {
                    canBuyGacha = true;
                    if (gachaOfferBuyUI != null)
                    {
                        gachaOfferBuyUI.SetActive(true);
                    }
                    Debug.LogWarning("Can buy at least one gacha offer: " + offer.ToString());
                    return;
                }
            }
        }

        Debug.LogWarning("Cannot buy even one gacha offer.");
        canBuyGacha = false;
        if (gachaOfferBuyUI != null)
        {
            gachaOfferBuyUI.SetActive(false);
        }
    }

    /// <summary>
    /// Unsubscribing here keeps the singletons from calling back into a destroyed object; a
    /// disabled one stays subscribed, since Start does not run again when it is enabled.
    /// </summary>
    void OnDestroy()
    {
        // If the startup callback never ran, these fields are still null, and removing a null
        // delegate leaves the event unchanged.
        Singleton<UserProfileManager>.Instance.Updated -= userProfileUpdate;
        Singleton<MobagePurchaseManager>.Instance.MobageBalanceUpdated -= mobageBalanceUpdate;
    }
}
