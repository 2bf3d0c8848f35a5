/*
 * Adapts the MobageEditor.BankDebit transaction calls to the Ixdalor types. Each method converts
 * its input with a Convert helper (toEditor_ItemData or toEditor_Transaction), forwards the call,
 * and in the callback maps the error with Convert.toError and the reported transaction with
 * Convert.toTransaction before invoking onComplete. Status values are handed on without
 * conversion. createTransactionForItem and continueTransaction report a CancelableAPIStatus, while
 * the rest report a SimpleAPIStatus. Every method is a separate pass-through.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using MobageEditor;

namespace Ixdalor {
public class BankDebit {
    private static int cbUidGenerator = 0;
    private static Dictionary<int, Delegate> pendingCallbacks = new Dictionary<int, Delegate>();

#region Public interface implementation

    /// <summary>
    /// The item goes through Convert.toEditor_ItemData before the call, while quantity and comment
    /// are forwarded unchanged with no range or null check here.
    /// </summary>
    public static void createTransactionForItem(ItemData itemToPurchase, int quantity, string comment, createTransactionForItem_onCompleteCallback onComplete)
    {
        MobageEditor.BankDebit.createTransactionForItem(Convert.toEditor_ItemData(itemToPurchase), quantity, comment, delegate(
            MobageEditor.CancelableAPIStatus status,
            MobageEditor.Error error,
            MobageEditor.Transaction transaction)
        {
            // The transaction given to onComplete is built by Convert.toTransaction from
            // MobageEditor's result; it is not built from the item argument.
            onComplete(status, Convert.toError(error), Convert.toTransaction(transaction));
        });
    }

    // Delegate for createTransactionForItem
    public delegate void createTransactionForItem_onCompleteCallback(
        CancelableAPIStatus status,
        Error error,
        Transaction transaction);

    /// <summary>
    /// The argument is converted in with Convert.toEditor_Transaction. What onComplete receives is
    /// the reported t, converted back by Convert.toTransaction, not the caller's own object.
    /// </summary>
    public static void openTransaction(Transaction transaction, openTransaction_onCompleteCallback onComplete)
    {
        MobageEditor.BankDebit.openTransaction(Convert.toEditor_Transaction(transaction), delegate(
            MobageEditor.SimpleAPIStatus status,
            MobageEditor.Error error,
            MobageEditor.Transaction t)
        {
            onComplete(status, Convert.toError(error), Convert.toTransaction(t));
        });
    }

    // Delegate for openTransaction
    public delegate void openTransaction_onCompleteCallback(
        SimpleAPIStatus status,
        Error error,
        Transaction transaction);

    /// <summary>
    /// This follows the same conversion path as openTransaction. Only the MobageEditor method
    /// called differs.
    /// </summary>
    public static void closeTransaction(Transaction transaction, closeTransaction_onCompleteCallback onComplete)
    {
        MobageEditor.BankDebit.closeTransaction(Convert.toEditor_Transaction(transaction), delegate(
            MobageEditor.SimpleAPIStatus status,
            MobageEditor.Error error,
            MobageEditor.Transaction t)
        {
            onComplete(status, Convert.toError(error), Convert.toTransaction(t));
        });
    }

    // Delegate for closeTransaction
    public delegate void closeTransaction_onCompleteCallback(
        SimpleAPIStatus status,
        Error error,
        Transaction transaction);

    /// <summary>
    /// Like createTransactionForItem, this reports a CancelableAPIStatus, so its callback type
    /// differs from those of open, close, cancel, get and authorize.
    /// </summary>
    public static void continueTransaction(Transaction transaction, continueTransaction_onCompleteCallback onComplete)
    {
        MobageEditor.BankDebit.continueTransaction(Convert.toEditor_Transaction(transaction), delegate(
            MobageEditor.CancelableAPIStatus status,
            MobageEditor.Error error,
            MobageEditor.Transaction t)
        {
            onComplete(status, Convert.toError(error), Convert.toTransaction(t));
        });
    }

    // Delegate for continueTransaction
    public delegate void continueTransaction_onCompleteCallback(
        CancelableAPIStatus status,
        Error error,
        Transaction transaction);

    /// <summary>
    /// The cancel result returns through the same toError and toTransaction mapping as the other
    /// SimpleAPIStatus calls.
    /// </summary>
    public static void cancelTransaction(Transaction transaction, cancelTransaction_onCompleteCallback onComplete)
    {
        MobageEditor.BankDebit.cancelTransaction(Convert.toEditor_Transaction(transaction), delegate(
            MobageEditor.SimpleAPIStatus status,
            MobageEditor.Error error,
            MobageEditor.Transaction t)
        {
            onComplete(status, Convert.toError(error), Convert.toTransaction(t));
        });
    }

    // Delegate for cancelTransaction
    public delegate void cancelTransaction_onCompleteCallback(
        SimpleAPIStatus status,
        Error error,
        Transaction transaction);

    /// <summary>
    /// Only the id string crosses over, with no conversion on the way in. Conversion is applied
    /// only to the returned transaction.
    /// </summary>
    public static void getTransaction(string transactionId, getTransaction_onCompleteCallback onComplete)
    {
        MobageEditor.BankDebit.getTransaction(transactionId, delegate(
            MobageEditor.SimpleAPIStatus status,
            MobageEditor.Error error,
            MobageEditor.Transaction t)
        {
            onComplete(status, Convert.toError(error), Convert.toTransaction(t));
        });
    }

    // Delegate for getTransaction
    public delegate void getTransaction_onCompleteCallback(
        SimpleAPIStatus status,
        Error error,
        Transaction transaction);

    /// <summary>
    /// Authorization uses the same round trip. Nothing in this class enforces an order among
    /// create, authorize, open, continue, close and cancel.
    /// </summary>
    public static void authorizeTransaction(Transaction transaction, authorizeTransaction_onCompleteCallback onComplete)
    {
        MobageEditor.BankDebit.authorizeTransaction(Convert.toEditor_Transaction(transaction), delegate(
            MobageEditor.SimpleAPIStatus status,
            MobageEditor.Error error,
            MobageEditor.Transaction t)
        {
            onComplete(status, Convert.toError(error), Convert.toTransaction(t));
        });
    }

    // Delegate for authorizeTransaction
    public delegate void authorizeTransaction_onCompleteCallback(
        SimpleAPIStatus status,
        Error error,
        Transaction transaction);

#endregion
}

} //namespace Mobage
