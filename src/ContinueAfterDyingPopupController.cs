/*
 * Lets a player who has died continue by spending an in-game currency named "synergon" (left
 * button) or a bank balance from the purchase manager (right button), or end the run instead.
 * UpdateUI compares each balance with its configured cost and writes "held/cost" labels.
 * isProcessingTransaction and ToggleUI keep every button disabled while a payment or the bank page
 * is in progress. A successful payment closes the popup and runs the scene model's resume action.
 * Cancelling unpauses the game, reports the death and runs the cancel action.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using ThriftProtocol;

public class ContinueAfterDyingPopupController : StandardPopupController
{
    // local variables
    //  - us to store the result of a server request...
    private int costCurrencyLeft;
    private int costCurrencyRight;

    private int currentCurrencyLeft;
    private int currentCurrencyRight;

    private bool isLeftCurrencyAvailable;
    private bool isRightCurrencyAvailable;

    /// <summary>
    /// Set while a payment is in progress; ToggleUI reads it to disable or restore the buttons.
    /// </summary>
    private bool isProcessingTransaction;

    public GameObject cancelButton;

    public string messagePreText;

    public override void Start()
    {
    }

    public override void Awake()
    {
        base.Awake();

        Singleton<StartupManager>.Instance.Callback(delegate()
        {
            SessionReadyCallback();
        });

    }

    protected void SessionReadyCallback()
    {
        if (Singleton<UserProfileManager>.Instance.UserProfile == null)
        {
            StandardPopupDataModel model = StandardPopupDataModel.Ok(
                I18N.text("Character load timeout"),
                I18N.text("Please retry"),
                StandardPopupDataModel.StandarPopupType.Normal);
            PopupManager.Show(model);
        }
        else
        {
            UpdateUI();
        }
    }

    void UpdateUI()
    {
        Debug.LogWarning("ContinueAfterDying UpdateUI");

        // Finds the definition whose CharacterId matches the current character's DefinitionId, so
        // its name can go into the message.
        ThriftDataModel.Character characterConfig = Singleton<DataModelManager>.Instance.DataModel.Characters.Values.ToList().Find(x => x.CharacterId == Singleton<UserProfileManager>.Instance.UserProfile.CurrentCharacter.DefinitionId);
        
        // Both costs come from config; the balances come from the profile's synergon count and the
        // purchase manager's Balance.
        costCurrencyLeft = Singleton<DataModelManager>.Instance.DataModel.Config.ContinueSynergonCost;
        costCurrencyRight = Singleton<DataModelManager>.Instance.DataModel.Config.ContinueAscCost;

        currentCurrencyLeft = Singleton<UserProfileManager>.Instance.UserProfile.GetCurrencyCount("synergon");
        rightLabel.text = currentCurrencyRight.ToString("N0") + "/" + costCurrencyRight.ToString("N0");
        currentCurrencyRight = MobagePurchaseManager.Balance;

        // A side is affordable when its cost does not exceed its balance; e.g. a balance of 1500
        // against a cost of 2000 is not. With comma group separators, the "N0" format shows this
        // as "1,500/2,000".
        isRightCurrencyAvailable = (costCurrencyRight <= currentCurrencyRight) ? true : false;
        rightLabel.text = currentCurrencyRight.ToString("N0") + "/" + costCurrencyRight.ToString("N0");

        isLeftCurrencyAvailable = (costCurrencyLeft <= currentCurrencyLeft) ? true : false;

        // Only the left button is disabled when its cost is not covered; the right one stays
        // active, because it opens the bank page when the balance is short.
        if (!isLeftCurrencyAvailable)
        {
            leftButton.GetComponent<ButtonController>().Enable(false);
        }

        message.text = messagePreText + " " + characterConfig.CharacterName + "?";
        leftLabel.text = currentCurrencyLeft.ToString("N0") + "/" + costCurrencyLeft.ToString("N0");
    }

    #region IButtonController

    // Implementation of IButtonController.  
    // Only implement the buttons that you need to.
    public override void OnLeftButton()
    {
        // Buttons are disabled before the request so no second payment starts; only the success
        // callback closes the popup and resumes the game.
        isProcessingTransaction = true;
        ToggleUI();

        ConsumeCurrencyRequest request = new ConsumeCurrencyRequest();
        request.CurrencyName = "synergon";
        request.Amount = costCurrencyLeft;
        SessionManager.Inventory.ConsumeCurrency(request, delegate()
        {
            Debug.Log("Synergon Successfully consumed!");
            Singleton<TF2Analytics>.Instance.ReviveEnd(true, request.CurrencyName, request.Amount);
            Close();
            ResumeGame("Synergon");
        });
    }

    private void ToggleUI()
    {
        if (isProcessingTransaction)
        {
            DisableButtons(true);
        }
        else
        {
            DisableButtons(false);
        }
    }

    /// <summary>
    /// true disables left, right and cancel; false re-enables right and cancel, and left only when
    /// its currency covers the cost.
    /// </summary>
    private void DisableButtons(bool status)
    {
        if (status)
        {
            leftButton.GetComponent<ButtonController>().Enable(false);
            rightButton.GetComponent<ButtonController>().Enable(false);
            cancelButton.GetComponent<ButtonController>().Enable(false);
        }
        else
        {
            if (isLeftCurrencyAvailable)
            {
                leftButton.GetComponent<ButtonController>().Enable(true);
            }
            rightButton.GetComponent<ButtonController>().Enable(true);
            cancelButton.GetComponent<ButtonController>().Enable(true);
        }
    }

    public override void OnRightButton()
    {
        isProcessingTransaction = true;
        ToggleUI();

        // A sufficient balance buys the continue item directly; otherwise the bank page opens. A
        // Success result from the page refreshes the balance and re-enables the buttons, and the
        // failure callback re-enables them.
        if (isRightCurrencyAvailable)
        {
            StartCoroutine(MobagePurchase());
        }
        else
        {
            MobagePurchaseManager.ShowMobageBankPage(
                delegate(MobagePurchaseManager.Result res)
                {
                    if (res == MobagePurchaseManager.Result.Success)
                    {
                        Debug.Log("--- show bank page ok success?");

                        isProcessingTransaction = false;
                        RefreshASCBalance();
                        ToggleUI();
                    }
                },
                delegate()
                {
                    Debug.Log("--- show bank page fail?");

                    isProcessingTransaction = false;
                    ToggleUI();
                }
            );
        }
    }

    private void RefreshASCBalance()
    {
        // The balance callback updates the right-side amount, its affordability and its label, so
        // the next right tap can take the purchase path.
        MobagePurchaseManager.GetBankBalance(delegate(MobagePurchaseManager.Result result, int balance, string name)
        {
            currentCurrencyRight = balance;
            isRightCurrencyAvailable = (costCurrencyRight <= currentCurrencyRight) ? true : false;
            rightLabel.text = currentCurrencyRight.ToString("N0") + "/" + costCurrencyRight.ToString("N0");
        }, false);
    }

    /// <summary>
    /// Starts the purchase and polls each frame until its callback sets done. It then resumes the
    /// game on success, or resets the buttons and reloads the UI on failure.
    /// </summary>
    private System.Collections.IEnumerator MobagePurchase()
    {
        bool done = false;

        MobagePurchaseManager.Result result = MobagePurchaseManager.Result.Success;

        string continueSKU = "tf2_continue_1001";

        MobagePurchaseManager.PurchaseItem(
            continueSKU,
            delegate(MobagePurchaseManager.Result res2)
            {
                result = res2;
                done = true;
            }
        );

        while (!done)
        {
            // Yielding 0 waits one frame between checks.
            yield return 0;
        }

        if (result == MobagePurchaseManager.Result.Success)
        {
            Debug.LogWarning("Mobage purchase success!");

            // The item's price is fetched only for the analytics report, which sends -1 when the
            // lookup errors; the popup closes without waiting for this callback.
            MobagePurchaseManager.GetBankItem(continueSKU, delegate(MobagePurchaseManager.Result res3, MobageItemData itemData)
            {
                if (res3 == MobagePurchaseManager.Result.Error)
                {
                    Singleton<TF2Analytics>.Instance.ReviveEnd(true, "coinOnly", -1);
                }
                else
                {
                    Singleton<TF2Analytics>.Instance.ReviveEnd(true, "coinOnly", itemData.price);
                }
            });

            Close();
            ResumeGame("ASC");
        }
        else
        {
            Debug.LogWarning("Mobage purchase failed");
            isProcessingTransaction = false;
            ToggleUI();
            UpdateUI();
        }
    }

    public void OnCancelButton()
    {
        Close();
        // Close down the game and show the results
        EndGame();
        Singleton<TF2Analytics>.Instance.ReviveEnd(false, string.Empty, 0);
        // After closing and ending the run, reports a revive that did not happen and then calls
        // the model's cancelAction.
        ContinueAfterDyingPopupModel popupModel = (ContinueAfterDyingPopupModel)sceneModel;
        popupModel.cancelAction();
    }

    private void ResumeGame(string currency)
    {
        Debug.LogWarning("Resume Game: " + currency);
        // Give the player an extra life
        // Continue the game
        // Unpause the game logic
        ContinueAfterDyingPopupModel popupModel = (ContinueAfterDyingPopupModel)sceneModel;
        popupModel.resumeAction();
        // Clears the shared Instance after the resume action; EndGame does the same on the cancel
        // path.
        ContinueAfterDyingPopupModel.Instance = null;
    }

    private void EndGame()
    {    
        // End the game
        // Unpause the game
        // Call player Died
        ContinueAfterDyingPopupModel popupModel = (ContinueAfterDyingPopupModel)sceneModel;
        // Time is unpaused before the death is reported with the damage, source and collision
        // stored in the scene model.
        Singleton<TimeScaler>.Instance.Unpause();
        Singleton<EventObserver>.Instance.PlayerDied(popupModel.damage, popupModel.sourceObject, popupModel.collision);
        ContinueAfterDyingPopupModel.Instance = null;
    }

    #endregion IButtonController
}
