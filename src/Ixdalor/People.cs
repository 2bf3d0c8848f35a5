/*
 * Wraps the MobageEditor.People lookups for the current user, users by id, and a user's friends,
 * in full or limited to friends who have the game. Each method converts User inputs with
 * Convert.toEditor_User, forwards the call, and in the callback maps the error with
 * Convert.toError and users with Convert.toUser or Convert.toUsers. Results reach the caller only
 * through onComplete. The friend lists are paged by a count and an offset that pass through
 * unchecked.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using MobageEditor;

namespace Ixdalor {
public class People {

#region Public interface implementation

    /// <summary>
    /// This takes no input. The current user is available only once onComplete runs, after
    /// conversion by Convert.toUser.
    /// </summary>
    public static void getCurrentUser(getCurrentUser_onCompleteCallback onComplete)
    {
        MobageEditor.People.getCurrentUser(delegate(
            MobageEditor.SimpleAPIStatus status,
            MobageEditor.Error error,
            MobageEditor.User currentUser)
        {
            onComplete(status, Convert.toError(error), Convert.toUser(currentUser));
        });
    }

    // getCurrentUser delegate
    public delegate void getCurrentUser_onCompleteCallback(
        SimpleAPIStatus status,
        Error error,
        User currentUser);

    public static void getUserForId(string userId, getUserForId_onCompleteCallback onComplete)
    {
        MobageEditor.People.getUserForId(userId, delegate(
            MobageEditor.SimpleAPIStatus status,
            MobageEditor.Error error,
            MobageEditor.User user)
        {
            onComplete(status, Convert.toError(error), Convert.toUser(user));
        });
    }

    // getUserForId delegate
    public delegate void getUserForId_onCompleteCallback(
        SimpleAPIStatus status,
        Error error,
        User user);

    /// <summary>
    /// The reply is a single list converted by Convert.toUsers. No per-id mapping happens here, so
    /// any pairing with userIds depends on what MobageEditor returns.
    /// </summary>
    public static void getUsersForIds(List<string> userIds, getUsersForIds_onCompleteCallback onComplete)
    {
        MobageEditor.People.getUsersForIds(userIds, delegate(
            MobageEditor.SimpleAPIStatus status,
            MobageEditor.Error error,
            List<MobageEditor.User> users)
        {
            onComplete(status, Convert.toError(error), Convert.toUsers(users));
        });
    }

    // getUsersForIds delegate
    public delegate void getUsersForIds_onCompleteCallback(
        SimpleAPIStatus status,
        Error error,
        List<User> users);

    /// <summary>
    /// howMany and offset pick a page and pass through unchecked. The reply carries startOffset and
    /// totalPossibleResultCount, so a caller can page onward. For example, with startOffset 0 and
    /// 10 users returned, the next request would use offset 10.
    /// </summary>
    public static void getFriendsForUser(User user, int howMany, int offset, getFriendsForUser_onCompleteCallback onComplete)
    {
        MobageEditor.People.getFriendsForUser(Convert.toEditor_User(user), howMany, offset, delegate(
            MobageEditor.SimpleAPIStatus status,
            MobageEditor.Error error,
            List<MobageEditor.User> users,
            int startOffset,
            int totalPossibleResultCount)
        {
            onComplete(status, Convert.toError(error), Convert.toUsers(users), startOffset, totalPossibleResultCount);
        });
    }

    public delegate void getFriendsForUser_onCompleteCallback(
        SimpleAPIStatus status,
        Error error,
        List<User> users,
        int startOffset,
        int totalPossibleResultCount);

    /// <summary>
    /// This uses the same paging parameters and callback shape as getFriendsForUser. Only the
    /// MobageEditor call differs.
    /// </summary>
    public static void getFriendsWithGameForUser(User user, int howMany, int offset, getFriendsWithGameForUser_onCompleteCallback onComplete)
    {
        MobageEditor.People.getFriendsWithGameForUser(Convert.toEditor_User(user), howMany, offset, delegate(
            MobageEditor.SimpleAPIStatus status,
            MobageEditor.Error error,
            List<MobageEditor.User> users,
            int startOffset,
            int totalPossibleResultCount)
        {
            onComplete(status, Convert.toError(error), Convert.toUsers(users), startOffset, totalPossibleResultCount);
        });
    }

    public delegate void getFriendsWithGameForUser_onCompleteCallback(
        SimpleAPIStatus status,
        Error error,
        List<User> users,
        int startOffset,
        int totalPossibleResultCount);

#endregion
}

} //namespace Mobage
