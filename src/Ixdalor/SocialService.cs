using System;
using System.Collections.Generic;
using UnityEngine;

using MobageEditor;

namespace Ixdalor {
/// <summary>
/// Signing the player in and out of the platform, and the platform's community button.
/// </summary>
public class SocialService {

#region Public interface implementation

    /// <summary>
    /// keys and values are matched by position. LOGIN_TYPE (facebook, guest or mobage) says how to
    /// sign in; a Facebook login also passes FACEBOOK_ID, FACEBOOK_TOKEN, FIRST_NAME, LAST_NAME and
    /// PHOTO.
    /// </summary>
    public static void executeLoginWithParams(List<string> keys, List<string> values, executeLoginWithParams_onCompleteCallback onComplete)
    {
        MobageEditor.SocialService.executeLoginWithParams(keys, values, delegate(
            MobageEditor.CancelableAPIStatus status,
            MobageEditor.Error error)
        {
            onComplete(status, Convert.toError(error));
        });
    }

    // Delegate for executeLoginWithParams
    public delegate void executeLoginWithParams_onCompleteCallback(
        CancelableAPIStatus status,
        Error error);

    public static void executeLogout(executeLogout_onCompleteCallback onComplete)
    {
        MobageEditor.SocialService.executeLogout(delegate(
            MobageEditor.SimpleAPIStatus status,
            MobageEditor.Error error)
        {
            onComplete(status, Convert.toError(error));
        });
    }

    // Delegate for executeLogout
    public delegate void executeLogout_onCompleteCallback(
        SimpleAPIStatus status,
        Error error);

    /// <summary>
    /// Takes the platform's community button off the screen.
    /// </summary>
    public static void hideCommunityButton()
    {
        MobageEditor.SocialService.hideCommunityButton();
    }

#endregion
}

} //namespace Mobage
