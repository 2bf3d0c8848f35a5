/*
 * Shows a purchase confirmation. Awake copies the currency name, item id, balance, cost and
 * confirm action from the current popup data model, and also picks the title and the right-button
 * text. Start, which Unity calls after Awake, then writes these into the labels and sets the item
 * icon.
 */
using System;
using UnityEngine;

public class ConfirmationPopupSceneController : PopupController
{
    public UILabel TitleLabel;
    public UILabel NameLabel;
    public UILabel BalanceLabel;
    public UILabel CostLabel;
    public GameObject Icon;

    public GameObject RightButton;
    public GameObject LeftButton;

    protected ConfirmationPopupDataModel model;

    string title;
    string currencyName;
    int itemId;
    int balance;
    int cost;

    Action purchaseAction;

    public void Start()
    {
        model = sceneModel as ConfirmationPopupDataModel;

        TitleLabel.text = title;
        NameLabel.text = currencyName;
        BalanceLabel.text = balance.ToString();
        CostLabel.text = cost.ToString();
        
        SetItemIcon(itemId, Icon);
    }

    public void OnCloseButton()
    {
        Close();
    }

    public virtual void Update()
    {
        if (UICamera.IsBlockingInput())
        {
            return;
        }
    }

    public void Awake()
    {
        base.Awake();

        ConfirmationPopupDataModel popupDetail = PopupManager.CurrentPopupDM as ConfirmationPopupDataModel;
        if (popupDetail != null)
        {
            currencyName = popupDetail.CurrencyName;
            itemId = popupDetail.ItemId;
            balance = popupDetail.Balance;
            cost = popupDetail.Cost;
            purchaseAction = popupDetail.ConfirmAction;
        }

        // With no action there is nothing to confirm, so the right button is hidden and the left
        // one moves to x 0, keeping its height.
        if (this.purchaseAction == null)
        {
            RightButton.SetActive(false);
            Vector3 buttonPosition = new Vector3(0, LeftButton.transform.localPosition.y, 0);
            LeftButton.transform.localPosition = buttonPosition;
        }
        else 
        {
            // When cost exceeds balance, e.g. a cost of 50 against a balance of 30, the button
            // reads "ADD MORE" and the title is "Not Enough " plus the currency name. Otherwise
            // they read PURCHASE and PURCHASE CONFIRMATION.
            RightButton.GetComponentInChildren<UILabel>().text = (cost > balance) ? I18N.text("ADD MORE") : I18N.text("PURCHASE");
        }

        this.title = (cost > balance) ? I18N.text("Not Enough ") + currencyName : I18N.text("PURCHASE CONFIRMATION");
    }

    /// <summary>
    /// Closes before invoking the action; the right button that calls this is only left visible
    /// when purchaseAction was set.
    /// </summary>
    public void OnPurchaseButton()
    {
        Close();
        this.purchaseAction.Invoke();
    }

    private void SetItemIcon(int itemId, GameObject iconObject)
    {
        ItemIcon itemIcon = iconObject.GetComponent<ItemIcon>();

        ThriftDataModel.DataModel dataModel = Singleton<DataModelManager>.Instance.DataModel;
        // itemId stays at its default of 0 when Awake found no ConfirmationPopupDataModel.
        ThriftDataModel.Item itemConfig = dataModel.Items[itemId];

        itemIcon.setIcon(itemConfig.AssetName, dataModel.GetItemBundleId(itemConfig));
    }
}
