/*
 * Sends named analytics events to the log server as form posts. The overloads funnel into one
 * another: string dictionaries are copied into LitJson objects, and the payload-only overloads ask
 * the registered callback to fill a fresh player-state object. The three-argument JsonData
 * overload then builds the form with the user id and starts a coroutine that posts it. Only one
 * callback slot is kept, so registering a callback replaces any earlier one.
 */
using LitJson;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class AnalyticsReporter : Singleton<AnalyticsReporter>
{
    public delegate JsonData AddPlayerStateDelegate(JsonData playerState);

    private AddPlayerStateDelegate addPlayerStateCallback;

    public void RegisterAddPlayerStateCallback(AddPlayerStateDelegate addPlayerStateCB)
    {
        addPlayerStateCallback = addPlayerStateCB;
    }

    /// <summary>
    /// Clears the slot only when the given delegate equals the registered one, so a late unregister
    /// from an old owner cannot remove a newer callback.
    /// </summary>
    public void UnregisterAddPlayerStateCallback(AddPlayerStateDelegate addPlayerStateCB)
    {
        if (addPlayerStateCallback == addPlayerStateCB)
        {
            addPlayerStateCallback = null;
        }
    }

    public void ReportGameEvent(string eventName)
    {
        // The cast selects the JsonData overload. A null payload is later posted as an empty
        // payload_text field.
        this.ReportGameEvent(eventName, (JsonData)null);
    }

    public void ReportGameEvent(string eventName, Dictionary<string, string> payloadData)
    {
        JsonData jsonData = JsonData.JsonDataAsDictionary();

        foreach (KeyValuePair<string, string> kvp in payloadData)
        {
            jsonData[kvp.Key] = kvp.Value;
        }

        this.ReportGameEvent(eventName, jsonData);
    }

    public void ReportGameEvent(string eventName, Dictionary<string, string> payloadData, Dictionary<string, string> playerState)
    {
        JsonData jsonPayload = JsonData.JsonDataAsDictionary();

        foreach (KeyValuePair<string, string> kvp in payloadData)
        {
            jsonPayload[kvp.Key] = kvp.Value;
        }

        JsonData jsonPlayerState = JsonData.JsonDataAsDictionary();

        foreach (KeyValuePair<string, string> kvp in playerState)
        {
            jsonPlayerState[kvp.Key] = kvp.Value;
        }

        this.ReportGameEvent(eventName, jsonPayload, jsonPlayerState);
    }

    public void ReportGameEvent(string eventName, JsonData payloadData)
    {
        JsonData playerState = JsonData.JsonDataAsDictionary();

        if (addPlayerStateCallback != null)
        {
            Log.Debug("Analytics - adding player state");
            // The callback receives the empty object and its return value replaces it, so a
            // callback that returns null sends an empty player_state field.
            playerState = addPlayerStateCallback(playerState);
        }

        this.ReportGameEvent(eventName, payloadData, playerState);
    }

    public void ReportGameEvent(string eventName, JsonData payloadData, JsonData playerState)
    {
        string url = AppConfig.logServer + "/log2db";

        WWWForm form = new WWWForm();
        form.AddField("user_id", Singleton<UserProfileManager>.Instance.UserProfile.UserStats.UserId.ToString());
        form.AddField("payload_text", payloadData == null ? string.Empty : JsonMapper.ToJson(payloadData));
        form.AddField("player_state", playerState == null ? string.Empty : JsonMapper.ToJson(playerState));
        form.AddField("event_name", eventName);

        StartCoroutine(SendLog(form, url));
    }

    private IEnumerator SendLog(WWWForm form, string url)
    {
        WWW www = new WWW(url, form);
        // The coroutine only waits for the request to finish and never reads the response.
        yield return www;
    }
}
