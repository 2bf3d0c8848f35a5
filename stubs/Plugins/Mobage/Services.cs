// Stand-in for the platform SDK's Unity service classes (MobageService, MobagePlatform, MobagePeople,
// MobageAuth, MobageBankInventory, MobageBankDebit) and their data types. There is no platform here:
// every callback is answered at once, the user is the account signed in on this machine
// (MobageStandIn.Account; on a fresh machine nobody has, and the user calls answer an error), and
// the bank has no UI. Billing answers unpaid: the balance is 0, a new transaction is cancelled and
// opening one fails, unless a test's own call to MobageBankDebit.PayNextPurchase makes the next
// purchase paid.
using System;
using System.Collections.Generic;

public class MobageError
{
	public string description;
}

public class MobageUser
{
}

public class MobageItemData
{
	public string id;
	public string name;
	public int price;
	public string imageUrl;
}

public class MobageBillingItem
{
	public MobageItemData item = new MobageItemData();
	public int quantity;
}

public class MobageTransaction
{
	public string id;
}

public static class MobageService
{
	// The balance's first comma-separated field is the amount.
	public static void getBalance(Action<string> onSuccess, Action<MobageError> onError)
	{
		onSuccess("0");
	}

	// The bank comes up and, with nothing to pay with, goes away again; as the dashboard closes, its
	// listeners hear of it.
	public static void showBankUI(Action onClosed)
	{
		Ixdalor.Mobage.NotifyMobageUIVisible(new Ixdalor.IxdalorUIVisibleNotification { visible = true });
		Ixdalor.Mobage.NotifyMobageUIVisible(new Ixdalor.IxdalorUIVisibleNotification { visible = false });
		onClosed();
		MobagePlatform.DashBoardClosed();
	}
}

public static class MobagePlatform
{
	static List<Action> dashBoardListeners = new List<Action>();

	public static void addDashBoardListener(Action listener)
	{
		dashBoardListeners.Add(listener);
	}

	internal static void DashBoardClosed()
	{
		foreach (Action listener in dashBoardListeners.ToArray())
			listener();
	}
}

public static class MobagePeople
{
	public static void getCurrentUser(List<string> fields, Action<MobageUser> onSuccess, Action<MobageError> onError)
	{
		if (!MobageStandIn.Account.SignedIn) {
			onError(new MobageError { description = MobageStandIn.Account.NotSignedIn });
			return;
		}
		onSuccess(new MobageUser());
	}
}

public static class MobageAuth
{
	public static void authorizeToken(string requestToken, Action<string> onSuccess, Action<MobageError> onError)
	{
		if (!MobageStandIn.Account.SignedIn) {
			onError(new MobageError { description = MobageStandIn.Account.NotSignedIn });
			return;
		}
		onSuccess(MobageStandIn.Account.Verifier(requestToken));
	}
}

public static class MobageBankInventory
{
	// The catalogue knows every sku, at no price.
	public static void getItem(string sku, Action<MobageItemData> onSuccess, Action<MobageError> onError)
	{
		onSuccess(new MobageItemData { id = sku, name = sku, price = 0, imageUrl = string.Empty });
	}
}

public static class MobageBankDebit
{
	static bool nextPurchasePaid;
	static int lastTransactionId;
	static HashSet<string> paidTransactions = new HashSet<string>();

	// Test hook: the next transaction created is paid and can be opened.
	public static void PayNextPurchase()
	{
		nextPurchasePaid = true;
	}

	public static void createTransaction(List<MobageBillingItem> items, string comment, Action<MobageTransaction> onSuccess, Action<MobageError> onError, Action onCancel)
	{
		if (!nextPurchasePaid) {
			onCancel();
			return;
		}
		nextPurchasePaid = false;
		MobageTransaction transaction = new MobageTransaction { id = "transaction-" + (++lastTransactionId) };
		paidTransactions.Add(transaction.id);
		onSuccess(transaction);
	}

	public static void openTransaction(string transactionId, Action<MobageTransaction> onSuccess, Action<MobageError> onError)
	{
		if (!paidTransactions.Remove(transactionId)) {
			onError(new MobageError { description = "The transaction was not paid." });
			return;
		}
		onSuccess(new MobageTransaction { id = transactionId });
	}
}
