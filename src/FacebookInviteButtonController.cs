/*
 * Sends Facebook app invites and then reports them to the game server and analytics.
 * OnFacebookInvite opens the request dialog, and OnInviteComplete reads the dialog's reply. When
 * user IDs come back, they go to the session manager with the current access token, and each
 * target is logged once the server accepts.
 */
using System.Collections.Generic;

using Facebook;
using LitJson;
using ThriftProtocol;
using UnityEngine;

public class FacebookInviteButtonController : MonoBehaviour {
    public void OnFacebookInvite() {
        // Opens the request dialog with the invite message, the dialog title and OnInviteComplete
        // as the reply handler.
        FB.AppRequest(
                "Join the battle!  Play Transformers!",
                null,
                string.Empty,
                null,
                null,
                null,
                "Invite your friends",
                OnInviteComplete);
    }

    void OnInviteComplete(FBResult result) {
        // An error ends handling here, so nothing is sent to the server.
        if (result.Error != null) {
            Debug.LogError(result.Error);
            return;
        }
        if (result.Text != null) {
            // The response's "to" array holds the invited user IDs. A closed or cancelled dialog
            // answers without it, and then nothing is sent.
            JsonData data = JsonMapper.ToObject(result.Text);
            JsonData targets = data.ContainsKey("to") ? data["to"] : null;
            if (targets != null && targets.IsArray) {
                List<string> ids = new List<string>();
                for (int i = 0; i < targets.Count; i++) {
                    // Each entry is cast to string, so each one must be a JSON string.
                    ids.Add((string)targets[i]);
                }

                FacebookInviteRequest inviteRequest = new FacebookInviteRequest();
                // The server request is sent with the current Facebook access token.
                inviteRequest.AccessToken = FB.AccessToken;
                inviteRequest.TargetUsers = ids;

                Singleton<SessionManager>.Instance.InvitesSent(inviteRequest, (ThriftProtocol.Error error, UserProfileResponse response) => {
                            if (error != null) {
                                Debug.LogWarning("INVITE ERROR: " + error);
                            } else {
                                long userId = Singleton<UserProfileManager>.Instance.UserProfile.UserStats.UserId;
                                // Analytics records one event per invited user, and only after the
                                // server reports no error.
                                foreach (string target in inviteRequest.TargetUsers) {
                                    Singleton<TF2Analytics>.Instance.FacebookRequestSent_NewUser(userId, target);
                                }
                                Debug.Log("Invites sent to " + ids);
                            }
                        });
            }
        }
    }
}
