/*
 * Confirmation popup data holding a currency name, item id, balance, cost and the action to run on
 * confirm. The constructor sets every field, replacing the empty default of the currency name.
 */
using System;
using UnityEngine;

public class ConfirmationPopupDataModel : PopupController.Model
{
	public string CurrencyName = string.Empty;
	public int ItemId;
	public int Balance;
	public int Cost;
	public Action ConfirmAction;

	public ConfirmationPopupDataModel (string currencyName, int itemId, int balance, int cost, Action confirmAction)
	{
		CurrencyName = currencyName;
		ItemId = itemId;
		Balance = balance;
		Cost = cost;
		ConfirmAction = confirmAction;
	}

}
