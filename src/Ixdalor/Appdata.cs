/*
 * Wraps the MobageEditor.Appdata key-value calls for deleting, reading and updating entries. Each
 * public method passes its key and value lists on unchanged and supplies an anonymous delegate.
 * When MobageEditor invokes that delegate, the error is mapped through Convert.toError, while the
 * status and the string lists go to the caller's onComplete as received. Nothing is returned
 * directly, so results exist only inside the callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using MobageEditor;

namespace Ixdalor {
public class Appdata {
    private static int cbUidGenerator = 0;
    private static Dictionary<int, Delegate> pendingCallbacks = new Dictionary<int, Delegate>();

#region Public interface implementation

    /// <summary>
    /// onComplete is invoked inside the wrapper without a null check, so a null delegate throws a
    /// NullReferenceException when the result arrives.
    /// </summary>
    public static void deleteEntriesForKeys(List<string> theKeys, deleteEntriesForKeys_onCompleteCallback onComplete)
    {
        MobageEditor.Appdata.deleteEntriesForKeys(theKeys, delegate(
            MobageEditor.SimpleAPIStatus status,
            MobageEditor.Error error,
            List<string> deletedKeys)
        {
            onComplete(status, Convert.toError(error), deletedKeys);
        });
    }

    // Delegate for deleteEntriesForKeys
    public delegate void deleteEntriesForKeys_onCompleteCallback(
        SimpleAPIStatus status,
        Error error,
        List<string> deletedKeys);

    public static void getEntriesForKeys(List<string> theKeys, getEntriesForKeys_onCompleteCallback onComplete)
    {
        MobageEditor.Appdata.getEntriesForKeys(theKeys, delegate(
            MobageEditor.SimpleAPIStatus status,
            MobageEditor.Error error,
            List<string> keys,
            List<string> values)
        {
            // keys and values come back as two separate lists; this wrapper neither pairs them nor
            // checks that their lengths match.
            onComplete(status, Convert.toError(error), keys, values);
        });
    }

    // Delegate for getEntriesForKeys
    public delegate void getEntriesForKeys_onCompleteCallback(
        SimpleAPIStatus status,
        Error error,
        List<string> keys,
        List<string> values);

    /// <summary>
    /// theKeys and theValues travel as two independent lists and are not checked against each other
    /// here.
    /// </summary>
    public static void updateEntries(List<string> theKeys, List<string> theValues, updateEntries_onCompleteCallback onComplete)
    {
        MobageEditor.Appdata.updateEntries(theKeys, theValues, delegate(
            MobageEditor.SimpleAPIStatus status,
            MobageEditor.Error error,
            List<string> updatedKeys)
        {
            onComplete(status, Convert.toError(error), updatedKeys);
        });
    }

    // Delegate for updateEntries
    public delegate void updateEntries_onCompleteCallback(
        SimpleAPIStatus status,
        Error error,
        List<string> updatedKeys);

#endregion
}

} //namespace Mobage
