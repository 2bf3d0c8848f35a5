/*
 * Runs the buy flow for one gacha offer described by offerData. A click is refused while a web
 * view or popup is open, and a full inventory shows a notice instead. Otherwise a confirmation
 * popup is built for the payment type. Confirming a hard-currency offer first buys its SKU through
 * Mobage; a soft-currency offer goes straight to the spin request. A successful spin is reported
 * to analytics and pushed to the reveal scene. The purchase paths play a sound through
 * audioController, which is looked up only on a click that passes the first check.
 */
using System.Collections;
using ThriftDataModel;
using ThriftProtocol;
using UnityEngine;

public class GachaOfferBuyController : MonoBehaviour
{
    [HideInInspector]
    public GachaOfferBuyParams offerData;

    private UISceneAudioController audioController;

    public void OnBuyButtonClick()
    {
        // Input is blocked only around the synchronous checks and is released on both exits,
        // before any popup opens.
        UICamera.StartBlockingInput();

        if (GachaDetailButtonController.IsWebViewOpen() || PopupManager.PopupCount > 0)
        {
            UICamera.StopBlockingInput();
            Debug.LogWarning("A popup/webview is already open, will not open GachaBuyOffer popup!");
            return;
        }

        audioController = Utilities.GetComponentInParents<UISceneAudioController>(transform);
        UICamera.StopBlockingInput();
        Debug.Log("Gacha Offer buy button click, offerId "+ offerData.offerId);
        Debug.Log("Gacha Offer buy button click, SKU " + offerData.SKU);

        // check inventory
        if (UserProfileManager.Instance.UserProfile.Inventory.ArmorMap.Count >= 50 ||
                UserProfileManager.Instance.UserProfile.Inventory.RangedWeaponMap.Count >= 50 ||
                UserProfileManager.Instance.UserProfile.Inventory.MeleeWeaponMap.Count >= 50)
        {
            // Reached when any of the armor, ranged or melee maps holds 50 or more entries; the
            // notice has no action, so the purchase ends here.
            string errorMsg = I18N.text("Your inventory is full.  You need to sell some gear before you can use the Space Bridge to get more.");
            StandardPopupDataModel popup = StandardPopupDataModel.Ok(I18N.text("Inventory Full"), errorMsg, StandardPopupDataModel.StandarPopupType.Normal);
            PopupManager.Show(popup);
        }
        else
        {
            ShowConfirmationPopup();
        }
    }

    private void SendGachaSpinRequest()
    {
        // This id is hidden in the callback on both success and error, so a failed spin does not
        // leave the loading popup up.
        int id = LoadingPopupManager.Show(0f, string.Empty);

        GachaSpinRequest gachaOfferSpinRequest = new GachaSpinRequest();
        gachaOfferSpinRequest.GachaOfferId = offerData.offerId;

        Singleton<SessionManager>.Instance.GachaSpin(gachaOfferSpinRequest,
            (err, response) =>
            {
                if (err == null)
                {
                    Singleton<TF2Analytics>.Instance.Gacha(offerData.gachaId, offerData.offerId, offerData.currencyId, offerData.offerPrice,
                        response.MeleeWeaponList, response.RangedWeaponList, response.ArmorList);

                    Debug.Log("Gacha spine response " + response);
                    // GachaReveal handles a null response by logging instead of changing scene.
                    GachaReveal(response);
                }
                else
                {
                    Debug.LogError(err.ErrorString);
                    StandardPopupDataModel popupModel = StandardPopupDataModel.Ok("Server Error ", err.ErrorString, StandardPopupDataModel.StandarPopupType.Normal);
                    PopupManager.Show(popupModel);
                }

                LoadingPopupManager.Hide(id);
            }
        );
    }

    private void PurchaseByHardCurrency()
    {
        StartCoroutine(PurchaseByHardCurrencyActual());
    }

    /// <summary>
    /// The purchase callback may arrive in a later frame, so the loop polls done once per frame;
    /// result starts as Success but is overwritten before it is read.
    /// </summary>
    private IEnumerator PurchaseByHardCurrencyActual()
    {
        bool done = false;
        MobagePurchaseManager.Result result = MobagePurchaseManager.Result.Success;

        done = false;
        MobagePurchaseManager.PurchaseItem(offerData.SKU, delegate(MobagePurchaseManager.Result res2)
        {
            result = res2;
            done = true;
        });

        while (!done)
        {
            yield return 0;
        }

        // Any other result ends without a spin or a message.
        if (result == MobagePurchaseManager.Result.Success)
        {
            Debug.LogWarning("!!!Mobage purchase success!!!");
            audioController.PlayOneShot(audioController.GetClip("Purchase"));
            SendGachaSpinRequest();
        }
    }

    /// <summary>
    /// The confirm action when the Mobage balance is short: it opens the bank page instead of
    /// buying.
    /// </summary>
    void ASCYes()
    {
        MobagePurchaseManager.ShowMobageBankPage(null, null);
    }

    private void PurchaseBySoftCurrency()
    {
        audioController.PlayOneShot(audioController.GetClip("Purchase"));
        //request gacha spin from server
        SendGachaSpinRequest();
    }

    private void GachaReveal(GachaSpinResponse response)
    {
        if (response != null)
        {
            GachaRevealSceneModel gachaRevealSceneModel = new GachaRevealSceneModel();
            gachaRevealSceneModel.rangedIds = response.RangedWeaponList;
            gachaRevealSceneModel.meleeIds = response.MeleeWeaponList;
            gachaRevealSceneModel.techIds = response.ArmorList;
            gachaRevealSceneModel.bonusItems = response.GachaExtraItems;

            SceneTransitionManagerHelper.PushToScene(SceneRegistry.Scene.GachaReveal, gachaRevealSceneModel, true);
        }
        else
        {
            Debug.LogWarning("Gacha spine response is NULL");
        }
    }

    /// <summary>
    /// Hard offers read the balance from Mobage asynchronously and show nothing if that call fails;
    /// soft offers read currencyName from the profile. A balance below the price keeps the popup
    /// but changes its action. For example, a price of 300 with a balance of 250 gives the bank
    /// page for hard currency and no action for soft.
    /// </summary>
    private void ShowConfirmationPopup()
    {
        if (offerData.paymentType == GachaOfferPaymentType.Hard)
        {
            MobagePurchaseManager.GetBankBalance((result, balance, name) =>
            {
                if (result == MobagePurchaseManager.Result.Success)
                {
                    ConfirmationPopupDataModel popupModel;
                    if (balance >= offerData.offerPrice)
                    {
                        // Hard offers pass currency id 0, the id that the notification code pays
                        // from the Mobage balance.
                        popupModel = new ConfirmationPopupDataModel(name, 0, balance, offerData.offerPrice, PurchaseByHardCurrency);
                    }
                    else
                    {
                        popupModel = new ConfirmationPopupDataModel(name, 0, balance, offerData.offerPrice, ASCYes);
                    }
                    popupModel.scene = SceneRegistry.Scene.ConfirmationPopupScene;
                    PopupManager.Show(popupModel);
                }
            }, true);

        }
        else if (offerData.paymentType == GachaOfferPaymentType.Soft)
        {
            int balance = 0;
            balance = UserProfileManager.Instance.UserProfile.GetCurrencyCount(offerData.currencyName);

            ConfirmationPopupDataModel popupModel;
            if (balance >= offerData.offerPrice)
            {
                popupModel = new ConfirmationPopupDataModel(offerData.displayName, offerData.currencyId, balance, offerData.offerPrice, PurchaseBySoftCurrency);
            }
            else
            {
                popupModel = new ConfirmationPopupDataModel(offerData.displayName, offerData.currencyId, balance, offerData.offerPrice, null);
            }
            popupModel.scene = SceneRegistry.Scene.ConfirmationPopupScene;
            PopupManager.Show(popupModel);
        }
    }
}
