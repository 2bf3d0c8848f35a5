/*
 * Wraps the MobageEditor.Blacklist queries for listing a user's blacklist one page at a time and
 * for checking whether one user is on another's blacklist. Users are converted in with
 * Convert.toEditor_User and, for the listing, converted back with Convert.toUsers. Errors go
 * through Convert.toError.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using MobageEditor;

namespace Ixdalor {
public class Blacklist {

#region Public interface implementation

    /// <summary>
    /// howMany and startOffset select the page and go to MobageEditor unchanged, without validation
    /// here.
    /// </summary>
    public static void fetchBlacklistOfUser(User user, int howMany, int startOffset, fetchBlacklistOfUser_onCompleteCallback onComplete)
    {
        MobageEditor.Blacklist.fetchBlacklistOfUser(Convert.toEditor_User(user), howMany, startOffset, delegate(
            MobageEditor.SimpleAPIStatus status,
            MobageEditor.Error error,
            List<MobageEditor.User> blacklistedUsers, 
            int offset,
            int totalPossibleResultCount)
        {
            // The offset passed to onComplete is the one MobageEditor reports, not the startOffset
            // argument, even though the delegate's parameter is named startOffset.
            onComplete(status, Convert.toError(error), Convert.toUsers(blacklistedUsers), offset, totalPossibleResultCount);
        });
    }

    // Delegate for fetchBlacklistOfUser
    public delegate void fetchBlacklistOfUser_onCompleteCallback(
        SimpleAPIStatus status,
        Error error,
        List<User> blacklistedUsers,
        int startOffset,
        int totalPossibleResultCount);

    /// <summary>
    /// Both users are converted with Convert.toEditor_User, and the isBlacklisted flag is passed on
    /// exactly as reported.
    /// </summary>
    public static void checkBlacklistOfUserForUser(User user, User targetUser, checkBlacklistOfUserForUser_onCompleteCallback onComplete)
    {
        MobageEditor.Blacklist.checkBlacklistOfUserForUser(Convert.toEditor_User(user), Convert.toEditor_User(targetUser), delegate(
            MobageEditor.SimpleAPIStatus status,
            MobageEditor.Error error,
            bool isBlacklisted)
        {
            onComplete(status, Convert.toError(error), isBlacklisted);
        });
    }

    // Delegate for checkBlacklistOfUserForUser
    public delegate void checkBlacklistOfUserForUser_onCompleteCallback(
        SimpleAPIStatus status,
        Error error,
        bool isBlacklisted);
#endregion
}

} //namespace Mobage
