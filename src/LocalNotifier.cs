/*
 * Schedules local notifications when the app pauses and cancels all of them when it resumes. Each
 * entry in the data model's list is sent with its description and a delay converted from minutes
 * to seconds, so 30 minutes becomes 1800. Nothing happens until the data model and its list exist.
 */
using UnityEngine;

using ThriftDataModel;

public class LocalNotifier : Singleton<LocalNotifier> {

    void OnApplicationPause(bool pauseStatus)
    {
        ThriftDataModel.DataModel dm = Singleton<DataModelManager>.Instance.DataModel;

        if (dm == null || dm.LocalNotifications == null)
        {
            return;
        }

        if (pauseStatus)
        {
            Log.Debug("LocalNotifier - pausing game");
            
            foreach (LocalNotification notification in dm.LocalNotifications)
            {
                Log.Debug("LocalNotifier - scheduling notification - game:" + "Transformers: Age of Extinction" + " description:" + notification.Description + " time:" + notification.TimeAfterLastPlay + " minutes");
                ELANManager.SendNotification("Transformers: Age of Extinction", notification.Description, notification.TimeAfterLastPlay * 60);
            }
        }
        else
        {
            Log.Debug("LocalNotifier - cancelling notifications");
            ELANManager.CancelAllNotifications();
        }
    }
}
