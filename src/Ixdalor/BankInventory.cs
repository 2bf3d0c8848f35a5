/*
 * Looks up one item by its id string through MobageEditor.BankInventory.getItemForId. It hands
 * onComplete the status as received, the error mapped by Convert.toError and the item data mapped
 * by Convert.toItemData.
 */
using System;
using UnityEngine;

using MobageEditor;

namespace Ixdalor {
public class BankInventory {

#region Public interface implementation

    public static void getItemForId(string itemId, getItemForId_onCompleteCallback onComplete)
    {
        MobageEditor.BankInventory.getItemForId(itemId, delegate(
            MobageEditor.SimpleAPIStatus status,
            MobageEditor.Error error,
            MobageEditor.ItemData itemData)
        {
            onComplete(status, Convert.toError(error), Convert.toItemData(itemData));
        });
    }

    // Delegate for getItemForId
    public delegate void getItemForId_onCompleteCallback(
        SimpleAPIStatus status,
        Error error,
        ItemData itemData);
#endregion
}

} //namespace Mobage
