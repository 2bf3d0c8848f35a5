/*
 * Wraps the Mobage bank calls behind static methods. Each method starts a coroutine on the
 * singleton instance, so that instance must be an active component for any of them to run. Each
 * coroutine starts an asynchronous service call and sets a local done flag from its callbacks. It
 * polls that flag once per frame and then reports a Result through the caller's delegate. A
 * purchase looks the item up by name, creates and opens a debit transaction, and asks the game
 * server to complete it. After that, the cached static balance is fetched again and
 * MobageBalanceUpdated listeners get the new value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ChromeLib.MiniJSON;

public class MobagePurchaseManager : Singleton<MobagePurchaseManager>
{
	public delegate void ASCPurchaseCallback(Result result);
	public delegate void GetBankBalanceCallBack(Result result, int balance, string currencyName);
	public delegate void GetBankItemCallback(Result result, MobageItemData item);
	public delegate void PurchaseItemCallback(Result result);
	public delegate void BankPageCloseCallback();
	public delegate void GetASCItemCallback(Result result, List<MobageItemData> items);
	public delegate void PurchaseASCItemCallback(Result result);
	public delegate void MobageBalanceUpdatedCallback(int newBalance);

	/// <summary>
	/// Outcome passed to the purchase and bank callbacks; Cancelled is produced only in
	/// PurchaseBankItemActual, when a debit transaction step reports a cancel.
	/// </summary>
	public enum Result
	{
		Success,
		Cancelled,
		Error
	}

	/// <summary>
	/// Currency label returned by CurrencyName and handed to successful balance callbacks; Start
	/// and OnUpdated overwrite it with the name those callbacks received.
	/// </summary>
	private static string _currencyName = "Mobacoin".text();
	
	public static string CurrencyName
	{
		get 
		{ 
			if (_currencyName != string.Empty)
			{
				return _currencyName;
			}

			// When the cached name is empty, a balance read is started with an empty callback and
			// the getter returns at once, without waiting for that coroutine.
			GetBankBalance( 
			(result, balance, currencyName) => {} );

			return _currencyName;
		}
	}

	/// <summary>
	/// Set only by a successful GetBankBalanceActual, so Balance reads 0 until the first read
	/// completes, and a failed read leaves the previous value in place.
	/// </summary>
	private static int _balance = 0;
	public static int Balance {get{return _balance;}}
	/// <summary>
	/// Raised with the new balance after each successful balance read; TopHUDController subscribes
	/// here and unsubscribes in its OnDestroy.
	/// </summary>
	public event MobageBalanceUpdatedCallback MobageBalanceUpdated;

				/// <summary>
				/// Reads the balance once at startup so Balance and CurrencyName hold service
				/// values early.
				/// </summary>
				public void Start()
	{
		GetBankBalance( (result, balance, name) => {
			_balance = balance;
			_currencyName = name;
		});
	}

	/// <summary>
	/// Runs after the server completes a purchase; with no subscribers the balance is not re-read,
	/// so Balance keeps its old value until some later read.
	/// </summary>
	private void OnUpdated()
	{
		if (MobageBalanceUpdated != null)
		{
			GetBankBalance( (result, balance, name) => {
				_balance = balance;
				_currencyName = name;
				MobageBalanceUpdated(balance);
			});
		}
	}

	/*********************
	 * ASC
	 *********************/
	
	public static void GetASCItem(GetASCItemCallback callback)
	{
		Singleton<MobagePurchaseManager>.Instance.StartCoroutine(Singleton<MobagePurchaseManager>.Instance.GetASCItemActual(callback));
	}

	private IEnumerator GetASCItemActual(GetASCItemCallback callback)
	{
		yield return 0;
	}

	public static void PurchaseASCItem(MobageItemData theItem, PurchaseASCItemCallback callback)
	{
		Singleton<MobagePurchaseManager>.Instance.StartCoroutine(Singleton<MobagePurchaseManager>.Instance.PurchaseASCItemActual(theItem, callback));
	}

	private IEnumerator PurchaseASCItemActual(MobageItemData theItem, PurchaseASCItemCallback callback)
	{
		yield break;
	}
	
	/*********************
	 * BANK
	 *********************/
		
	public static void ShowMobageBankPage(ASCPurchaseCallback callback = null, BankPageCloseCallback closeCallback = null )
	{
		// closeCallback is invoked, when non-null, once the service reports the bank screen
		// closed.
		MobageService.showBankUI(() => { if (closeCallback != null) closeCallback(); });
	}

	public static void GetBankBalance(GetBankBalanceCallBack callback, bool showLoading = false )
	{
		Singleton<MobagePurchaseManager>.Instance.StartCoroutine(Singleton<MobagePurchaseManager>.Instance.GetBankBalanceActual(callback, showLoading));
	}

	/// <summary>
	/// With showLoading, a loading popup is shown whose id is hidden on both the error path and the
	/// success path.
	/// </summary>
	private IEnumerator GetBankBalanceActual(GetBankBalanceCallBack callback, bool showLoading)
	{
		int id = -1;
		if (showLoading)
		{
			id = LoadingPopupManager.Show(0f, string.Empty);
		}
		Result result = Result.Success;
		bool done = false;
		Ixdalor.SimpleAPIStatus status = Ixdalor.SimpleAPIStatus.SimpleAPIStatusSuccess;
		MobageError error = null;
		int balance = 0;
		MobageService.getBalance((string item) => {
			done = true;
			status = Ixdalor.SimpleAPIStatus.SimpleAPIStatusSuccess;
			// The service answers with a comma-separated string and only its first field is read:
			// for "250,x" the balance becomes 250, and an unparsable field leaves 0 because
			// TryParse writes 0 on failure.
			string[] parts = item.Split(',');
			int.TryParse(parts[0], out balance);
		}, (MobageError err) => {
			error = err;
			status = Ixdalor.SimpleAPIStatus.SimpleAPIStatusError;
			done = true;
		});
		// Polls once per frame until a callback sets done; if neither callback fires, the
		// coroutine never ends and callback is never called.
		while (!done)
		{
			yield return 0;
		}
		if (status == Ixdalor.SimpleAPIStatus.SimpleAPIStatusError)
		{
			Log.Error("Check current balance failed : " + error.description);
			StandardPopupDataModel errorPopup = StandardPopupDataModel.Ok("Error", error.description, StandardPopupDataModel.StandarPopupType.Error);
			PopupManager.Show(errorPopup);
			if (showLoading)
			{
				LoadingPopupManager.Hide(id);
			}
			// On failure the caller receives 0 and an empty name, and the cached _balance keeps
			// its previous value.
			callback(Result.Error, 0, string.Empty);
			yield break;
		}
		_balance = balance;
		if (showLoading)
		{
			LoadingPopupManager.Hide(id);
		}
		if (MobageBalanceUpdated != null)
		{
			MobageBalanceUpdated(balance);
		}
		// result is Success on this path, and the name passed back is the cached _currencyName
		// rather than anything from this response.
		callback(result, balance, _currencyName);
	}

	public static void PurchaseItem(string name, PurchaseItemCallback callback)
	{
		Debug.LogWarning("PURCHASE: bug a specific item");
		// Dots are replaced before lookup, so "gems.small" is requested as "gems_small".
		string itemName = name.Replace(".", "_");
		Singleton<MobagePurchaseManager>.Instance.StartCoroutine(Singleton<MobagePurchaseManager>.Instance.PurchaseItemActual(itemName, callback));
	}

	private IEnumerator PurchaseItemActual(string name, PurchaseItemCallback callback)
	{
		// Input stays blocked and the loading popup stays shown across both the lookup and the
		// purchase; each exit path below undoes both before calling back.
		UICamera.StartBlockingInput();
		int id = LoadingPopupManager.Show(0f, string.Empty);
		Result result = Result.Success;
		MobageItemData itemData = new MobageBillingItem().item;
		bool done = false;
		GetBankItem(name, (res1, item) => {
			done = true;
			result = res1;
			itemData = item;
		});
		while (!done)
		{
			yield return 0;
		}
		if (result != Result.Success)
		{
			LoadingPopupManager.Hide(id);
			UICamera.StopBlockingInput();
			callback(result);
			yield break;
		}
		done = false;
		// The looked-up item's id is passed as the reporting name; PurchaseBankItemActual shows
		// its own loading popup on top of this one.
		PurchaseBankItem(itemData, itemData.id, (res2) => {
			done = true;
			result = res2;
		});
		while (!done)
		{
			yield return 0;
		}
		LoadingPopupManager.Hide(id);
		UICamera.StopBlockingInput();
		callback(result);
	}

	public static void GetBankItem(string name, GetBankItemCallback callback)
	{
		Singleton<MobagePurchaseManager>.Instance.StartCoroutine(Singleton<MobagePurchaseManager>.Instance.GetBankItemActual(name, callback));
	}

	private IEnumerator GetBankItemActual(string name, GetBankItemCallback callback)
	{
		string sku = name;
		bool done = false;
		Ixdalor.SimpleAPIStatus status = Ixdalor.SimpleAPIStatus.SimpleAPIStatusSuccess;
		MobageError error = null;
		// Starts as the item of a new MobageBillingItem, so the callback receives that value when
		// the lookup fails.
		MobageItemData itemData = new MobageBillingItem().item;
		MobageBankInventory.getItem(sku, (MobageItemData item) => {
			done = true;
			itemData = item;
			status = Ixdalor.SimpleAPIStatus.SimpleAPIStatusSuccess;
		}, (MobageError err) => {
			done = true;
			status = Ixdalor.SimpleAPIStatus.SimpleAPIStatusError;
			error = err;
		});
		while (!done)
		{
			yield return 0;
		}
		if (status != Ixdalor.SimpleAPIStatus.SimpleAPIStatusSuccess)
		{
			Log.Error("PurchaseItem failed to getItemForId: " + error.description);
			StandardPopupDataModel errorPopup = StandardPopupDataModel.Ok("Error", error.description, StandardPopupDataModel.StandarPopupType.Error);
			PopupManager.Show(errorPopup);
			callback(Result.Error, itemData);
			yield break;
		}
		callback(Result.Success, itemData);
	}

	public static void PurchaseBankItem(MobageItemData itemData, string reportingName, PurchaseItemCallback callback)
	{
		Singleton<MobagePurchaseManager>.Instance.StartCoroutine(Singleton<MobagePurchaseManager>.Instance.PurchaseBankItemActual(itemData, reportingName, callback));
	}

	/// <summary>
	/// Runs three steps in order, each only after the previous one succeeds: create a debit
	/// transaction for one unit of itemData, open it by its id, then have the game server complete
	/// it by the same id. The loading popup opened here is hidden on each exit.
	/// </summary>
	private IEnumerator PurchaseBankItemActual(MobageItemData itemData, string reportingName, PurchaseItemCallback callback)
	{
		int id = LoadingPopupManager.Show(0f, string.Empty);
		bool done = false;
		Ixdalor.CancelableAPIStatus status = Ixdalor.CancelableAPIStatus.CancelableAPIStatusSuccess;
		List<MobageBillingItem> items = new List<MobageBillingItem>();
		MobageBillingItem billingItem = new MobageBillingItem();
		billingItem.quantity = 1;
		billingItem.item = itemData;
		items.Add(billingItem);
		string comment = "hogehoge";
		string mTransactionId = string.Empty;
		// createTransaction reports success, error or cancel; the id kept from success is what the
		// open and complete steps use.
		MobageBankDebit.createTransaction(items, comment, (MobageTransaction transaction) => {
			mTransactionId = transaction.id;
			done = true;
			status = Ixdalor.CancelableAPIStatus.CancelableAPIStatusSuccess;
		}, (MobageError err) => {
			done = true;
			status = Ixdalor.CancelableAPIStatus.CancelableAPIStatusError;
		}, () => {
			done = true;
			status = Ixdalor.CancelableAPIStatus.CancelableAPIStatusCancel;
		});
		while (!done)
		{
			yield return 0;
		}
		if (status != Ixdalor.CancelableAPIStatus.CancelableAPIStatusSuccess)
		{
			LoadingPopupManager.Hide(id);
			// A cancel from the service becomes Cancelled; any error becomes Error.
			callback(status == Ixdalor.CancelableAPIStatus.CancelableAPIStatusCancel ? Result.Cancelled : Result.Error);
			yield break;
		}
		// done and status are reset so the poll below waits for the open step instead of seeing
		// the finished create step.
		done = false;
		status = Ixdalor.CancelableAPIStatus.CancelableAPIStatusSuccess;
		MobageBankDebit.openTransaction(mTransactionId, (MobageTransaction transaction) => {
			done = true;
			status = Ixdalor.CancelableAPIStatus.CancelableAPIStatusSuccess;
		}, (MobageError err) => {
			done = true;
			status = Ixdalor.CancelableAPIStatus.CancelableAPIStatusError;
		});
		while (!done)
		{
			yield return 0;
		}
		if (status == Ixdalor.CancelableAPIStatus.CancelableAPIStatusCancel)
		{
			LoadingPopupManager.Hide(id);
			callback(Result.Cancelled);
			yield break;
		}
		if (status == Ixdalor.CancelableAPIStatus.CancelableAPIStatusError)
		{
			LoadingPopupManager.Hide(id);
			callback(Result.Error);
			yield break;
		}
		ThriftProtocol.TransactionMessage request = new ThriftProtocol.TransactionMessage();
		request.TransactionId = mTransactionId;
		// The server answers through this callback after the coroutine has already ended, so the
		// caller hears nothing until the server responds.
		Singleton<SessionManager>.Instance.CompleteIAPTransaction(request, (err, response) => {
			if (err != null)
			{
				Log.Error("PurchaseItem failed to CompleteIAP: " + err.ErrorString);
				StandardPopupDataModel errorPopup = StandardPopupDataModel.Ok("Error", err.ErrorString, StandardPopupDataModel.StandarPopupType.Error);
				PopupManager.Show(errorPopup);
				LoadingPopupManager.Hide(id);
				callback(Result.Error);
				return;
			}
			Debug.LogWarning("Success: " + mTransactionId);
			LoadingPopupManager.Hide(id);
			// The caller is told Success before OnUpdated re-reads the balance, so Balance can
			// still hold the pre-purchase value inside that callback.
			callback(Result.Success);
			OnUpdated();
		});
	}
}
