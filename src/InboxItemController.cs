/*
 * Fills one gift row in the inbox and claims the gift. Initialize stores the gift and its parent
 * table and scroll view. It sets the title, message and an item-type-specific icon, name and
 * quantity, plus received and expiry texts in whole days from the server clock. OnClaim needs that
 * stored state: it sends a claim request, and on success logs analytics, removes the row and
 * re-lays out the list.
 */
using System;
using ThriftProtocol;
using UnityEngine;

public class InboxItemController : MonoBehaviour
{
	public UILabel GiftTitle;
	public UILabel GiftDescription;
	public ItemDescriptionButtonController ItemIconWidget;
	public UILabel ItemTypeDescription;
	public UILabel ItemNameQuantityLabel;
	public UILabel DateLabel;
	public UILabel ExpireLabel;
	public ButtonController ClaimButtonController;
	private Gift gift;
	private UITable parentTable;
	private UIScrollView parentScrollView;

	public void Initialize(Gift gift, UITable parentTable, UIScrollView parentScrollView)
	{
		this.gift = gift;
		this.parentTable = parentTable;
		this.parentScrollView = parentScrollView;
		this.GiftTitle.text = gift.DescriptionText;
		this.GiftDescription.text = gift.MessageText;
		var dataModel = Singleton<DataModelManager>.Instance.DataModel;
		// Item types not listed here leave the type, icon and name labels as they were.
		switch (gift.ItemType)
		{
			case ItemType.Armor:
			{
				this.ItemTypeDescription.text = I18N.text("Armor");
				var item = dataModel.Armor[gift.ItemId];
				this.ItemIconWidget.SetDetails(item.ThumbnailAsset, dataModel.GetArmorBundleId(item), item.Name, I18N.text("Tech that can be equipped on a character"));
				this.ItemNameQuantityLabel.text = string.Format(I18N.text("{0} x{1}"), item.Name, gift.Quantity);
				break;
			}
			case ItemType.MeleeWeapon:
			{
				this.ItemTypeDescription.text = I18N.text("A Melee Weapon");
				var item = dataModel.WeaponsMelee[gift.ItemId];
				this.ItemIconWidget.SetDetails(item.ThumbnailAsset, dataModel.GetMeleeWeaponBundleId(item), item.Name, I18N.text("Melee weapon that can be equipped on a character"));
				this.ItemNameQuantityLabel.text = string.Format(I18N.text("{0} x{1}"), item.Name, gift.Quantity);
				break;
			}
			case ItemType.RangedWeapon:
			{
				this.ItemTypeDescription.text = I18N.text("A Ranged Weapon");
				var item = dataModel.WeaponsRanged[gift.ItemId];
				this.ItemIconWidget.SetDetails(item.ThumbnailAsset, dataModel.GetRangedWeaponBundleId(item), item.Name, I18N.text("Ranged weapon that can be equipped on a character"));
				this.ItemNameQuantityLabel.text = string.Format(I18N.text("{0} x{1}"), item.Name, gift.Quantity);
				break;
			}
			// Currency and Boost share one branch and both read "Currency". This is the only
			// branch that may raise a first-time item help popup.
			case ItemType.Currency:
			case ItemType.Boost:
			{
				this.ItemTypeDescription.text = I18N.text("Currency");
				var item = dataModel.Items[gift.ItemId];
				this.ItemIconWidget.SetDetails(item.AssetName, dataModel.GetItemBundleId(item), item.DisplayName, item.Description);
				this.ItemNameQuantityLabel.text = string.Format(I18N.text("{0} x{1}"), item.DisplayName, gift.Quantity);

				Singleton<ItemHelpCalloutSystem>.Instance.DisplayHelpPopupIfFirstTime(item, null, null, 0.0f);
				break;
			}
			case ItemType.Character:
			{
				this.ItemTypeDescription.text = I18N.text("A Transformer");
				var item = dataModel.Characters[gift.ItemId];
				this.ItemIconWidget.SetDetails(item.Portrait, dataModel.GetPortraitBundleId(item), item.CharacterName, I18N.text("A playable character that can be selected on Loadout"));
				// Characters show their name without a quantity.
				this.ItemNameQuantityLabel.text = string.Format(item.CharacterName);
				break;
			}
		}
		// Days truncates, so 47 hours gives 1 and "Received 1 days ago", and anything under 24
		// hours reads "Today".
		TimeSpan timeReceived = TimeSpan.FromMilliseconds(TimeUtility.ServerTs - gift.CreatedAt);
		if (timeReceived.Days < 1)
		{
			this.DateLabel.text = I18N.text("Received Today");
		}
		else
		{
			this.DateLabel.text = string.Format(I18N.text("Received {0} days ago"), timeReceived.Days);
		}
		// A gift already past ExpireAt gives a negative span whose Days is below 1, so it also
		// reads "Expires Today". A span of 36 hours gives "Expires in 1 days".
		TimeSpan timeToExpire = TimeSpan.FromMilliseconds(gift.ExpireAt - TimeUtility.ServerTs);
		if (timeToExpire.Days < 1)
		{
			this.ExpireLabel.text = I18N.text("Expires Today");
		}
		else
		{
			this.ExpireLabel.text = string.Format(I18N.text("Expires in  {0} days"), timeToExpire.Days);
		}
	}

	public void OnClaim()
	{
		// Disabling first stops repeated taps while the request is in flight. On error the button
		// stays disabled and the error is only logged.
		this.ClaimButtonController.Enable(false);
		var request = new ClaimGiftRequest();
		request.GiftInstanceId = gift.InstanceId;
		Singleton<SessionManager>.Instance.ClaimGift(request, (error, response) =>
		{
			if (error == null)
			{
				Singleton<TF2Analytics>.Instance.ItemClaim(this.gift.ItemId, this.gift.ItemType, this.gift.Quantity);
				// Destroy takes effect at the end of the frame, so the row is detached first. This
				// lets Reposition and ResetPosition lay out the table without it.
				transform.parent = null;
				Destroy(gameObject);
				parentTable.Reposition();
				parentScrollView.ResetPosition();
			}
			else
			{
				Debug.LogError(error);
			}
		});
	}
}
