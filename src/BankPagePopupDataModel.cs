/*
 * Carries the optional completion and close callbacks that BankPageController reads from
 * PopupManager.CurrentPopupDM when it wakes. Either callback may be null, and the controller then
 * skips it.
 */
using UnityEngine;

// The data for the popup
public class BankPagePopupDataModel : PopupController.Model {

    public MobagePurchaseManager.ASCPurchaseCallback Callback;
    public MobagePurchaseManager.BankPageCloseCallback CloseCallback;

    public BankPagePopupDataModel(MobagePurchaseManager.ASCPurchaseCallback callback = null,
                                  MobagePurchaseManager.BankPageCloseCallback closeCallback = null) {
        Callback = callback;
        CloseCallback = closeCallback;
    }
}
